/*
 * Contract for handling a notification, given a TransportListener and an IStorage.
 */
namespace Nine.Transport
{
    public interface INotificationListener
    {
        void HandleNotification(TransportListener http, Nine.Storage.IStorage storage);
    }
}
