/*
 * Sends requests as HTTP calls and long-polls the server for notifications, while tracking whether
 * the connection seems lost. Each request becomes a relative URL built from the lowercase type
 * name and an optional id, with GET data in the query string and any other data as a formatted
 * body. The reply status maps either to a shared Response or to a wrapper that decodes the body on
 * demand. Receive uses the same send path on a client with a longer timeout and sends the time of
 * the newest notification seen, so each poll asks only for later ones.
 */
using Nine.Formatting;
using Nine.Service.Http;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Nine.Transport
{
    public class HttpTransport : ITransport, IConnectionStateProvider
    {
        private readonly HttpClient _http;
        private readonly HttpClient _longPollingHttp;
        private readonly ITextFormatter _formatter;
        private readonly HttpMessageHandler _messageHandler;
        private readonly string _endpoint;

        public bool IsConnecting { get; set; }
        public event Action Unauthorized;
        public event Action<bool> ConnectionStateChanged;

        /// <summary>
        /// The per-call limit in milliseconds for Send, starting at 10000 from s_timeout and raised
        /// by 10000 after each failure.
        /// </summary>
        private int _timeout = s_timeout;
        private DateTime _receiveStamp = DateTime.MinValue;

        public HttpTransport(string endpoint, string authorization = null, HttpMessageHandler handler = null, ITextFormatter formatter = null)
        {
            if (handler == null)
                handler = HttpClientSettings.DefaultMessageHandler;

            _endpoint = endpoint;
            _messageHandler = handler;
            _formatter = formatter ?? new JsonFormatter();
            // Both clients share one handler: the 60 s client serves ordinary calls and the 3 min
            // client serves the long poll. Relative URLs resolve against BaseAddress, so the
            // endpoint needs a trailing slash to keep its last segment.
            _http = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(60), BaseAddress = new Uri(endpoint) };
            _longPollingHttp = new HttpClient(handler) { Timeout = TimeSpan.FromMinutes(3), BaseAddress = new Uri(endpoint) };

            if (!string.IsNullOrEmpty(authorization))
            {
                _http.DefaultRequestHeaders.Add("Authorization", authorization);
                _longPollingHttp.DefaultRequestHeaders.Add("Authorization", authorization);
            }
        }

        public Task<Response> Send(Request request, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Send(_http, request, _timeout);
        }

        public async Task<Response> Send(HttpClient http, Request request, int timeout)
        {
            try
            {
                // With a positive timeout the request races a delay, and losing the race throws
                // OperationCanceledException while the HTTP call is left running.
                var sendTask = SendCore(http, request);
                if (timeout > 0)
                {
                    var result = await Task.WhenAny(Task.Delay(timeout), sendTask);
                    if (result == sendTask)
                    {
                        var response = await sendTask;
                        UpdateConnectionState(connecting: false);
                        return response;
                    }
                    else
                    {
                        throw new OperationCanceledException($"Http Timeout After {timeout}ms. Request {request}");
                    }
                }
                else
                {
                    var response = await sendTask;
                    UpdateConnectionState(connecting: false);
                    return response;
                }
            }
            catch (Exception ex)
            {
                // Every failure, a lost race included, adds 10 s to the limit for later Send calls
                // on this instance: 10000 ms becomes 20000 ms, then 30000 ms.
                _timeout += 10000;

                var connecting = true;

                // Only calls with no timeout, which is the long poll, treat cancellation as
                // normal: HttpClient's own 3 min limit surfaces as TaskCanceledException, so an
                // idle poll that ends does not mark the connection as lost.
                if (timeout <= 0)
                {
                    // caller cancelled
                    if (ex is TaskCanceledException || ex is OperationCanceledException)
                        connecting = false;
                }

                if (connecting)
                    UpdateConnectionState(connecting: true);

                throw;
            }
        }

        private async Task<Response> SendCore(HttpClient http, Request request)
        {
            // For example, a DefaultRequest<Foo> with id "7" and method Put becomes PUT foo/7 with
            // the formatted Foo as its body.
            var url = request.Type.Name.ToLowerInvariant();
            if (!string.IsNullOrEmpty(request.Id))
                url += "/" + request.Id;

            // Put data to ?querystring for get operation
            if (request.Method == PackageMethod.Get && request.Data != null)
                url += "?" + UriFormatter.ToText(request.Data);

            using (var message = new HttpRequestMessage(ToHttpMethod(request.Method), url))
            {
                if (message.Method != HttpMethod.Get)
                    message.Content = new StringContent(_formatter.ToText(request.Data));

                // ResponseHeadersRead completes once the headers arrive; the body is read inside
                // the using block, before the response is disposed.
                using (var response = await http.SendAsync(message, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    // Error statuses map to the shared static responses, which carry no data; only
                    // 401 also raises Unauthorized.
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        Unauthorized?.Invoke(); // raise event 
                        return Response.Unauthorized;
                    }

                    if (response.StatusCode == System.Net.HttpStatusCode.PreconditionFailed)
                        return Response.PreconditionFailed;

                    if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                        return Response.NotFound;

                    if (!response.IsSuccessStatusCode)
                        return Response.Failed;

                    var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    // Since response json includes status code field, we should wrap them to single object.
                    return new JsonResponseObject(new TextResponse { Status = PackageStatus.Ok, Data = text }, _formatter);
                }
            }
        }

        private HttpMethod ToHttpMethod(PackageMethod method)
        {
            if (method == PackageMethod.Get)
                return HttpMethod.Get;

            if (method == PackageMethod.Put)
                return HttpMethod.Put;

            if (method == PackageMethod.Post)
                return HttpMethod.Post;

            if (method == PackageMethod.Delete)
                return HttpMethod.Delete;

            throw new NotSupportedException($"Cannot convert {method} to HttpMethod");
        }

        public async Task<Response<IReadOnlyList<Response>>> Receive(CancellationToken cancellationToken = default(CancellationToken))
        {
            // A timeout of 0 skips the race and leaves the long-poll client's 3 min limit in
            // charge.
            var response = await Send(_longPollingHttp, new DefaultRequest<NotificationFrom>(new NotificationFrom { From = _receiveStamp }, PackageMethod.Get), timeout: 0);
            if (!response.Succeeded)
                return new Response<IReadOnlyList<Response>>(Empty.Array<Response>(), response.Status);

            // A missing or empty array still counts as Ok with no items, so the listener treats it
            // as a normal cycle.
            var notifications = response.GetData<Notification[]>();
            if (notifications == null || notifications.Length == 0)
                return new Response<IReadOnlyList<Response>>(Empty.Array<Response>(), PackageStatus.Ok);

            var array = new Response[notifications.Length];
            for (var i = 0; i < notifications.Length; i++)
            {
                // The stamp moves to the newest Time in the batch whatever the order, so times t2,
                // t5, t3 leave it at t5.
                if (notifications[i].Time > _receiveStamp)
                    _receiveStamp = notifications[i].Time;

                array[i] = new NotificationResponse(notifications[i], _formatter);
            }

            return new Response<IReadOnlyList<Response>>(array, PackageStatus.Ok);
        }

        /// <summary>
        /// The assignment sits inside the null-conditional call, so IsConnecting changes only while
        /// a handler is attached, and the event fires only on a change.
        /// </summary>
        private void UpdateConnectionState(bool connecting)
        {
            if (IsConnecting != connecting)
                ConnectionStateChanged?.Invoke(IsConnecting = connecting);
        }

        private static int s_timeout = 10000;

        /// <summary>
        /// Keeps the raw body text and decodes it with the formatter each time GetData is called.
        /// </summary>
        private class JsonResponseObject : Response
        {
            private readonly TextResponse _response;
            private readonly ITextFormatter _json;

            public override PackageStatus Status => _response.Status;

            public override T GetData<T>()
            {
                return _json.FromText<T>(_response.Data);
            }

            public JsonResponseObject(TextResponse response, ITextFormatter json)
            {
                _response = response;
                _json = json;
            }
        }

        private class NotificationResponse : Response
        {
            private readonly Notification _notification;
            private readonly ITextFormatter _formatter;

            public override T GetData<T>()
            {
                if (_notification == null)
                    return default(T);

                // A notification answers only to the type whose simple name equals its Type field,
                // and any other T gets default; this lets TransportListener offer every
                // notification to every subscriber and have each one pick its own type.
                if (_notification.Type != typeof(T).Name)
                    return default(T);

                return _formatter.FromText<T>(_notification.Content);
            }

            public NotificationResponse(Notification notification, ITextFormatter formatter)
            {
                _notification = notification;
                _formatter = formatter;
            }
        }
    }
}
