/*
 * Tests the HTTP transport, connection-state reporting and notification listener against the
 * shared server fixture. Several tests route calls through Wire, a handler that logs calls and can
 * fail or hold them. With it, a transport can point at a dead address yet still reach the server,
 * or fail on cue with no server at all. The connecting indicator is expected to debounce:
 * connecting shows only after about two seconds, and clears at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Transport;
using Xunit;
using static TalkToSomeone.Tests.Wait;

namespace TalkToSomeone.Tests
{
    public class TransportTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture _server;

        public TransportTests(ServerFixture server) => _server = server;

        [Fact]
        public async Task AppStateShowsOfflineAfterTheDebounceAndOnlineAtOnce()
        {
            // The echo address is a dead port; the transport reaches the server through the handler.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Stopping the listener frees the port, so nothing answers there.
            listener.Stop();
            // Fail "" matches every call, since every string starts with the empty string, and
            // Error makes each one throw; Port sends calls on to the server once Fail is cleared.
            var handler = new Wire { Port = new Uri(_server.Url).Port, Fail = "", Error = new HttpRequestException("offline") };
            var account = await Account.Guest(_server.Url);
            var watch = Stopwatch.StartNew();
            using var ui = new UiThread();
            var host = new FakeHost();
            using var state = await host.Start(ui, account, new ClientOptions($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/api/", handler));
            await Until(() => state.AppViewModel.IsConnecting);
            // Connecting must not show before about two seconds of failures.
            Assert.True(watch.Elapsed > TimeSpan.FromSeconds(1.9), watch.Elapsed.ToString());
            Assert.True(host.Updates > 0);

            handler.Fail = null;
            // Clearing Fail lets calls through, and one successful Post is enough to show online
            // at once.
            Assert.Equal(account.UserId, (await state.Transport.Post(new Login())).UserId);
            Assert.False(state.AppViewModel.IsConnecting);
        }

        /// <summary>
        /// Reports connecting and then recovery within the debounce; neither may be passed on.
        /// </summary>
        [Fact]
        public async Task ConnectingUndoneWithinTheDebounceIsNeverShown()
        {
            var provider = new Provider();
            var indicator = new ConnectionStateIndicator(provider);
            var reports = new List<bool>();
            indicator.ConnectionStateChanged += reports.Add;
            provider.Report(true);
            provider.Report(false);
            // 2.5 s is longer than the roughly two-second debounce seen in the test above.
            await Task.Delay(2500);
            Assert.Empty(reports);
            Assert.False(indicator.IsConnecting);
        }

        /// <summary>
        /// Report raises the event directly, standing in for a transport.
        /// </summary>
        class Provider : IConnectionStateProvider
        {
            public bool IsConnecting { get; set; }
            public event Action<bool> ConnectionStateChanged;
            public void Report(bool connecting) => ConnectionStateChanged?.Invoke(connecting);
        }

        [Fact]
        public async Task AppStateListenersReceiveMatchMessageAndContactNotifications()
        {
            var a = await Account.Guest(_server.Url);
            var b = await Account.Guest(_server.Url);
            using var ui = new UiThread();
            var host = new FakeHost();
            using var state = await host.Start(ui, a, new ClientOptions(_server.Url));
            var other = new HttpTransport(_server.Url, b.Token.ToString());
            // A random group keeps this pairing apart from other tests on the same server.
            var group = Guid.NewGuid().ToString("N");
            await state.Transport.Put(new Match { Group = group });
            await other.Put(new Match { Group = group });
            // Both guests put a Match in one group; a's listener is expected to raise a Matched
            // notice through the host.
            await Until(() => host.Notices.Any(n => n.StartsWith(StringTable.Matched)));

            await other.Put(new Message { From = b.UserId, To = a.UserId, Text = "hi" });
            await other.Put(new Contact { UserId = b.UserId, ContactId = a.UserId, IsFavorite = true });
            await Until(() => host.Notices.Any(n => n.StartsWith(StringTable.NewMessage)) &&
                              host.Notices.Any(n => n.StartsWith(StringTable.NewFriend)));
        }

        [Theory]
        [InlineData(HttpStatusCode.OK, PackageStatus.Ok)]
        [InlineData(HttpStatusCode.Unauthorized, PackageStatus.Unauthorized)]
        [InlineData(HttpStatusCode.PreconditionFailed, PackageStatus.PreconditionFailed)]
        [InlineData(HttpStatusCode.NotFound, PackageStatus.NotFound)]
        [InlineData(HttpStatusCode.InternalServerError, PackageStatus.Failed)]
        public async Task HttpStatusMapsToPackageStatusAndOnly401RaisesUnauthorized(HttpStatusCode status, PackageStatus expected)
        {
            // Fail "" with no Error answers every call with Status without contacting the address.
            var transport = new HttpTransport("http://127.0.0.1:9/api/", "Guest abc", new Wire { Fail = "", Status = status });
            var unauthorized = 0;
            transport.Unauthorized += () => unauthorized++;

            Assert.Equal(expected, (await transport.Send(new DefaultRequest<Login>(new Login()))).Status);
            // Only 401 raises Unauthorized, and exactly once.
            Assert.Equal(status == HttpStatusCode.Unauthorized ? 1 : 0, unauthorized);
        }

        [Theory]
        [InlineData(200, "hang", typeof(OperationCanceledException), true)] // the deadline passes
        [InlineData(0, "cancel", typeof(TaskCanceledException), false)]      // the caller cancelled a long poll
        [InlineData(0, "fail", typeof(HttpRequestException), true)]          // a long poll lost the network
        public async Task FailedSendThrowsAndReportsConnectingUnlessCancelled(int timeout, string kind, Type error, bool connecting)
        {
            // Release is never set, so a "hang" call waits until the 200 ms deadline cancels it;
            // the other rows throw at once.
            var handler = new Wire
            {
                Hold = kind == "hang" ? "" : null,
                Fail = "",
                Error = kind == "cancel" ? new TaskCanceledException() : kind == "fail" ? new HttpRequestException() : null,
            };
            var transport = new HttpTransport("http://127.0.0.1:9/api/", null, handler);
            var reports = new List<bool>();
            transport.ConnectionStateChanged += reports.Add;
            var watch = Stopwatch.StartNew();

            var e = await Assert.ThrowsAnyAsync<Exception>(() => transport.Send(
                new HttpClient(handler, false) { BaseAddress = new Uri("http://127.0.0.1:9/api/") }, new DefaultRequest<Login>(new Login()), timeout));

            Assert.IsAssignableFrom(error, e);
            // Under 5 s shows that the deadline, not an endless wait, ended the hang case.
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(5));
            // A timeout or a network failure reports connecting once; a caller's cancellation
            // reports nothing.
            Assert.Equal(connecting ? new[] { true } : new bool[0], reports);
        }

        [Fact]
        public async Task ListenerReplaysNotificationsReceivedBeforeAListenerWasAdded()
        {
            var a = await Account.Guest(_server.Url);
            var b = await Account.Guest(_server.Url);
            var listener = new TransportListener(new HttpTransport(_server.Url, b.Token.ToString()));
            var typing = new TaskCompletionSource<bool>();
            // Registering a Typing handler starts the listener's polling.
            listener.On<Typing>(t => { typing.TrySetResult(true); return Task.CompletedTask; }, runOnSyncContext: false);
            try
            {
                var sender = new HttpTransport(_server.Url, a.Token.ToString());
                await sender.Put(new Speaking { From = a.UserId, To = b.UserId });
                await sender.Put(new Typing { From = a.UserId, To = b.UserId });
                // Typing arriving proves that Speaking, put first, has been received as well.
                Assert.Same(typing.Task, await Task.WhenAny(typing.Task, Task.Delay(10000)));

                // Speaking came in the same or an earlier batch: the first late listener takes it
                // from the buffer, a second one finds it gone.
                var speaking = new List<string>();
                // The first late Speaking handler gets the buffered one and the second gets none,
                // so speaking holds only a's id.
                listener.On<Speaking>(s => { speaking.Add(s.From); return Task.CompletedTask; }, runOnSyncContext: false);
                listener.On<Speaking>(s => { speaking.Add("again"); return Task.CompletedTask; }, runOnSyncContext: false);
                Assert.Equal(new[] { a.UserId }, speaking);
            }
            finally
            {
                listener.Dispose();
            }
        }
    }
}
