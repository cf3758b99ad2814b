/*
 * Runs the random-stranger search for the current user and turns each match into a new friend.
 * Start builds a Match request from the profile and sends it again every 60 seconds until a
 * TaskCompletionSource is completed. That source is completed by Stop, by a newer Start, or by
 * OnMatchMessage once a matched user has been handled. HandleNotification routes incoming
 * MatchMessage notifications and changes to the user's own Profile into this class, and a relevant
 * profile change while searching restarts the search. An idle loop started by the constructor
 * raises Jump every 30 seconds while no search is running.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;

using Nine;
using Nine.Service;
using Nine.Storage;
using Nine.Application;
using Nine.Service.Messaging;
using TalkToSomeone.Resources;
using System.Linq;

namespace TalkToSomeone.ViewModels
{
    public class MatchViewModel : INotifyPropertyChanged, INotificationListener
    {
        private readonly MessagingContext _context = null;
        private readonly IGeolocator _geolocator = null;
        private readonly MessagingConfig _config = null;
        private readonly Func<string, ContactViewModel> _contact;
        private readonly Func<ProfileViewModel> _profileFactory;
        /// <summary>
        /// Captured at construction, so match notifications are later posted back to the thread
        /// that created this view model.
        /// </summary>
        private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;
        /// <summary>
        /// Shared by Start, Stop and OnMatchMessage; completing it ends the wait loop of the Start
        /// that created it.
        /// </summary>
        private TaskCompletionSource<string> _completion;

        public event Action Jump;
        /// <summary>
        /// Counts Start calls that are still running. OnProfile can start a new search while one is
        /// in progress, so two calls may overlap briefly, and IsMatching must stay true until both
        /// have finished.
        /// </summary>
        private int _matchCount;
        private bool _IsMatching;
        private bool _IsJumping;
        public bool IsMatching { get { return _IsMatching; } set { if (_IsMatching != value) { _IsMatching = value; OnPropertyChanged(nameof(IsMatching)); } } }
        public bool IsJumping { get { return _IsJumping; } set { if (_IsJumping != value) { _IsJumping = value; OnPropertyChanged(nameof(IsJumping)); } } }

        public MatchViewModel(Func<ProfileViewModel> profile, Func<string, ContactViewModel> contact, MessagingContext context, MessagingConfig config, IGeolocator geolocator)
        {
            _config = config;
            _contact = contact;
            _profileFactory = profile;
            _context = context;
            _geolocator = geolocator;

            // Fire-and-forget loop that runs for the lifetime of this object.
            JumpWhenIdle();
        }

        public void HandleNotification(ISyncSource http, IStorage storage)
        {
            // Notifications may arrive on any thread; posting keeps OnMatchMessage and the
            // property changes it causes on the captured context.
            http.On<MatchMessage>(x => _syncContext.Post(_ => OnMatchMessage(x), null));
            storage.On<Profile>(_context.UserId, OnProfile, true);
        }

        public Task Toggle(string group = null)
        {
            return IsMatching ? Stop() : Start(group);
        }

        public async Task Start(string group = null)
        {
            try
            {
                // Not awaited: the location lookup and profile patch run in the background, so the
                // match built below uses whatever GeoLocation the profile held at this moment.
                UpdateGeoLocation();

                _matchCount++;
                IsMatching = _matchCount > 0;
                var profile = _profileFactory().Data;

                // Default lanugage.
                var language = string.IsNullOrEmpty(profile.Language) ? _config.DefaultLanguage : profile.Language;
                // Age groups split the search, so language "en" with a known age group becomes
                // "en-" followed by that group's enum name.
                if (profile.AgeGroup != AgeGroup.Unkown)
                {
                    language += "-" + profile.AgeGroup;
                }

                // A Count of 2 asks for a pair, and From and To come from the config tables for
                // the profile's pairing mode. An explicit group argument takes the place of the
                // language-based group.
                var match = new Match
                {
                    Count = 2,
                    From = _config.PairingModeFrom[profile.PairingMode],
                    To = _config.PairingModeTo[profile.PairingMode],
                    Location = profile.GeoLocation,
                    Group = !string.IsNullOrEmpty(group) ? group : language,
                };

                // Set the completion source so we notify Stop when we're stopping to search
                var tcs = _completion;
                // Completing the previous source ends any earlier Start's loop, so only the newest
                // search keeps re-sending its request.
                if (tcs != null) tcs.TrySetResult(null);
                tcs = _completion = new TaskCompletionSource<string>();

                // IMPL: When a match is found, this service method will return. If nothing is
                // found - say a timeout has elapsed, this service method will immediately return as
                // well! This is different from MatchMessage notify (the way we find match).
                do
                {
                    // A running search clears the idle pulse, and JumpWhenIdle will not pulse
                    // again while IsMatching is true.
                    IsJumping = false;
                    // Each pass sends the same request again. The loop exits only when tcs
                    // completes; otherwise it puts again after 60 seconds.
                    await _context.Client.Put(match);
                } while (await Task.WhenAny(tcs.Task, Task.Delay(TimeSpan.FromSeconds(60))) != tcs.Task);
            }
            finally
            {
                // Runs on both completion and exception, so the counter always drops back and
                // IsMatching turns false when the last search ends.
                _matchCount--;
                IsMatching = _matchCount > 0;
            }
        }

        private void UpdateGeoLocation()
        {
            if (_geolocator == null)
                return;

            ExceptionHandler.Try(async () =>
            {
                var location = await _geolocator.FindAsync();
                if (location != null)
                {
                    // Written straight to storage. The resulting Profile change reaches OnProfile,
                    // but location is not one of the fields that restarts a search.
                    await _context.Storage.Patch<Profile>(_context.UserId, p => p.GeoLocation = location);
                }
            });
        }

        /// <summary>
        /// Deleting the Match withdraws the search request before the waiting Start is released.
        /// </summary>
        public async Task Stop()
        {
            // Stop searching
            await _context.Client.Delete<Match>();

            // Notify that we're done searching
            var tcs = _completion;
            // Completing with null wakes the waiting Start, so its finally block can clear
            // IsMatching.
            if (tcs != null) tcs.TrySetResult(null);
        }

        /// <summary>
        /// Invoked when a negotiation is found.
        /// </summary>
        private void OnMatchMessage(MatchMessage message)
        {
            ExceptionHandler.Try(async () =>
            {
                // Stays null if the sanity check returns early, so the waiter is then completed
                // with null.
                string contactId = null;
                try
                {
                    // Sanity check
                    if (message.Users == null || _context.UserId == null)
                        return;

                    // Find the other user
                    contactId = message.Users.FirstOrDefault(x => x != _context.UserId);

                    // Check if we're already connected with this user
                    var contact = await _context.Storage.Get<Contact>(_context.UserId, contactId);
                    // An existing contact means this pair has already been matched. The method
                    // returns, but the finally block still ends the search.
                    if (contact != null)
                        return;

                    // Get the next stranger name
                    var profile = _profileFactory().Data;
                    // The counter is saved before naming, so each match gets a new number even if
                    // adding the friend fails later. For example, StrangerCount 123 becomes 124,
                    // which gives the stranger string followed by " 24".
                    profile.StrangerCount++;
                    await _context.Storage.Put(profile);

                    // Match the two users with Stranger name. 
                    var name = StringTable.Stranger + " " + profile.StrangerCount % 100;
                    // For profiles whose language starts with "zh", the number is formatted by the
                    // config's ToChineseNumber and no space is added.
                    if (profile.Language != null && profile.Language.StartsWith("zh"))
                    {
                        name = StringTable.Stranger + _config.ToChineseNumber(profile.StrangerCount % 100);
                    }

                    // The friend is added with FriendSource.RandomMatch before any notification is
                    // shown.
                    await _contact(contactId).AddFriend(name, FriendSource.RandomMatch);

                    // Show the match
                    if (!_context.App.InConversation(contactId))
                    {
                        // Notifies only when the user isn't already talking to this contact. If no
                        // conversation is open at all, the contact is also shown right away.
                        NotifyMatched(contactId, name);
                        if (!_context.App.InAnyConversation())
                        {
                            _context.App.ShowContact(contactId);
                        }
                    }
                }
                finally
                {
                    // We're done with searching, add the friend or caught the exception.
                    // This will stop the search Match waiter.
                    var tcs = _completion;
					// Runs after success, early return or exception, so every handled match
					// message ends the current search's wait.
					if (tcs != null) tcs.TrySetResult(contactId);
                }
            });
        }

        /// <summary>
        /// Notify the user that a match has been made.
        /// </summary>
        private void NotifyMatched(string contactId, string name)
        {
            ExceptionHandler.Try(async () =>
            {
                // The notification is cancelled after 10 seconds, and the contact is opened only
                // if the user accepts it.
                var yes = await _context.UI.Notify(StringTable.Matched, name, (new CancellationTokenSource(TimeSpan.FromSeconds(10))).Token);
                if (yes)
                {
                    _context.App.ShowContact(contactId);
                }
            });
        }

        /// <summary>
        /// Invoked when we should re-start matching.
        /// </summary>
        private void OnProfile(Profile value, Profile oldValue)
        {
            // Profile changes are ignored when no search is running.
            if (IsMatching)
            {
                ExceptionHandler.Try(async () =>
                {
                    // Calls Start without a group, so an explicitly chosen group is replaced by
                    // the language group. The previous search ends when Start completes its
                    // source.
                    if (value.AgeGroup != oldValue.AgeGroup || value.PairingMode != oldValue.PairingMode || value.Language != oldValue.Language)
                    {
                        // If an option has been changed (with AgeGroup or PairingMode also Language), search for matches again.
                        await Start();
                    }
                });
            }
        }

        private void JumpWhenIdle()
        {
            ExceptionHandler.Try(async () =>
            {
                // Show the pulse every 30s on idle
                while (true)
                {
                    // After a pulse, IsJumping stays true until something clears it, such as
                    // Start, so Jump fires once per idle period and not every 30 seconds.
                    await Task.Delay(TimeSpan.FromSeconds(30));
                    if (IsJumping || IsMatching)
                        continue;

                    IsJumping = true;
                    if (Jump != null)
                        Jump();
                }
            });
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised on the calling thread. The IsMatching and IsJumping setters call it only when the
        /// value actually changes.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
