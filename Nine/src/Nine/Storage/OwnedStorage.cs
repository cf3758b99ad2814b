/*
 * Scopes an inner IStorage<T> to the user reported by IClientIdentity. When T implements IOwned,
 * incoming keys are prefixed with the user id and separator, and keys in change notifications have
 * that prefix removed. Added or put values that implement IOwned get the current user id written
 * onto them before saving. For IOwned types with no user id, every operation returns an empty,
 * default or false result without touching the inner storage. Notifications are forwarded only
 * when the inner storage also implements ISyncSource<T>.
 */
using Nine.Service;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Reflection;

namespace Nine.Storage
{
    /// <summary>
    /// A storage wrapper that filter and append a shared user id key to all calls.
    /// <para>
    /// The UserId is determined by the client identity service.
    /// </para> 
    /// </summary>
    [Obsolete("This storage makes Delta.Key and GetKey() different. It is also not friendly to get owned object that has shared access.")]
    public class OwnedStorage<T> : IStorage<T>, ISyncSource<T>
        where T : class, IKeyed, new()
    {
        private readonly IClientIdentity identity;
        private readonly IStorage<T> storage;
        private readonly ISyncSource<T> observableStorage;

        /// <summary>
        /// Computed once per instance; when false, every key helper returns its input unchanged.
        /// </summary>
        private readonly bool isUserObject = typeof(IOwned).GetTypeInfo().IsAssignableFrom( typeof(T).GetTypeInfo() );

        public OwnedStorage(IClientIdentity identity, IStorage<T> storage)
        {
            if (identity == null)
                throw new ArgumentNullException(nameof(identity));

            if (storage == null)
                throw new ArgumentNullException(nameof(storage));

            this.identity = identity;
            this.storage = storage;
            // Stays null when the inner storage cannot notify, and both On overloads then return
            // null.
            this.observableStorage = storage as ISyncSource<T>;
        }

        public Task<T> Get(string key)
        {
            if (isUserObject && string.IsNullOrEmpty(identity.UserId))
                return Task.FromResult(default(T));

            return storage.Get(TransformKey(key));
        }
        public Task<IEnumerable<T>> Range(string minKey, string maxKey, int? count = null)
        {
            if (isUserObject && string.IsNullOrEmpty(identity.UserId))
                return Task.FromResult(Enumerable.Empty<T>());

            // The upper bound goes through its own helper so the range stays under this user's
            // prefix.
            return storage.Range(TransformKey(minKey), TransformMaxKey(maxKey), count);
        }
        public Task<bool> Add(T value)
        {
            if (isUserObject && string.IsNullOrEmpty(identity.UserId))
                return Task.FromResult(false);

            // The owner is written onto the object itself, so the stored value carries the current
            // user id.
            var owned = value as IOwned;
            if (owned != null)
                owned.UserId = identity.UserId;

            return storage.Add(value);
        }
        public Task Put(T value)
        {
            // Returns a completed task, so a caller awaiting Put sees it finish with nothing
            // written.
            if (isUserObject && string.IsNullOrEmpty(identity.UserId))
                return Task.FromResult(false);

            var owned = value as IOwned;
            if (owned != null)
                owned.UserId = identity.UserId;

            return storage.Put(value);
        }
        public Task<bool> Delete(string key)
        {
            if (isUserObject && string.IsNullOrEmpty(identity.UserId))
                return Task.FromResult(false);

            return storage.Delete(TransformKey(key));
        }

        // synchronization

        public IDisposable On(Action<Delta<T>> action)
        {
            // Subscribes to every delta, and keys that do not begin with the current user's prefix
            // are passed on unchanged.
            return observableStorage?.On(delta =>
            {
                delta.Key = DropUserIdFromKey(delta.Key); ;
                action(delta);
            });
        }
        public IDisposable On(string key, Action<Delta<T>> action)
        {
            return observableStorage?.On(TransformKey(key), delta =>
            {
                delta.Key = DropUserIdFromKey(delta.Key); ;
                action(delta);
            });
        }

        // helper
        string DropUserIdFromKey(string key)
        {
            if (!isUserObject) return key;

            // The user id is read when each delta arrives, so a later change of user changes which
            // prefix is stripped.
            if (!key.StartsWith(identity.UserId  + StorageKey.Separator))
                return key;

            return key.Substring(identity.UserId.Length + StorageKey.Separator.Length);
        }

        string TransformKey(string key)
        {
            if (!isUserObject) return key;

            // An empty key maps to the bare user id, e.g. user "u1" with key "" gives "u1", which
            // serves as the range start for all of that user's keys.
            if (string.IsNullOrEmpty(key))
            {
                return identity.UserId;
            }
            return identity.UserId + StorageKey.Separator + key;
        }
        string TransformMaxKey(string key)
        {
            if (!isUserObject) return key;

            // With no max key, the bound comes from incrementing the user id itself rather than
            // from a key under it.
            if (string.IsNullOrEmpty(key))
                return StorageKey.Increment(identity.UserId);

            return StorageKey.Get(
                identity.UserId,
                StorageKey.Increment(key));
        }
    }
}
