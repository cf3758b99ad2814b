namespace Nine.Service
{
}
