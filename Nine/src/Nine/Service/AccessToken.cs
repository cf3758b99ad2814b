/*
 * Holds the access token the server returns when an external provider is linked: its type, value,
 * owning user, and creation and expiry times. Storage keys it by token type and value.
 */
using Nine.Storage;
using System;
using System.Runtime.Serialization;

namespace Nine.Service
{
    [DataContract]
    public class AccessToken : IKeyed
    {
        [DataMember(Order = 1)]
        public string TokenType { get; set; }

        [DataMember(Order = 2)]
        public string Token { get; set; }

        [DataMember(Order = 3)]
        public string UserId { get; set; }

        [DataMember(Order = 4)]
        public DateTime CreatedAt { get; set; }

        [DataMember(Order = 5)]
        public DateTime ExpiredAt { get; set; }

        [DataMember(Order = 6)]
        public bool BoundToLastLogin { get; set; }

        public string GetKey()
        {
            return StorageKey.Get(TokenType, Token);
        }
    }
}
