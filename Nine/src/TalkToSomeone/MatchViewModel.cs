/*
 * Runs the match request loop and turns match notifications into new contacts. Start builds a
 * pairing group from the profile, replaces any pending TaskCompletionSource and re-sends the Match
 * request every 60 seconds until that source completes. OnMatchMessage completes the source with
 * the matched user id. Stop or a newer Start completes it with null. A profile change during
 * matching restarts the loop. HandleNotification registers the two handlers that drive these
 * cases.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nine;
using Nine.Application;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Storage;
using Nine.Transport;

namespace TalkToSomeone
{
    public class MatchViewModel : INotificationListener
    {
        private readonly AppState _context;
        private readonly MessagingConfig _config;
        private readonly Func<ProfileViewModel> _profileFactory;
        private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;
        private TaskCompletionSource<string> _completion;

        /// <summary>
        /// True only while a Start loop is waiting. With no source yet the expression is null,
        /// which ?? turns into false.
        /// </summary>
        public bool IsMatching => !_completion?.Task.IsCompleted ?? false;

        public MatchViewModel(Func<ProfileViewModel> profile, AppState context, MessagingConfig config)
        {
            _config = config;
            _profileFactory = profile;
            _context = context;
        }

        public void HandleNotification(TransportListener transport, IStorage storage)
        {
            transport.On<MatchMessage>(OnMatchMessage);
            storage.On<Profile>(_context.UserId, OnProfile);
        }

        public Task Start(string group = null)
        {
            return ExceptionHandler.Try(async () =>
            {
                var profile = _profileFactory().Data;

                // Resolve locale for pairing.
                var locale = profile.Locale;
                // Falls back from Locale to Language to the configured default language.
                if (string.IsNullOrEmpty(locale))
                {
                    locale = profile.Language;
                }
                if (string.IsNullOrEmpty(locale))
                {
                    locale = _config.DefaultLanguage;
                }

                var roomName = locale;
                // For example, locale "en" plus an age group gives "en-" followed by the enum
                // value's name. A non-empty group argument replaces this room name.
                if (profile.AgeGroup != AgeGroup.None)
                {
                    roomName = roomName + "-" + profile.AgeGroup;
                }

                var match = new Match
                {
                    Count = 2,
                    From = _config.PairingModeFrom[profile.PairingMode],
                    To = _config.PairingModeTo[profile.PairingMode],
                    Group = !string.IsNullOrEmpty(group) ? group : roomName,
                };

                var tcs = new TaskCompletionSource<string>();
                // Completing the previous source with null ends the earlier Start's resend loop
                // before this call takes over the field.
                _completion?.TrySetResult(null);
                _completion = tcs;
                // Redraws now that IsMatching reads true.
                _context.View.UpdateView();
                try
                {
                    Task t;
                    do
                    {
                        await _context.Transport.Put(match);
                        // Re-sends the request whenever 60 seconds pass without a completion. The
                        // loop exits only when this call's own source completes.
                        t = await Task.WhenAny(tcs.Task, Task.Delay(TimeSpan.FromSeconds(60)));
                    }
                    while (t != tcs.Task);
                }
                finally
                {
                    // Also runs when Put throws, so the view stops showing matching either way.
                    _context.View.UpdateView();
                }
            });
        }

        public Task Stop()
        {
            return ExceptionHandler.Try(async () =>
            {
                // Ends the waiting Start loop with no contact before the Match request is removed
                // from the transport.
                _completion?.TrySetResult(null);
                return _context.Transport.Delete<Match>();
            }, null);
        }

        private async Task OnMatchMessage(MatchMessage message)
        {
            if (message.Users == null || _context.UserId == null)
                return;

            // The contact is the first listed user other than this one, or null if every entry
            // equals this user.
            var contactId = message.Users.FirstOrDefault(x => x != _context.UserId);

            // Hands the contact to the waiting Start loop and ends its resend cycle, even when the
            // contact already exists.
            _completion?.TrySetResult(contactId);

            // Check if contact exist.
            var contact = await _context.Storage.Get<Contact>(StorageKey.Get(_context.UserId, contactId));
            // A known contact gets no new friend entry, no counter increment and no notification.
            if (contact != null)
                return;

            var profileVm = _profileFactory();
            var profile = profileVm.Data;
            // The count is saved before the friend is added, so each new stranger gets the next
            // number.
            ++profile.StrangerCount;
            await _context.Storage.Put(profile);

            // Add a new friend named after the stranger count.
            var name = StringTable.Stranger + " " + (profile.StrangerCount % 100);
            // The suffix is the stranger count modulo 100, so a count of 123 gives 23. Profiles
            // whose language starts with "zh" get the number from ToChineseNumber, with no space
            // before it.
            if (profile.Language != null && profile.Language.StartsWith("zh"))
            {
                name = StringTable.Stranger + _config.ToChineseNumber(profile.StrangerCount % 100);
            }
            await profileVm.AddFriend(contactId, name, FriendSource.Match);

            // No notification is shown while already talking to this contact. When no conversation
            // is open at all, the contact is also shown directly.
            if (!_context.App.InConversation(contactId))
            {
                NotifyMatched(contactId, name);
                if (!_context.App.InAnyConversation())
                {
                    _context.App.ShowContactOrScroll(contactId);
                }
            }
        }

        private void NotifyMatched(string contactId, string name)
        {
            ExceptionHandler.Try(async () =>
            {
                // The notification's token cancels after 10 seconds. The contact opens only when
                // Notify returns true.
                var ok = await _context.UI.Notify(StringTable.Matched, name, new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);
                if (ok)
                {
                    _context.App.ShowContactOrScroll(contactId);
                }
            }).Ignore();
        }

        private void OnProfile(Profile value, Profile oldValue)
        {
            ExceptionHandler.Try(async () =>
            {
                if (IsMatching)
                {
                    // A restart happens only when no old value exists or a field that feeds the
                    // room name or pairing mode changed. Start then ends the current loop itself
                    // by completing its source with null.
                    if (oldValue == null || value.AgeGroup != oldValue.AgeGroup || value.PairingMode != oldValue.PairingMode ||
                        value.Language != oldValue.Language || value.Locale != oldValue.Locale)
                    {
                        await Start();
                    }
                }
            }).Ignore();
        }
    }
}
