/*
 * Tests matching between guests against the test server. Open starts a guest's AppState through a
 * FakeHost on the shared UI thread, recording traffic on a Wire, and returns only once the
 * notification listener has polled. The tests check that a match gives each side a stranger
 * contact, shown or only noticed depending on the open conversation. They also check that Start
 * sends a room and pairing directions taken from the profile, and that changing a pairing input
 * while matching restarts the request. Other test classes reuse Open and StoredContact.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Storage;
using Xunit;
using static TalkToSomeone.Tests.Wait;

namespace TalkToSomeone.Tests
{
    public class MatchTests : IClassFixture<ServerFixture>
    {
        readonly string _url;

        public MatchTests(ServerFixture server) => _url = server.Url;

        /// <summary>A guest's AppState made on the UI thread, returned once its listeners poll.</summary>
        internal static async Task<AppState> Open(UiThread ui, string url, FakeHost host, MessagingConfig config = null, Wire recorder = null, Account account = null)
        {
            recorder = recorder ?? new Wire();
            var state = await host.Start(ui, account ?? await Account.Guest(url), new ClientOptions(url, recorder) { UseMemoryStorage = true }, config);
            // Waiting for the first notification poll means the listener is live before the test
            // acts, so no match notification can arrive unheard.
            await Until(() => recorder.Count("GET notificationfrom") > 0);
            // An empty job on the UI thread finishes only after the work queued there before it,
            // so the state's startup handlers have run.
            await ui.Run(() => 0);
            return state;
        }

        internal static Task<Contact> StoredContact(AppState state, string contactId) =>
            state.Storage.Get<Contact>(StorageKey.Get(state.UserId, contactId));

        [Fact]
        public async Task TwoUsersMatchAndEachGetsAStrangerContact()
        {
            using var ui = new UiThread();
            FakeHost hostA = new FakeHost(), hostB = new FakeHost { OpenConversation = "someone else" };
            using var a = await Open(ui, _url, hostA);
            using var b = await Open(ui, _url, hostB);
            // Both sides must be matching at the same time to be paired; WaitAsync fails the test
            // after 10 seconds instead of letting it hang.
            Func<Task> matchBoth = () => Task.WhenAll(ui.Run(() => a.Match.Start()), ui.Run(() => b.Match.Start())).WaitAsync(TimeSpan.FromSeconds(10));

            await matchBoth();
            Assert.False(a.Match.IsMatching);
            // hostA has no open conversation, so the new contact is shown; hostB is in another
            // conversation and gets a notice only.
            await Until(() => hostA.Shown.Contains("contact " + b.UserId) && hostB.Notices.Count == 1);
            Assert.Equal("Stranger 1", (await StoredContact(a, b.UserId)).Name);
            Assert.Equal(FriendSource.Match, (await StoredContact(b, a.UserId)).AddedFrom);
            Assert.Equal(new[] { "You have a new match: Stranger 1" }, hostA.Notices);
            Assert.Empty(hostB.Shown); // in another conversation: a notice only

            // Matched again: the contact exists, so no new stranger and no notice.
            await matchBoth();
            // Gives a stray second stranger or notice time to appear before asserting that the
            // counts stayed at one.
            await Task.Delay(200);
            Assert.Equal(1, a.Profile.Data.StrangerCount);
            Assert.Single(hostA.Notices);
        }

        /// <summary>
        /// Per these rows: a group replaces the room; otherwise the room is the locale, or the
        /// language when the locale is empty, or the default language when both are null, with "-"
        /// and the age group added unless it is None; Random sends no From or To.
        /// </summary>
        [Theory]
        [InlineData("fr", "es", AgeGroup.None, PairingMode.Random, null, "fr", null, null)]
        [InlineData("", "es", AgeGroup.Between13And17, PairingMode.GirlToGuy, null, "es-Between13And17", "f", "m")]
        [InlineData(null, null, AgeGroup.Above50, PairingMode.GuyToGuy, null, "{default}-Above50", "m", "m")]
        [InlineData("fr", "fr", AgeGroup.Above50, PairingMode.GuyToGirl, "room", "room", "m", "f")]
        public async Task StartSendsTheRoomAndModeUntilStopped(string locale, string language, AgeGroup age, PairingMode mode, string group,
            string room, string from, string to)
        {
            using var ui = new UiThread();
            var recorder = new Wire();
            var config = new MessagingConfig();
            using var state = await Open(ui, _url, new FakeHost(), config, recorder);
            await state.Storage.Patch<Profile>(state.UserId, p => { p.Locale = locale; p.Language = language; p.AgeGroup = age; p.PairingMode = mode; });

            // Not awaited: the Start task runs until matching stops.
            var started = ui.Run(() => state.Match.Start(group));
            await Until(() => state.Match.IsMatching && recorder.Matches.Length > 0);
            var match = recorder.LastMatch;
            // The default language comes from the config, so the expected room is filled in here.
            Assert.Equal((room.Replace("{default}", config.DefaultLanguage), from, to), ((string)match["Group"], (string)match["From"], (string)match["To"]));

            await state.Match.Stop();
            await started.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.False(state.Match.IsMatching);
            // Stopping withdraws the match request with a DELETE as the last match call.
            Assert.StartsWith("DELETE", recorder.Matches.Last());
        }

        [Fact]
        public async Task ChangingAPairingInputWhileMatchingRestartsTheRequest()
        {
            using var ui = new UiThread();
            var recorder = new Wire();
            using var state = await Open(ui, _url, new FakeHost(), null, recorder);
            var started = ui.Run(() => state.Match.Start());
            await Until(() => recorder.Matches.Length == 1);

            // The age group is a pairing input, so a second match request goes out with the new
            // group.
            await ui.Run(() => state.Profile.ChangeAgeGroup(AgeGroup.Between25And34));
            await Until(() => recorder.Matches.Length == 2);
            Assert.EndsWith("-Between25And34", (string)recorder.LastMatch["Group"]);
            // The first Start task completes as its loop gives way to the restarted one, while
            // matching itself goes on.
            await started.WaitAsync(TimeSpan.FromSeconds(5)); // the first loop gave way
            Assert.True(state.Match.IsMatching);

            // Not a pairing input: no restart.
            await state.Storage.Patch<Profile>(state.UserId, p => p.Name = "Ann");
            // Gives a restart time to show up before checking that none happened.
            await Task.Delay(200);
            Assert.Equal(2, recorder.Matches.Length);
            await state.Match.Stop();
        }
    }
}
