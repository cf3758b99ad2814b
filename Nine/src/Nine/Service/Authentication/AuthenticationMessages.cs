/*
 * Protobuf message types for authentication: a Connect record links a user to an external provider
 * account, and a Login record captures one sign-in along with the client device details it
 * inherits from ClientInfo.
 */
using Nine.Storage;
using ProtoBuf;
using System;
using System.Linq;

namespace Nine.Service.Authentication
{
    [ProtoContract]
    public class Connect : IKeyed, IOwned, ITimestamped
    {
        [ProtoMember(1)]
        public string AccountId { get; set; }
        [ProtoMember(2)]
        public string UserId { get; set; }
        [ProtoMember(3)]
        public string Name { get; set; }
        [ProtoMember(4)]
        public DateTime Time { get; set; }
        [ProtoMember(5)]
        public string AccessToken { get; set; }
        [ProtoMember(6)]
        public string Provider { get; set; }

        public string GetKey()
        {
            // Keyed by user and provider only, so a user has one key per provider; AccountId and
            // the token do not affect it.
            return StorageKey.Get(this.UserId, this.Provider);
        }
    }
    [ProtoContract]
    public class Login : Application.ClientInfo, IKeyed, ITimestamped
    {
        [ProtoMember(1)]
        public string UserId { get; set; }
        [ProtoMember(2)]
        public string IpAddress { get; set; }
        [ProtoMember(3)]
        public string Password { get; set; }
        [ProtoMember(4)]
        public DateTime Time { get; set; }
        [ProtoMember(5)]
        public string Token { get; set; }
        [ProtoMember(6)]
        public string SessionId { get; set; }
        [ProtoMember(7)]
        public string PushNotificationChannel { get; set; }

        public Login() { }

        /// <summary>
        /// With a null info every client field keeps its default; otherwise the six device and
        /// version fields are copied one by one.
        /// </summary>
        public Login(Application.ClientInfo info)
        {
            if (info != null)
            {
                this.ClientVersion = info.ClientVersion;
                this.DeviceManufacturer = info.DeviceManufacturer;
                this.DeviceName = info.DeviceName;
                this.DeviceUniqueId = info.DeviceUniqueId;
                this.OperatingSystem = info.OperatingSystem;
                this.OperatingSystemVersion = info.OperatingSystemVersion;
            }
        }

        public string GetKey()
        {
            // Joins the user id, the storage form of Time and Token with hyphens; string.Join
            // turns a null part into an empty one, so a missing token gives a key ending in "-".
            return string.Join("-", UserId, StorageKey.Get(Time), Token);
        }
    }
}
