/*
 * Hands one shared listener and store to each registered notification listener, in array order,
 * when Start is called. Start keeps no record of having run, so a second call calls every listener
 * again.
 */
using Nine.Storage;

namespace Nine.Transport
{
    public class NotificationHandler
    {
        private readonly TransportListener _transport;
        private readonly IStorage _storage;
        private readonly INotificationListener[] _listeners;

        public NotificationHandler(IStorage storage, TransportListener notification, params INotificationListener[] listeners)
        {
            _listeners = listeners;
            _storage = storage;
            _transport = notification;
        }

        public void Start()
        {
            foreach (var handler in _listeners)
                handler.HandleNotification(_transport, _storage);
        }
    }
}
