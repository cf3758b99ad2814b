// Stand-in for Mono.Android's JNI layer (Android.Runtime.JavaSet<T>, JavaDictionary<K,V>): managed
// views of a java.util.Set / java.util.Map. Without a Java VM the "Java" collection's contents
// live in its JavaInstance (see JniHandles.cs), so a wrapper and the handle it came from share
// one store. Only what the bindings call: FromJniHandle and ToLocalJniHandle (plus the
// collection interfaces the wrappers are returned as).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
    [Register("java/util/HashSet", DoNotGenerateAcw = true)]
    public class JavaSet<T> : Java.Lang.Object, ICollection<T>
    {
        public JavaSet(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        HashSet<T> Items
        {
            get
            {
                var inst = JniHandles.Get(Handle) ?? throw new ObjectDisposedException(GetType().FullName);
                lock (inst)
                {
                    if (inst.Value is HashSet<T> set)
                        return set;
                    if (inst.Value != null)
                        throw new InvalidCastException($"Java object {inst.ClassName} is not a set of {typeof(T)}.");
                    var created = new HashSet<T>();
                    inst.Value = created;
                    return created;
                }
            }
        }

        public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            var peer = JniHandles.GetRequired(handle).Peer;
            if (peer is ICollection<T> existing)
            {
                JNIEnv.DeleteRef(handle, transfer);
                return existing;
            }
            return new JavaSet<T>(handle, transfer);
        }

        /// <summary>A new local reference to a Java set: the set itself for a JavaSet, else a copy.</summary>
        public static IntPtr ToLocalJniHandle(ICollection<T> items)
        {
            if (items == null)
                return IntPtr.Zero;
            if (items is IJavaObject jo)
                return JNIEnv.ToLocalJniHandle(jo);
            return JniHandles.NewRef(new JavaInstance("java/util/HashSet", new HashSet<T>(items)));
        }

        public int Count => Items.Count;
        public bool IsReadOnly => false;
        public void Add(T item) => Items.Add(item);
        public void Clear() => Items.Clear();
        public bool Contains(T item) => Items.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);
        public bool Remove(T item) => Items.Remove(item);
        /// <summary>
        /// Changing the set while enumerating throws HashSet's InvalidOperationException, where the
        /// real wrapper surfaces Java's ConcurrentModificationException from the fail-fast
        /// iterator.
        /// </summary>
        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [Register("java/util/HashMap", DoNotGenerateAcw = true)]
    public class JavaDictionary<K, V> : Java.Lang.Object, IDictionary<K, V>
    {
        public JavaDictionary(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>
        /// The store is a Dictionary, so a null key throws ArgumentNullException, while Java's
        /// HashMap accepts one null key.
        /// </summary>
        IDictionary<K, V> Items
        {
            get
            {
                var inst = JniHandles.Get(Handle) ?? throw new ObjectDisposedException(GetType().FullName);
                lock (inst)
                {
                    if (inst.Value is Dictionary<K, V> map)
                        return map;
                    if (inst.Value != null)
                        throw new InvalidCastException($"Java object {inst.ClassName} is not a map of {typeof(K)} to {typeof(V)}.");
                    var created = new Dictionary<K, V>();
                    inst.Value = created;
                    return created;
                }
            }
        }

        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            var peer = JniHandles.GetRequired(handle).Peer;
            if (peer is IDictionary<K, V> existing)
            {
                JNIEnv.DeleteRef(handle, transfer);
                return existing;
            }
            return new JavaDictionary<K, V>(handle, transfer);
        }

        /// <summary>A new local reference to a Java map: the map itself for a JavaDictionary, else a copy.</summary>
        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary)
        {
            if (dictionary == null)
                return IntPtr.Zero;
            if (dictionary is IJavaObject jo)
                return JNIEnv.ToLocalJniHandle(jo);
            return JniHandles.NewRef(new JavaInstance("java/util/HashMap", new Dictionary<K, V>(dictionary)));
        }

        public V this[K key] { get => Items.TryGetValue(key, out var v) ? v : default; set => Items[key] = value; }
        public ICollection<K> Keys => Items.Keys;
        public ICollection<V> Values => Items.Values;
        public int Count => Items.Count;
        public bool IsReadOnly => false;
        public void Add(K key, V value) => Items.Add(key, value);
        public void Add(KeyValuePair<K, V> item) => Items.Add(item);
        public void Clear() => Items.Clear();
        public bool Contains(KeyValuePair<K, V> item) => Items.Contains(item);
        public bool ContainsKey(K key) => Items.ContainsKey(key);
        public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);
        public bool Remove(K key) => Items.Remove(key);
        public bool Remove(KeyValuePair<K, V> item) => Items.Remove(item);
        public bool TryGetValue(K key, out V value) => Items.TryGetValue(key, out value);
        public IEnumerator<KeyValuePair<K, V>> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
