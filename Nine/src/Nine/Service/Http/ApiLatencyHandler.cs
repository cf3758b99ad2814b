/*
 * Times each request sent down the handler chain with a stopwatch started before the inner send
 * and stopped in finally, so it stops whether the send returns or throws.
 */
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Nine.Service.Http
{
    /// <summary>
    /// Provides latency info for <see cref="HttpRequestMessage"/> and associated <see cref="HttpResponseMessage"/>.
    /// </summary>
    public class ApiLatencyHandler : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(
            HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var stopwatch = Stopwatch.StartNew();
            try
            {
                return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                stopwatch.Stop();
            }
        }
    }
}
