/*
 * A binary-encoded request envelope holding a method, a numeric type code, an optional id and a
 * raw payload.
 */
using System.Runtime.Serialization;

namespace Nine.Transport
{
    [DataContract]
    internal class BinaryRequest
    {
        [DataMember(Order = 1)]
        public PackageMethod Method { get; set; }

        [DataMember(Order = 2)]
        public uint Type { get; set; }

        [DataMember(Order = 3)]
        public string Id { get; set; }

        [DataMember(Order = 4)]
        public byte[] Data { get; set; }
    }
}
