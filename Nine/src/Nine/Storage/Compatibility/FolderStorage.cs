/*
 * Two storage adapters for older on-disk layouts, plus the paging interface one of them
 * implements. PersistedStorage reads its type's single file into a MemoryStorage once, on first
 * use. After each write that changes data, it rewrites the whole file. DirectoryStorage keeps one
 * JSON file per key through IFileStorage, optionally passing bytes through the protecter. It
 * answers ranges by listing and sorting file names. It also serves as a partitioned source whose
 * only partition is its folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Nine.Formatting;
using Nine.Storage.Batching;
using PCLStorage;

namespace Nine.Storage.Compatibility
{
    /// <summary>
    /// The older "Json" layout: each type is one file under the folder holding a JSON object of
    /// key and value.
    /// </summary>
    public class PersistedStorage<T> : IStorage<T> where T : class, IKeyed, new()
    {
        readonly MemoryStorage<T> _items = new MemoryStorage<T>();
        /// <summary>
        /// Lazy yields one shared load task, so concurrent first calls await the same read. Because
        /// the task itself is cached, a failed load makes every later call rethrow.
        /// </summary>
        readonly Lazy<Task> _load;
        readonly IFormatter _formatter;
        readonly string _folder;

        public PersistedStorage(IFormatter formatter, string folder)
        {
            _formatter = formatter;
            _folder = folder;
            _load = new Lazy<Task>(Load);
        }

        async Task<string> FilePath()
        {
            var folder = await FileSystem.Current.LocalStorage.CreateFolderAsync(_folder, CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
            // The file is named by the type's Name without its namespace.
            return Path.Combine(folder.Path, typeof(T).Name);
        }

        async Task Load()
        {
            var path = await FilePath().ConfigureAwait(false);
            // A missing file leaves the store empty.
            if (!File.Exists(path))
                return;
            using (var stream = File.OpenRead(path))
            {
                var values = (Dictionary<string, T>)_formatter.ReadFrom(typeof(Dictionary<string, T>), stream);
                // A null read result is treated as an empty dictionary.
                foreach (var pair in values ?? new Dictionary<string, T>())
                    await _items.Put(pair.Key, pair.Value).ConfigureAwait(false);
            }
        }

        async Task Save()
        {
            // The unbounded range is read back and keyed by each value's own GetKey, so the file's
            // keys come from the values.
            var values = (await _items.Range(null, null).ConfigureAwait(false)).ToDictionary(x => x.GetKey());
            // File.Create truncates, so each save rewrites the whole file and its cost grows with
            // the store.
            using (var stream = File.Create(await FilePath().ConfigureAwait(false)))
                _formatter.WriteTo(values, stream);
        }

        public async Task<T> Get(string key)
        {
            // Every public member awaits the load first, so no read or write sees a store that has
            // not been loaded.
            await _load.Value.ConfigureAwait(false);
            return await _items.Get(key).ConfigureAwait(false);
        }

        public async Task<IEnumerable<T>> Range(string minKey, string maxKey, int? count = null)
        {
            await _load.Value.ConfigureAwait(false);
            return await _items.Range(minKey, maxKey, count).ConfigureAwait(false);
        }

        public async Task<bool> Add(string key, T value)
        {
            await _load.Value.ConfigureAwait(false);
            var added = await _items.Add(key, value).ConfigureAwait(false);
            // The file is rewritten only when the key was new; an existing key leaves both store
            // and file unchanged.
            if (added)
                await Save().ConfigureAwait(false);
            return added;
        }

        public async Task Put(string key, T value)
        {
            await _load.Value.ConfigureAwait(false);
            await _items.Put(key, value).ConfigureAwait(false);
            // Put always saves, even when the value is unchanged.
            await Save().ConfigureAwait(false);
        }

        public async Task<bool> Delete(string key)
        {
            await _load.Value.ConfigureAwait(false);
            var deleted = await _items.Delete(key).ConfigureAwait(false);
            if (deleted)
                await Save().ConfigureAwait(false);
            return deleted;
        }
    }

    /// <summary>
    /// The older "Data" layout: one file a value, at folder/type/escaped key, written through the
    /// file storage and, for protected types, encrypted by the data protecter. The type's folder
    /// is its one partition.
    /// </summary>
    public class DirectoryStorage<T> : IStorage<T>, IPartitionedDataSource<T> where T : class, IKeyed, new()
    {
        readonly IFileStorage _storage;
        readonly IDataProtecter _protecter;
        readonly IFormatter _formatter = new JsonFormatter();
        readonly string _folder;

        public bool IsProtected { get; set; }

        public DirectoryStorage(IFileStorage storage, string folder, IDataProtecter protecter)
        {
            _storage = storage;
            _protecter = protecter;
            // For example, folder "Data" and type Order give "Data/Order".
            _folder = folder + "/" + typeof(T).Name;
        }

        /// <summary>
        /// Escaping keeps each key a single file name: key "a/b" becomes "Data/Order/a%2Fb".
        /// </summary>
        string PathOf(string key) => _folder + "/" + Uri.EscapeDataString(key);

        public async Task<T> Get(string key)
        {
            var stream = await _storage.ReadFileAsync(PathOf(key)).ConfigureAwait(false);
            if (stream == null)
                return null;
            var bytes = new MemoryStream();
            using (stream)
                await stream.CopyToAsync(bytes).ConfigureAwait(false);
            // IsProtected must match how the file was written, since the whole serialized payload
            // is protected or not as one block.
            var data = IsProtected ? _protecter.Unprotect(bytes.ToArray()) : bytes.ToArray();
            return (T)_formatter.ReadFrom(typeof(T), new MemoryStream(data));
        }

        async Task<IEnumerable<string>> Keys() =>
            (await _storage.ListFilesAsync(_folder).ConfigureAwait(false)).Select(Uri.UnescapeDataString).OrderBy(k => k, StringComparer.Ordinal);

        public async Task<IEnumerable<T>> Range(string minKey, string maxKey, int? count = null)
        {
            // minKey is inclusive and maxKey exclusive, and null or empty means open. With keys a,
            // b, c and bounds "b" to "c", only b is kept.
            var keys = (await Keys().ConfigureAwait(false))
                .Where(k => (string.IsNullOrEmpty(minKey) || string.CompareOrdinal(k, minKey) >= 0) && (string.IsNullOrEmpty(maxKey) || string.CompareOrdinal(k, maxKey) < 0));
            // Values are read in parallel. The count applies before unreadable (null) values are
            // dropped, so fewer than count may come back.
            var values = await Task.WhenAll((count.HasValue ? keys.Take(count.Value) : keys).Select(Get)).ConfigureAwait(false);
            return values.Where(v => v != null).ToList();
        }

        public async Task<bool> Add(string key, T value)
        {
            // An existing value makes Add return false without writing.
            if (await Get(key).ConfigureAwait(false) != null)
                return false;
            await Put(key, value).ConfigureAwait(false);
            return true;
        }

        public async Task Put(string key, T value)
        {
            var bytes = new MemoryStream();
            _formatter.WriteTo(value, bytes);
            var data = IsProtected ? _protecter.Protect(bytes.ToArray()) : bytes.ToArray();
            using (var stream = await _storage.WriteFileAsync(PathOf(key)).ConfigureAwait(false))
                await stream.WriteAsync(data, 0, data.Length).ConfigureAwait(false);
        }

        public async Task<bool> Delete(string key)
        {
            // Absence is detected by a full read, so a missing key returns false and deletes
            // nothing.
            if (await Get(key).ConfigureAwait(false) == null)
                return false;
            await _storage.DeleteFileAsync(PathOf(key)).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// The single partition name is the type's folder path.
        /// </summary>
        public Task<IEnumerable<string>> GetPartitions() => Task.FromResult<IEnumerable<string>>(new[] { _folder });

        public IAsyncEnumerator<T> GetValues(string partition) => this.All(20);
    }
}

namespace Nine.Storage.Batching
{
    /// <summary>
    /// A store that is read partition by partition, each in pages.
    /// </summary>
    public interface IPartitionedDataSource<T>
    {
        Task<IEnumerable<string>> GetPartitions();
        IAsyncEnumerator<T> GetValues(string partition);
    }
}
