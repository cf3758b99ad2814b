/*
 * Holds a user account record with a contact address, password, test flag, roles and name, keyed
 * by Id. Creating a guest account deserializes the server's reply into this type and builds
 * credentials from its Id and Password.
 */
using Humanizer;
using Nine.Storage;
using System;
using System.Runtime.Serialization;

namespace Nine.Service
{
    [DataContract]
    public sealed class User : IKeyed, IOwned
    {
        [DataMember(Order = 1)]
        public string Id { get; set; }

        [DataMember(Order = 2)]
        public string Email { get; set; }

        [DataMember(Order = 3)]
        public string Phone { get; set; }

        [DataMember(Order = 4)]
        public string Password { get; set; }

        [DataMember(Order = 5)]
        public bool IsTest { get; set; }

        [DataMember(Order = 6)]
        public DateTime Time { get; set; } = DateTime.UtcNow;

        [DataMember(Order = 8)]
        public string[] Roles { get; set; }

        [DataMember(Order = 9)]
        public string Name { get; set; }
        /// <summary>
        /// The key is the Id itself, so two records with the same Id share a key.
        /// </summary>
        public string GetKey()
        {
            return Id;
        }
    }
}
