/*
 * Protobuf message and record types for messaging: theme images, friend requests, profiles,
 * notifications, push channels, contacts and match requests. Most implement IKeyed, and their
 * GetKey builds the storage key from a few identifying fields, so only those fields decide which
 * stored record an instance maps to. ProtoMember numbers are each field's wire identity, so
 * changing or reusing them breaks reading data that was already serialized.
 */
using Nine.Formatting;
using Nine.Storage;
using ProtoBuf;
using System;
using System.Linq;

namespace Nine.Service.Messaging
{
    [ProtoContract]
    public class ThemeImage : IKeyed, IPublicAccess
    {
        [ProtoMember(1)]
        public ThemeImageOrientation Orientation { get; set; }
        /// <summary>
        /// Stamped with the current UTC time at construction; the key ignores it, so re-saving an
        /// image with the same orientation and name keeps the same key.
        /// </summary>
        [ProtoMember(2)]
        public DateTime Time { get; set; } = DateTime.UtcNow;
        [ProtoMember(3)]
        public string Name { get; set; }
        [ProtoMember(4)]
        public string Background { get; set; }

        public string GetKey()
        {
            return StorageKey.Get(this.Orientation, this.Name);
        }
    }
    [ProtoContract]
    public class FriendRequest : IKeyed, IOwned, ITimestamped
    {
        [ProtoMember(1)]
        public string UserId { get; set; }
        [ProtoMember(2)]
        public string ContactId { get; set; }
        [ProtoMember(3)]
        public DateTime Time { get; set; }
        [ProtoMember(4)]
        public string Name { get; set; }
        [ProtoMember(5)]
        public string Prologue { get; set; }
        [ProtoMember(6)]
        public FriendSource Source { get; set; }

        public string GetKey()
        {
            // One key per ordered pair of user and contact, so a second request between the same
            // pair in the same direction gets the same key.
            return StorageKey.Get(UserId, ContactId);
        }
    }
    /// <summary>
    /// Keyed by UserId alone, so each user has exactly one profile key.
    /// </summary>
    [ProtoContract]
    public class Profile : IKeyed, IOwned, ITimestamped
    {
        [ProtoMember(1)]
        public string UserId { get; set; }
        [ProtoMember(2)]
        public string Name { get; set; }
        [ProtoMember(3)]
        public PairingMode PairingMode { get; set; }
        [ProtoMember(4)]
        public bool PairingModeChoosen { get; set; }
        [ProtoMember(5)]
        public AgeGroup AgeGroup { get; set; }
        [ProtoMember(6)]
        public string Language { get; set; }
        [ProtoMember(7)]
        public int ThemeColor { get; set; }
        [ProtoMember(8)]
        public string ThemeImage { get; set; }
        [ProtoMember(9)]
        public bool Rated { get; set; }
        [ProtoMember(10)]
        public bool AgeVerified { get; set; }
        /// <summary>
        /// Tag 11 is skipped; the remaining tags keep their numbers so existing serialized profiles
        /// still map to the same fields.
        /// </summary>
        [ProtoMember(12)]
        public int StrangerCount { get; set; }
        [ProtoMember(13)]
        public Application.GeoLocation GeoLocation { get; set; }
        [ProtoMember(14)]
        public bool GeoLocationEnabled { get; set; }
        [ProtoMember(15)]
        public bool PushNotificationEnabled { get; set; }
        [ProtoMember(16)]
        public string BackgroundImageId { get; set; }
        [ProtoMember(17)]
        public DateTime Time { get; set; }
        [ProtoMember(18)]
        public string Portrait { get; set; }
        [ProtoMember(19)]
        public string SpeechBubble { get; set; }
        [ProtoMember(20)]
        public Gender Sex { get; set; }
        [ProtoMember(21)]
        public string Password { get; set; }

        /// <summary>
        /// New profiles start with push notifications enabled and a fixed non-zero theme color
        /// instead of the type defaults.
        /// </summary>
        public Profile()
        {
            this.PushNotificationEnabled = true;
            this.ThemeColor = -38027;
        }

        public string GetKey()
        {
            return UserId;
        }
    }
    [ProtoContract]
    public class Notification : IKeyed, ITimestamped
    {
        [ProtoMember(1)]
        public string To { get; set; }
        [ProtoMember(3)]
        public string Type { get; set; }
        [ProtoMember(4)]
        public string Content { get; set; }
        [ProtoMember(17)]
        public DateTime Time { get; set; }

        public string GetKey()
        {
            // Keyed by recipient and time, so two notifications to the same recipient with the
            // same Time share a key.
            return StorageKey.Get(To, Time);
        }

        public override string ToString()
        {
            // Null parts print as empty strings, in the order type, recipient, content; for
            // example Type "chat", To "u1", Content "hi" gives "chat, u1, hi".
            return string.Join(", ", Type ?? "", To ?? "", Content ?? "");
        }
    }
    /// <summary>
    /// Holds only a start time; it implements none of the storage interfaces.
    /// </summary>
    [ProtoContract]
    public class NotificationFrom
    {
        [ProtoMember(1)]
        public DateTime From { get; set; }
    }
    [ProtoContract]
    public class PushChannel : IKeyed, IOwned, ITimestamped
    {
        [ProtoMember(1)]
        public string UserId { get; set; }
        [ProtoMember(2)]
        public string Url { get; set; }
        /// <summary>
        /// New channels are enabled and stamped with the current UTC time unless set otherwise.
        /// </summary>
        [ProtoMember(3)]
        public bool Enabled { get; set; } = true;
        [ProtoMember(4)]
        public PushChannelPlatform Platform { get; set; }
        [ProtoMember(5)]
        public DateTime Time { get; set; } = DateTime.UtcNow;

