using Nine.Storage;

namespace Nine.Service.Messaging
{
}
