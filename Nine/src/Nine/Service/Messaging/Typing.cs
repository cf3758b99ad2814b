/*
 * Protobuf contracts for short-lived notices that one user is typing or speaking to another. Both
 * notices are keyed by the recipient alone, so notices from different senders to the same
 * recipient share one key.
 */
using Nine.Storage;

namespace Nine.Service.Messaging
{
    [ProtoBuf.ProtoContract]
    public class Typing : IKeyed
    {
        [ProtoBuf.ProtoMember(1)]
        public string From { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public string To { get; set; }

        public string GetKey()
        {
            return To;
        }
    }

    [ProtoBuf.ProtoContract]
    public class Speaking : IKeyed
    {
        [ProtoBuf.ProtoMember(1)]
        public string From { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public string To { get; set; }

        public string GetKey()
        {
            return To;
        }
    }
}
