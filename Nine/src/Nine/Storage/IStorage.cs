using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Nine.Storage
{
    /// <summary>
    /// A record that can be stored: its key orders it within the store of its type.
    /// </summary>
    public interface IKeyed
    {
        string GetKey();
    }

    /// <summary>
    /// A record that belongs to one user; its key starts with the user id.
    /// </summary>
    public interface IOwned
    {
    }

    /// <summary>
    /// A record that anyone may read.
    /// </summary>
    public interface IPublicAccess
    {
    }

    /// <summary>
    /// A key-value store of one type. Range is ordinal, min inclusive and max exclusive; a null or
    /// empty bound is open.
    /// </summary>
    public interface IStorage<T>
    {
        Task<T> Get(string key);
        Task<IEnumerable<T>> Range(string minKey, string maxKey, int? count = null);
        /// <summary>
        /// Adds the value only when the key is free, and tells whether it did.
        /// </summary>
        Task<bool> Add(string key, T value);
        Task Put(string key, T value);
        Task<bool> Delete(string key);
    }

    /// <summary>
    /// A store of every type; each call reaches the store of its T.
    /// </summary>
    public interface IStorage
    {
        Task<T> Get<T>(string key) where T : class, IKeyed, new();
        Task<IEnumerable<T>> Range<T>(string minKey, string maxKey, int? count = null) where T : class, IKeyed, new();
        Task<bool> Add<T>(T value) where T : class, IKeyed, new();
        Task Put<T>(T value) where T : class, IKeyed, new();
        Task<bool> Delete<T>(string key) where T : class, IKeyed, new();
    }

    public enum DeltaAction
    {
        Add,
        Put,
        Remove,
    }

    /// <summary>
    /// One change of a store: the new value (the removed one for Remove) and the value it replaced.
    /// </summary>
    public class Delta<T>
    {
        public DeltaAction Action { get; set; }
        public string Key { get; set; }
        public T Value { get; set; }
        public T OldValue { get; set; }
    }

    /// <summary>
    /// Keys are parts joined by the separator. Dates and time spans become fixed-width tick
    /// counts and booleans 0 or 1, so keys sort like their values.
    /// </summary>
    public static class StorageKey
    {
        public const string Separator = "|";

        public static string Get(params object[] parts)
        {
            var texts = new string[parts.Length];
            for (var i = 0; i < parts.Length; i++)
                texts[i] = ToText(parts[i]);
            return string.Join(Separator, texts);
        }

        /// <summary>
        /// The smallest key above every key that starts with the given one.
        /// </summary>
        public static string Increment(string key)
        {
            if (string.IsNullOrEmpty(key))
                return key;
            return key.Substring(0, key.Length - 1) + (char)(key[key.Length - 1] + 1);
        }

        /// <summary>
        /// True when [min, max) holds exactly the keys that start with min.
        /// </summary>
        public static bool IsIncrement(string min, string max)
        {
            return !string.IsNullOrEmpty(min) && max == Increment(min);
        }

        static string ToText(object value)
        {
            if (value == null)
                return "";
            if (value is DateTime)
                return ((DateTime)value).Ticks.ToString("D19");
            if (value is TimeSpan)
                return ((TimeSpan)value).Ticks.ToString("D19");
            if (value is bool)
                return (bool)value ? "1" : "0";
            if (value is Enum)
                return Convert.ToInt64(value).ToString("D10");
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
