/*
 * Describes one login from a device: the user, the session and token, the push channel and the
 * client's device and OS details. It is keyed by user, time and escaped token. A helper turns
 * platform names or numeric codes into one of six canonical platform names, or null.
 */
using Humanizer;
using Nine.Storage;
using System;
using System.Runtime.Serialization;

namespace Nine.Service
{
    [DataContract]
    public class Login : IKeyed
    {
        [DataMember(Order = 1)]
        public string UserId { get; set; }

        [DataMember(Order = 2)]
        public string IpAddress { get; set; }

        [DataMember(Order = 3)]
        public string Password { get; set; }

        [DataMember(Order = 4)]
        public DateTime Time { get; set; } = DateTime.UtcNow;

        [DataMember(Order = 5)]
        public string Token { get; set; }

        [DataMember(Order = 6)]
        public string TokenType { get; set; }

        [DataMember(Order = 7)]
        public string SessionId { get; set; }

        [DataMember(Order = 8)]
        public string PushNotificationChannel { get; set; }

        [DataMember(Order = 9)]
        public bool PushToSandbox { get; set; }

        [DataMember(Order = 10)]
        public string ClientVersion { get; set; }

        [DataMember(Order = 11)]
        public string DeviceManufacturer { get; set; }

        [DataMember(Order = 12)]
        public string DeviceName { get; set; }

        [DataMember(Order = 13)]
        public string DeviceUniqueId { get; set; }

        [DataMember(Order = 14)]
        public string OperatingSystem { get; set; }

        [DataMember(Order = 15)]
        public string OperatingSystemVersion { get; set; }

        public string GetKey()
        {
            // The token is escaped so characters such as '/' can't blur the key. For example, user
            // "u1" with token "a/b" ends in "u1-…-a%2Fb". A null Token makes Uri.EscapeDataString
            // throw.
            return string.Join("-", this.UserId, StorageKey.Get(Time), Uri.EscapeDataString(Token));
        }

        public static string GetFriendlyPlatformName(string platform)
        {
            // Null or empty input comes back unchanged rather than as null.
            if (string.IsNullOrEmpty(platform))
            {
                return platform;
            }

            // All matching ignores case, and each branch also accepts one exact code string, so
            // "windowsstore8" and "3" both give WindowsStore. The two longer Windows prefixes are
            // tested before plain "Windows", which would otherwise catch them.
            if (platform.StartsWith("WindowsStore", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(platform, "3", StringComparison.OrdinalIgnoreCase))
            {
                return "WindowsStore";
            }
            if (platform.StartsWith("WindowsPhone", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(platform, "2", StringComparison.OrdinalIgnoreCase))
            {
                return "WindowsPhone";
            }
            // Reached only after both longer Windows names have failed, so "Windows10" or "1"
            // gives Windows here.
            if (platform.StartsWith("Windows", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(platform, "1", StringComparison.OrdinalIgnoreCase))
            {
                return "Windows";
            }

            if (platform.StartsWith("iOS", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(platform, "5", StringComparison.OrdinalIgnoreCase))
            {
                return "iOS";
            }
            if (platform.StartsWith("Mac", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(platform, "6", StringComparison.OrdinalIgnoreCase))
            {
                return "Mac";
            }

            if (platform.StartsWith("Android", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(platform, "4", StringComparison.OrdinalIgnoreCase))
            {
                return "Android";
            }

            // Anything unmatched, for example "Linux" or "7", gives null.
            return null;
        }
    }
}
