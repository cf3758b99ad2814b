/*
 * Merges connection-state events from several providers into one debounced state and writes that
 * state back into every provider. A report of a lost connection starts the echo reconnector, if
 * one was passed in, and is applied only if no other event arrives within two seconds; a restored
 * connection is applied at once. The reconnector pings the server with growing pauses and reports
 * success as a restored connection, which comes back through the same handler.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Nine.Transport
{
    public class ConnectionStateIndicator : IConnectionStateProvider
    {
        private readonly EchoReconnector _reconnector;
        private readonly TimeSpan _debounce = TimeSpan.FromSeconds(2);
        private readonly IConnectionStateProvider[] _providers;
        /// <summary>
        /// Counts every incoming event; a pending debounce compares against it to see whether
        /// anything arrived while it waited.
        /// </summary>
        private int _stamp;

        public bool IsConnecting { get; set; }
        public event Action<bool> ConnectionStateChanged;

        /// <summary>
        /// Null providers are skipped for subscription but kept in the array, and
        /// UpdateIsConnecting skips them there as well.
        /// </summary>
        public ConnectionStateIndicator(params IConnectionStateProvider[] providers)
        {
            foreach (var item in providers)
            {
                if (item != null)
                    item.ConnectionStateChanged += SetConnectionState;
            }

            _providers = providers;
            _reconnector = providers.OfType<EchoReconnector>().FirstOrDefault();
        }

        private async void SetConnectionState(bool connecting)
        {
            // The stamp is taken before the same-state check, so even a repeated event cancels a
            // pending debounce: if connecting=true is waiting and connecting=false arrives while
            // IsConnecting is still false, the second returns early, but the first then sees a
            // changed stamp and drops.
            var stamp = Interlocked.Increment(ref _stamp);
            if (connecting == IsConnecting)
                return; // Same state

            if (connecting)
            {
                if (_reconnector != null)
                    _reconnector.TryReconnect();

                await Task.Delay(_debounce);

                if (stamp != _stamp)
                    return;
                UpdateIsConnecting(connecting); // after debounce
            }
            else
            {
                UpdateIsConnecting(connecting); // immediately
            }

            try
            {
                // Raised for every change that is applied; "connecting" fires after the debounce.
                // Subscriber exceptions are swallowed.
                ConnectionStateChanged?.Invoke(connecting);
            }
            catch { }
        }

        /// <summary>
        /// Writing the merged state into each provider keeps their own IsConnecting in step, so
        /// HttpTransport raises its next change only when its state differs from the merged one.
        /// </summary>
        private void UpdateIsConnecting(bool connecting)
        {
            IsConnecting = connecting;
            foreach (var item in _providers)
            {
                if (item != null)
                    item.IsConnecting = connecting;
            }
        }
    }

    public class EchoReconnector : IConnectionStateProvider
    {
        private readonly string _url;
        private bool _ping;
        private int _retryDelay;

        public bool IsConnecting { get; set; }
        public event Action<bool> ConnectionStateChanged;

        public EchoReconnector(string endpoint)
        {
            // The endpoint is appended without a separator, so it needs a trailing slash for
            // "echo" to become its own path segment.
            _url = $"{endpoint}echo";
        }

        public async void TryReconnect()
        {
            // _ping keeps a second call from starting another loop while one is still running.
            if (_ping)
                return;

            _ping = true;
            _retryDelay = 0;
            while (_ping)
            {
                try
                {
                    await Ping();
                    IsConnecting = false; // we may have previously failed, treat this as implicit ConnectionStateChanged call

                    ConnectionStateChanged?.Invoke(IsConnecting);
                    _ping = false;
                    break;
                }
                catch
                {
                    // The pause grows by 500 ms per failed ping and is capped at 5000 ms: 500,
                    // 1000, and so on up to 5000, then 5000 each time.
                    _retryDelay = Math.Min(_retryDelay + 500, 5000);
                    await Task.Delay(_retryDelay);
                }
            }
        }

        private async Task Ping()
        {
            using (var http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(20) })
            {
                var rs = await http.PostAsync(_url, new System.Net.Http.StringContent(""));

                rs.EnsureSuccessStatusCode();
            }
        }
    }
}
