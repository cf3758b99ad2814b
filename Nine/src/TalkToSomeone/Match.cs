/*
 * Serializable match record holding a count, group, endpoints, a shared token and categories; Time
 * defaults to creation time in UTC. Unlike the keyed records here, it defines no storage key.
 */
using System;
using System.Runtime.Serialization;

namespace TalkToSomeone
{
    [DataContract]
    public class Match
    {
        [DataMember(Order = 1)]
        public string UserId { get; set; }

        [DataMember(Order = 2)]
        public int Count { get; set; }

        [DataMember(Order = 3)]
        public string Group { get; set; }

        [DataMember(Order = 4)]
        public string From { get; set; }

        [DataMember(Order = 5)]
        public string To { get; set; }

        [DataMember(Order = 6)]
        public string SharedToken { get; set; }

        [DataMember(Order = 7)]
        public string[] Categories { get; set; }
        
        [DataMember(Order = 9)]
        public DateTime Time { get; set; } = DateTime.UtcNow;
    }
}
