/*
 * Tests the contact list's view models and the contact actions against the ServerFixture server,
 * opening states with MatchTests.Open on a UiThread. FakeHost answers confirmations and text
 * inputs in place of the user, and records the notices, toasts and shown items that the asserts
 * read. Changes made off the UI thread are awaited with Wait.Until, which polls the condition on
 * the UI thread when one is given.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nine.Storage;
using Xunit;
using static TalkToSomeone.Tests.MatchTests;
using static TalkToSomeone.Tests.Wait;

namespace TalkToSomeone.Tests
{
    public class ContactTests : IClassFixture<ServerFixture>
    {
        readonly string _url;

        public ContactTests(ServerFixture server) => _url = server.Url;

        [Fact]
        public async Task ContactListIsSortedKeepsItsViewModelsAndDeletesStrangers()
        {
            using var ui = new UiThread();
            var host = new FakeHost();
            var wire = new Wire();
            // The Wire records this state's requests, so the test can wait for the list's first
            // findbykey sync.
            using var state = await Open(ui, _url, host, recorder: wire);
            foreach (var id in new[] { "friend", "fan", "stranger" })
                await state.Profile.AddFriend(id, id);
            var list = await ui.Run(() => state.ContactList);
            // Contacts were added as friend, fan, stranger, and the list shows them in reverse
            // order, the latest first.
            await Until(() => list.Contacts.Select(c => c.Data.ContactId).SequenceEqual(new[] { "stranger", "fan", "friend" }), ui);
            // The list's first sync with the server lands before the changes below: SyncedStorage
            // lets a late remote answer overwrite a newer local write.
            await Until(() => wire.Count("GET findbykey") > 0);
            await Task.Delay(500);

            // The friend is last in the list, as the first one added.
            var friend = await ui.Run(() => list.Contacts.Last());
            await ui.Run(() => friend.SetFavorite()); // on the UI thread, as in the app
            // The fan's change is written straight to storage, off the UI thread, and the list
            // must still pick it up.
            await state.Storage.Patch<Contact>(StorageKey.Get(state.UserId, "fan"), c => c.LikesMe = true);
            await Until(() => list.Contacts.First() == friend && friend.Data.IsFavorite, ui); // kept, and first: its Time moved on

            // Two changes written off the UI thread while it is busy: the list applies the last
            // one, which its view model already holds, and keeps the view model.
            var busy = ui.Run(() => { Thread.Sleep(300); return 0; });
            foreach (var count in new[] { 1, 2 })
                await state.Storage.Patch<Contact>(StorageKey.Get(state.UserId, "friend"), c => c.UnreadCount = count);
            await busy;
            // Same instance, not just an equal one: the view model is reused rather than rebuilt.
            Assert.Same(friend, await ui.Run(() => list.Contacts.First()));
            Assert.Equal(2, friend.Data.UnreadCount);

            // DeleteStrangers asks for confirmation first; declining leaves every contact stored.
            host.ConfirmAnswer = false;
            await state.ContactList.DeleteStrangers();
            Assert.NotNull(await StoredContact(state, "stranger"));
            host.ConfirmAnswer = true;
            await state.ContactList.DeleteStrangers();
            // Only the stranger goes: the fan likes this user and the friend is a favorite.
            await Until(() => list.Contacts.Select(c => c.Data.ContactId).OrderBy(id => id).SequenceEqual(new[] { "fan", "friend" }), ui);
            Assert.Null(await StoredContact(state, "stranger"));
        }

        [Fact]
        public async Task FriendRequestIsSentIgnoredAcceptedAndDeleted()
        {
            using var ui = new UiThread();
            // Each host's input answer is the name given to the partner when that partner is made
            // a favorite.
            FakeHost hostA = new FakeHost { InputAnswer = "Bob" }, hostB = new FakeHost { InputAnswer = "Ann" };
            using var a = await Open(ui, _url, hostA);
            using var b = await Open(ui, _url, hostB);
            // Actions run on the UI thread, as in the app, where pushed changes are applied too.
            await ui.Run(() => a.Profile.AddFriend(b.UserId, "Stranger 1"));
            await ui.Run(() => b.Profile.AddFriend(a.UserId, "Stranger 2"));
            var bob = await ui.Run(() => a.GetContact(b.UserId));
            var ann = await ui.Run(() => b.GetContact(a.UserId));

            await ui.Run(() => bob.SetFavorite());
            // Favoriting asked for a name through the host, and the answer "Bob" replaced the name
            // "Stranger 1".
            Assert.Equal("Bob", (await StoredContact(a, b.UserId)).Name);
            // B is notified under B's own name for A, "Stranger 2".
            await Until(() => ann.HasFriendRequest && hostB.Notices.Contains("New friend: Stranger 2 wants to be your friend"));

            await ui.Run(() => ann.IgnoreFriendRequest());
            Assert.True((await StoredContact(b, a.UserId)).FriendRequestIgnored);
            Assert.False(ann.HasFriendRequest);

            hostA.OpenConversation = b.UserId; // a mutual friend is told even in the conversation
            hostA.NotifyAnswer = true;
            await ui.Run(() => ann.SetFavorite());
            // Once both like each other, A is told the friendship took, under the new name, and
            // the open conversation scrolls to B.
            await Until(() => bob.Data.LikesMe && hostA.Notices.Contains("New friend: Bob is now your friend") && hostA.Shown.Contains("scroll " + b.UserId));

            await ui.Run(() => bob.Delete());
            Assert.Null(await StoredContact(a, b.UserId));
            // A's delete reaches B, whose contact then records DeletedMe and no longer LikesMe.
            await Until(() => ann.Data.DeletedMe && !ann.Data.LikesMe);
            // A contact that deleted this user offers nothing but reporting abuse.
            Assert.Equal(new[] { StringTable.ReportAbuse }, ann.GetCommands().Select(c => c.Name));
        }

        [Fact]
        public async Task ContactActionsChangeTheStoredContact()
        {
            using var ui = new UiThread();
            var host = new FakeHost();
            using var state = await Open(ui, _url, host);
            var sam = await state.Profile.AddFriend("sam", "Stranger 3");
            Func<Task<Contact>> stored = () => StoredContact(state, "sam");

            // An empty answer leaves the nickname unset.
            host.InputAnswer = "";
            await sam.SetNickName();
            Assert.False((await stored()).NicknameSet);
            host.InputAnswer = "Sam";
            await sam.SetNickName();
            Assert.Equal("Sam", (await stored()).Name);

            await state.Storage.Patch<Contact>(sam.Key, c => c.UnreadCount = 3);
            await sam.MarkMessagesAsRead();
            Assert.Equal(0, (await stored()).UnreadCount);

            // The full menu for a contact who is not blocked; with includeDelete the Delete entry
            // carries the contact's name.
            Assert.Equal(new[] { StringTable.AddAsFriend, StringTable.SetNickName, StringTable.ReportAbuse, StringTable.Block, StringTable.Delete + " Sam" },
                sam.GetCommands(includeDelete: true).Select(c => c.Name));
            await sam.Block();
            Assert.True((await stored()).IsBlocked);
            // Polled, because the blocked state reaches the view model after Block returns.
            await Until(() => sam.GetCommands().Any(c => c.Name == StringTable.Unblock));
            // The compact menu of a blocked contact drops Report Abuse and Block, and its Delete
            // has no name.
            Assert.Equal(new[] { StringTable.AddAsFriend, StringTable.SetNickName, StringTable.Delete },
                sam.GetCommands(includeDelete: true, compact: true).Select(c => c.Name));
            await sam.Unblock();
            Assert.False((await stored()).IsBlocked);

            await sam.ReportAbuse();
            Assert.Contains(StringTable.ThanksForReporting, host.Toasts);

            // Delete also waits for confirmation, so a declined answer keeps the contact stored.
            host.ConfirmAnswer = false;
            await sam.Delete();
            Assert.NotNull(await stored());
            host.ConfirmAnswer = true;
            await sam.Delete();
            Assert.Null(await stored());
        }
    }
}
