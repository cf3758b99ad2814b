/*
 * Typed helpers over an IServiceClient's batch send. Each helper builds one Request from a type, a
 * method and an Id or Data, and hands it to the single-request Send. That Send wraps the request
 * in a one-element batch and reads only the first response. A non-Ok status throws; otherwise it
 * returns the response data as T, or the supplied default when there is no response or no data.
 */
using Nine.Application;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;

namespace Nine.Service
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class ServiceClientExtensions
    {

        /// <summary>
        /// The default is also what callers get back for an Ok reply that carries no data. Find
        /// relies on this to return an empty sequence instead of null.
        /// </summary>
        public static async Task<T> Send<T>(this IServiceClient client, IRequest request, T defaultValue = null) where T:class
        {
            // FirstOrDefault yields null when the client answers with no responses at all, which
            // falls through to the default below.
            var response = (await client.Send(new[] { request }).ConfigureAwait(false)).FirstOrDefault();
            if (response != null)
            {
                // The exception message names the request's method, type and Id, for example "Get
                // Order 42 failed: …", followed by the status.
                if (response.Status != PackageStatus.Ok)
                    throw new PackageException(response.Status, $"{request.Method} {request.Type} {request.Id} failed: {response.Status}");
                return response.GetData<T>() ?? defaultValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// The request object itself travels as Data under its own type with method Add. TResponse
        /// only decides how the reply is read.
        /// </summary>
        public static Task<TResponse> Send<TRequest, TResponse>(this IServiceClient client, TRequest request) where TRequest : IReturn<TResponse> where TResponse : class
        {
            return client.Send<TResponse>(new Request
            {
                Type = typeof(TRequest),
                Method = PackageMethod.Add,
                Data = request,
            });
        }

        /// <summary>
        /// Leaving the key null sends a Get whose Id is null.
        /// </summary>
        public static Task<T> Get<T>(this IServiceClient client, string key = null) where T : class
        {
            return client.Send<T>(new Request
            {
                Type = typeof(T),
                Method = PackageMethod.Get,
                Id = key,
            });
        }

        /// <summary>
        /// Here the request's type and value describe the query while the reply is read as a
        /// sequence of another type. Passing Enumerable.Empty makes a missing or empty reply come
        /// back as an empty sequence.
        /// </summary>
        public static Task<IEnumerable<TResponse>> Find<TRequest, TResponse>(this IServiceClient client, TRequest request = default(TRequest))
        {
            return client.Send(new Request
            {
                Type = typeof(TRequest),
                Data = request,
                Method = PackageMethod.Get,
            }, Enumerable.Empty<TResponse>());
        }

        public static Task<T> Post<T>(this IServiceClient client, T value = null) where T : class
        {
            return client.Send<T>(new Request
            {
                Type = typeof(T),
                Data = value,
                Method = PackageMethod.Add
            });
        }

        public static Task<T> Put<T>(this IServiceClient client, T value) where T : class
        {
            return client.Send<T>(new Request
            {
                Type = typeof(T),
                Data = value,
                Method = PackageMethod.Put
            });
        }

        /// <summary>
        /// Nothing is read from the reply, so it is typed as object. A non-Ok status still throws.
        /// </summary>
        public static Task Delete<T>(this IServiceClient client, string key = null) where T : class
        {
            return client.Send<object>(new Request
            {
                Type = typeof(T),
                Method = PackageMethod.Delete,
                Id = key,
            });
        }
    }

}
