/*
 * A stored feedback message from a user, with contact email, text, platform and client version,
 * keyed by creation time and user.
 */
using Nine.Storage;
using System.Runtime.Serialization;
using System;
using Nine.Application;

namespace Nine.Service.Application
{
    [DataContract]
    public class Feedback : IKeyed
    {
        [DataMember(Order = 1)]
        public string UserId { get; set; }

        [DataMember(Order = 2)]
        public string Email { get; set; }

        [DataMember(Order = 3)]
        public string Content { get; set; }

        [DataMember(Order = 4)]
        public PlatformName OperatingSystem { get; set; }

        [DataMember(Order = 5)]
        public string ClientVersion { get; set; }

        /// <summary>
        /// Time comes before UserId in the key, and Time defaults to the moment the object is
        /// constructed.
        /// </summary>
        public string GetKey() => StorageKey.Get(Time, UserId);

        [DataMember(Order = 6)]
        public DateTime Time { get; set; } = DateTime.UtcNow;
    }
}
