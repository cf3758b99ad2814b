/*
 * A binary-encoded response envelope holding a status and a raw payload.
 */
using System.Runtime.Serialization;

namespace Nine.Transport
{
    [DataContract]
    internal class BinaryResponse
    {
        [DataMember(Order = 1)]
        public PackageStatus Status { get; set; }

        [DataMember(Order = 2)]
        public byte[] Data { get; set; }
    }
}
