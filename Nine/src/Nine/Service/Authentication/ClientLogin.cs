/*
 * A protobuf-serialized record that links a user id to a profile name; its storage key is the
 * profile name, or "Default" when none is set.
 */
using System.ComponentModel;
using Nine.Storage;
using ProtoBuf;

namespace Nine.Service.Authentication
{
    [ProtoContract]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ClientLogin : IKeyed
    {
        public static readonly string Default = "Default";

        [ProtoMember(1)]
        public string UserId { get; set; }

        [ProtoMember(2)]
        public string ProfileName { get; set; }

        public string GetKey()
        {
            return ProfileName ?? Default;
        }
    }
}
