using Nine.Service;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace Nine.Storage
{
    public class OnlineStorage<T> : IStorage<T> where T : class, IKeyed, new()
    {
        private readonly IServiceClient client;
        private readonly bool isUserObject = typeof(IOwned).GetTypeInfo().IsAssignableFrom(typeof(T).GetTypeInfo());

        public OnlineStorage(IServiceClient client)
        {
            this.client = client;
        }

        public Task<T> Get(string key)
        {
            return client.Get<T>(GetKeyForUserObject(key));
        }

        public Task<IEnumerable<T>> Range(string minKey, string maxKey, int? count)
        {
            return client.Find<FindByKey, T>(new FindByKey(typeof(T), GetKeyForUserObject(minKey), GetKeyForUserObject(maxKey)) { Count = count });
        }

        public Task Put(T value)
        {
            return client.Put(value);
        }

        public async Task<bool> Add(T value)
        {
            try
            {
                await client.Post(value);
                return true;
            }
            catch (PackageException e) when (e.Status == PackageStatus.AlreadyExists)
            {
                return false;
            }
        }

        public async Task<bool> Delete(string key)
        {
            try
            {
                await client.Delete<T>(GetKeyForUserObject(key));
                return true;
            }
            catch (PackageException e) when (e.Status == PackageStatus.NotFound || e.Status == PackageStatus.AlreadyExists)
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
            
            var index = key.IndexOf(StorageKey.Separator);
            if (index < 0)
                return "";
            return key.Substring(index + 1);
        }
    }
}
