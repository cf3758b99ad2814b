/*
 * Implements IStorage<T> by forwarding each call to an ITransport. For types implementing IOwned,
 * keys are cut to the part after the first StorageKey.Separator before they are sent. Put and Add
 * send only the value and ignore their key argument.
 */
using Nine.Service;
using Nine.Transport;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace Nine.Storage
{
    public class OnlineStorage<T> : IStorage<T> where T : class, IKeyed, new()
    {
        private readonly ITransport client;
        /// <summary>
        /// True when T implements IOwned; computed once per instance.
        /// </summary>
        private readonly bool isUserObject = typeof(IOwned).GetTypeInfo().IsAssignableFrom(typeof(T).GetTypeInfo());

        public OnlineStorage(ITransport client)
        {
            this.client = client;
        }

        public Task<T> Get(string key)
        {
            return client.Get<T>(GetKeyForUserObject(key));
        }

        public async Task<IEnumerable<T>> Range(string minKey, string maxKey, int? count)
        {
            // Null bounds become empty strings before the FindByKey query is built.
            return await client.Find<FindByKey, T>(new FindByKey(typeof(T), GetKeyForUserObject(minKey), GetKeyForUserObject(maxKey)) { Count = count });
        }

        public Task Put(string key, T value)
        {
            return client.Put(value);
        }

        public async Task<bool> Add(string key, T value)
        {
            try
            {
                // A PreconditionFailed status means the item was not added and yields false; any
                // other failure propagates.
                await client.Post(value);
                return true;
            }
            catch (PackageException e) when (e.Status == PackageStatus.PreconditionFailed)
            {
                return false;
            }
        }

        public async Task<bool> Delete(string key)
        {
            try
            {
                // NotFound and PreconditionFailed yield false; any other failure propagates.
                await client.Delete<T>(GetKeyForUserObject(key));
                return true;
            }
            catch (PackageException e) when (e.Status == PackageStatus.NotFound || e.Status == PackageStatus.PreconditionFailed)
            {
                return false;
            }
        }

        private string GetKeyForUserObject(string key)
        {
            if (key == null)
                return "";
            if (!isUserObject)
                return key;
            
            // Only the first separator counts: prefix, separator, rest maps to rest even when rest
            // holds more separators, and a key with no separator maps to an empty string.
            var index = key.IndexOf(StorageKey.Separator);
            if (index < 0)
                return "";
            return key.Substring(index + 1);
        }
    }
}
