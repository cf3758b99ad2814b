/*
 * Contract for handling a notification, given a sync source and a storage.
 */
using Nine.Storage;

namespace Nine.Service
{
    public interface INotificationListener
    {
        void HandleNotification(ISyncSource http, IStorage storage);
    }
}
