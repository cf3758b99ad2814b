/*
 * Runs a receive loop over a transport and routes each incoming response to subscribers registered
 * with On<T>. The loop starts on the first subscription and repeats until disposal, pausing longer
 * after failures. Every response is offered to each subscriber, which accepts the ones that decode
 * to its type and runs its handler on the captured synchronization context or inline. Responses
 * from the first ten seconds are also buffered, so a subscriber added later still gets the
 * matching ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Nine.Transport
{
    public class TransportListener : IDisposable
    {
        private readonly List<Func<Response, bool>> _listeners = new List<Func<Response, bool>>();
        private readonly List<Response> _unprocessedResponses = new List<Response>();
        /// <summary>
        /// Captured at construction, so posting with runOnSyncContext needs a context to have been
        /// current at that time.
        /// </summary>
        private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;
        private readonly object _sync = new object();
        private readonly ITransport _transport;
        private readonly DateTime _createdTime = DateTime.UtcNow;
        private Action _run;
        /// <summary>
        /// The pause in milliseconds before the next receive: it rises by 200 per failure up to
        /// 5000 and resets to 0 after a successful batch.
        /// </summary>
        private int _delay;
        private bool _isDisposed;

        private Action<Exception> Error;

        public TransportListener(ITransport transport)
        {
            if (transport == null)
                throw new ArgumentNullException(nameof(transport));

            _run = Run;
            _transport = transport;
        }

        public virtual IDisposable On<T>(Func<T, Task> action, bool runOnSyncContext = true)
        {
            // The first call swaps in a no-op and invokes the original Run, so the loop starts
            // exactly once even when several threads subscribe at the same time.
            Interlocked.Exchange(ref _run, () => { }).Invoke();

            Func<Response, bool> callback = response =>
            {
                var notification = response.GetData<T>();
                // Null means the response belongs to another type, so this subscriber declines it
                // and leaves it for others.
                if (notification != null)
                {
                    if (runOnSyncContext)
                    {
                        _syncContext.Post(state =>
                        {
                            SafeCallAction(action, (T)state);
                        }, notification);
                    }
                    else
                    {
                        SafeCallAction(action, notification);
                    }
                    return true;
                }

                return false;
            };

            lock (_sync)
            {
                _listeners.Add(callback);
                // After a removal, i-- makes the loop check the entry that moved into the freed
                // slot; removing index 2 of 5 checks the new index 2 next.
                for (var i = 0; i < _unprocessedResponses.Count; i++)
                {
                    if (callback(_unprocessedResponses[i]))
                        _unprocessedResponses.RemoveAt(i--);
                }
            }

            // Disposing the returned handle removes only this callback and leaves the receive loop
            // running.
            return new Disposable(() =>
            {
                lock (_sync)
                {
                    _listeners.Remove(callback);
                }
            });
        }

        /// <summary>
        /// Any exception from the handler is caught here and not passed on, and the receive loop
        /// does not wait for handlers to finish.
        /// </summary>
        private async void SafeCallAction<T>(Func<T, Task> action, T data)
        {
            try
            {
                await action(data).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                try
                {
                    Error?.Invoke(ex);
                }
                catch { }
            }
        }

        private async void Run()
        {
            // Dispose only sets the flag, so the loop ends after the receive in progress returns.
            while (!_isDisposed)
            {
                await ReceiveOnce().ConfigureAwait(false);
            }
        }

        private async Task ReceiveOnce(CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                if (_delay > 0)
                    await Task.Delay(_delay).ConfigureAwait(false);

                var response = await _transport.Receive(cancellationToken).ConfigureAwait(false);
                // A non-Ok status skips this batch and backs off, so after three failures in a row
                // the wait is 600 ms.
                if (response.Status != PackageStatus.Ok)
                {
                    _delay = Math.Min(_delay + 200, 5000);
                    return;
                }

                // Responses received in the first 10 s after creation are buffered so that
                // listeners added later, while the app is still starting, can pick them up. Later
                // responses are not kept. Only the replay in On removes entries.
                if (DateTime.UtcNow - _createdTime < TimeSpan.FromSeconds(10))
                {
                    lock (_sync)
                    {
                        foreach (var item in response.Data)
                        {
                            _unprocessedResponses.Add(item);
                        }
                    }
                }

                foreach (var rs in response.Data)
                {
                    // A copy of the handlers is iterated, so subscribing or unsubscribing during
                    // delivery does not break off the batch.
                    Func<Response, bool>[] handlers;
                    lock (_sync)
                        handlers = _listeners.ToArray();
                    foreach (var handler in handlers)
                        handler(rs);
                }

                _delay = 0;
            }
            catch (Exception ex)
            {
                try
                {
                    Error?.Invoke(ex);
                }
                catch { }

                // An exception while receiving or decoding backs off the same way as a failed
                // status.
                _delay = Math.Min(_delay + 200, 5000);
            }
        }

        public void Dispose()
        {
            _isDisposed = true;
        }

        private class Disposable : IDisposable
        {
            private readonly Action _action;

            public Disposable(Action action)
            {
                _action = action;
            }

            public void Dispose()
            {
                _action();
            }
        }
    }
}
