/*
 * Reads and writes blobs over HTTP, with an optional IBlobStorage cache in front. Uploads and
 * existence checks go to the main endpoint, which carries the Authorization header. Downloads
 * rotate through the CDN mirrors and the main endpoint, starting from the client that last
 * succeeded. When a cache is set, Put writes to it first, and Get serves from it, filling it from
 * the network on a miss.
 */
using Nine.Service.Http;
using Nine.Storage;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Nine.Storage
{
    public class HttpBlobStorage : IBlobStorage
    {
        private readonly string _endpoint;
        private readonly HttpClient[] _cdnClients;
        private readonly HttpClient _client;
        private int _currentClient;

        public TimeSpan Timeout
        {
            get
            {
                return _client.Timeout;
            }
            set
            {
                _client.Timeout = value;
                foreach (var client in _cdnClients)
                    client.Timeout = value;
            }
        }

        public IBlobStorage Cache { get; private set; }

        public HttpBlobStorage(string endpoint, string authorization, HttpMessageHandler handler = null, IBlobStorage cache = null, params string[] cdnEndpoints)
        {
            this.Cache = cache;

            // Keys are resolved as relative URIs, so the base must end with a slash or its last
            // segment would be replaced by the key.
            this._endpoint = endpoint.EndsWith("/") ? endpoint : endpoint + "/";

            // Normalises the caller's array in place.
            for (int i = 0; i < cdnEndpoints.Length; i++)
            {
                if (!cdnEndpoints[i].EndsWith("/"))
                    cdnEndpoints[i] += "/";
            }

            this._client = new HttpClient(handler ?? HttpClientSettings.DefaultMessageHandler) { BaseAddress = new Uri(this._endpoint) };
            if (!string.IsNullOrEmpty(authorization))
                this._client.DefaultRequestHeaders.Add("Authorization", authorization);
            // Mirror clients use HttpClient's default handler and send no Authorization header;
            // only the main client gets the supplied handler and credentials.
            this._cdnClients = cdnEndpoints.Select(e => new HttpClient { BaseAddress = new Uri(e) }).ToArray();
            // The main client goes last, so with two mirrors the rotation order is mirror 0,
            // mirror 1, then main.
            this._cdnClients = _cdnClients.Concat(new HttpClient[] { this._client }).ToArray();
            // The setter applies the three-minute default to the mirrors and the main client
            // alike.
            Timeout = TimeSpan.FromMinutes(3);
        }

        public async Task<string> GetUri(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;

            if (this.Cache != null)
            {
                // A URI from the cache wins; otherwise the endpoint and key are joined, e.g. a
                // base ending in blobs/ and key a1 give a URI ending in blobs/a1.
                var itemUri = await this.Cache.GetUri(key).ConfigureAwait(false);
                if (!string.IsNullOrEmpty(itemUri))
                    return itemUri;
            }

            return this._endpoint + key;
        }

        public async Task<bool> Exists(string key)
        {
            if (string.IsNullOrEmpty(key))
                return false;

            // Asks only the main endpoint, never the cache or the mirrors, and waits only for the
            // headers.
            using (var request = new HttpRequestMessage(HttpMethod.Head, key))
            using (var response = await this._client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
            {
                return response.IsSuccessStatusCode;
            }
        }

        public async Task<Stream> Get(string key,
            IProgress<ProgressInBytes> progress = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if (string.IsNullOrEmpty(key))
                return null;

            if (Cache != null)
            {
                // A failing cache counts as a miss, so the network is still tried.
                try
                {
                    var cacheStream = await this.Cache.Get(key, progress, cancellationToken).ConfigureAwait(false);
                    if (cacheStream != null)
                        return cacheStream;
                }
                catch (Exception)
                {
                }
            }

            var response = await this.GetCore(key, cancellationToken);
            if (response == null)
                return null;

            if (this.Cache != null)
            {
                // The network body is copied into the cache and then read back, so the caller gets
                // the cache's stream; progress is passed to the cache for both steps.
                using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                {
                    await this.Cache.Put(key, stream, progress, cancellationToken).ConfigureAwait(false);
                }
                return await this.Cache.Get(key, progress, cancellationToken).ConfigureAwait(false);
            }
            return await response.Content.ReadAsStreamAsync();
        }

        private async Task<HttpResponseMessage> GetCore(string key, CancellationToken cancellationToken)
        {
            // Begins with the client that last succeeded; with three clients and _currentClient at
            // 1 it tries 1, then 2, then 0, each once, and stores the index of the first success
            // for the next call.
            var currentClient = this._currentClient;
            for (int i = 0; i < this._cdnClients.Length; i++)
            {
                // A client's error is skipped unless the token has been cancelled, in which case
                // the exception propagates and no further client is tried.
                try
                {
                    var response = await this._cdnClients[currentClient].GetAsync(key, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    if (response.IsSuccessStatusCode)
                    {
                        this._currentClient = currentClient;
                        return response;
                    }
                    // A non-success response is disposed and the next client is tried.
                    response.Dispose();
                }
                catch when (!cancellationToken.IsCancellationRequested)
                {
                }

                currentClient = (currentClient + 1) % this._cdnClients.Length;
            }
            // Null means every client threw or returned a non-success status.
            return null;
        }

        public async Task<string> Put(string key, Stream stream,
            IProgress<ProgressInBytes> progress = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if (stream == null)
                return null;

            if (this.Cache != null)
            {
                // The cache may return a different key, which the upload then uses; the stream is
                // rewound afterwards, so it must be seekable whenever a cache is set.
                key = await this.Cache.Put(key, stream, null, cancellationToken).ConfigureAwait(false);
                stream.Seek(0, SeekOrigin.Begin);
            }

            HttpContent content;

            // Progress is reported only for the upload, because the cache write above gets null.
            if (progress != null)
            {
                content = new ProgressReportStreamContent
                {
                    Progress = ConvertProgress(progress),
                    Content = stream,
                };
            }
            else
            {
                content = new NonDisposableStreamContent(stream);
            }

            using (var response = await this._client.PutAsync(key, content, cancellationToken).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                var res = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // The response body is taken as the stored key, with quote characters removed, so
                // a JSON string body "abc" yields abc.
                return res.Replace("\"", "").Replace("'", "");
            }
        }

        private static Progress<Tuple<int, int>> ConvertProgress(IProgress<ProgressInBytes> progress)
        {
            if (progress != null)
            {
                // Each pair reported during the copy is forwarded as a ProgressInBytes built from
                // its two items in order.
                return new Progress<Tuple<int, int>>(x => progress.Report(new ProgressInBytes(x.Item1, x.Item2)));
            }
            return null;
        }

        /// <summary>
        /// Disposing this content does nothing, so the caller's stream stays open after the
        /// request.
        /// </summary>
        class NonDisposableStreamContent : StreamContent
        {
            public NonDisposableStreamContent(Stream content)
                : base(content)
            {
            }

            protected override void Dispose(bool disposing)
            {

            }
        }

        class ProgressReportStreamContent : HttpContent
        {
            public IProgress<Tuple<int, int>> Progress;
            public Stream Content;

            protected override Task SerializeToStreamAsync(Stream stream, System.Net.TransportContext context)
            {
                return this.Content.CopyToAsync(stream, 8196, this.Progress);
            }

            protected override bool TryComputeLength(out long length)
            {
                // Reports the full stream length, not the part left after the current position; a
                // non-seekable stream leaves the length unknown.
                if (Content.CanSeek)
                {
                    length = Content.Length;
                    return true;
                }

                length = 0;
                return false;
            }
        }
    }
}
