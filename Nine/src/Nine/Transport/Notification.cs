/*
 * Notification is one pushed message whose Type names the payload type and whose Content holds its
 * formatted text; NotificationFrom is the cursor HttpTransport.Receive sends to ask for messages
 * newer than From.
 */
using System.Runtime.Serialization;
using System;

namespace Nine.Transport
{
    [DataContract]
    public class Notification
    {
        [DataMember(Order = 1)]
        public string To { get; set; }

        [DataMember(Order = 3)]
        public string Type { get; set; }

        [DataMember(Order = 4)]
        public string Content { get; set; }

        public override string ToString() => string.Join(", ", Type ?? "", To ?? "", Content ?? "");

        [DataMember(Order = 17)]
        public DateTime Time { get; set; } = DateTime.UtcNow;
    }

    [DataContract]
    public class NotificationFrom
    {
        [DataMember(Order = 1)]
        public DateTime From { get; set; }
    }
}
