using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Nine.Storage.Syncing;

namespace Nine.Storage
{
    public static class StorageExtensions
    {
        public static Task Put<T>(this IStorage<T> storage, T value) where T : IKeyed => storage.Put(value.GetKey(), value);

        public static Task<bool> Add<T>(this IStorage<T> storage, T value) where T : IKeyed => storage.Add(value.GetKey(), value);

        public static Task<bool> Delete<T>(this IStorage storage, T value) where T : class, IKeyed, new() => storage.Delete<T>(value.GetKey());

        /// <summary>
        /// Changes the stored value in place; false when there is none.
        /// </summary>
        public static Task<bool> Patch<T>(this IStorage storage, string key, Action<T> update) where T : class, IKeyed, new()
        {
            return storage.Patch(key, null, update);
        }

        /// <summary>
        /// Changes the stored value when the predicate holds for it; false when there is none or
        /// the predicate fails. Patches of one key run one at a time, so none undoes another.
        /// </summary>
        public static async Task<bool> Patch<T>(this IStorage storage, string key, Func<T, bool> predicate, Action<T> update) where T : class, IKeyed, new()
        {
            var gate = s_patching.GetOrAdd(typeof(T).FullName + StorageKey.Separator + key, _ => new SemaphoreSlim(1, 1));
            await gate.WaitAsync().ConfigureAwait(false);
            try
            {
                var value = await storage.Get<T>(key).ConfigureAwait(false);
                if (value == null || (predicate != null && !predicate(value)))
                    return false;

                update(value);
                await storage.Put(value).ConfigureAwait(false);
                return true;
            }
            finally
            {
                gate.Release();
            }
        }

        static readonly ConcurrentDictionary<string, SemaphoreSlim> s_patching = new ConcurrentDictionary<string, SemaphoreSlim>();

        /// <summary>
        /// Every value whose key starts with the given parts.
        /// </summary>
        public static Task<IEnumerable<T>> List<T>(this IStorage storage, params object[] prefix) where T : class, IKeyed, new()
        {
            return storage.Page<T>(null, prefix);
        }

        /// <summary>
        /// The first count values, in key order, whose key starts with the given parts.
        /// </summary>
        public static Task<IEnumerable<T>> Page<T>(this IStorage storage, int? count, params object[] prefix) where T : class, IKeyed, new()
        {
            var min = StorageKey.Get(prefix) + StorageKey.Separator;
            return storage.Range<T>(min, StorageKey.Increment(min), count);
        }

        /// <summary>
        /// Pages through the values whose key starts with prefix, in key order.
        /// </summary>
        public static IAsyncEnumerator<T> All<T>(this IStorage storage, string prefix, int pageSize = 100) where T : class, IKeyed, new()
        {
            var min = prefix + StorageKey.Separator;
            return new PageEnumerator<T>((from, count) => storage.Range<T>(from, StorageKey.Increment(min), count), min, pageSize);
        }

        /// <summary>
        /// Pages through every value of the store, in key order.
        /// </summary>
        public static IAsyncEnumerator<T> All<T>(this IStorage<T> storage, int pageSize = 100) where T : IKeyed
        {
            return new PageEnumerator<T>((from, count) => storage.Range(from, null, count), null, pageSize);
        }

        class PageEnumerator<T> : IAsyncEnumerator<T> where T : IKeyed
        {
            readonly Func<string, int, Task<IEnumerable<T>>> _range;
            readonly int _pageSize;
            string _next;

            public bool HasMore { get; private set; } = true;

            public PageEnumerator(Func<string, int, Task<IEnumerable<T>>> range, string min, int pageSize)
            {
                _range = range;
                _next = min;
                _pageSize = pageSize;
            }

            public async Task<IEnumerable<T>> LoadMoreAsync()
            {
                var page = (await _range(_next, _pageSize).ConfigureAwait(false)).ToList();
                HasMore = page.Count >= _pageSize;
                if (page.Count > 0)
                    _next = page[page.Count - 1].GetKey() + "\0";
                return page;
            }
        }

        public static IDisposable On<T>(this IStorage storage, string key, Action<Delta<T>> action, bool raiseFirstEvent = false) where T : class, IKeyed, new()
        {
            // The first event is dropped once a change has come, so a late one cannot put back an
            // older value.
            var changed = false;
            var subscription = (storage as ISyncSource)?.On<T>(key, delta => { changed = true; action(delta); });
            if (raiseFirstEvent)
            {
                storage.Get<T>(key).ContinueWith(t =>
                {
                    if (!changed && t.Status == TaskStatus.RanToCompletion && t.Result != null)
                        action(new Delta<T> { Action = DeltaAction.Put, Key = key, Value = t.Result });
                });
            }
            return subscription;
        }

        /// <summary>
        /// Calls back with the new and the old value of each change under the key, removals aside.
        /// </summary>
        public static IDisposable On<T>(this IStorage storage, string key, Action<T, T> action) where T : class, IKeyed, new()
        {
            return storage.On<T>(key, delta =>
            {
                if (delta.Action != DeltaAction.Remove)
                    action(delta.Value, delta.OldValue);
            });
        }

        /// <summary>
        /// Calls back with the value of each change of the store, and with the removed value of
        /// each removal when includeRemoves is set.
        /// </summary>
        public static IDisposable On<T>(this IStorage storage, Action<T> action, bool includeRemoves = false) where T : class, IKeyed, new()
        {
            return (storage as ISyncSource)?.On<T>(delta =>
            {
                if (includeRemoves || delta.Action != DeltaAction.Remove)
                    action(delta.Value);
            });
        }

        static IEnumerable<PropertyInfo> Members(Type type) =>
            type.GetRuntimeProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetMethod.IsPublic);

        /// <summary>
        /// The names of the properties whose values differ between the two objects.
        /// </summary>
        public static IEnumerable<string> Delta<T>(this T value, T other)
        {
            return Members(typeof(T)).Where(p => !Equals(p.GetValue(value), p.GetValue(other))).Select(p => p.Name).ToList();
        }

        /// <summary>
        /// Copies the properties that the predicate takes from the source onto the value.
        /// </summary>
        public static T Merge<T>(this T value, T source, Func<MemberInfo, bool> predicate)
        {
            foreach (var p in Members(typeof(T)).Where(p => predicate(p)))
                p.SetValue(value, p.GetValue(source));
            return value;
        }
    }
}
