/*
 * StorageProvider caches one creation task per type. StorageContainer serves the generic IStorage
 * calls by awaiting that task and calling the store of T, taking the key from GetKey for Add and
 * Put. Subscriptions are forwarded only when the store of T implements ISyncSource<T>; otherwise
 * On returns null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Nine.Storage.Syncing;

namespace Nine.Storage
{
    /// <summary>
    /// Creates the store of each type once, on first use.
    /// </summary>
    public abstract class StorageProvider
    {
        /// <summary>
        /// Maps each type to its Task&lt;IStorage&lt;T&gt;&gt;, held as object.
        /// </summary>
        readonly ConcurrentDictionary<Type, object> _stores = new ConcurrentDictionary<Type, object>();

        protected abstract Task<IStorage<T>> CreateAsync<T>();

        public Task<IStorage<T>> GetAsync<T>()
        {
            // All callers receive the one cached task, even if GetOrAdd runs CreateAsync more than
            // once under contention. A faulted task stays cached, so later calls see the same
            // failure.
            return (Task<IStorage<T>>)_stores.GetOrAdd(typeof(T), _ => CreateAsync<T>());
        }
    }

    /// <summary>
    /// One IStorage over the stores of every type that the provider creates.
    /// </summary>
    public class StorageContainer : IStorage, ISyncSource
    {
        readonly StorageProvider _provider;

        public StorageContainer(StorageProvider provider)
        {
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
        }

        /// <summary>
        /// The first await gets the store of T; the second awaits the store's own call.
        /// </summary>
        public async Task<T> Get<T>(string key) where T : class, IKeyed, new() =>
            await (await _provider.GetAsync<T>().ConfigureAwait(false)).Get(key).ConfigureAwait(false);

        public async Task<IEnumerable<T>> Range<T>(string minKey, string maxKey, int? count = null) where T : class, IKeyed, new() =>
            await (await _provider.GetAsync<T>().ConfigureAwait(false)).Range(minKey, maxKey, count).ConfigureAwait(false);

        public async Task<bool> Add<T>(T value) where T : class, IKeyed, new() =>
            await (await _provider.GetAsync<T>().ConfigureAwait(false)).Add(value.GetKey(), value).ConfigureAwait(false);

        public async Task Put<T>(T value) where T : class, IKeyed, new() =>
            await (await _provider.GetAsync<T>().ConfigureAwait(false)).Put(value.GetKey(), value).ConfigureAwait(false);

        public async Task<bool> Delete<T>(string key) where T : class, IKeyed, new() =>
            await (await _provider.GetAsync<T>().ConfigureAwait(false)).Delete(key).ConfigureAwait(false);

        /// <summary>
        /// Returns null when the store of T is not an ISyncSource&lt;T&gt;.
        /// </summary>
        public IDisposable On<T>(Action<Delta<T>> action) => SyncSource<T>()?.On(action);

        public IDisposable On<T>(string key, Action<Delta<T>> action) => SyncSource<T>()?.On(key, action);

        /// <summary>
        /// Subscriptions are made at once, so the store is waited for off the caller's context.
        /// </summary>
        ISyncSource<T> SyncSource<T>() => Task.Run(() => _provider.GetAsync<T>()).Result as ISyncSource<T>;
    }
}