        public static PushChannelPlatform FromName(Application.PlatformName platform)
        {
            // Only Windows and Windows10Mobile map to a push platform; the listed platforms and
            // any other value fall through to None.
            switch (platform)
            {
                case Application.PlatformName.Windows:
                    return PushChannelPlatform.WindowsStore;
                case Application.PlatformName.Windows10Mobile:
                    return PushChannelPlatform.WindowsPhone;
                case Application.PlatformName.Android:
                case Application.PlatformName.iOS:
                case Application.PlatformName.Linux:
                case Application.PlatformName.Unknown:
                case Application.PlatformName.Unity3D:
                default:
                    return PushChannelPlatform.None;
            }
        }

        public string GetKey()
        {
            // One key per user per push platform; platforms mapped to None by FromName would all
            // share the user's None key.
            return StorageKey.Get(UserId, Platform);
        }
    }
    [ProtoContract]
    public class Contact : IKeyed, IOwned
    {
        [ProtoMember(1)]
        public string UserId { get; set; }
        [ProtoMember(2)]
        public string ContactId { get; set; }
        /// <summary>
        /// Defaults to the current UTC time at construction.
        /// </summary>
        [ProtoMember(3)]
        public DateTime Time { get; set; } = DateTime.UtcNow;
        [ProtoMember(4)]
        public string Name { get; set; }
        [ProtoMember(5)]
        public bool IsFavorite { get; set; }
        [ProtoMember(6)]
        public bool LikesMe { get; set; }
        [ProtoMember(7)]
        public bool DeletedMe { get; set; }
        /// <summary>
        /// Marked obsolete but kept on tag 8 so previously serialized contacts still deserialize
        /// this field.
        /// </summary>
        [Obsolete]
        [ProtoMember(8)]
        public bool IsDeleted { get; set; }
        [ProtoMember(9)]
        public bool IsBlocked { get; set; }
        [ProtoMember(12)]
        public bool NicknameSet { get; set; }
        [ProtoMember(15)]
        public int UnreadCount { get; set; }
        [ProtoMember(17)]
        public string LastMessage { get; set; }
        [ProtoMember(19)]
        public FriendSource AddedFrom { get; set; }
        [ProtoMember(20)]
        public bool FriendRequestIgnored { get; set; }

        public string GetKey()
        {
            // The key is directional: the contact u1 to u2 and the contact u2 to u1 are separate
            // records.
            return StorageKey.Get(UserId, ContactId);
        }

        public override string ToString()
        {
            // Formats as name then the owner-to-contact direction; Name "Ann", UserId "u1",
            // ContactId "u2" gives "Ann [u1 -> u2]".
            return string.Format("{0} [{1} -> {2}]", Name, UserId, ContactId);
        }
    }
    /// <summary>
    /// Not keyed; it carries a match request. The data annotation attributes only take effect when
    /// a validator checks the object: UserId must be 8 to 256 word characters, Count must be
    /// exactly 2, Group, From and To are at most 128 characters, and SharedToken at most 4096.
    /// </summary>
    [ProtoContract]
    public class Match
    {
        [ProtoMember(1)]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"^(\w{8,256})$")]
        public string UserId { get; set; }
        [ProtoMember(2)]
        [System.ComponentModel.DataAnnotations.Range(2, 2)]
        public int Count { get; set; }
        [ProtoMember(3)]
        [System.ComponentModel.DataAnnotations.StringLength(128)]
        public string Group { get; set; }
        [ProtoMember(4)]
        [System.ComponentModel.DataAnnotations.StringLength(128)]
        public string From { get; set; }
        [ProtoMember(5)]
        [System.ComponentModel.DataAnnotations.StringLength(128)]
        public string To { get; set; }
        [ProtoMember(6)]
        [System.ComponentModel.DataAnnotations.StringLength(4096)]
        public string SharedToken { get; set; }
        [ProtoMember(7)]
        public string[] Categories { get; set; }
        [ProtoMember(8)]
        public Nine.Application.GeoLocation Location { get; set; }
        [ProtoMember(9)]
        public DateTime Time { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Computed on each read from the current UTC time and not serialized; it is negative if
        /// Time lies in the future.
        /// </summary>
        public TimeSpan ElapsedTime { get { return DateTime.UtcNow - Time; } }
    }

    [ProtoContract]
    public class MatchMessage : IKeyed
    {
        [ProtoMember(1)]
        public string Id { get; set; }
        [ProtoMember(2)]
        public string[] Users { get; set; }
        [ProtoMember(3)]
        public string Category { get; set; }

        public string GetKey()
        {
            // The key is the Id as is, so Id must be set before storing.
            return Id;
        }
    }
}
