/*
 * A protobuf-serialized record of the token a profile last authenticated with, stored under the
 * profile name or "Default". Fields 1 and 2 hold an older user id and password, which
 * GuestAuthenticator still reads to rebuild a token.
 */
using System;
using System.ComponentModel;
using Nine.Service.Http;
using Nine.Storage;
using ProtoBuf;

namespace Nine.Service.Authentication
{
    [ProtoContract]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Credential : IKeyed
    {
        public static readonly string Default = "Default";

        [Obsolete]
        [ProtoMember(1)]
        public string UserId { get; set; }

        [Obsolete]
        [ProtoMember(2)]
        public string Password { get; set; }

        [ProtoMember(3)]
        public string Schema { get; set; }

        [ProtoMember(4)]
        public string Token { get; set; }

        [ProtoMember(5)]
        public string ProfileName { get; set; }

        /// <summary>
        /// The name of the authenticator in PersistedAuthenticator's dictionary, which can differ
        /// from Schema.
        /// </summary>
        [ProtoMember(6)]
        public string Name { get; set; }

        public string GetKey()
        {
            return ProfileName ?? Default;
        }
    }
}
