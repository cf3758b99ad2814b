/*
 * Keeps each value as JSON text in a sorted dictionary with ordinal key order, so a read always
 * deserializes a new object and a range walks keys in order. Each method locks the dictionary only
 * while touching it and returns a task that has already finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Nine.Storage
{
    /// <summary>
    /// Keeps copies of the values in memory, ordered by key, so a caller that changes an object
    /// after writing or reading it does not change the stored one.
    /// </summary>
    public class MemoryStorage<T> : IStorage<T>
    {
        /// <summary>
        /// Storing JSON rather than the objects gives callers their own copies. The ordinal
        /// comparer matches the ordinal order that Range promises.
        /// </summary>
        readonly SortedDictionary<string, string> _items = new SortedDictionary<string, string>(StringComparer.Ordinal);

        public Task<T> Get(string key)
        {
            string json;
            lock (_items)
                _items.TryGetValue(key, out json);
            // A missing key leaves json null, so the result is default(T), which is null for
            // reference types.
            return Task.FromResult(json == null ? default(T) : JsonConvert.DeserializeObject<T>(json));
        }

        public Task<IEnumerable<T>> Range(string minKey, string maxKey, int? count = null)
        {
            List<string> values;
            lock (_items)
            {
                // A null or empty bound drops that test. For example, min "a|" and max "a}" keep
                // "a|1" but not "a}".
                var range = _items.Where(x => (string.IsNullOrEmpty(minKey) || string.CompareOrdinal(x.Key, minKey) >= 0) &&
                                              (string.IsNullOrEmpty(maxKey) || string.CompareOrdinal(x.Key, maxKey) < 0))
                                  .Select(x => x.Value);
                // The count applies after filtering, in key order. The JSON texts are copied out
                // inside the lock so that deserializing happens after it is released.
                values = (count.HasValue ? range.Take(count.Value) : range).ToList();
            }
            return Task.FromResult<IEnumerable<T>>(values.Select(JsonConvert.DeserializeObject<T>).ToList());
        }

        public Task<bool> Add(string key, T value)
        {
            lock (_items)
            {
                // A taken key leaves the stored value as it was and answers false.
                if (_items.ContainsKey(key))
                    return Task.FromResult(false);
                _items.Add(key, JsonConvert.SerializeObject(value));
            }
            return Task.FromResult(true);
        }

        public Task Put(string key, T value)
        {
            lock (_items)
                _items[key] = JsonConvert.SerializeObject(value);
            return Task.FromResult(0);
        }

        public Task<bool> Delete(string key)
        {
            lock (_items)
                return Task.FromResult(_items.Remove(key));
        }
    }
}
