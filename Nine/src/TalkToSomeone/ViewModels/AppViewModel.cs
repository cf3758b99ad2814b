/*
 * Sets up app-wide state for the messaging client. Connection-state changes are mirrored into a
 * bindable IsConnecting flag. The global exception handler gets storage access, has the version
 * and platform attached to what it inspects, and uploads to the client after a five-second delay.
 * FirstTimeUserExperience reads the profile and its statistics, then may show the age-verification
 * and rate-me prompts and patch the matching flags in storage.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Nine.Application;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Storage;
using TalkToSomeone.Resources;
using System.ComponentModel;

namespace TalkToSomeone.ViewModels
{
	public class AppViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Read once from the informational version attribute of the assembly that holds
		/// MessagingContext, and falls back to an empty string when that value is null.
		/// </summary>
		public readonly static string Version = typeof(MessagingContext).GetTypeInfo().Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion ?? "";

		private readonly Func<ProfileViewModel> _profileFactory;
		private readonly MessagingContext _context;
		
		bool isConnecting;
		public bool IsConnecting 
		{
			get { return isConnecting; }
			set {
				// Skipping equal values keeps repeated connection events for the same state from
				// raising PropertyChanged again.
				if (isConnecting == value)
					return;
				
				isConnecting = value;
				OnPropertyChanged ("IsConnecting");
			}
		}

		public AppViewModel (Func<ProfileViewModel> profile, MessagingContext context, IClientInfoProvider info, IConnectionStateProvider connectionState)
		{
			_context = context;
			_profileFactory = profile;

			// Any state other than Connecting clears the flag.
			connectionState.ConnectionStateChanged += state => IsConnecting = (state == ConnectionState.Connecting);

			// provides the exception handler with context
			ExceptionHandler.Storage = () => context.Storage;
			ExceptionHandler.Inspector += e => {
				e.Version = Version;
				e.OperatingSystem = info.Platform;
			};

			// give connection 5 seconds to establish before we try to push exceptions
			Task.Delay (TimeSpan.FromSeconds (5))
				.ContinueWith (task => ExceptionHandler.Upload (context.Client));
		}

		public async Task FirstTimeUserExperience ()
		{
			var profile = await _profileFactory ().Load ();
			var ps = await _context.Storage.Get<ProfileStatistics> (_context.UserId);

			// The dialog appears only when config enables it and the profile is not yet verified.
			// Declining leaves AgeVerified false, so a later call asks again.
			if (_context.Config.ShowAgeVerification && !profile.AgeVerified && await _context.UI.Confirm (":)", StringTable.AgeVerification, StringTable.Yes)) {
				await _context.Storage.Patch<Profile> (_context.UserId, p => p.AgeVerified = true);
			}

			// if we are allowed to show rate me, we havent rated, and we sent more than the configured number of messages
			if (_context.Config.ShowRateMe && !profile.Rated && ps != null && ps.MessagesSent > _context.Config.MessageToSendBeforeReview) {
				// Rated is saved before the dialog, so the prompt is not offered again even if the
				// user declines.
				await _context.Storage.Patch<Profile> (_context.UserId, p => p.Rated = true);

				if (await _context.UI.Confirm (StringTable.RateMeDescription, StringTable.RateMe, StringTable.Yes))
					_context.UI.RateMe ();
			}
		}

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged (string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler (this, new PropertyChangedEventArgs (propertyName));
		}
	}
}
