/*
 * Sends IRequest packages over HttpClient. Send gives a single request to SendOne, which maps it
 * to a REST-style call whose URI comes from the type name, id and query data. Several requests go
 * out as one POST of a JSON array to the base address, and the JSON array reply is turned back
 * into responses. Both paths raise BeforeSend and AfterReceive, report success or failure to the
 * inherited connection state, and dispose the response once its body is read. Response data stays
 * as JSON text until GetData<T> parses it with the same formatter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Nine.Formatting;

namespace Nine.Service.Http
{
    /// <summary>
    /// Provides an IServiceClient by sending a collection of <see cref="IPackage"/> to server through HttpClient.
    /// </summary>
    /// <remarks>
    /// Packages format maps to URI and request as:
    /// "POST endpoint/api/tasks" with JSON encoded body "[{"data":{"description":"pickup laundrary","isCompleted":false},"method":1,"name":"Task","id":null},{"data":"0e6e538c","method":0,"name":"Task","id":null}]"
    ///
    /// With the exception of a query get, where it does something like .../api/tasks?includeCompleted=true
    /// </remarks>
    public class HttpServiceClient :
        ConnectionStateProvider,
        IServiceClient
    {
        /// <summary>
        /// One client serves every send, so its handler chain, for example authentication, sees
        /// each request.
        /// </summary>
        private readonly HttpClient _client;
        private readonly IFormatter _json;
        /// <summary>
        /// Used only to turn Query data into a query string.
        /// </summary>
        private readonly IFormatter _uri;

        public TimeSpan Timeout { get { return _client.Timeout; } set { _client.Timeout = value; } }

        public event Action<HttpRequestMessage> BeforeSend;
        public event Action<HttpResponseMessage> AfterReceive;

        /// <summary>
        /// Endpoint must be an absolute URI, since new Uri throws otherwise; every request uses a
        /// relative URI resolved against it, with a 60-second default timeout.
        /// </summary>
        public HttpServiceClient(string endpoint, HttpMessageHandler handler = null, TextConverter converter = null)
        {
            _json = new JsonFormatter(converter);
            _uri = new UriFormatter(converter);

            _client = new HttpClient(handler ?? HttpClientSettings.DefaultMessageHandler)
            {
                Timeout = TimeSpan.FromSeconds(60),
                BaseAddress = new Uri(endpoint),
            };
        }

        public async Task<IEnumerable<IResponse>> Send(IEnumerable<IRequest> request)
        {
            // Null or empty input returns an empty result without any HTTP call.
            if (request == null || !request.Any())
            {
                return Enumerable.Empty<IResponse>();
            }

            if (request.Count() == 1) // there are one request.
            {
                var response = await SendOne(request.First()).ConfigureAwait(false);
                return new[] { response };
            }

            // The batch body is a JSON array of JsonRequest whose Data is already serialized text;
            // the empty relative URI posts to the base address itself.
            using (var content = new ByteArrayMediaContent(
                _json.ToBytes(request.Select(ToJsonRequest)),
                null))
            using (var message = new HttpRequestMessage(HttpMethod.Post, "")
            {
                Content = content,
            })
            {
                if (BeforeSend != null) BeforeSend(message);
                HttpResponseMessage response = null;
                try
                {
                    response = await _client.SendAsync(message).ConfigureAwait(false);
                    // AfterReceive runs before the status check, so listeners also see error
                    // responses.
                    if (AfterReceive != null) AfterReceive(response);
                    response.EnsureSuccessStatusCode();
                    this.UpdateConnectionState(null);
                }
                catch (Exception ex)
                {
                    response?.Dispose();
                    this.UpdateConnectionState(ex);
                    throw;
                }

                IEnumerable<JsonResponse> responses;
                using (response)
                    responses = await HttpHelper
                        .FromHttpResponseAsync<IEnumerable<JsonResponse>>(_json, response)
                        .ConfigureAwait(false);

                // ToArray converts all responses before returning.
                return responses.Select(ToResponse).ToArray();
            }
        }

        private async Task<IResponse> SendOne(IRequest request)
        {
            // Example: type Task with Id "42" gives "task/42"; a Query with data appends "?" plus
            // the UriFormatter text.
            var uri = request.Type.Name.ToLowerInvariant();
            if (!String.IsNullOrEmpty(request.Id))
            {
                uri += "/" + request.Id;
            }

            if (request.Method == PackageMethod.Query && request.Data != null)
            {
                // to query uri.
                uri += "?" + _uri.ToText(request.Data);
            }

            using (var message = new HttpRequestMessage(ToHttpMethod(request.Method), uri))
            {
                // GET (Query) carries no body; other methods send Data as JSON.
                if (message.Method != HttpMethod.Get)
                {
                    message.Content = new ByteArrayMediaContent(
                        _json.ToBytes(request.Data),
                        null);
                }

                if (BeforeSend != null) BeforeSend(message);
                HttpResponseMessage response = null;
                try
                {
                    // ResponseHeadersRead returns once headers arrive, so the body is read later,
                    // before the response is disposed.
                    response = await _client
                        .SendAsync(message, HttpCompletionOption.ResponseHeadersRead)
                        .ConfigureAwait(false);
                    if (AfterReceive != null) AfterReceive(response);
                    // 401, 412 and 404 become PackageExceptions, which are not counted as
                    // connection failures because the server did answer.
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        throw new PackageException(PackageStatus.Unauthenticated); // Unauthenticated 401.
                    }
                    if (response.StatusCode == System.Net.HttpStatusCode.PreconditionFailed)
                    {
                        throw new PackageException(PackageStatus.Invalid); // Invalid 412.
                    }
                    if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        throw new PackageException(PackageStatus.Missing); // Missing 404.
                    }
                    response.EnsureSuccessStatusCode();
                    this.UpdateConnectionState(null);
                }
                catch (Exception ex)
                {
                    response?.Dispose();
                    if (!(ex is PackageException))
                        this.UpdateConnectionState(ex);
                    throw;
                }

                string data;
                using (response)
                    data = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // Status is fixed at Ok because any non-success status threw above.
                return new JsonResponseObject(
                    response: new JsonResponse
                    {
                        Status = PackageStatus.Ok, // HttpClient.Send will throw if fail.
                        Data = data,
                    },
                    json: _json);
            }
        }

        /// <summary>
        /// Values outside the four cases throw NotSupportedException while building the message,
        /// before any request is sent or connection state is updated.
        /// </summary>
        private System.Net.Http.HttpMethod ToHttpMethod(PackageMethod method)
        {
            switch (method)
            {
                case PackageMethod.Query:
                    return HttpMethod.Get;
                case PackageMethod.Get:
                    return HttpMethod.Put;
                case PackageMethod.Save:
                    return HttpMethod.Post;
                case PackageMethod.Delete:
                    return HttpMethod.Delete;
                default:
                    throw new NotSupportedException(String.Format("Cannot convert {0} to HttpMethod", method));
            }
        }

        private JsonRequest ToJsonRequest(IRequest request)
        {
            // Keeps Type.Name as is, while SendOne lowercases it for the URI.
            return new JsonRequest
            {
                Type = request.Type.Name,
                Id = request.Id,
                Method = request.Method,
                Data = _json.ToText(request.Data),
            };
        }

        private IResponse ToResponse(JsonResponse response)
        {
            return new JsonResponseObject(response, _json);
        }

        /// <summary>
        /// Keeps the raw JSON and the formatter so each GetData&lt;T&gt; call parses the data into
        /// the requested type.
        /// </summary>
        private class JsonResponseObject : IResponse
        {
            readonly IFormatter json;
            readonly JsonResponse response;

            public PackageStatus Status { get { return response.Status; } }
            public T GetData<T>()
            {
                return json.FromText<T>(response.Data);
            }

            public JsonResponseObject(JsonResponse response, IFormatter json)
            {
                this.response = response;
                this.json = json;
            }
        }

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method unless DEBUG is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        void EnsureNoCache(System.Net.Http.HttpResponseMessage response)
        {
            // Guard for invalid request caching (Request overlapping).
            // The http get response must be marked with no cache.
            if (response.IsSuccessStatusCode)
            {
                // A success response without Cache-Control no-cache throws; failure statuses are
                // not checked.
                if (response.Headers.CacheControl == null ||
                    !response.Headers.CacheControl.NoCache)
                {
                    throw new InvalidOperationException("Http get response must be marked with nocache!!!");
                }
            }
        }
    }
}
