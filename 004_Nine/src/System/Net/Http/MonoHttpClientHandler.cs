using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace System.Net.Http
{
    public class MonoHttpClientHandler : HttpMessageHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // A new handler and invoker are built for every request and never disposed, so no
            // connection state is shared between calls.
            var httpClientHandler = new HttpClientHandler();
            var invoker = new HttpMessageInvoker(httpClientHandler);         
            var result = await invoker.SendAsync(request, cancellationToken).ConfigureAwait(false);
            return result;
        }
    }
}
