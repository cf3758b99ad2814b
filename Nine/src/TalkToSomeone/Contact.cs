/*
 * Serializable record of one user's relation to another user, keyed by the owner's UserId and the
 * ContactId. It holds favourite, like, delete and block flags, the unread count, the last message
 * and where the friendship came from.
 */
using Nine.Storage;
using System;
using System.Runtime.Serialization;

namespace TalkToSomeone
{
    [DataContract]
    public class Contact : IKeyed, IOwned
    {
        [DataMember(Order = 1)]
        public string UserId { get; set; }

        [DataMember(Order = 2)]
        public string ContactId { get; set; }

        /// <summary>
        /// Defaults to creation time in UTC; the contact list sorts on it with the newest first.
        /// </summary>
        [DataMember(Order = 3)]
        public DateTime Time { get; set; } = DateTime.UtcNow;

        [DataMember(Order = 4)]
        public string Name { get; set; }

        [DataMember(Order = 5)]
        public bool IsFavorite { get; set; }

        [DataMember(Order = 6)]
        public bool LikesMe { get; set; }

        [DataMember(Order = 7)]
        public bool DeletedMe { get; set; }

        [DataMember(Order = 8)]
        public bool IsDeleted { get; set; }

        [DataMember(Order = 9)]
        public bool IsBlocked { get; set; }

        [DataMember(Order = 12)]
        public bool NicknameSet { get; set; }

        [DataMember(Order = 15)]
        public int UnreadCount { get; set; }

        [DataMember(Order = 17)]
        public string LastMessage { get; set; }
        
        [DataMember(Order = 19)]
        public FriendSource AddedFrom { get; set; }
        
        [DataMember(Order = 20)]
        public bool FriendRequestIgnored { get; set; }

        /// <summary>
        /// Combining both ids gives each owner a separate record per contact, so the same person is
        /// stored once under each user who has them.
        /// </summary>
        public string GetKey()
        {
            return StorageKey.Get(UserId, ContactId);
        }

        public override string ToString()
        {
            // For example, Name N, UserId u1 and ContactId u2 give "N [u1 -> u2]".
            return string.Format("{0} [{1} -> {2}]", Name, UserId, ContactId);
        }
    }

}
