/*
 * Drives app startup. The constructor links connection-state changes to view refreshes and sends
 * handled errors to a toast. Start runs an optional first-run pass before it starts the
 * notification handler. That pass fills in the profile language, makes sure a statistics record
 * exists and may ask once for a rating.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Nine;
using Nine.Application;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Storage;
using Nine.Transport;

namespace TalkToSomeone
{
	public class AppViewModel
    {
		/// <summary>
		/// Read from the informational version attribute of the assembly that holds AppState;
		/// becomes an empty string when that attribute's value is null.
		/// </summary>
		public static readonly string Version = typeof (AppState).GetTypeInfo().Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion ?? "";

		private readonly Func<ProfileViewModel> _profileFactory;
		private readonly AppState _context;
        private readonly NotificationHandler _notificationHandler;
        private readonly IConnectionStateProvider _connectionState;

        public bool IsConnecting => _connectionState.IsConnecting;

	    public AppViewModel(NotificationHandler notificationHandler, Func<ProfileViewModel> profile, AppState context, IConnectionStateProvider connectionState)
		{
			_context = context;
            _notificationHandler = notificationHandler;
			_profileFactory = profile;
            _connectionState = connectionState;
            // Every connection state change redraws the view, so IsConnecting is read again.
            connectionState.ConnectionStateChanged += state => _context.View.UpdateView();
            ExceptionHandler.OnError = text => _context.UI.Toast("", text);
        }

		/// <summary>
		/// The first-run pass is awaited before the notification handler starts, so handlers begin
		/// after any default language has been written. The pass runs inside ExceptionHandler.Try,
		/// whose OnError was set in the constructor.
		/// </summary>
		public async void Start()
		{
            if (_context.Config.ShowFirstTimeExperience)
            {
                await ExceptionHandler.Try(FirstTimeExperience);
            }

		    _notificationHandler.Start();
		}

        private async Task FirstTimeExperience()
        {
            // Set up language
            var profile = _profileFactory().Data;
            if (string.IsNullOrEmpty(profile.Language))
            {
                // Set language
                await _context.Storage.Patch<Profile>(_context.UserId, p => p.Language = p.Locale = _context.Config.DefaultLanguage);
            }

            // Check review
            var ps = await _context.Storage.Get<ProfileStatistics>(_context.UserId);
            if (ps == null)
            {
                await _context.Storage.Put(ps = new ProfileStatistics { UserId = _context.UserId });
            }

            // Prompts only when messages sent strictly exceed the threshold: with a threshold of
            // 10, 11 sent prompts and 10 does not. Rated is stored before the dialog, so the
            // prompt is not repeated whether the user accepts or declines.
            if (_context.Config.ShowRateMe && !profile.Rated && ps.MessagesSent > _context.Config.MessageToSendBeforeReview)
            {
                await _context.Storage.Patch<Profile>(_context.UserId, p => p.Rated = true);
                if (await _context.UI.Confirm(StringTable.RateMeDescription, StringTable.RateMe, StringTable.Yes, null))
                {
                    _context.UI.RateMe();
                }
            }
        }
    }
}
