/*
 * Defines the chat message contract that protobuf-net serializes, along with its delivery status,
 * its storage key and its preview text. Each ProtoMember number is the field's identity on the
 * wire, so a number must never be reused or changed.
 */
using Nine.Storage;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Nine.Service.Messaging
{
    /// <summary>
    /// None is the zero value, so it is the status of a newly created message.
    /// </summary>
    public enum MessageStatus
    {
        None,
        Pending = None,
        Sending,
        Sent,
        Failed,
    }

    [ProtoBuf.ProtoContract]
    public class Message : IKeyed, IOwned
    {
        [ProtoBuf.ProtoMember(1)]
        [RegularExpression(Const.Id)]
        [Obsolete]
        public string Id { get; set; }

        [ProtoBuf.ProtoMember(2)]
        [RegularExpression(Const.Id)]
        public string From { get; set; }

        [ProtoBuf.ProtoMember(3)]
        [RegularExpression(Const.Id)]
        public string To { get; set; }

        [ProtoBuf.ProtoMember(4)]
        [MaxLength(Const.MaxShortMessageTextLength)]
        public string Text { get; set; }

        [ProtoBuf.ProtoMember(5)]
        [Obsolete("Use ImageId")]
        [MaxLength(Const.MaxUrlLength)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Image { get; set; }

        [ProtoBuf.ProtoMember(6)]
        [RegularExpression(Const.Id)]
        public string ImageId { get; set; }

        [ProtoBuf.ProtoMember(7)]
        [RegularExpression(Const.Id)]
        public string AudioId { get; set; }

        [ProtoBuf.ProtoMember(8)]
        public TimeSpan AudioDuration { get; set; }

        [ProtoBuf.ProtoMember(9)]
        [MaxLength(Const.MaxUrlLength)]
        public string PromotionUrl { get; set; }

        [ProtoBuf.ProtoMember(10)]
        public DateTime Time { get; set; }

        [ProtoBuf.ProtoMember(11)]
        public MessageStatus Status { get; set; }

        [ProtoBuf.ProtoMember(12)]
        public string ContactCard { get; set; }

        [ProtoBuf.ProtoMember(13)]
        public string UserId { get; set; }

        [ProtoBuf.ProtoMember(14)]
        public string TranslatedText { get; set; }

        /// <summary>
        /// Only Sent counts; Sending and Failed both read false.
        /// </summary>
        public bool IsSent
        {
            get { return Status == MessageStatus.Sent; }
        }

        /// <summary>
        /// The key combines the owner, the recipient, DateTime.MaxValue minus Time and IsSent. The
        /// subtraction yields a TimeSpan that shrinks as Time grows, so a later message gives a
        /// smaller value. Because IsSent is part of the key, a message's key changes when its
        /// status becomes Sent.
        /// </summary>
        public virtual string GetKey()
        {
            return StorageKey.Get(UserId, To, DateTime.MaxValue - Time, IsSent);
        }

        public string AsText()
        {
            return ToString();
        }

        /// <summary>
        /// Returns the first content that is present, checked in a fixed order: Text, then an image
        /// icon, then an audio icon, then a contact icon, and otherwise the empty string. For
        /// example, a message with both Text "hi" and an ImageId previews as "hi".
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Text))
                return Text;

            if (!string.IsNullOrEmpty(ImageId))
                return "📷";

            if (!string.IsNullOrEmpty(AudioId))
                return "🔊";
            
            if (!string.IsNullOrEmpty(ContactCard))
                return "👤";

            return "";
        }
    }
}
