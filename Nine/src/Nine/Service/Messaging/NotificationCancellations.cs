/*
 * Keeps one cancellation source per contact id so pending notification work for that contact can
 * be cancelled together. GetTokenFor creates the source on first use, optionally linked with a
 * timeout, and CancelNotificationFor cancels it and removes it, so the next request gets a new,
 * uncancelled source.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Nine.Service.Messaging
{
    static class NotificationCancellations
    {
        static readonly ConcurrentDictionary<string, CancellationTokenSource> _ctsByContacts = new ConcurrentDictionary<string, CancellationTokenSource>();

        public static CancellationToken GetTokenFor(string contactId)
        {
            return _ctsByContacts.GetOrAdd(contactId, key => new CancellationTokenSource()).Token;
        }

        public static CancellationToken GetTokenFor(string contactId, TimeSpan timeout)
        {
            var ct = _ctsByContacts.GetOrAdd(contactId, key => new CancellationTokenSource()).Token;
            var timeoutCts = new CancellationTokenSource();
            timeoutCts.CancelAfter(timeout);

            // The returned token cancels when either the contact's source is cancelled or the
            // timeout elapses.
            return CancellationTokenSource.CreateLinkedTokenSource(ct, timeoutCts.Token).Token;
        }

        public static void CancelNotificationFor(string contactId)
        {
            CancellationTokenSource cts;
            // Removing before cancelling means tokens handed out later come from a fresh source.
            if (_ctsByContacts.TryRemove(contactId, out cts))
                cts.Cancel();
        }
    }
}
