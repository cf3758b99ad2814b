using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Transport;
using Xunit;

namespace TalkToSomeone.Tests
{
    public class TransportTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture _server;

        public TransportTests(ServerFixture server) => _server = server;

        /// <summary>
        /// Records each request, then fails it, answers Status, never answers, or sends it to Port.
        /// </summary>
        internal class Handler : DelegatingHandler
        {
            public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
            public int Port;
            public HttpStatusCode? Status;
            public Exception Error;
            public bool Hang;

            public Handler() : base(new SocketsHttpHandler()) { }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancel)
            {
                Requests.Enqueue($"{request.Method} {request.RequestUri.AbsolutePath} {await (request.Content?.ReadAsStringAsync() ?? Task.FromResult(""))}");
                if (Hang)
                    await Task.Delay(Timeout.Infinite, cancel);
                if (Error != null)
                    throw Error;
                if (Status != null)
                    return new HttpResponseMessage(Status.Value) { Content = new StringContent("{}") };
                request.RequestUri = new UriBuilder(request.RequestUri) { Port = Port }.Uri;
                return await base.SendAsync(request, cancel);
            }
        }

        internal static async Task Until(Func<bool> condition)
        {
            for (var end = DateTime.UtcNow.AddSeconds(10); !condition(); await Task.Delay(20))
                Assert.True(DateTime.UtcNow < end, "Timed out waiting");
        }

        /// <summary>
        /// Builds an AppState on a UI thread, as the launcher does, and runs body with it.
        /// </summary>
        internal static async Task WithAppState(Account account, ClientOptions options, Func<AppState, FakeHost, UiThread, Task> body)
        {
            using (var ui = new UiThread())
            {
                var host = new FakeHost();
                var state = await ui.Run(() => new AppState(account, host, host, host, host, host, options));
                try { await body(state, host, ui); }
                finally { state.Dispose(); }
            }
        }

        [Fact]
        public async Task AppStateShowsOfflineAfterTheDebounceAndOnlineAtOnce()
        {
            // The echo address is a dead port; the transport reaches the server through the handler.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            listener.Stop();
            var handler = new Handler { Port = new Uri(_server.Url).Port, Error = new HttpRequestException("offline") };
            var account = await Account.Guest(_server.Url);
            var watch = Stopwatch.StartNew();
            await WithAppState(account, new ClientOptions($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/api/", handler), async (state, host, ui) =>
            {
                await Until(() => state.AppViewModel.IsConnecting);
                Assert.True(watch.Elapsed > TimeSpan.FromSeconds(1.9), watch.Elapsed.ToString());
                Assert.True(host.Updates > 0);

                handler.Error = null;
                Assert.Equal(account.UserId, (await state.Transport.Post(new Login())).UserId);
                Assert.False(state.AppViewModel.IsConnecting);
            });
        }

        [Fact]
        public async Task AppStateListenersReceiveMatchMessageAndContactNotifications()
        {
            var a = await Account.Guest(_server.Url);
            var b = await Account.Guest(_server.Url);
            await WithAppState(a, new ClientOptions(_server.Url), async (state, host, ui) =>
            {
                var other = new HttpTransport(_server.Url, b.Token.ToString());
                var group = Guid.NewGuid().ToString("N");
                await state.Transport.Put(new Match { Group = group });
                await other.Put(new Match { Group = group });
                await Until(() => host.Notices.Any(n => n.StartsWith(StringTable.Matched)));

                await other.Put(new Message { From = b.UserId, To = a.UserId, Text = "hi" });
                await other.Put(new Contact { UserId = b.UserId, ContactId = a.UserId, IsFavorite = true });
                await Until(() => host.Notices.Any(n => n.StartsWith(StringTable.NewMessage)) &&
                                  host.Notices.Any(n => n.StartsWith(StringTable.NewFriend)));
            });
        }

        [Theory]
        [InlineData(HttpStatusCode.OK, PackageStatus.Ok)]
        [InlineData(HttpStatusCode.Unauthorized, PackageStatus.Unauthorized)]
        [InlineData(HttpStatusCode.PreconditionFailed, PackageStatus.PreconditionFailed)]
        [InlineData(HttpStatusCode.NotFound, PackageStatus.NotFound)]
        [InlineData(HttpStatusCode.InternalServerError, PackageStatus.Failed)]
        public async Task HttpStatusMapsToPackageStatusAndOnly401RaisesUnauthorized(HttpStatusCode status, PackageStatus expected)
        {
            var transport = new HttpTransport("http://127.0.0.1:9/api/", "Guest abc", new Handler { Status = status });
            var unauthorized = 0;
            transport.Unauthorized += () => unauthorized++;

            Assert.Equal(expected, (await transport.Send(new DefaultRequest<Login>(new Login()))).Status);
            Assert.Equal(status == HttpStatusCode.Unauthorized ? 1 : 0, unauthorized);
        }

        [Theory]
        [InlineData(200, "hang", typeof(OperationCanceledException), true)] // the deadline passes
        [InlineData(0, "cancel", typeof(TaskCanceledException), false)]      // the caller cancelled a long poll
        [InlineData(0, "fail", typeof(HttpRequestException), true)]          // a long poll lost the network
        public async Task FailedSendThrowsAndReportsConnectingUnlessCancelled(int timeout, string kind, Type error, bool connecting)
        {
            var handler = new Handler
            {
                Hang = kind == "hang",
                Error = kind == "cancel" ? new TaskCanceledException() : kind == "fail" ? new HttpRequestException() : null,
            };
            var transport = new HttpTransport("http://127.0.0.1:9/api/", null, handler);
            var reports = new List<bool>();
            transport.ConnectionStateChanged += reports.Add;
            var watch = Stopwatch.StartNew();

            var e = await Assert.ThrowsAnyAsync<Exception>(() => transport.Send(
                new HttpClient(handler, false) { BaseAddress = new Uri("http://127.0.0.1:9/api/") }, new DefaultRequest<Login>(new Login()), timeout));

            Assert.IsAssignableFrom(error, e);
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(5));
            Assert.Equal(connecting ? new[] { true } : new bool[0], reports);
        }

        [Fact]
        public async Task ListenerReplaysNotificationsReceivedBeforeAListenerWasAdded()
        {
            var a = await Account.Guest(_server.Url);
            var b = await Account.Guest(_server.Url);
            var listener = new TransportListener(new HttpTransport(_server.Url, b.Token.ToString()));
            var typing = new TaskCompletionSource<bool>();
            listener.On<Typing>(t => { typing.TrySetResult(true); return Task.CompletedTask; }, runOnSyncContext: false);
            try
            {
                var sender = new HttpTransport(_server.Url, a.Token.ToString());
                await sender.Put(new Speaking { From = a.UserId, To = b.UserId });
                await sender.Put(new Typing { From = a.UserId, To = b.UserId });
                Assert.Same(typing.Task, await Task.WhenAny(typing.Task, Task.Delay(10000)));

                // Speaking came in the same or an earlier batch: the first late listener takes it
                // from the buffer, a second one finds it gone.
                var speaking = new List<string>();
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
