namespace Nine.Service.Messaging
{
}
