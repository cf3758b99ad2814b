using System.Linq;
using Android.App;
using Android.Views;
using Xunit;
using static TalkToSomeone.DeviceTests.Device;

namespace TalkToSomeone.DeviceTests
{
    [Collection("Device")]
    public class SplashTests
    {
        readonly Device _device;

        public SplashTests(Device device) => _device = device;

        /// <summary>
        /// First launch over an older install: its "Data" folder (written through the Android
        /// FileStorage and DataProtecter) is moved into SQLite and removed, the old guest is
        /// loaded and the main screen opened; the server refuses its token, so the account is
        /// dropped and the app launches again onto the login screen.
        /// </summary>
        [Fact]
        public void FirstLaunchMigratesOldDataLoadsTheAccountAndLaunchesAgainWhenItIsRefused()
        {
            Assert.False(_device.DataFolderLeft);
            Assert.Equal(new[] { "hi", "yo" }, _device.MigratedMessages.Select(m => m.Text));
            Assert.All(_device.MigratedMessages, m => Assert.Equal((_device.OldUser, "u2"), (m.UserId, m.To)));
            Assert.Equal(_device.OldUser, _device.FirstAccount);
            Assert.Null(_device.MigratedCredential); // refused, so deleted
        }

        /// <summary>Issue 8: a device without a usable account shows the login screen's views.</summary>
        [Fact]
        public void WithoutAnAccountTheLoginScreenShowsItsViews()
        {
            _device.LoggedOut();
            foreach (var id in new[] { Resource.Id.loginAnonymous, Resource.Id.loginFacebook, Resource.Id.loginMicrosoft, Resource.Id.loginWeibo, Resource.Id.login_inputs, Resource.Id.login_privacy })
                Assert.True(Shown(id), id.ToString());
            Assert.False(Shown(Resource.Id.progress));
            Assert.Empty(Host.Crashes);
        }
    }
}
