/*
 * Defines the record of an external sign-in provider linked to a user, and the request a client
 * sends to create such a link. Link records are keyed by user and provider, so each provider a
 * user links gets a distinct key. The request checks its own fields before it is sent.
 */
using Nine.Storage;
using System;
using System.Runtime.Serialization;

namespace Nine.Service
{
    [DataContract]
    public class Connect : IKeyed, IOwned
    {
        [DataMember(Order = 1)]
        public string UserId { get; set; }

        [DataMember(Order = 2)]
        public string Provider { get; set; }

        [DataMember(Order = 3)]
        public string AccountId { get; set; }

        [DataMember(Order = 4)]
        public string Name { get; set; }

        [DataMember(Order = 5)]
        public string Email { get; set; }

        [DataMember(Order = 6)]
        public bool? Gender { get; set; }

        /// <summary>
        /// Each new instance starts with the current UTC time, and deserialized data can overwrite
        /// it.
        /// </summary>
        [DataMember(Order = 7)]
        public DateTime Time { get; set; } = DateTime.UtcNow;

        [DataMember(Order = 8)]
        public string Details { get; set; }

        public string GetKey()
        {
            return StorageKey.Get(UserId, Provider);
        }
    }

    [DataContract]
    public class ConnectUser
    {
        [DataMember(Order = 1)]
        public string Provider { get; set; }

        [DataMember(Order = 2)]
        public string Code { get; set; }

        [DataMember(Order = 3)]
        public string Url { get; set; }

        public bool IsValid
        {
            get
            {
                // The request needs a provider plus either a code or a URL. The HTTP
                // Account.Connect returns null without a network call when this is false.
                return !string.IsNullOrEmpty(Provider) && (!string.IsNullOrEmpty(Code) || !string.IsNullOrEmpty(Url));
            }
        }
    }
}
