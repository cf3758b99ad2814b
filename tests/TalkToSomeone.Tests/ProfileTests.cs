/*
 * Tests profile actions on a guest AppState opened with MatchTests.Open against the test server.
 * They check that settings are stored and applied to the view, that a background image is uploaded
 * and reset, that an account is linked, unlinked and logged out behind confirmations, and that
 * feedback is sent only with content. They also check first-run defaults and a rating prompt shown
 * once. ViewRecorder notes the theme or culture in effect when the view is told of a change, so
 * the applied values are checked, not only the stored ones.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Nine.Service;
using Nine.Service.Messaging;
using Xunit;
using static TalkToSomeone.Tests.MatchTests;
using static TalkToSomeone.Tests.Wait;

namespace TalkToSomeone.Tests
{
    public class ProfileTests : IClassFixture<ServerFixture>
    {
        readonly string _url;

        public ProfileTests(ServerFixture server) => _url = server.Url;

        /// <summary>Records the theme and culture in use when the view is told they changed.</summary>
        sealed class ViewRecorder : FakeHost, IView<ViewChange>
        {
            public readonly ConcurrentQueue<string> Changes = new ConcurrentQueue<string>();

            void IView<ViewChange>.UpdateView(ViewChange change)
            {
                // Only theme and language changes are recorded; any other change is ignored.
                if (change == ViewChange.Theme)
                    Changes.Enqueue(AppTheme.Current == AppTheme.Dark ? "dark" : "light");
                else if (change == ViewChange.Language)
                    Changes.Enqueue(StringTable.Culture.Name);
            }
        }

        [Fact]
        public async Task SettingsAreStoredAndApplied()
        {
            using var ui = new UiThread();
            var view = new ViewRecorder();
            using var state = await Open(ui, _url, view);
            var profile = state.Profile;
            // The order matters: "ko" sets language and locale, "ja" then sets the locale alone,
            // so "zh-Hant" changes only the language, leaving language zh-Hant and locale ja.
            await profile.ChangeMode(PairingMode.GirlToGirl);
            await profile.ChangeAgeGroup(AgeGroup.Between18And24);
            await profile.ChangeLanguage("ko"); // the locale follows the language...
            await profile.ChangeLocale("ja");
            await profile.ChangeLanguage("zh-Hant"); // ...unless it was set on its own
            await profile.ChangeTheme(ThemeType.Dark);
            // "en" and "light" are filtered out as values from startup, and Distinct drops a
            // change reported more than once.
            Assert.Equal(new[] { "ko", "zh-Hant", "dark" }, view.Changes.Where(c => c != "en" && c != "light").Distinct()); // the applied language is a static that other tests' profiles share

            var stored = await state.Storage.Get<Profile>(state.UserId);
            // Changing the mode explicitly also marks it as chosen.
            Assert.Equal((PairingMode.GirlToGirl, true, AgeGroup.Between18And24, "zh-Hant", "ja", ThemeType.Dark),
                (stored.PairingMode, stored.PairingModeChoosen, stored.AgeGroup, stored.Language, stored.Locale, stored.ThemeType));

            // A null language falls back to the config's default language.
            await profile.ChangeLanguage(null);
            await profile.ChangeTheme(ThemeType.Light);
            Assert.Equal(state.Config.DefaultLanguage, profile.Data.Language);
        }

        [Fact]
        public async Task BackgroundIsUploadedAndReset()
        {
            using var ui = new UiThread();
            var bytes = new byte[] { 1, 2, 3, 4 };
            using var state = await Open(ui, _url, new FakeHost { PickedImage = new MemoryStream(bytes) });
            await state.Profile.ChangeBackground();
            var id = state.Profile.Data.BackgroundImageId;
            Assert.NotNull(id);
            Assert.True(state.Profile.ShowResetBackground);
            using (var http = new HttpClient())
                Assert.Equal(bytes, await http.GetByteArrayAsync(_url + "blob/" + id));

            await state.Profile.ResetBackground();
            Assert.Null(state.Profile.Data.BackgroundImageId);
            Assert.False(state.Profile.ShowResetBackground);
        }

        [Fact]
        public async Task AccountIsLinkedUnlinkedAndLoggedOut()
        {
            using var ui = new UiThread();
            var host = new FakeHost();
            using var state = await Open(ui, _url, host);
            var profile = state.Profile;
            // Each authentication gives a fresh code, as a real sign-in would.
            Func<OAuthSettings, Task<ConnectUser>> authenticate = o => Task.FromResult(new ConnectUser { Provider = o.Schema, Code = Guid.NewGuid().ToString() });
            await profile.LinkAccountTo(OAuthSettings.Facebook, authenticate);
            await Until(() => profile.IsConnectedToFacebook, ui);

            // Linking an account that is already linked asks the third argument; false keeps the
            // link, true unlinks it and clears Connects.
            await profile.LinkAccountTo(OAuthSettings.Facebook, authenticate, () => Task.FromResult(false));
            Assert.True(await ui.Run(() => profile.IsConnectedToFacebook));
            await profile.LinkAccountTo(OAuthSettings.Facebook, authenticate, () => Task.FromResult(true));
            await Until(() => profile.Connects.Count == 0, ui);

            var loggedOut = 0;
            profile.LoggedOut += () => loggedOut++;
            // With the confirmation refused, Logout does nothing and LoggedOut is not raised.
            host.ConfirmAnswer = false;
            await profile.Logout();
            Assert.Equal(0, loggedOut);
            host.ConfirmAnswer = true;
            await profile.Logout();
            Assert.Equal(1, loggedOut);
        }

        [Fact]
        public async Task FeedbackIsSentOnlyWithContent()
        {
            using var ui = new UiThread();
            var host = new FakeHost();
            var recorder = new Wire();
            using var state = await Open(ui, _url, host, null, recorder);
            // Whitespace-only feedback is not sent, so there is a single thanks toast and a single
            // PUT feedback call.
            await state.Profile.SendFeedback(" ");
            await state.Profile.SendFeedback("Nice app", "a@b.c");
            Assert.Equal(1, host.Toasts.Count(t => t == StringTable.ThanksForFeedback));
            Assert.Contains("\"Nice app\"", recorder.Calls.Single(s => s.StartsWith("PUT feedback")));
        }

        [Fact]
        public async Task FirstRunSetsTheLanguageAndAsksForARatingOnce()
        {
            using var ui = new UiThread();
            var host = new FakeHost();
            // With this setting the test expects the rating prompt already on the first open.
            var config = new MessagingConfig { MessageToSendBeforeReview = -1 };
            using (var state = await Open(ui, _url, host, config))
            {
                var stored = await state.Storage.Get<Profile>(state.UserId);
                // The first run stores the default language as both language and locale, and Rated
                // is set once the prompt was shown.
                Assert.Equal((config.DefaultLanguage, config.DefaultLanguage, true), (stored.Language, stored.Locale, stored.Rated));
                Assert.Equal(new[] { "rate" }, host.Shown);

                // The next run of the same account is not asked again.
                using (await Open(ui, _url, host, config, account: state.Account))
                    Assert.Single(host.Shown);
            }
        }
    }
}
