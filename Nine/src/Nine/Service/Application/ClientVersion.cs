/*
 * A stored record of a client build for one platform, keyed by platform and version so each pair
 * has one entry, with its download location and recording time.
 */
using System;
using System.Runtime.Serialization;
using Nine.Storage;

namespace Nine.Service.Application
{
    [DataContract]
    public class ClientVersion : IKeyed, IPublicAccess
    {
        [DataMember(Order = 1)]
        public string Platform { get; set; }

        [DataMember(Order = 2)]
        public string Version { get; set; }

        [DataMember(Order = 3)]
        public string DownloadUrl { get; set; }

        public string GetKey() => StorageKey.Get(Platform, Version);

        [DataMember(Order = 4)]
        public DateTime Time { get; set; } = DateTime.UtcNow;
    }
}
