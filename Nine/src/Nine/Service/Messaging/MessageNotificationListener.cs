using Nine.Service;
using Nine.Storage;
using System;
using System.Linq;
using System.Threading;
using Nine.Application;
using Nine.Transport;
using TalkToSomeone.Resources;
using AppState = TalkToSomeone.AppState;
using Contact = TalkToSomeone.Contact;

namespace Nine.Service.Messaging
{
    public class MessageNotificationListener : INotificationListener
    {
        private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;
        private readonly AppState _context;
        private readonly MessagingConfig _config;
        private readonly IChatApp _ui;

        public MessageNotificationListener(AppState context)
        {
            _context = context;
            _config = context.Config;
            _ui = context.App;
        }

        public void HandleNotification(TransportListener http, Nine.Storage.IStorage storage)
        {
            http.On<Message>(m => { OnMessage(m); return Tasks.Completed; });
            storage.On<Message>(OnUpdateLastMessage, true);
        }

        private void OnMessage(Message m)
        {
            ExceptionHandler.Try(async () =>
            {
                if (m.To != _context.UserId) return;
                var contactId = m.From;
                var contact = await _context.Storage.Get<Contact>(StorageKey.Get(_context.UserId, contactId));
                if (contact == null) return;

                m.To = m.From;
                m.UserId = _context.UserId;
                if (await _context.Storage.Add(m) && _ui != null)
                {
                    _syncContext.Post(async _ =>
                    {
                        if (!_ui.InConversation(contactId))
                        {
                            await _context.Storage.Patch<Contact>(StorageKey.Get(_context.UserId, contactId), c =>
                            {
                                c.UnreadCount++;
                            });
                        }
                        if (!_ui.InConversation(contactId))
                        {
                            var notified = await _context.UI.Notify(StringTable.NewMessage, m.ToString(), NotificationCancellations.GetTokenFor(contactId, TimeSpan.FromSeconds(10)));
                            if (notified)
                            {
                                _context.App.ShowContact(contactId);
                            }
                        }
                    }, null);
                }
            });
        }

        private void OnUpdateLastMessage(Message m)
        {
            ExceptionHandler.Try(async () =>
            {
                if (m == null) return;
                if (string.IsNullOrEmpty(m.From)) return;
                if (string.IsNullOrEmpty(m.To)) return;
                if (m.UserId != _context.UserId) return;

                var messages = await _context.Storage.Page<Message>(1, _context.UserId, m.To).ConfigureAwait(false);
                var lastMessage = messages.Select(x => x.AsText()).LastOrDefault() ?? "";
                var userId = _context.UserId == m.From ? m.To : m.From;
                await _context.Storage.Patch<Contact>(StorageKey.Get(_context.UserId, userId),
                    c => c.LastMessage != lastMessage,
                    c =>
                    {
                        c.LastMessage = lastMessage;
                        c.Time = LamportTimestamp.Current.Next();
                    });
            });
        }
    }
}
