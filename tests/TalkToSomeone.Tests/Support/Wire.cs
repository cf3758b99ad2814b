using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace TalkToSomeone.Tests
{
    /// <summary>
    /// Logs each call as "METHOD path body", the path after /api/. Calls starting with Hold wait
    /// for Release; then those starting with Fail throw Error, or without one get Status; the
    /// rest go on, to Port if set.
    /// </summary>
    public sealed class Wire : DelegatingHandler
    {
        public readonly ConcurrentQueue<string> Calls = new ConcurrentQueue<string>();
        public volatile string Fail, Hold;
        public readonly TaskCompletionSource Release = new TaskCompletionSource();
        public HttpStatusCode Status = HttpStatusCode.InternalServerError;
        public Exception Error;
        public int Port;

        public Wire() : base(new SocketsHttpHandler()) { }

        public int Count(string call) => Calls.Count(c => c.StartsWith(call));

        public string[] Matches => Calls.Where(c => c.Contains(" match ")).ToArray();

        public JObject LastMatch => JObject.Parse(Matches.Last(c => c.StartsWith("PUT ")).Substring("PUT match ".Length));

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var body = request.Content == null ? "" : await request.Content.ReadAsStringAsync();
            var call = $"{request.Method} {request.RequestUri.AbsolutePath.Substring("/api/".Length)} {body}";
            Calls.Enqueue(call);
            if (Hold != null && call.StartsWith(Hold))
                await Release.Task.WaitAsync(cancellationToken);
            if (Fail != null && call.StartsWith(Fail))
                return Error != null ? throw Error : new HttpResponseMessage(Status) { Content = new StringContent("{}") };
            if (Port != 0)
                request.RequestUri = new UriBuilder(request.RequestUri) { Port = Port }.Uri;
            return await base.SendAsync(request, cancellationToken);
        }
    }
}
