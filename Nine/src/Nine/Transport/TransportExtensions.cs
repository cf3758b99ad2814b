/*
 * Typed helpers over ITransport that build a DefaultRequest for each verb and turn the reply into
 * data or an exception.
 */
using System.Threading.Tasks;

namespace Nine.Transport
{
    public static class TransportExtensions
    {
        /// <summary>
        /// An Ok reply yields the decoded data, or defaultValue when that decodes to null; a null
        /// reply also yields defaultValue; any other status throws PackageException naming the
        /// method, type, id and status.
        /// </summary>
        public static async Task<T> Send<T>(this ITransport transport, Request request, T defaultValue = null)
             where T : class
        {
            var rs = await transport.Send(request).ConfigureAwait(false);
            if (rs != null && rs.Status == PackageStatus.Ok)
                return rs.GetData<T>() ?? defaultValue;

            if (rs == null)
                return defaultValue;

            throw new PackageException(rs.Status, $"{request.Method} {request.Type} {request.Id} failed: {rs.Status}");
        }

        public static Task<TResponse> Send<TRequest, TResponse>(this ITransport transport, TRequest request)
            where TResponse : class
        {
            return transport.Send<TResponse>(new DefaultRequest<TRequest>(request));
        }

        public static Task<T> Get<T>(this ITransport transport, string key = null)
            where T : class
        {
            // The data is null and the key becomes the id, so with HttpTransport Get<Foo>("7")
            // sends GET foo/7.
            return transport.Send<T>(new DefaultRequest<T>(null, PackageMethod.Get, key));
        }

        public static Task<TResponse[]> Find<TRequest, TResponse>(this ITransport transport, TRequest request = default(TRequest))
        {
            // The request type names the resource and its fields go into the query string; an
            // empty array replaces a missing result, so callers get an array or an exception.
            return transport.Send<TResponse[]>(new DefaultRequest<TRequest>(request, PackageMethod.Get), Empty.Array<TResponse>());
        }

        public static Task<T> Post<T>(this ITransport transport, T value = null)
           where T : class
        {
            return transport.Send<T>(new DefaultRequest<T>(value, PackageMethod.Post));
        }

        public static Task<T> Put<T>(this ITransport transport, T value)
            where T : class
        {
            return transport.Send<T>(new DefaultRequest<T>(value, PackageMethod.Put));
        }

        public static Task Delete<T>(this ITransport transport, string key = null)
            where T : class
        {
            return transport.Send<object>(new DefaultRequest<T>(null, PackageMethod.Delete, key));
        }
    }
}
