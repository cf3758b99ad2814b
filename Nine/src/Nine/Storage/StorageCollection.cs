/*
 * Presents the values of T under a key prefix as a list of view models. LoadMoreItemsAsync pages
 * them in through Range, starting after the last key it loaded. When the store is an ISyncSource,
 * deltas from the store add, replace or remove items through OnDelta. Both paths change _keys and
 * _items through Post, so the changes happen on the creator's context, and the two lists stay
 * parallel, index for index. _latest is shared between the delta callback and OnDelta so that, of
 * the queued deltas for one key, only the newest applies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Nine.Storage
{
    /// <summary>
    /// The values whose key starts with a prefix, each wrapped by the factory, loaded page by page
    /// and kept in step with the store's changes. Changes are applied on the synchronization
    /// context of the creator when it has one; of the changes of a key waiting there, the last.
    /// </summary>
    public class StorageCollection<T, TViewModel> : IReadOnlyList<TViewModel>, INotifyCollectionChanged, ISupportIncrementalLoading
        where T : class, IKeyed, new()
    {
        readonly IStorage _storage;
        readonly string _min;
        readonly Func<T, TViewModel, TViewModel> _factory;
        /// <summary>
        /// Captured at construction, so a collection created on a UI thread raises its events
        /// there.
        /// </summary>
        readonly SynchronizationContext _syncContext = SynchronizationContext.Current;
        readonly List<string> _keys = new List<string>();
        readonly List<TViewModel> _items = new List<TViewModel>();
        /// <summary>
        /// Holds the newest pending delta for each key, until OnDelta consumes it.
        /// </summary>
        readonly Dictionary<string, Delta<T>> _latest = new Dictionary<string, Delta<T>>();
        /// <summary>
        /// The inclusive lower bound of the next page.
        /// </summary>
        string _next;
        IDisposable _subscription;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Whether a write that leaves the value as it was still replaces its item.
        /// </summary>
        public bool ReplaceOnEquals { get; set; } = true;

        public bool HasMoreItems { get; private set; } = true;

        public StorageCollection(IStorage storage, string prefix, Func<T, TViewModel, TViewModel> factory)
        {
            _storage = storage;
            // Adding the separator keeps sibling prefixes out. For prefix "u1", _min is "u1|", so
            // a key like "u10|x" is excluded.
            _min = _next = prefix + StorageKey.Separator;
            _factory = factory;
            // When the store is not an ISyncSource, there is no subscription and the collection
            // never follows changes.
            _subscription = (storage as Syncing.ISyncSource)?.On<T>(delta =>
            {
                if (delta.Key == null || !delta.Key.StartsWith(_min, StringComparison.Ordinal))
                    return;
                lock (_latest)
                    _latest[delta.Key] = delta;
                // The delta is queued without waiting for it, and OnDelta later checks _latest.
                Post(() => OnDelta(delta));
            });
        }

        /// <summary>
        /// The factory ignores the existing view model, so each replacement builds a new one.
        /// </summary>
        public StorageCollection(IStorage storage, string prefix, Func<T, TViewModel> factory)
            : this(storage, prefix, (value, existing) => factory(value))
        {
        }

        public StorageCollection<T, TViewModel> WithItems(int count)
        {
            LoadMoreItemsAsync(count).Ignore();
            return this;
        }

        public StorageCollection<T, TViewModel> WithAllItems(int page = 100)
        {
            // Loads pages one after another on the thread pool until a short page ends the loop. A
            // failure goes unobserved.
            Task.Run(async () =>
            {
                while (HasMoreItems)
                    await LoadMoreItemsAsync(page).ConfigureAwait(false);
            }).Ignore();
            return this;
        }

        public async Task<int> LoadMoreItemsAsync(int count)
        {
            if (!HasMoreItems)
                return 0;
            var from = _next;
            // The upper bound Increment("u1|") is "u1}", which takes every key that starts with
            // "u1|".
            var page = (await _storage.Range<T>(from, StorageKey.Increment(_min), count).ConfigureAwait(false)).ToList();
            var added = 0;
            await Post(() =>
            {
                // If another load already moved _next, this page is stale. It is dropped, and 0 is
                // returned.
                if (_next != from)
                    return;
                // For example, 40 values for a count of 50 means the end. A full page keeps
                // HasMoreItems true, even when the next load will come back empty.
                HasMoreItems = page.Count >= count;
                if (page.Count > 0)
                    _next = page[page.Count - 1].GetKey() + "\0";
                foreach (var value in page)
                {
                    // Skips keys that a delta has already inserted.
                    if (_keys.Contains(value.GetKey()))
                        continue;
                    // Insert appends at the end, so items that arrive by delta sit after those
                    // loaded so far, not in key order.
                    Insert(value);
                    added++;
                }
            }).ConfigureAwait(false);
            return added;
        }

        void OnDelta(Delta<T> delta)
        {
            lock (_latest)
            {
                // A later change of the key is on its way: its value is the one the view models hold.
                if (_latest[delta.Key] != delta)
                    return;
                _latest.Remove(delta.Key);
            }

            var index = _keys.IndexOf(delta.Key);
            if (delta.Action == DeltaAction.Remove)
            {
                // Removing a key that was never listed changes nothing.
                if (index < 0)
                    return;
                var old = _items[index];
                _keys.RemoveAt(index);
                _items.RemoveAt(index);
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, old, index));
            }
            else if (index < 0)
            {
                // An Add or Put for an unlisted key appends it, and a later page load then skips
                // it through the Contains check.
                Insert(delta.Value);
            }
            else
            {
                // With ReplaceOnEquals off, the replacement is skipped when there is an old value
                // and every public read-write property compares Equal between the old and new
                // values.
                if (!ReplaceOnEquals && delta.OldValue != null && !delta.OldValue.Delta(delta.Value).Any())
                    return;
                var old = _items[index];
                // The factory gets the current view model, so it may update that one and return
                // it.
                var item = _factory(delta.Value, old);
                _items[index] = item;
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, old, index));
            }
        }

        void Insert(T value)
        {
            var item = _factory(value, default(TViewModel));
            _keys.Add(value.GetKey());
            _items.Add(item);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, _items.Count - 1));
        }

        Task Post(Action action)
        {
            // With no context, or when already on it, the action runs inline under a lock on
            // _items. Otherwise it is queued, and the returned task completes, or faults, once the
            // action has run there.
            if (_syncContext == null || _syncContext == SynchronizationContext.Current)
            {
                lock (_items)
                    action();
                return Task.FromResult(0);
            }
            var tcs = new TaskCompletionSource<int>();
            _syncContext.Post(_ =>
            {
                try { action(); tcs.SetResult(0); }
                catch (Exception e) { tcs.SetException(e); }
            }, null);
            return tcs.Task;
        }

        public TViewModel this[int index] => _items[index];

        public int Count => _items.Count;

        /// <summary>
        /// Enumerates a copy, so a change during enumeration does not disturb the caller.
        /// </summary>
        public IEnumerator<TViewModel> GetEnumerator() => _items.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// The stored values themselves.
    /// </summary>
    public class StorageCollection<T> : StorageCollection<T, T> where T : class, IKeyed, new()
    {
        /// <summary>
        /// The identity factory makes each item the stored value, and a replacement swaps in the
        /// new object.
        /// </summary>
        public StorageCollection(IStorage storage, string prefix)
            : base(storage, prefix, (value, existing) => value)
        {
        }

        /// <summary>
        /// Hides the base method only so chaining keeps the derived type.
        /// </summary>
        public new StorageCollection<T> WithAllItems(int page = 100)
        {
            base.WithAllItems(page);
            return this;
        }
    }
}
