/*
 * Protobuf-serialized advertising configuration for one platform, placement and provider, stored
 * under a composite key built from those three values plus the ad unit id.
 */
using Nine.Storage;
using System;
using ProtoBuf;

namespace Nine.Service.Advertising
{
    [ProtoContract]
    public class AdSettings : IKeyed, IPublicAccess
    {
        [ProtoMember(1)]
        public Application.PlatformName Platform { get; set; }
        [ProtoMember(2)]
        public AdPlacement Placement { get; set; }
        [ProtoMember(3)]
        public AdProvider Provider { get; set; }
        [ProtoMember(4)]
        public bool Hidden { get; set; }
        [ProtoMember(5)]
        public string ApplicationId { get; set; }
        [ProtoMember(6)]
        public string AdUnitId { get; set; }
        /// <summary>
        /// Defaults to 1 for new instances.
        /// </summary>
        [ProtoMember(7)]
        public float Probability { get; set; } = 1;
        [ProtoMember(8)]
        public string Culture { get; set; }
        [ProtoMember(9)]
        public TimeSpan Duration { get; set; }
        [ProtoMember(10)]
        public string SecretKey { get; set; }

        public AdSettings() { }
        public AdSettings(Application.PlatformName platform, AdPlacement placement, AdProvider provider, string applicationId, string adUnitId)
        {
            this.Platform = platform;
            this.Placement = placement;
            this.Provider = provider;
            this.ApplicationId = applicationId;
            this.AdUnitId = adUnitId;
        }
        /// <summary>
        /// ApplicationId, Hidden, Probability, Culture, Duration and SecretKey are not in the key,
        /// so two settings that differ only in those fields produce the same key.
        /// </summary>
        public string GetKey()
        {
            return StorageKey.Get(this.Platform, this.Placement, this.Provider, this.AdUnitId);
        }
    }
}
