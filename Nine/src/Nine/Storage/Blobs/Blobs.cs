/*
 * Keyed binary storage, plus three implementations: an in-memory dictionary, files in a
 * local-storage folder, and a content-addressed wrapper. The wrapper buffers a stream and names it
 * by the lowercase hex SHA-1 of its bytes. It writes to an inner IBlobStorage only when that key
 * is absent. The dictionary and file stores accept a progress reporter but never call it. The
 * wrapper passes its reporter on to the inner Put.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Nine.Storage
{
    public struct ProgressInBytes
    {
        /// <summary>
        /// Both counts are ints, so sizes above int.MaxValue bytes cannot be expressed.
        /// </summary>
        public readonly int BytesReceived;
        public readonly int TotalBytes;

        public ProgressInBytes(int bytesReceived, int totalBytes)
        {
            BytesReceived = bytesReceived;
            TotalBytes = totalBytes;
        }
    }

    /// <summary>
    /// Binary objects by key. Put answers the key the object is stored under.
    /// </summary>
    public interface IBlobStorage
    {
        Task<string> GetUri(string key);
        Task<bool> Exists(string key);
        Task<Stream> Get(string key, IProgress<ProgressInBytes> progress = null, CancellationToken cancellationToken = default(CancellationToken));
        Task<string> Put(string key, Stream stream, IProgress<ProgressInBytes> progress = null, CancellationToken cancellationToken = default(CancellationToken));
    }
}

namespace Nine.Storage.Blobs
{
    /// <summary>
    /// Blobs keyed by the SHA-1 of their content.
    /// </summary>
    public interface IContentAddressableStorage : IBlobStorage
    {
        /// <summary>
        /// This synchronous GetUri hides the inherited async one, which stays reachable through an
        /// IBlobStorage reference.
        /// </summary>
        new string GetUri(string key);
        Task<string> Put(Stream stream, IProgress<ProgressInBytes> progress = null, CancellationToken cancellationToken = default(CancellationToken));
    }

    public class ContentAddressableStorage : IContentAddressableStorage
    {
        readonly IBlobStorage _blob;

        public ContentAddressableStorage(IBlobStorage blob)
        {
            _blob = blob ?? throw new ArgumentNullException(nameof(blob));
        }

        /// <summary>
        /// A null or empty key returns null without calling the inner store. Otherwise it waits on
        /// the inner task's Result.
        /// </summary>
        public string GetUri(string key) => string.IsNullOrEmpty(key) ? null : _blob.GetUri(key).Result;

        Task<string> IBlobStorage.GetUri(string key) => _blob.GetUri(key);

        public Task<bool> Exists(string key) => _blob.Exists(key);

        public Task<Stream> Get(string key, IProgress<ProgressInBytes> progress = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            _blob.Get(key, progress, cancellationToken);

        public async Task<string> Put(Stream stream, IProgress<ProgressInBytes> progress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null stream stores nothing and gives a null key.
            if (stream == null)
                return null;
            // The whole stream is buffered in memory because it is read twice: once to hash it and
            // once to store it.
            var content = new MemoryStream();
            await stream.CopyToAsync(content, 81920, cancellationToken).ConfigureAwait(false);
            content.Position = 0;
            string key;
            using (var sha1 = SHA1.Create())
                key = BitConverter.ToString(sha1.ComputeHash(content)).Replace("-", "").ToLowerInvariant();
            // Hashing left the position at the end, so the stream is rewound again before the
            // inner Put reads it.
            content.Position = 0;
            // Equal content gives an equal key, so an existing blob is kept and the write skipped.
            // The key is returned either way.
            if (!await _blob.Exists(key).ConfigureAwait(false))
                await _blob.Put(key, content, progress, cancellationToken).ConfigureAwait(false);
            return key;
        }

        /// <summary>
        /// The key is ignored when given: the content decides it.
        /// </summary>
        public Task<string> Put(string key, Stream stream, IProgress<ProgressInBytes> progress = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            Put(stream, progress, cancellationToken);
    }

    public class MemoryBlobStorage : IBlobStorage
    {
        /// <summary>
        /// Every member locks on this dictionary before touching it.
        /// </summary>
        readonly Dictionary<string, byte[]> _blobs = new Dictionary<string, byte[]>();

        public Task<string> GetUri(string key)
        {
            lock (_blobs)
                return Task.FromResult(_blobs.ContainsKey(key) ? "memory:" + key : null);
        }

        public Task<bool> Exists(string key)
        {
            lock (_blobs)
                return Task.FromResult(_blobs.ContainsKey(key));
        }

        public Task<Stream> Get(string key, IProgress<ProgressInBytes> progress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            byte[] bytes;
            lock (_blobs)
                _blobs.TryGetValue(key, out bytes);
            // The returned stream is read-only over the stored array. A missing key gives null.
            return Task.FromResult<Stream>(bytes == null ? null : new MemoryStream(bytes, false));
        }

        public async Task<string> Put(string key, Stream stream, IProgress<ProgressInBytes> progress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Copying happens before the lock, so the lock covers only the store. A second Put
            // with the same key replaces the earlier bytes.
            var content = new MemoryStream();
            await stream.CopyToAsync(content, 81920, cancellationToken).ConfigureAwait(false);
            lock (_blobs)
                _blobs[key] = content.ToArray();
            return key;
        }
    }

    /// <summary>
    /// Blobs as files in a folder of the app's local storage; their URI is the file path.
    /// </summary>
    public class PortableBlobStorage : IBlobStorage
    {
        readonly string _folder;

        public PortableBlobStorage(string folder)
        {
            _folder = folder;
        }

        async Task<string> PathOf(string key)
        {
            // The folder is opened, or created if absent, on every call. The key is joined to its
            // path as given, without escaping.
            var folder = await PCLStorage.FileSystem.Current.LocalStorage.CreateFolderAsync(_folder, PCLStorage.CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
            return Path.Combine(folder.Path, key);
        }

        public async Task<string> GetUri(string key)
        {
            var path = await PathOf(key).ConfigureAwait(false);
            // The file path itself serves as the URI, or null when no file exists.
            return File.Exists(path) ? path : null;
        }

        public async Task<bool> Exists(string key) => File.Exists(await PathOf(key).ConfigureAwait(false));

        public async Task<Stream> Get(string key, IProgress<ProgressInBytes> progress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var path = await PathOf(key).ConfigureAwait(false);
            // The caller receives an open FileStream and must dispose it.
            return File.Exists(path) ? File.OpenRead(path) : null;
        }

        public async Task<string> Put(string key, Stream stream, IProgress<ProgressInBytes> progress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var path = await PathOf(key).ConfigureAwait(false);
            // File.Create truncates an existing file, so Put overwrites.
            using (var file = File.Create(path))
                await stream.CopyToAsync(file, 81920, cancellationToken).ConfigureAwait(false);
            return key;
        }
    }

    public enum BlobProgressState
    {
        /// <summary>
        /// As the enum's zero value, None is what default(BlobProgress) reports.
        /// </summary>
        None,
        Running,
        Succeeded,
        Failed,
    }

    /// <summary>
    /// Where a download stands: its state, bytes so far and, once done, the blob's URI.
    /// </summary>
    public struct BlobProgress
    {
        public readonly string Uri;
        public readonly BlobProgressState State;
        public readonly ProgressInBytes Progress;

        public BlobProgress(string uri, BlobProgressState state, ProgressInBytes progress)
        {
            Uri = uri;
            State = state;
            Progress = progress;
        }
    }
}
