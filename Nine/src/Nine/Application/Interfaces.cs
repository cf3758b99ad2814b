using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Nine.Application
{
    public enum PlatformName
    {
        None,
        Windows,
        WindowsPhone,
        WindowsStore,
        Android,
        iOS,
        Mac,
    }

    /// <summary>
    /// Where an image may be picked from.
    /// </summary>
    [Flags]
    public enum ImageLocation
    {
        PhotoLibrary = 1,
        Camera = 2,
        Library = PhotoLibrary,
        All = PhotoLibrary | Camera,
    }

    /// <summary>
    /// The device and client details sent with a login.
    /// </summary>
    public class ClientInfo
    {
        public string ClientVersion { get; set; }
        public string DeviceName { get; set; }
        public string DeviceManufacturer { get; set; }
        public string DeviceUniqueId { get; set; }
        public PlatformName OperatingSystem { get; set; }
        public string OperatingSystemVersion { get; set; }
    }

    public interface IClientInfoProvider
    {
        PlatformName Platform { get; }
        Task<ClientInfo> GetAsync();
        Task<string> GetPushNotificationChannelAsync();
    }

    /// <summary>
    /// Dialogs, toasts and notifications of the platform. Confirm and Notify answer whether the
    /// user took the positive choice.
    /// </summary>
    public interface IAppUI
    {
        void Toast(string title, string message);
        Task<bool> Confirm(string title, string message, string yes, string no = null);
        Task<string> Input(string title, string defaultText, string yes);
        Task<bool> Notify(string title, string message, CancellationToken cancellationToken = default(CancellationToken));
        Size GetWindowSize();
        void CopyToClipboard(string text);
        void Browse(string url);
        void RateMe();
    }

    public interface IMediaLibrary
    {
        /// <summary>
        /// Null when the user picked nothing.
        /// </summary>
        Task<Stream> PickImage(ImageLocation location, int maxSize = 1024);
        void BeginCaptureAudio();
        /// <summary>
        /// The recorded WAV data.
        /// </summary>
        Stream EndCaptureAudio();
        Task PlaySound(string uri);
        void StopSound();
        /// <summary>
        /// The path of the saved image.
        /// </summary>
        Task<string> SaveImageToLibrary(Stream stream, string name);
    }

    /// <summary>
    /// The screens of the chat app that the view models open or ask about.
    /// </summary>
    public interface IChatApp
    {
        bool InAnyConversation();
        bool InConversation(string contactId);
        bool IsMessageListNearBottom(string contactId);
        void ScrollMessageListToBottom(string contactId);
        void ShowContact(string contactId);
        void ShowImage(string[] images, int selected);

        /// <summary>
        /// Scrolls the open conversation with the contact to its end, or opens it.
        /// </summary>
        void ShowContactOrScroll(string contactId)
        {
            if (InConversation(contactId))
                ScrollMessageListToBottom(contactId);
            else
                ShowContact(contactId);
        }
    }
}

namespace Nine.Service.Notification
{
    /// <summary>
    /// Where the server sends this device's push notifications.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class PushChannel
    {
        [System.Runtime.Serialization.DataMember(Order = 1)]
        public string Url { get; set; }

        [System.Runtime.Serialization.DataMember(Order = 2)]
        public bool IsSandbox { get; set; }

        [System.Runtime.Serialization.DataMember(Order = 3)]
        public string Platform { get; set; }

        public static string FromName(string operatingSystem) => Login.GetFriendlyPlatformName(operatingSystem);
    }
}

namespace Nine.Service
{
    public interface IReturn<T>
    {
    }
}
