/*
 * Serializable settings and identity data for one user, stored with UserId as the key, so each
 * user has a single profile record. It covers pairing, age, language, theme, notification,
 * location, portrait and locale choices.
 */
using System;
using Nine.Storage;
using Nine.Service;
using System.Runtime.Serialization;

namespace TalkToSomeone
{
    [DataContract]
    public class Profile : IKeyed, IOwned
    {
        [DataMember(Order = 1)]
        public string UserId { get; set; }

        [DataMember(Order = 2)]
        public string Name { get; set; }

        [DataMember(Order = 3)]
        public PairingMode PairingMode { get; set; }
        
        [DataMember(Order = 4)]
        public bool PairingModeChoosen { get; set; }         

        [DataMember(Order = 5)]
        public AgeGroup AgeGroup { get; set; }

        [DataMember(Order = 6)]
        public string Language { get; set; }

        [DataMember(Order = 7)]
        public int ThemeColor { get; set; } = -38027;

        [DataMember(Order = 8)]
        public string ThemeImage { get; set; }

        [DataMember(Order = 9)]
        public bool Rated { get; set; }

        [DataMember(Order = 10)]
        public bool AgeVerified { get; set; }

        /// <summary>
        /// Order values do not follow declaration order (15 here, 12 next), and 11 and 13 are
        /// skipped. Serialization follows these numbers, so each existing number must stay with its
        /// member.
        /// </summary>
        [DataMember(Order = 15)]
        public bool PushNotificationEnabled { get; set; } = true;

        [DataMember(Order = 12)]
        public int StrangerCount { get; set; }

        [DataMember(Order = 17)]
        public DateTime Time { get; set; } = DateTime.UtcNow;

        [DataMember(Order = 14)]
        public bool GeoLocationEnabled { get; set; }

        [DataMember(Order = 16)]
        public string BackgroundImageId { get; set; }

        [DataMember(Order = 18)]
        public string Portrait { get; set; }

        [DataMember(Order = 19)]
        public string SpeechBubble { get; set; }

        [DataMember(Order = 20)]
        public Gender Sex { get; set; }

        [DataMember(Order = 21)]
        public string Password { get; set; }

        [DataMember(Order = 22)]
        public string Locale { get; set; }

        [DataMember(Order = 23)]
        public ThemeType ThemeType { get; set; }

        public string GetKey()
        {
            return UserId;
        }
    }
}
