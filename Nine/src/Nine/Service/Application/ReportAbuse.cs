/*
 * A stored abuse report by one user against a contact, keyed by the two identifiers, so repeat
 * reports for the same pair share one key.
 */
using System;
using System.Runtime.Serialization;
using Nine.Storage;

namespace Nine.Service.Application
{
    [DataContract]
    public class ReportAbuse : IKeyed, IOwned
    {
        [DataMember(Order = 1)]
        public string UserId { get; set; }

        [DataMember(Order = 2)]
        public string ContactId { get; set; }

        public string GetKey() => StorageKey.Get(UserId, ContactId);

        [DataMember(Order = 3)]
        public DateTime Time { get; set; } = DateTime.UtcNow;
    }
}
