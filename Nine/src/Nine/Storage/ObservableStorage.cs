/*
 * Wraps another IStorage<T>, passing reads straight through. After a write that the inner store
 * reports as done, it builds a Delta and hands it to the handlers registered through On. Put and
 * Delete first read the current value so the delta can carry it. Handlers are held as key and
 * action pairs under a lock, and Raise calls them synchronously on the writing thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nine.Storage.Syncing;

namespace Nine.Storage
{
    /// <summary>
    /// Raises a delta for every write that changes the inner store, to the subscribers of the
    /// written key first, then to those of all keys.
    /// </summary>
    public class ObservableStorage<T> : IStorage<T>, ISyncSource<T> where T : class
    {
        readonly IStorage<T> _storage;
        /// <summary>
        /// A null key in a pair means the handler wants the changes of all keys.
        /// </summary>
        readonly List<KeyValuePair<string, Action<Delta<T>>>> _handlers = new List<KeyValuePair<string, Action<Delta<T>>>>();

        public ObservableStorage(IStorage<T> storage)
        {
            _storage = storage ?? throw new ArgumentNullException(nameof(storage));
        }

        public Task<T> Get(string key) => _storage.Get(key);

        public Task<IEnumerable<T>> Range(string minKey, string maxKey, int? count = null) => _storage.Range(minKey, maxKey, count);

        public async Task<bool> Add(string key, T value)
        {
            var added = await _storage.Add(key, value).ConfigureAwait(false);
            // An Add that found the key taken raises nothing.
            if (added)
                Raise(new Delta<T> { Action = DeltaAction.Add, Key = key, Value = value });
            return added;
        }

        public async Task Put(string key, T value)
        {
            // The old value is read before the write so the delta can tell a creation (Add) from a
            // replacement (Put).
            var old = await _storage.Get(key).ConfigureAwait(false);
            await _storage.Put(key, value).ConfigureAwait(false);
            // Put always raises, even when the new value equals the old one.
            Raise(new Delta<T> { Action = old == null ? DeltaAction.Add : DeltaAction.Put, Key = key, Value = value, OldValue = old });
        }

        public async Task<bool> Delete(string key)
        {
            var old = await _storage.Get(key).ConfigureAwait(false);
            var deleted = await _storage.Delete(key).ConfigureAwait(false);
            if (deleted)
                Raise(new Delta<T> { Action = DeltaAction.Remove, Key = key, Value = old, OldValue = old });
            return deleted;
        }

        public IDisposable On(Action<Delta<T>> action) => On(null, action);

        public IDisposable On(string key, Action<Delta<T>> action)
        {
            var handler = new KeyValuePair<string, Action<Delta<T>>>(key, action);
            lock (_handlers)
                _handlers.Add(handler);
            return new Subscription(() => { lock (_handlers) _handlers.Remove(handler); });
        }

        void Raise(Delta<T> delta)
        {
            KeyValuePair<string, Action<Delta<T>>>[] handlers;
            // Handlers run on a copy of the list, so a handler may subscribe or unsubscribe
            // without changing the list being walked.
            lock (_handlers)
                handlers = _handlers.ToArray();
            // false sorts before true, so keyed handlers run before the handlers for all keys.
            // OrderBy is stable, so registration order holds within each group.
            foreach (var handler in handlers.OrderBy(h => h.Key == null))
            {
                if (handler.Key == null || handler.Key == delta.Key)
                    handler.Value(delta);
            }
        }

        internal class Subscription : IDisposable
        {
            Action _dispose;
            public Subscription(Action dispose) { _dispose = dispose; }
            /// <summary>
            /// Clearing the action makes a second Dispose do nothing.
            /// </summary>
            public void Dispose() { _dispose?.Invoke(); _dispose = null; }
        }
    }
}
