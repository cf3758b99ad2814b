/*
 * Tests message list and notification rules using the users that ConversationTestBase signs in.
 * Alone befriends a random id that no server user owns, so the conversation holds only what the
 * test stores or pushes. The tests cover paging newest first while listing in time order, or
 * reversed by config. They also cover message field validation, the send status of in-flight and
 * orphaned messages, and incoming pushes where a duplicate counts once and senders who are not
 * contacts are dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Nine.Service.Messaging;
using Nine.Transport;
using Xunit;
using static TalkToSomeone.Tests.Wait;

namespace TalkToSomeone.Tests
{
    public class MessageRulesTests : ConversationTestBase
    {
        public MessageRulesTests(ServerFixture server) : base(server) { }

        /// <summary>
        /// A user with one contact that is no user of the server, so nothing comes back from it.
        /// </summary>
        async Task<(Peer, string)> Alone(MessagingConfig config = null)
        {
            var a = await SignIn(config);
            var peer = "peer" + Guid.NewGuid().ToString("N");
            await a.Befriend(peer);
            return (a, peer);
        }

        /// <summary>
        /// The text is the minute, so the tests read order from the texts; times count from a fixed
        /// UTC base, so minute 3 is 00:03.
        /// </summary>
        static Message From(string user, string sender, string to, int minute, MessageStatus status = MessageStatus.Sent) => new Message
        {
            UserId = user, From = sender, To = to, Text = minute.ToString(), Status = status,
            Time = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMinutes(minute),
        };

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task MessagesLoadNewestFirstInStepsAndListInTimeOrder(bool reversed)
        {
            var (a, peer) = await Alone(new MessagingConfig { ReverseMessageList = reversed });
            // Because 7 and 25 share no factor, i*7%25 visits each minute 0 to 24 once, in the
            // order 0, 7, 14, 21, 3, and so on, so storage order is not time order.
            foreach (var minute in Enumerable.Range(0, 25).Select(i => i * 7 % 25))
                await a.State.Storage.Put(From(a.Id, peer, peer, minute));
            var list = await a.Conversation(peer);
            // Expected texts in display order: Texts(15, 25) is "15" to "24" ascending, or
            // descending when the list is reversed.
            IEnumerable<string> Texts(int from, int to) => Enumerable.Range(from, to - from).Select(i => i.ToString()).OrderBy(t => reversed ? -int.Parse(t) : int.Parse(t));

            // The first page is the newest 10 of 25, minutes 15 to 24.
            await a.Until(() => list.Messages.Count == 10, "the first page is in");
            Assert.Equal(Texts(15, 25), list.Messages.Select(m => m.Data.Text));
            // Each load adds up to 10 older messages: 10, then the last 5, after which there are
            // no more.
            Assert.Equal(10, await list.MessagesLoader.LoadMoreItemsAsync(10));
            Assert.Equal(5, await list.MessagesLoader.LoadMoreItemsAsync(10));
            Assert.False(list.MessagesLoader.HasMoreItems);
            Assert.Equal(Texts(0, 25), await a.Ui.Run(() => list.Messages.Select(m => m.Data.Text).ToList()));

            var toSend = new List<string>();
            list.MessageToSendAdded += m => toSend.Add(m.Data.Text);
            await a.Ui.Run(() => list.Send("new"));
            // A sent message goes at the end of the list, or at the front when it is reversed.
            await a.Until(() => list.Messages.Count == 26 && (reversed ? list.Messages.First() : list.Messages.Last()).Data.Text == "new", "a sent message lists as the newest");
            Assert.Contains("new", await a.Ui.Run(() => toSend.ToList()));
        }

        [Fact]
        public void MessageIdsAndPhonesFollowTheirPatterns()
        {
            // The last argument checks every property, not only the required ones.
            bool Valid(Message m) => Validator.TryValidateObject(m, new ValidationContext(m), null, true);
            Assert.True(Valid(new Message { From = "u1234567", To = "u" + Guid.NewGuid().ToString("N") }));
            Assert.False(Valid(new Message { From = "u1" }));
            Assert.False(Valid(new Message { From = "u1234567,{}" }));
            Assert.True(new RegularExpressionAttribute(Const.Phone).IsValid("+8613800138000"));
        }

        [Fact]
        public async Task InFlightMessageStaysSendingAndOrphanedOneTurnsFailed()
        {
            var (a, peer) = await Alone();
            // A message stored as Sending before the list exists has no send running, so the list
            // shows it as failed.
            await a.State.Storage.Put(From(a.Id, a.Id, peer, 0, MessageStatus.Sending));
            var list = await a.Conversation(peer);
            await a.Until(() => list.Messages.Count == 1 && list.Messages[0].IsSendFailed, "the orphan shows as failed");

            // Holding the PUT keeps the send in flight until Release is set.
            a.Net.Hold = "PUT message";
            var sending = a.Ui.Run(() => list.Send("in flight"));
            await a.Until(() => list.Messages.Count == 2, "the message is stored before it is sent");
            Assert.True(await a.Ui.Run(() => list.Messages[1].IsSending && !list.Messages[1].IsSendFailed));
            // A view model built again while the send runs, as a list refresh does, sees it sending too.
            Assert.True((await a.Ui.Run(() => new MessageViewModel(list.Messages[1].Data, list, a.State))).IsSending);

            a.Net.Release.SetResult();
            await sending;
            await a.Until(() => list.Messages.Count == 2 && list.Messages[1].Data.IsSent, "the message is sent");
        }

        /// <summary>
        /// Hands pushes straight to the handlers, so one notification can come twice.
        /// </summary>
        sealed class Pushes : TransportListener
        {
            readonly List<Func<Message, Task>> _handlers = new List<Func<Message, Task>>();

            public Pushes(ITransport transport) : base(transport) { }

            /// <summary>
            /// Each handler ignores messages that are not of type T.
            /// </summary>
            public override IDisposable On<T>(Func<T, Task> action, bool runOnSyncContext = true)
            {
                _handlers.Add(m => m is T t ? action(t) : Task.CompletedTask);
                return null;
            }

            /// <summary>
            /// Calls every handler without awaiting, so two pushes of one message are handled at
            /// the same time.
            /// </summary>
            public void Push(Message m) => _handlers.ForEach(h => h(m));
        }

        [Fact]
        public async Task IncomingDuplicateIsStoredAndCountedOnceAndStrangersAreDropped()
        {
            var (a, peer) = await Alone();
            var pushes = new Pushes(a.State.Transport);
            // Subscribes the listener's handlers on the pushes, done on the UI thread.
            await a.Ui.Run(() => { new MessageNotificationListener(a.State).HandleNotification(pushes, a.State.Storage); return 0; });

            pushes.Push(From(peer, peer, a.Id, 1));
            pushes.Push(From(peer, peer, a.Id, 1));
            // The next messages come once the first is in, as on the wire: the last-message updates
            // of messages arriving together may land in either order.
            await Until(async () => (await a.ContactOf(peer)).LastMessage == "1", "the first message is in");
            // The sender is no contact of the user, so this message must not be stored.
            pushes.Push(From("stranger", "stranger", a.Id, 2));
            pushes.Push(From(peer, peer, a.Id, 3));

            // Unread count 2 is messages 1 and 3: the duplicate and the stranger's message add
            // nothing.
            await Until(async () => (await a.ContactOf(peer)).UnreadCount == 2 && a.Host.Notices.Count == 2, "both messages are counted");
            await a.Ui.Run(() => 0);
            // Stored messages come back newest first.
            Assert.Equal(new[] { "3", "1" }, (await a.Stored(peer)).Select(m => m.Text));
            Assert.Empty(await a.Stored("stranger"));
            var contact = await a.ContactOf(peer);
            Assert.Equal((2, "3", 2), (contact.UnreadCount, contact.LastMessage, a.Host.Notices.Count));
        }
    }
}
