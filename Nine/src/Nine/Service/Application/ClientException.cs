/*
 * A data contract for one error reported by a client, stored under a key built from the time it
 * was recorded and a fresh identifier.
 */
using Nine.Storage;
using System.Runtime.Serialization;
using System;

namespace Nine.Service.Application
{
    [DataContract]
    public class ClientException : IKeyed
    {
        [DataMember(Order = 1)]
        public string Id { get; set; }

        [DataMember(Order = 2)]
        public string UserId { get; set; }

        [DataMember(Order = 4)]
        public string Exception { get; set; }

        [DataMember(Order = 5)]
        public string Version { get; set; }

        [DataMember(Order = 6)]
        public string OperatingSystem { get; set; }

        [DataMember(Order = 7)]
        public int Count { get; set; }

        [DataMember(Order = 9)]
        public DateTime ErrorTime { get; set; }

        /// <summary>
        /// Each instance gets the current UTC time and a new GUID in "N" form, 32 hex digits
        /// without hyphens, so two reports created at the same instant still get different keys.
        /// </summary>
        public ClientException()
        {
            ErrorTime = DateTime.UtcNow;
            Id = Guid.NewGuid().ToString("N");
        }

        public string GetKey() => StorageKey.Get(ErrorTime, Id);
    }
}
