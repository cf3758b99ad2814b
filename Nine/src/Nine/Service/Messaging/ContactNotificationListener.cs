/*
 * Handles Contact records pushed by a sync source. It finds the matching locally stored contact,
 * copies the pushed like and deleted flags onto it, and saves it. When the other person newly
 * likes this user, it posts a friend notification to the synchronization context captured at
 * construction, and a positive response opens that contact.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Humanizer;
using Nine.Application;
using Nine.Storage;
using TalkToSomeone.Resources;

namespace Nine.Service.Messaging
{
	public class ContactNotificationListener : INotificationListener
	{
		private readonly MessagingContext _context;
		/// <summary>
		/// Captured when the listener is constructed. The notification code below is posted to this
		/// context.
		/// </summary>
		private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;

		public ContactNotificationListener(MessagingContext context)
		{
			_context = context;
		}

		public void HandleNotification(ISyncSource http, IStorage storage)
		{
			http.On<Contact>(OnContact);
		}

		private void OnContact(Contact value)
		{
			ExceptionHandler.Try(async () =>
			{
				var storage = _context.Storage;

				var contactId = value.UserId;
				// Tries the pushed record's UserId as the local contact id first, then its
				// ContactId. contactId keeps whichever one matched and is used by the notification
				// below.
				Contact contact = await storage.Get<Contact>(_context.UserId, contactId);
				if (contact == null)
				{
					contactId = value.ContactId;
					contact = await storage.Get<Contact>(_context.UserId, contactId);
				}

				if (contact == null)
					return;

				// The previous LikesMe is kept so that only a change from false to true raises a
				// notification.
				var usedToLikeMe = contact.LikesMe;
				contact.LikesMe = value.IsFavorite;
				contact.DeletedMe = value.DeletedMe;

				await storage
					.Put(contact);

				// Asked to be favorite but not deleted
				if (contact.LikesMe && !usedToLikeMe && !contact.DeletedMe)
				{
                    _syncContext.Post(async (a) =>
					{
						// If the user is looking at the conversation from this person,
						// don't send a notification
						if (_context.App.InConversation(contactId) && !contact.IsFavorite)
							return;

						// The token comes from NotificationCancellations for this contact, with a
						// 20-second span only when this contact's conversation is not open.
						var ct = _context.App.InConversation(contactId)
							? NotificationCancellations.GetTokenFor(contactId)
							: NotificationCancellations.GetTokenFor(contactId, TimeSpan.FromSeconds(20));

						var message = contact.IsFavorite
							? "{0} {1}".FormatWith(contact.Name, StringTable.HasBecomeYourFriend)
							: "{0} {1}".FormatWith(contact.Name, StringTable.WantsToBeYourFriend);

						bool result = await _context.UI.Notify(
							StringTable.NewFriend,
							message, ct);

						// Notify's result decides whether the contact is then shown.
						if (result)
						{
							_context.App.ShowContact(contactId);
						}
					}, null);
				}
			});
		}
	}
}
