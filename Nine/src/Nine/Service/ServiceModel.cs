/*
 * Contracts for a service client that sends a batch of requests, each naming a type, payload, id
 * and method, and gets back responses with a status and typed data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace Nine.Service
{
    public interface IRequest
    {
        Type Type { get; }
        object Data { get; }
        string Id { get; }
        PackageMethod Method { get; }
    }


    public interface IResponse
    {
        PackageStatus Status { get; }
        T GetData<T>();
    }

    public interface IServiceClient
    {
        Task<IEnumerable<IResponse>> Send(IEnumerable<IRequest> request);
    }
}
