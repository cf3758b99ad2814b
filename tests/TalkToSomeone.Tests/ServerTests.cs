/*
 * Runs two end-to-end checks against the loopback server that the class fixture shares. In the
 * first, a guest account writes its profile over HTTP and reads it back. In the second, a
 * notification put by one guest reaches a listener polling for another guest. Each test makes its
 * own guest accounts, so neither depends on the other's data.
 */
using System;
using System.Threading.Tasks;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Transport;
using Xunit;

namespace TalkToSomeone.Tests
{
    public class ServerTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture _server;

        public ServerTests(ServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public async Task GuestPutsAndReadsBackItsProfile()
        {
            var account = await Account.Guest(_server.Url);
            // The guest's token authorizes both the Put and the Get below; the Get passes no key.
            var transport = new HttpTransport(_server.Url, account.Token.ToString());

            await transport.Put(new Profile { UserId = account.UserId, Name = "Ann" });
            var profile = await transport.Get<Profile>();

            Assert.Equal("Ann", profile.Name);
            Assert.Equal(account.UserId, profile.UserId);
        }

        [Fact]
        public async Task PushedNotificationReachesTheSecondUser()
        {
            var a = await Account.Guest(_server.Url);
            var b = await Account.Guest(_server.Url);
            var received = new TaskCompletionSource<Typing>();
            var listener = new TransportListener(new HttpTransport(_server.Url, b.Token.ToString()));
            listener.On<Typing>(t => { received.TrySetResult(t); return Task.CompletedTask; }, runOnSyncContext: false);

            await new HttpTransport(_server.Url, a.Token.ToString()).Put(new Typing { From = a.UserId, To = b.UserId });

            // WhenAny returns the received task only if the listener delivered within 10 seconds;
            // otherwise the delay wins and the assertion fails instead of hanging.
            Assert.Same(received.Task, await Task.WhenAny(received.Task, Task.Delay(10000)));
            Assert.Equal(a.UserId, received.Task.Result.From);
            listener.Dispose();
        }
    }
}
