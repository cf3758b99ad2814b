/*
 * Tests conversations between users of the ServerFixture server, each user a Peer with its own UI
 * thread, FakeHost, recording Wire and AppState over memory storage. Pair signs two guests in and
 * makes each the other's friend, and the base class disposes every peer after each test. Actions
 * run on the sender's UI thread; what the partner receives is then polled, either on the partner's
 * UI thread or with Wait.Until against stored records. Covered are text, typing and speaking
 * signals, images and contact cards, recorded audio, resending, and the per-message actions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Storage;
using Xunit;
using static TalkToSomeone.Tests.Wait;

namespace TalkToSomeone.Tests
{
    /// <summary>
    /// Users of the server stand-in, each an AppState on its own UI thread, disposed after each test.
    /// </summary>
    public abstract class ConversationTestBase : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// One signed-in user: its own UI thread, host answers and request recorder, with helpers
        /// that read its view models and stored records.
        /// </summary>
        public sealed class Peer : IDisposable
        {
            public readonly UiThread Ui = new UiThread();
            public readonly FakeHost Host = new FakeHost();
            public readonly Wire Net = new Wire();
            public AppState State;
            public string Id => State.UserId;

            public Task Befriend(string id) => State.Profile.AddFriend(id, "Friend");
            public Task<MessageListViewModel> Conversation(string id) => Ui.Run(() => State.GetMessageList(id));
            public Task<Contact> ContactOf(string id) => State.Storage.Get<Contact>(StorageKey.Get(Id, id));
            public async Task<Message[]> Stored(string id) => (await State.Storage.List<Message>(Id, id)).ToArray();
            public Task Until(Func<bool> condition, string what) => Wait.Until(condition, Ui, what);

            /// <summary>
            /// State is null if SignIn failed before Start returned, hence the null-conditional
            /// call.
            /// </summary>
            public void Dispose() { State?.Dispose(); Ui.Dispose(); }
        }

        readonly ServerFixture _server;
        readonly List<Peer> _peers = new List<Peer>();

        protected ConversationTestBase(ServerFixture server) => _server = server;

        protected async Task<Peer> SignIn(MessagingConfig config = null)
        {
            var p = new Peer();
            // The peer is listed before Start, so Dispose still frees its UI thread if Start
            // throws.
            _peers.Add(p);
            p.State = await p.Host.Start(p.Ui, await Account.Guest(_server.Url), new ClientOptions(_server.Url, p.Net) { UseMemoryStorage = true }, config);
            return p;
        }

        protected async Task<(Peer, Peer)> Pair()
        {
            // Both befriend each other, so each is a mutual friend of the other before any message
            // is sent.
            var (a, b) = (await SignIn(), await SignIn());
            await a.Befriend(b.Id);
            await b.Befriend(a.Id);
            return (a, b);
        }

        public void Dispose() => _peers.ForEach(p => p.Dispose());
    }

    public class ConversationTests : ConversationTestBase
    {
        public ConversationTests(ServerFixture server) : base(server) { }

        static async Task<MessageViewModel> Received(Peer user, MessageListViewModel list, Func<Message, bool> match)
        {
            MessageViewModel found = null;
            // Polls on the user's UI thread and keeps the first match in found, so the matching
            // view model is returned.
            await user.Until(() => (found = list.Messages.FirstOrDefault(m => match(m.Data))) != null, "the message is in the list");
            return found;
        }

        [Fact]
        public async Task TextReachesThePartnerWithUnreadCountLastMessageAndNoticeWhileClosed()
        {
            var (a, b) = await Pair();
            var list = await a.Conversation(b.Id);
            // A text of only whitespace sends nothing, so only the next text is counted as a PUT
            // message.
            await a.Ui.Run(() => list.Send(" \t "));
            await a.Ui.Run(() => list.Send(" hello \n there "));

            // The text is trimmed and its inner whitespace collapsed: " hello \n there " is sent
            // as "hello there".
            await a.Until(() => list.Messages.Count == 1 && list.Messages[0].Data.IsSent && list.Messages[0].Data.Text == "hello there", "the text is sent");
            Assert.Equal(1, a.Net.Count("PUT message"));
            await Until(async () => (await b.ContactOf(a.Id)) is Contact c && c.UnreadCount == 1 && c.LastMessage == "hello there" && b.Host.Notices.Count == 1, "B counts it unread and is told");
            Assert.EndsWith(": hello there", b.Host.Notices.Single());

            // With A's conversation open on B's host, the next message raises neither B's unread
            // count nor a notice.
            b.Host.OpenConversation = a.Id;
            await a.Ui.Run(() => list.Send("again"));
            await Until(async () => (await b.ContactOf(a.Id)).LastMessage == "again", "B's last message follows");
            // An empty run on B's UI thread lets work queued there before it finish, so the count
            // below is read after it.
            await b.Ui.Run(() => 0);
            Assert.Equal(1, (await b.ContactOf(a.Id)).UnreadCount);
            Assert.Single(b.Host.Notices);
            // Both messages are stored, listed newest first.
            Assert.Equal(new[] { "again", "hello there" }, (await b.Stored(a.Id)).Select(m => m.Text));
        }

        /// <summary>
        /// An open conversation's contact keeps following the stored one after the contact list has
        /// taken changes of it: a new message's unread count, then the changes that clearing makes.
        /// </summary>
        [Fact]
        public async Task TheConversationsContactFollowsTheStoredContact()
        {
            var (a, b) = await Pair();
            var contacts = await b.Ui.Run(() => b.State.ContactList);
            // B's contact list must hold A first, so it has taken the contact's changes before the
            // conversation does.
            await b.Until(() => contacts.Contacts.Any(c => c.Data.ContactId == a.Id), "B lists A");
            var partner = await b.Conversation(a.Id);
            var list = await a.Conversation(b.Id);
            await a.Ui.Run(() => list.Send("one"));
            await a.Ui.Run(() => list.Send("two"));
            await b.Until(() => partner.Contact.Data.UnreadCount == 2 && partner.Contact.Data.LastMessage == "two", "B's conversation counts both");
            await b.Ui.Run(() => partner.Contact.MarkMessagesAsRead());
            Assert.Equal(0, (await b.ContactOf(a.Id)).UnreadCount);

            await b.Ui.Run(() => partner.Clear());
            await b.Ui.Run(() => partner.Contact.Block());
            await b.Until(() => partner.Contact.GetCommands().Any(c => c.Name == StringTable.Unblock), "B's menu offers Unblock");
        }

        [Fact]
        public async Task DraftSendsTypingOnceAndTheRecorderShowsSpeaking()
        {
            var (a, b) = await Pair();
            var list = await a.Conversation(b.Id);
            var partner = await b.Conversation(a.Id);

            await a.Ui.Run(() => list.Draft("h"));
            await a.Ui.Run(() => list.Draft("hi"));
            // Drafting "h" and then "hi" sends a single typing signal.
            Assert.Equal(1, a.Net.Count("PUT typing"));
            Assert.Equal("hi", list.Contact.DraftMessage);
            await b.Until(() => partner.IsTyping && partner.ActionStatus.EndsWith(StringTable.Typing), "B sees A typing");

            await a.Ui.Run(() => list.Draft(""));
            await a.Ui.Run(() => list.Draft("x"));
            // Emptying the draft and typing again sends a second one.
            Assert.Equal(2, a.Net.Count("PUT typing"));
            await a.Ui.Run(() => list.Send("x"));
            Assert.Null(list.Contact.DraftMessage);

            await a.Ui.Run(() => list.BeginAudio());
            Assert.True(list.IsRecording);
            await b.Until(() => partner.IsSpeaking, "B sees A speaking");
            // With send false the recording is dropped, so the only message is the "x" sent above.
            await a.Ui.Run(() => list.EndAudio(send: false));
            Assert.False(list.IsRecording);
            Assert.Equal(1, a.Net.Count("PUT message"));
        }

        [Fact]
        public async Task ImageIsUploadedDownloadedAgainAfterFailureShownAndSavedAndCardOpensItsContact()
        {
            var (a, b) = await Pair();
            var bytes = RandomNumberGenerator.GetBytes(3000);
            // The expected image id is the lowercase hex SHA-1 of the picked bytes.
            var id = Convert.ToHexString(SHA1.HashData(bytes)).ToLowerInvariant();
            var partner = await b.Conversation(a.Id);
            var list = await a.Conversation(b.Id);
            a.Host.PickedImage = new MemoryStream(bytes);
            await a.Ui.Run(() => list.SendImage());

            Assert.Equal(id, list.Messages.Single().Data.ImageId);
            Assert.True(await a.State.LocalBlob.Exists(id));
            // SendImage has uploaded the image before returning, since B's blob store already
            // holds it.
            Assert.True(await b.State.Blob.Exists(id));

            var image = await Received(b, partner, m => m.ImageId == id);
            // Only B's downloads of the blob fail, so the first Download leaves the image marked
            // failed.
            b.Net.Fail = "GET blob";
            await b.Ui.Run(() => image.Download());
            Assert.True(image.IsDownloadFailed);
            b.Net.Fail = null;
            // A tap on a failed image downloads it again.
            await b.Ui.Run(() => image.Tap());
            Assert.False(image.IsDownloadFailed);
            Assert.Equal("memory:" + id, image.Image.Uri); // the downloaded copy in the local cache

            // A tap on a downloaded image shows it on the host.
            await b.Ui.Run(() => image.Tap());
            Assert.Contains("image " + image.Image.Uri, b.Host.Shown);
            await b.Ui.Run(() => image.Save());
            Assert.Contains("saved/" + id + ".jpg", b.Host.Toasts);

            await a.Ui.Run(() => list.SendContactCard("carded"));
            var card = await Received(b, partner, m => m.ContactCard == "carded");
            await b.Ui.Run(() => card.Tap());
            Assert.Contains("contact carded", b.Host.Shown);
        }

        // 8 kHz 8-bit mono: 8000 bytes a second, the header counted in.
        static MemoryStream Wave(int length)
        {
            var w = new BinaryWriter(new MemoryStream());
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(length - 8); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(length - 44); w.Write(RandomNumberGenerator.GetBytes(length - 44));
            // Rewound so the reader starts at the RIFF header.
            w.BaseStream.Position = 0;
            return (MemoryStream)w.BaseStream;
        }

        [Theory]
        [InlineData(8000, true)]
        [InlineData(1600, false)]
        public async Task RecordedAudioLongerThan200MsIsSentWithItsDuration(int length, bool sent)
        {
            var (a, b) = await Pair();
            var list = await a.Conversation(b.Id);
            a.Host.RecordedAudio = Wave(length);
            await a.Ui.Run(() => list.BeginAudio());
            await a.Ui.Run(() => list.EndAudio());

            Assert.Equal(sent ? 1 : 0, a.Net.Count("PUT message"));
            if (!sent)
                return;
            var audio = list.Messages.Single().Data;
            // The duration is the length over 8000 bytes a second: 8000 bytes give 1 s.
            Assert.Equal(TimeSpan.FromSeconds(length / 8000.0), audio.AudioDuration);
            Assert.True(await b.State.Blob.Exists(audio.AudioId));
        }

        [Fact]
        public async Task FailedMessageIsResentOnTap()
        {
            var (a, b) = await Pair();
            var list = await a.Conversation(b.Id);
            a.Net.Fail = "PUT message";
            await a.Ui.Run(() => list.Send("retry me"));
            await a.Until(() => list.Messages.Count == 1 && list.Messages[0].IsSendFailed, "the message fails");
            // The failure is stored on the message too, not only shown on its view model.
            Assert.Equal(MessageStatus.Failed, (await a.Stored(b.Id)).Single().Status);

            a.Net.Fail = null;
            // Tapping the failed message sends it again, and it stays the only message in the
            // list.
            await a.Ui.Run(() => list.Messages.Single().Tap());
            await a.Until(() => list.Messages.Count == 1 && list.Messages[0].Data.IsSent, "the message is resent");
            await Until(async () => (await b.Stored(a.Id)).Any(m => m.Text == "retry me"), "B receives it");
        }

        [Fact]
        public async Task MessageActionsCopyTranslateDeleteAndClear()
        {
            var (a, b) = await Pair();
            StringTable.Culture ??= System.Globalization.CultureInfo.CurrentUICulture; // as the launcher sets it
            var list = await a.Conversation(b.Id);
            await a.Ui.Run(() => list.Send("Hello"));
            await a.Ui.Run(() => list.Send("Bye"));
            await a.Until(() => list.Messages.Count(m => m.Data.IsSent) == 2, "both are sent");
            var hello = list.Messages[0];

            await a.Ui.Run(() => hello.Copy());
            Assert.Contains("clipboard Hello", a.Host.Shown);

            await a.Ui.Run(() => hello.Translate());
            // The translation is stored on the message and shown on its view model, ending with
            // the original text.
            await a.Until(() => list.Messages[0].ShowTranslatedTextUI && list.Messages[0].Data.TranslatedText.EndsWith("] Hello"), "the translation is stored");

            await a.Ui.Run(() => list.Messages[1].Delete());
            await a.Until(() => list.Messages.Single().Data.Text == "Hello", "Bye is gone");

            // Clear asks for confirmation; declined, the stored message stays.
            a.Host.ConfirmAnswer = false;
            await a.Ui.Run(() => list.Clear());
            Assert.Single(await a.Stored(b.Id));
            a.Host.ConfirmAnswer = true;
            await a.Ui.Run(() => list.Clear());
            Assert.Empty(await a.Stored(b.Id));
            // An empty list also has no commands left to offer.
            await a.Until(() => list.Messages.Count == 0 && !list.GetCommands().Any(), "the list is empty");
        }
    }
}
