/*
 * Response is the abstract reply a transport returns, with shared data-less instances for each
 * fixed status, and Succeeded is true only for Ok. Response<T> is a plain pair of status and
 * value, and DefaultResponse holds an object and returns it by cast.
 */
namespace Nine.Transport
{
    public abstract class Response
    {
        public abstract T GetData<T>();

        public static readonly Response Ok = new DefaultResponse(null, PackageStatus.Ok);
        public static readonly Response Failed = new DefaultResponse(null, PackageStatus.Failed);
        public static readonly Response Unauthorized = new DefaultResponse(null, PackageStatus.Unauthorized);
        public static readonly Response PreconditionFailed = new DefaultResponse(null, PackageStatus.PreconditionFailed);
        public static readonly Response NotFound = new DefaultResponse(null, PackageStatus.NotFound);

        public bool Succeeded => Status == PackageStatus.Ok;
        public virtual PackageStatus Status => PackageStatus.Ok;

        public override string ToString() => Status.ToString();
    }

    public struct Response<T>
    {
        public readonly PackageStatus Status;
        public readonly T Data;

        public Response(T data, PackageStatus status = PackageStatus.Ok)
        {
            Status = status;
            Data = data;
        }
    }

    public class DefaultResponse : Response
    {
        private readonly PackageStatus _status;
        private readonly object _data;

        /// <summary>
        /// A stored object of another type makes the cast throw InvalidCastException, and the
        /// shared status instances hold null, so they give null for reference types.
        /// </summary>
        public override T GetData<T>() => (T)_data;
        public override PackageStatus Status => _status;

        public DefaultResponse(object data, PackageStatus status = PackageStatus.Ok)
        {
            _data = data;
            _status = status;
        }

        public override string ToString() => $"{Status} {_data?.GetType().Name}";
    }
}
