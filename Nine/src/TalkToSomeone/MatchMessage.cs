/*
 * Serializable message that lists the users and the category of a match, stored with its own Id as
 * the key.
 */
using Nine.Storage;
using System.Runtime.Serialization;

namespace TalkToSomeone
{
    [DataContract]
    public class MatchMessage : IKeyed
    {
        [DataMember(Order = 1)]
        public string Id { get; set; }

        [DataMember(Order = 2)]
        public string[] Users { get; set; }

        [DataMember(Order = 3)]
        public string Category { get; set; }

        public string GetKey()
        {
            return Id;
        }
    }
}
