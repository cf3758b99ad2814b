/*
 * Wraps a standard HttpClientHandler in an HttpMessageHandler subclass: each request and its
 * cancellation token go unchanged to one shared invoker, which is disposed along with this
 * handler.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace System.Net.Http
{
    public class MonoHttpClientHandler : HttpMessageHandler
    {
        // One handler and invoker serve every request, so connections are pooled between calls.
        private readonly HttpMessageInvoker _invoker = new HttpMessageInvoker(new HttpClientHandler());

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) lets the continuation run without the caller's synchronization
            // context.
            return await _invoker.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }

        protected override void Dispose(bool disposing)
        {
            // Only explicit disposal releases the invoker; the finalizer path skips managed
            // objects.
            if (disposing)
                _invoker.Dispose();
            base.Dispose(disposing);
        }
    }
}
