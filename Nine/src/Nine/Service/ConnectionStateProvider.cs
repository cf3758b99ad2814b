/*
 * Merges connection-state events from several providers into one debounced state and republishes
 * it. The params constructor subscribes to each non-null source, and every reported state goes
 * through SetConnectionState. That method drops repeats and any change inside a two-second window.
 * It then raises ConnectionStateChanged and pushes the state into the sources that are themselves
 * ConnectionStateProvider instances.
 */
using System;
using System.Linq;
using System.Net.Http;
using Nine.Service;

namespace Nine.Service
{
    public class ConnectionStateProvider : IConnectionStateProvider
    {
        private readonly ConnectionStateProvider[] _providers;
        private ConnectionState _connectionState;

        public ConnectionState ConnectionState
        {
            get
            {
                return _connectionState;
            }
        }

        public event Action<ConnectionState> ConnectionStateChanged;

        readonly TimeSpan _debounce = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Starts at construction time, so a change arriving within two seconds of construction is
        /// dropped like any other change inside the window.
        /// </summary>
        DateTime _lastStateChangeTime = DateTime.UtcNow;

        public ConnectionStateProvider()
        { }

        public ConnectionStateProvider(params IConnectionStateProvider[] providers)
        {
            foreach (var provider in providers)
            {
                if (provider != null)
                {
                    provider.ConnectionStateChanged += SetConnectionState;
                }
            }
            // Stays null when the parameterless constructor runs, which is why the push loop below
            // checks it.
            this._providers = providers.OfType<ConnectionStateProvider>().ToArray();
        }

        private void SetConnectionState(ConnectionState state)
        {
            if (state == this._connectionState)
                return;

            // A change inside the window is discarded, not queued; e.g. Connecting accepted at 0 s
            // and Connected reported at 1.5 s leaves the state Connecting until another change
            // arrives after 2 s.
            if (DateTime.UtcNow - _lastStateChangeTime > _debounce)
            {
                // The field is set before the children are told, so a child that echoes the state
                // back through its own event hits the equality check above and the loop stops.
                this._connectionState = state;
                this._lastStateChangeTime = DateTime.UtcNow;

                var handler = ConnectionStateChanged;
                if (handler != null)
                    handler(state);

                if (_providers != null)
                {
                    foreach (var provider in _providers)
                        provider.SetConnectionState(state);
                }
            }
        }

        protected void UpdateConnectionState(Exception e)
        {
            if (e == null)
            {
                this.SetConnectionState(ConnectionState.Connected);
                return;
            }

            ExceptionHandler.Error(e);

            // Other exceptions are recorded but leave the state unchanged.
            if (ExceptionHandler.IsNetworkException(e))
            {
                this.SetConnectionState(ConnectionState.Connecting);
            }
        }
    }
}
