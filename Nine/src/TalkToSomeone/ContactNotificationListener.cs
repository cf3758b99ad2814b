/*
 * Handles Contact updates pushed over the transport. It stores whether the other side favourited
 * or deleted the current user, and raises a friend notification on the captured context when they
 * newly favourite. HandleNotification only registers OnContact, which updates storage and then
 * posts the notification.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Storage;
using Nine.Transport;

namespace TalkToSomeone
{
    public class ContactNotificationListener : INotificationListener
    {
        private readonly AppState _context;
        /// <summary>
        /// Captured at construction so the notification can be posted back to this context after
        /// the ConfigureAwait(false) continuations.
        /// </summary>
        readonly SynchronizationContext _syncContext = SynchronizationContext.Current;

        public ContactNotificationListener(AppState context)
        {
            _context = context;
        }

        public void HandleNotification(TransportListener transport, IStorage storage)
        {
            transport.On<Contact>(OnContact);
        }

        async Task OnContact(Contact value)
        {
            var storage = _context.Storage;
            // The sender's UserId is tried first as the contact id under the current user.
            // ContactId is the fallback, and it also replaces contactId for the notification
            // below.
            var contactId = value.UserId;

            var contact = await storage.Get<Contact>(StorageKey.Get(_context.UserId, contactId)).ConfigureAwait(false);
            if (contact == null)
                contact = await storage.Get<Contact>(StorageKey.Get(_context.UserId, contactId = value.ContactId)).ConfigureAwait(false);

            // Updates for contacts that are not stored locally are dropped.
            if (contact == null)
                return;

            var usedToLikeMe = contact.LikesMe;
            // The sender's IsFavorite is stored here as LikesMe.
            contact.LikesMe = value.IsFavorite;
            contact.DeletedMe = value.DeletedMe;
            await storage.Put(contact).ConfigureAwait(false);

            // Notifies only when LikesMe changes from false to true without a deletion; later
            // updates while LikesMe is already true stay silent.
            if (contact.LikesMe && !usedToLikeMe && !contact.DeletedMe)
            {
                _syncContext.Post(async x =>
                {
                    // During an open conversation only favourite contacts get a notification, and
                    // its token has no time span. Outside a conversation the token from
                    // GetTokenFor uses a 20-second span.
                    if (_context.App.InConversation(contactId) && !contact.IsFavorite)
                        return;

                    var cancellationToken = _context.App.InConversation(contactId) 
                        ? NotificationCancellations.GetTokenFor(contactId)
                        : NotificationCancellations.GetTokenFor(contactId, TimeSpan.FromSeconds(20));
                    
                    // The text depends on whether the current user has already made this contact a
                    // favourite.
                    var message = contact.IsFavorite ? String.Format("{0} {1}", contact.Name, StringTable.HasBecomeYourFriend) : String.Format("{0} {1}", contact.Name, StringTable.WantsToBeYourFriend);
                    var viewTalk = await _context.UI.Notify(StringTable.NewFriend, message, cancellationToken);
                    if (viewTalk)
                        _context.App.ShowContactOrScroll(contactId);
                }, null);
            }
        }
    }
}
