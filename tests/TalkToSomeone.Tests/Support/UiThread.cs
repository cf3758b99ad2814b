/*
 * Gives tests a single-threaded SynchronizationContext like an app's UI thread. Posted callbacks
 * run in order on one background thread, and Run wraps a function so its result or exception comes
 * back as a task. Dispose stops new posts, and the loop ends once the queue drains.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace TalkToSomeone.Tests
{
    /// <summary>
    /// One thread that runs what is posted to its synchronization context, like an app's UI
    /// thread.
    /// </summary>
    public sealed class UiThread : SynchronizationContext, IDisposable
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();

        public UiThread()
        {
            var thread = new Thread(() =>
            {
                // Installing the context on its own thread makes awaits inside posted work resume
                // here.
                SetSynchronizationContext(this);
                foreach (var (callback, state) in _queue.GetConsumingEnumerable())
                {
                    // A throwing callback is swallowed so one failure does not end the loop.
                    try { callback(state); } catch { }
                }
            }) { IsBackground = true };
            thread.Start();
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            // Posts after Dispose are dropped, and a Run call made then returns a task that never
            // completes.
            if (!_queue.IsAddingCompleted)
                _queue.Add((d, state));
        }

        public Task<T> Run<T>(Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>();
            Post(_ => { try { tcs.SetResult(func()); } catch (Exception e) { tcs.SetException(e); } }, null);
            return tcs.Task;
        }

        public Task Run(Func<Task> func)
        {
            var tcs = new TaskCompletionSource<int>();
            // The async lambda sets the result only after func's task finishes, with continuations
            // coming back to this thread.
            Post(async _ => { try { await func(); tcs.SetResult(0); } catch (Exception e) { tcs.SetException(e); } }, null);
            return tcs.Task;
        }

        public void Dispose() => _queue.CompleteAdding();
    }
}
