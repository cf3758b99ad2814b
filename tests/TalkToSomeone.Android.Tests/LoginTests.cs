using System;
using System.Linq;
using Android.App;
using Android.Content;
using Xamarin.Auth;
using Xunit;
using static TalkToSomeone.DeviceTests.Device;

namespace TalkToSomeone.DeviceTests
{
    [Collection("Device")]
    public class LoginTests
    {
        readonly Device _device;

        public LoginTests(Device device) => _device = device;

        static int Button(string provider) => provider switch
        {
            "Facebook" => Resource.Id.loginFacebook,
            "Microsoft" => Resource.Id.loginMicrosoft,
            "Weibo" => Resource.Id.loginWeibo,
            _ => Resource.Id.loginAnonymous,
        };

        static OAuthSettings Settings(string provider) =>
            new[] { OAuthSettings.Facebook, OAuthSettings.Microsoft, OAuthSettings.Weibo }.First(o => o.Schema == provider);

        /// <summary>
        /// Continue as a guest, or sign in through a provider's page (answered with a redirect
        /// carrying a code): the main screen opens with that account; logging out launches the
        /// app again onto the login screen.
        /// </summary>
        [Theory]
        [InlineData(null, "Guest")]
        [InlineData("Facebook", "Bearer")]
        [InlineData("Microsoft", "Bearer")]
        [InlineData("Weibo", "Bearer")]
        public void SignInOpensTheMainScreenAndLogoutComesBack(string provider, string schema)
        {
            _device.LoggedOut();
            var before = AppState.Instance;
            Click(Button(provider));
            if (provider != null)
            {
                var page = Screen<WebAuthenticatorActivity>();
                Host.Invoke(() => page.Navigate(Settings(provider).CallbackUrl + "?code=" + Guid.NewGuid().ToString("N")));
            }
            Screen<MainActivity>();
            Until(() => AppState.Instance != before);
            Assert.Equal(schema, AppState.Instance.Account.Token.Schema);

            Logout();
            Screen<LoginActivity>();
        }

        /// <summary>After signing in, back leaves the app instead of going back to the login screen.</summary>
        [Fact]
        public void BackAfterSignInDoesNotReturnToTheLoginScreen()
        {
            _device.LoggedOut();
            Click(Resource.Id.loginAnonymous);
            Screen<MainActivity>();
            Host.Invoke(() => Host.CurrentActivity.OnBackPressed());

            Until(() => Host.CurrentActivity == null, "on " + Host.CurrentActivity?.GetType().Name);
            Host.Launch();
            Screen<MainActivity>();
        }

        /// <summary>A refused sign-in says so, and the login buttons are shown again.</summary>
        [Fact]
        public void AFailedSignInShowsTheButtonsAgain()
        {
            _device.LoggedOut();
            Click(Resource.Id.loginFacebook);
            var page = Screen<WebAuthenticatorActivity>();
            Host.Invoke(() => page.Navigate(OAuthSettings.Facebook.CallbackUrl + "?error=access_denied"));

            Answer(StringTable.ConnectFailed, true);

            Screen<LoginActivity>();
            Until(() => Shown(Resource.Id.login_inputs) && !Shown(Resource.Id.progress));
            Assert.Empty(Host.Crashes);
        }
    }
}
