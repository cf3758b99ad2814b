/*
 * Hands out one cancellation token per contact id so that pending notifications for that contact
 * can be cancelled together. Cancelling removes the source, so later requests get a fresh,
 * uncancelled token.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Nine.Service.Messaging
{
	internal static class NotificationCancellations
	{
		static readonly ConcurrentDictionary<string, CancellationTokenSource> _ctsByContacts = new ConcurrentDictionary<string, CancellationTokenSource>();

		public static CancellationToken GetTokenFor(string contactId)
		{
			return _ctsByContacts.GetOrAdd(contactId, (key) => new CancellationTokenSource()).Token;
		}

		public static CancellationToken GetTokenFor(string contactId, TimeSpan timeout)
		{
			var token = _ctsByContacts.GetOrAdd(contactId, (key) => new CancellationTokenSource()).Token;
			var cts = new CancellationTokenSource();
			cts.CancelAfter(timeout);
			// The linked token fires on whichever comes first: the contact being cancelled or the
			// timeout elapsing.
			return CancellationTokenSource.CreateLinkedTokenSource(token, cts.Token).Token;
		}

		public static void CancelNotificationFor(string contactId)
		{
			CancellationTokenSource cts;
			if (_ctsByContacts.TryRemove(contactId, out cts))
			{
				cts.Cancel();
			}
		}
	}
}
