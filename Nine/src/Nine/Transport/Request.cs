/*
 * A request names a payload type, an optional id, a payload and a method, defaulting to Post with
 * no id. DefaultRequest<T> fills these from its arguments and takes the type from T even when the
 * data is null, which is how Get and Delete still name a resource.
 */
using System;

namespace Nine.Transport
{
    public abstract class Request
    {
        public virtual string Id => null;
        public abstract Type Type { get; }
        public abstract object Data { get; }
        public virtual PackageMethod Method => PackageMethod.Post;

        public override string ToString() => $"{Method} {Type.Name} {Id}";
    }

    public class DefaultRequest<T> : Request
    {
        private readonly T _data;
        private readonly PackageMethod _method;
        private readonly string _id;

        public override Type Type => typeof(T);
        public override object Data => _data;
        public override PackageMethod Method => _method;
        public override string Id => _id;

        public DefaultRequest(T data, PackageMethod method = PackageMethod.Post, string id = null)
        {
            _data = data;
            _method = method;
            _id = id;
        }
    }
}
