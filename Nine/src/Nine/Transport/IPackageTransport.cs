/*
 * Transport contracts: ITransport sends one Request per call and receives a batch of Responses,
 * both cancellable, and raises Unauthorized; IConnectionStateProvider exposes a settable
 * connecting flag with a change event.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nine.Transport
{
    public interface ITransport
    {
        event System.Action Unauthorized;

        Task<Response> Send(Request request, CancellationToken cancellationToken = default(CancellationToken));
        Task<Response<IReadOnlyList<Response>>> Receive(CancellationToken cancellationToken = default(CancellationToken));
    }

    public interface IConnectionStateProvider
    {
        bool IsConnecting { get; set; }
        event System.Action<bool> ConnectionStateChanged;
    }
}
