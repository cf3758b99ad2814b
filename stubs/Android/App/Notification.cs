// Stand-in for Mono.Android's Android.App.Notification, its Builder, NotificationManager and
// PendingIntent. Posted notifications stay in Host.NotificationManager until cancelled;
// Host.TapNotification plays the user's tap (the content intent is sent).
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        public string ContentTitle { get; private set; }

        public string ContentText { get; private set; }

        public int SmallIcon { get; private set; }

        public Bitmap LargeIcon { get; private set; }

        public bool AutoCancel { get; private set; }

        public PendingIntent ContentIntent { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly Notification _notification = new Notification();

            public Builder(Context context) { }

            public Builder SetContentTitle(string title) { _notification.ContentTitle = title; return this; }

            public Builder SetContentText(string text) { _notification.ContentText = text; return this; }

            public Builder SetSmallIcon(int icon) { _notification.SmallIcon = icon; return this; }

            public Builder SetLargeIcon(Bitmap icon) { _notification.LargeIcon = icon; return this; }

            public Builder SetAutoCancel(bool autoCancel) { _notification.AutoCancel = autoCancel; return this; }

            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }

            public Notification Build() => _notification;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<int, Notification> _shown = new Dictionary<int, Notification>();

        internal NotificationManager() { }

        /// <summary>The notifications in the status bar, by id.</summary>
        public IReadOnlyDictionary<int, Notification> Shown
        {
            get { lock (_shown) return _shown.ToDictionary(x => x.Key, x => x.Value); }
        }

        public void Notify(int id, Notification notification)
        {
            lock (_shown) _shown[id] = notification;
        }

        public void Cancel(int id)
        {
            lock (_shown) _shown.Remove(id);
        }

        internal Notification Get(int id)
        {
            lock (_shown) return _shown.TryGetValue(id, out var n) ? n : null;
        }
    }

    [System.Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        readonly Context _context;
        readonly Intent _intent;

        PendingIntent(Context context, Intent intent)
        {
            _context = context;
            _intent = intent;
        }

        /// <summary>
        /// The request code and flags are ignored and every call makes a new PendingIntent, unlike
        /// Android, where an equal intent and request code give back the existing one and
        /// UpdateCurrent replaces its extras.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent);

        /// <summary>Starts the activity, as the system does for the app when a notification is tapped.</summary>
        public void Send() => _context.StartActivity(_intent);
    }
}
