/*
 * Long-polls a service for notifications and fans them out to subscribers. Start runs a loop that
 * requests notifications newer than the latest time seen, passes each to the Received event and to
 * the callbacks registered by On for its type name, then waits. The wait grows after failures.
 * Callbacks live in a dictionary keyed by type name and guarded by a lock, so subscribing and
 * dispatching can happen on different threads. Calling Start again bumps a version counter, which
 * makes any earlier loop stop at its next check.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Nine.Formatting;
using Nine.Service.Messaging;
using Nine.Storage;
 
namespace Nine.Service.Http
{
    public class HttpSyncSource : ConnectionStateProvider, ISyncSource
    {
        /// <summary>
        /// Static backoff settings in milliseconds, shared by all instances.
        /// </summary>
        public static int RetryDelayIncrement = 200; //ms
        public static int MaxRetryDelay = 5000;

        /// <summary>
        /// An optional sink for diagnostic text; when null, nothing is logged.
        /// </summary>
        public static Action<string> Log;

        public event Action<Notification> Received;

        private int _version;
        private readonly IServiceClient _transport;
        private readonly IFormatter _json;

        public HttpSyncSource(string endpoint, HttpMessageHandler handler = null,TextConverter converter =null)
        {
            _json = new JsonFormatter(converter);
            // Each poll request may take up to one minute before it times out.
            _transport = new HttpServiceClient(endpoint, handler, converter) { Timeout = TimeSpan.FromMinutes(1) };
        }

        /// <summary>
        /// Runs the given action when disposed; On returns one of these to unregister its callback.
        /// </summary>
        class Disposable : IDisposable
        {
            readonly Action action;
            public Disposable(Action action)
            {
                this.action = action;
            }

            public void Dispose()
            {
                action();
            }
        }

        DateTime _lastNotificationTime = DateTime.MinValue;
        /// <summary>
        /// Callbacks grouped by type name; each receives a notification's raw JSON content.
        /// </summary>
        readonly Dictionary<string, List<Action<string>>> _listeners = new Dictionary<string, List<Action<string>>>();

        public IDisposable On<T>(Action<Delta<T>> action) where T : class, IKeyed, new()
        {
            return On<T>(payload =>
            {
                action(new Delta<T> { Action = DeltaAction.Set, Key = payload.GetKey(), Value = payload });
            });
        }

        public IDisposable On<T>(string key, Action<Delta<T>> action) where T : class, IKeyed, new()
        {
            return On<T>(payload =>
            {
                // The key filter runs after parsing, so every notification of type T is still
                // decoded.
                if (payload.GetKey() != key) return;

                action(new Delta<T> { Action = DeltaAction.Set, Key = payload.GetKey(), Value = payload });
            });
        }

        /// <summary>
        /// Registers under typeof(T).Name, which must equal Notification.Type exactly for dispatch
        /// to find it. The callback parses the content as JSON and skips a null result.
        /// </summary>
        public IDisposable On<T>(Action<T> action) where T : class, IKeyed, new()
        {
            Action<string> callback = text =>
            {
                var event_ = _json.FromText<T>(text);
                if (event_ != null) action(event_);
            };

            lock (_listeners)
            {
                List<Action<string>> actions;
                if (!_listeners.TryGetValue(typeof(T).Name, out actions))
                {
                    _listeners[typeof(T).Name] = actions = new List<Action<string>>();
                }
                actions.Add(callback);
            }

            // Disposing removes only this callback; the type's list stays in the dictionary even
            // when empty.
            return new Disposable(delegate
            {
                lock (_listeners)
                {
                    List<Action<string>> actions;
                    if (_listeners.TryGetValue(typeof(T).Name, out actions))
                    {
                        actions.Remove(callback);
                    }
                }
            });
        }

        /// <summary>
        /// Returns to the caller at its first await; the loop ends only when a later Start call
        /// changes _version.
        /// </summary>
        public async void Start()
        {
            int delay = 0;

            // Each call takes a new version, and an older loop breaks when its copy no longer
            // matches, checked both before and after each poll.
            int currentVersion = ++_version;
            Log?.Invoke("starting notification");
            while (true)
            {
                IEnumerable<Notification> notifications = null;
                try
                {
                    if (currentVersion != _version) break;

                    Log?.Invoke(string.Format("begin notification from {0} at {1}", _lastNotificationTime, DateTime.UtcNow));

                    // Asks only for items newer than _lastNotificationTime, which Dispatch
                    // advances.
                    notifications = await _transport.Find<NotificationFrom, Notification>(new NotificationFrom { From = _lastNotificationTime });

                    Log?.Invoke(string.Format("end notification from {0} at {1}", _lastNotificationTime, DateTime.UtcNow));

                    if (currentVersion != _version) break;

                    // A successful poll clears the error state and resets the wait to zero.
                    UpdateConnectionState(null);
                    delay = 0;
                }
                catch (TaskCanceledException)
                {
                }
                catch (TimeoutException)
                {
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception e)
                {
                    try
                    {
                        Log?.Invoke(string.Format("got notification exception {0}", e));
                        UpdateConnectionState(e);
                        // With the defaults the wait grows 200, 400, 600 ms and so on, up to 5000
                        // ms after 25 failures in a row. Cancellations and timeouts, caught above,
                        // leave the delay and connection state unchanged.
                        delay = Math.Min(delay + RetryDelayIncrement, MaxRetryDelay);
                    }
                    catch (Exception e1)
                    {
                        Log?.Invoke(string.Format("error handling error {0}", e1));
                    }
                }

                // notifications is non-null only after a successful poll, and a dispatch error is
                // logged without stopping the loop.
                if (notifications != null)
                {
                    try
                    {
                        Dispatch(notifications);
                    }
                    catch (Exception e)
                    {
                        Log?.Invoke(string.Format("error dispatching {0}", e));
                    }
                }

                // After a success the delay is zero, so the next poll starts at once.
                await Task.Delay(delay);
            }
        }

        private void Dispatch(IEnumerable<Notification> notifications)
        {
            if (notifications == null) return;

            foreach (var notification in notifications)
            {
                if (notification == null) continue;
                if (string.IsNullOrEmpty(notification.Type)) continue;
                // Entries without a type or content are skipped and do not advance the time.
                if (string.IsNullOrEmpty(notification.Content)) continue;

                // An exception from a Received handler leaves this loop, so later items in this
                // batch are not dispatched and the time is not advanced past them.
                Dispatch(notification);

                // Keeps the maximum time seen, so out-of-order items cannot move the cursor back.
                if (notification.Time > _lastNotificationTime)
                    _lastNotificationTime = notification.Time;
            }
        }

        void Dispatch(Notification notification)
        {
            // Copied to a local so a concurrent unsubscribe cannot null the event between the
            // check and the call.
            Action<Notification> events = Received;

            if (events != null)
                events(notification);

            Action<string>[] callbacks;

            lock (_listeners)
            {
                List<Action<string>> values;
                if (!_listeners.TryGetValue(notification.Type, out values))
                    return;

                // A snapshot is taken under the lock, so callbacks run outside it and may
                // subscribe or unsubscribe without a modified-collection error.
                callbacks = values.ToArray();
            }

            foreach (var callback in callbacks)
            {
                try
                {
                    callback(notification.Content);
                }
                catch (Exception e)
                {
                    // A failing callback is passed to ExceptionHandler.Error, and the remaining
                    // callbacks still run.
                    ExceptionHandler.Error(e);
                }
            }
        }
    }
}
