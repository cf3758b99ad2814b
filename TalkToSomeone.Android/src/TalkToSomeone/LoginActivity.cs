/*
 * Login screen that completes a shared static task with the chosen account. The launcher calls the
 * static Authenticate to get a fresh task and then shows this activity. Each button runs a guest
 * or OAuth sign-in and resolves that task. OAuth goes through a web redirect authenticator that
 * captures the redirect URL and its "code" parameter, which are then exchanged for an account.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Nine.Service;
using Xamarin.Auth;
using Account = Nine.Service.Account;

namespace TalkToSomeone
{
    [Activity(
        Theme = "@style/App.Theme.Splash",
        Icon = "@drawable/icon",
        ScreenOrientation = ScreenOrientation.Portrait
        )]
	public class LoginActivity : AppCompatActivity
	{
		/// <summary>
		/// Shared between the launcher's static call and the button handlers, so only one login can
		/// be pending at a time.
		/// </summary>
		private static TaskCompletionSource<Account> s_authenticate = new TaskCompletionSource<Account>();

		public static Task<Account> Authenticate()
		{
			// A new source per request means a task that has already completed is never handed out
			// again.
			s_authenticate = new TaskCompletionSource<Account>();
			return s_authenticate.Task;
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.LoginActivity);

			FindViewById(Resource.Id.progress).Visibility = ViewStates.Gone;
			FindViewById<Button>(Resource.Id.loginAnonymous).Text = StringTable.Continue;
			FindViewById<TextView>(Resource.Id.login_privacy).MovementMethod = LinkMovementMethod.Instance;
			// The formatted string embeds two links; LinkMovementMethod is needed for taps on them
			// to open.
			FindViewById<TextView>(Resource.Id.login_privacy).TextFormatted = Html.FromHtml(string.Format("{0} <a href=\"http://chat-app.example/privacy\">{1}</a> {2} <a href=\"http://chat-app.example/terms\">{3}</a>", StringTable.VerifyTerms, StringTable.PrivacyPolicy, StringTable.And, StringTable.TermsOfService));

			FindViewById<Button>(Resource.Id.loginAnonymous).Click += (sender, e) => Authenticate(() => Account.Guest(ClientOptions.Default.Url, ClientOptions.Default.MessageHandler));
			FindViewById<ImageButton>(Resource.Id.loginFacebook).Click += (sender, e) => Authenticate(() => AuthenticateOAuth(OAuthSettings.Facebook));
			FindViewById<ImageButton>(Resource.Id.loginMicrosoft).Click += (sender, e) => Authenticate(() => AuthenticateOAuth(OAuthSettings.Microsoft));
			FindViewById<ImageButton>(Resource.Id.loginWeibo).Click += (sender, e) => Authenticate(() => AuthenticateOAuth(OAuthSettings.Weibo));
		}

		protected override void OnStart()
		{
			base.OnStart();
			// This activity does not derive from BaseActivity, so it sets Current itself for code
			// that shows UI through that reference.
			BaseActivity.Current = this;
		}

		protected override void OnResume()
		{
			base.OnResume();
			BaseActivity.Current = this;
		}

		private async void Authenticate(Func<Task<Account>> func)
		{
			try
			{
				FindViewById(Resource.Id.progress).Visibility = ViewStates.Visible;
				FindViewById(Resource.Id.login_inputs).Visibility = ViewStates.Gone;
				FindViewById(Resource.Id.login_privacy).Visibility = ViewStates.Gone;
				// TrySetResult makes repeat clicks harmless after the task has completed, because
				// only the first outcome is kept.
				s_authenticate.TrySetResult(await func());
			}
			catch (System.Exception e)
			{
				// Restores the inputs so the user can see the screen again after a failed sign-in.
				s_authenticate.TrySetException(e);
				FindViewById(Resource.Id.progress).Visibility = ViewStates.Gone;
				FindViewById(Resource.Id.login_inputs).Visibility = ViewStates.Visible;
				FindViewById(Resource.Id.login_privacy).Visibility = ViewStates.Visible;
			}
		}

		private async Task<Account> AuthenticateOAuth(OAuthSettings oauth)
		{
			var connect = await GetOAuthToken(this, oauth);
			// The provider's redirect code and URL are exchanged for an account on the default
			// server.
			return await Account.Connect(connect, ClientOptions.Default.Url, ClientOptions.Default.MessageHandler);
		}

		class CustomWebRedirectAuthenticator : WebRedirectAuthenticator
		{
			public string Code;
			public string RedirectUrl;

			public CustomWebRedirectAuthenticator(OAuthSettings oauth)
				: base(new Uri(oauth.RequestUrl), new Uri(oauth.CallbackUrl))
			{
			}

			protected override void OnRedirectPageLoaded(Uri url, System.Collections.Generic.IDictionary<string, string> query, System.Collections.Generic.IDictionary<string, string> fragment)
			{
				RedirectUrl = url.ToString();
				// Code stays null when the redirect has no "code" query parameter.
				query.TryGetValue("code", out Code);
				base.OnRedirectPageLoaded(url, query, fragment);
			}
		}

		public static Task<ConnectUser> GetOAuthToken(Activity activity, OAuthSettings oauth)
		{
            var tcs = new TaskCompletionSource<ConnectUser>();
			var auth = new CustomWebRedirectAuthenticator(oauth);

			// Provider comes from the settings' Schema, pairing the code with the provider that
			// issued it.
			auth.Completed += (sender, e) => tcs.TrySetResult(new ConnectUser { Provider = oauth.Schema, Code = auth.Code, Url = auth.RedirectUrl });
			auth.Error += (sender, e) => tcs.TrySetException(e.Exception);

			// The authenticator UI runs as a separate activity; the task completes when that flow
			// raises Completed or Error.
			activity.StartActivity(auth.GetUI(activity));

			return tcs.Task;
		}
	}
}
