/*
 * Protobuf contract for a per-contact conversation record, marked obsolete. The ProtoMember
 * numbers identify each field in serialized data, so they must stay stable for existing stored
 * records to read back.
 */
using Nine.Service.Content;
using Nine.Service.Diagnostics;
using Nine.Service.Push;
using Nine.Storage;
using ProtoBuf;
using System;

namespace Nine.Service.Messaging
{
    [Obsolete]
    [ProtoContract]
    public class Conversation : IKeyed
    {
        [ProtoMember(1)]
        public Contact Contact { get; set; }

        [ProtoMember(2)]
        public bool NicknameSet { get; set; }

        [ProtoMember(3)]
        public bool CanSendImage { get; set; }

        [ProtoMember(4)]
        public int UnreadCount { get; set; }

        [ProtoMember(5)]
        public string LastMessage { get; set; }

        [ProtoMember(6)]
        public string DraftMessage { get; set; }

        [ProtoMember(7)]
        public DateTime Time { get; set; }

        public string GetKey()
        {
            // The key is the contact's key, so Contact must be set before the record is keyed.
            return Contact.GetKey();
        }
    }
}
