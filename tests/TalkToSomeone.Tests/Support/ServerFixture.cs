/*
 * Starts the server host on a free loopback port for one test class and stops it on dispose; Url
 * ends in /api/, the base every test transport uses.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;

namespace TalkToSomeone.Tests
{
    /// <summary>
    /// The server stand-in on a free loopback port, for the tests of one class.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        readonly WebApplication _app;

        public string Url { get; }

        public ServerFixture()
        {
            // Port 0 lets the OS choose a free port, which is read and then released for the
            // server to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            _app = Server.ServerHost.Build(new[] { "--port", port.ToString(), "--poll-seconds", "2" });
            _app.StartAsync().GetAwaiter().GetResult();
            Url = $"http://127.0.0.1:{port}/api/";
        }

        public void Dispose() => _app.StopAsync().GetAwaiter().GetResult();
    }
}
