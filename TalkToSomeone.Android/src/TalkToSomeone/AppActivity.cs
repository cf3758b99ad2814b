/*
 * Process entry point and app-wide hooks. The launcher activity installs the crash handlers, and
 * in the first OnStart of the process it configures HTTP and SQLite and migrates old storage. On
 * each start it loads or creates an account, publishes AppState and moves to MainActivity on a
 * fresh task. If no account exists, login is delegated to LoginActivity through its static task.
 * The same object serves as the app's view facade, querying and steering whichever activity
 * BaseActivity.Current points at. A GCM listener service turns push payloads into notifications.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Gcm;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Java.Lang;
using Nine.Application;
using Nine.Service;
using Nine.Service.Http;
using Nine.Service.Messaging;
using Nine.Storage;
using Nine.Transport;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;
using ModernHttpClient;

namespace TalkToSomeone
{
	[Activity(
		Theme = "@style/App.Theme.Splash",
		MainLauncher = true,
		NoHistory = true,
		Icon = "@drawable/icon",
		ScreenOrientation = ScreenOrientation.Portrait)]
	public class AppActivity : AppCompatActivity, IChatApp, IView, IView<ViewChange>, Java.Lang.Thread.IUncaughtExceptionHandler
	{
		/// <summary>
		/// Static, so the one-time setup runs once per process even though NoHistory creates a new
		/// instance on each launch.
		/// </summary>
		static bool s_started;

		readonly IClientInfoProvider _info;

		readonly IAppUI _ui = new AppUI(() => BaseActivity.Current)
		{
			SmallIcon = Resource.Drawable.ic_stat_ic_notification,
			LargeIcon = Resource.Drawable.icon_256
		};

		public AppActivity()
		{
			// Java, Xamarin, AppDomain and unobserved-task failures are all routed to
			// ExceptionHandler.Error.
			Java.Lang.Thread.DefaultUncaughtExceptionHandler = this;
			AndroidEnvironment.UnhandledExceptionRaiser += (sender, e) => ExceptionHandler.Error(e.Exception);
			AppDomain.CurrentDomain.UnhandledException += (sender, e) => ExceptionHandler.Error(e.ExceptionObject as System.Exception);
			System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (sender, e) => ExceptionHandler.Error(e.Exception);

			_info = new ClientInfoProvider(this, "YOUR_GCM_SENDER_ID");
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			BaseActivity.Current = this;
			this.SetContentView(Resource.Layout.SplashScreen);

			var manager = (NotificationManager)GetSystemService(NotificationService);
			// Clears any pending push notification posted by AppUI when the app opens.
			manager.Cancel(AppUI.NotificationId);
		}

		protected override async void OnStart()
		{
			base.OnStart();

			if (!s_started)
			{
				s_started = true;

				HttpClientSettings.DefaultMessageHandler = new NativeMessageHandler();
				// We need to provide SqlitePlatform before accessing any storage
				ClientStorageProvider.SqlitePlatform = new SQLitePlatformAndroid();
				// The device's Android ID keys the data protection used while migrating old file
				// storage into SQLite.
				var id = Settings.Secure.GetString(ContentResolver, Settings.Secure.AndroidId);
				await Migrations.MigrateToSqlite(new FileStorage(), new DataProtecter(id));

				// app will be launched again
				AppState.OnInvalidate(() => LaunchApp());
			}

			LaunchApp();
		}

		private async Task LaunchApp()
		{
			StringTable.Culture = CultureInfo.CurrentUICulture;
			// No transport is passed, so the storage is local only.
			var container = new StorageContainer(new ClientStorageProvider(transport: null));
			// Login runs only when no stored account exists; it shows LoginActivity and waits for
			// its result, while LoginError shows a retry prompt.
			var account = await Account.LoadOrCreate(Login, container, error: LoginError);
			AppState.Instance = new AppState(account, this.ToSynchronizedView(), this, _ui, new MediaLibrary(() => BaseActivity.Current), _info);
			this.StartActivityNoBackStack<MainActivity>();

			// After ten seconds the splash background is swapped for the brand color; the
			// continuation runs on the UI context because it touches views.
			Task.Delay(10000).ContinueWith(_ =>
			{
				Window.SetBackgroundDrawable(null);
				FindViewById(Resource.Id.frame).SetBackgroundColor(AppTheme.Current.BrandColor.ToColor());
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		private Task<Account> Login()
		{
			this.StartActivityNoBackStack<LoginActivity>();
			return LoginActivity.Authenticate();
		}

		private Task LoginError(System.Exception e)
		{
			return _ui.Confirm(":(", StringTable.ConnectFailed, StringTable.Yes);
		}

		public void UncaughtException(Java.Lang.Thread thread, Throwable ex)
		{
			if (ex != null)
			{
				// A Java throwable with no managed inner exception is reduced to its message.
				ExceptionHandler.Error(ex.InnerException ?? new System.Exception(ex.Message));
			}
		}

		public bool InAnyConversation()
		{
			return BaseActivity.Current is MessageActivity;
		}

		public bool InConversation(string contactId)
		{
			var activity = BaseActivity.Current as MessageActivity;
			// A paused message screen does not count, so callers can still notify while it is in
			// the background.
			return (activity != null && !activity.IsPaused && activity.ContactId == contactId);
		}

		public bool IsMessageListNearBottom(string contactId)
		{
			var activity = BaseActivity.Current as MessageActivity;
			return (activity != null && activity.ContactId == contactId && activity.IsNearBottom);
		}

		public void ScrollMessageListToBottom(string contactId)
		{
			var activity = BaseActivity.Current as MessageActivity;
			if (activity != null && activity.ContactId == contactId)
			{
				activity.ScrollToBottom();
			}
		}

		public void ShowContact(string contactId)
		{
			ExceptionHandler.Try(async () =>
			{
				var intent = new Intent(BaseActivity.Current, typeof(MessageActivity));
				intent.PutExtra("id", contactId);

				// Finishes screens one at a time, waiting 10 ms between them and trying at most
				// ten times, until MainActivity is current; then it opens the conversation above
				// it.
				for (var i = 0; i < 10; i++)
				{
					if (BaseActivity.Current is MainActivity) break;
					BaseActivity.Activity?.Finish();
					await Task.Delay(10);
				}
				BaseActivity.Current.StartActivity(intent);
			}).Ignore();
		}

		public void ShowImage(string[] images, int selected)
		{
			// Passed through static fields instead of intent extras, so they must be set before
			// the activity starts.
			ImageViewerActivity.SelectedImage = selected;
			ImageViewerActivity.Images = images;
			BaseActivity.Current.StartActivity(typeof(ImageViewerActivity));
		}

		public void UpdateView(ViewChange change)
		{
			var activity = BaseActivity.Current as IView;
			// Skips itself so the change is not forwarded back into this launcher.
			if (activity != null && activity != this)
			{
				((IView<ViewChange>)activity).UpdateView(change);
			}
		}
	}

	[Service(Exported = false), IntentFilter(new string[] { "com.google.android.c2dm.intent.RECEIVE" })]
	public class AppGcmListenerService : GcmListenerService
	{
		private readonly IAppUI _ui;

		public AppGcmListenerService()
		{
			_ui = new AppUI(this)
			{
				SmallIcon = Resource.Drawable.ic_stat_ic_notification,
				LargeIcon = Resource.Drawable.icon_256,
				NotificationActivityType = typeof(AppActivity)
			};
		}

		public override void OnMessageReceived(string from, Bundle data)
		{
			// Title and subtitle come from the push data bundle; AppActivity.OnCreate later
			// cancels the resulting notification.
			ExceptionHandler.Try(() => _ui.Notify(data.GetString("title"), data.GetString("subtitle")));
		}
	}
}
