// Stand-in for Mono.Android's Android.Content.Context: the app's access to the system (Host):
// starting activities and services, system services, resources, settings and its files folder.
using System;
using Android.App;
using Android.Content.Res;
using Android.Views.InputMethods;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string InputMethodService = "input_method";
        public const string ClipboardService = "clipboard";

        static readonly InputMethodManager s_inputMethodManager = new InputMethodManager();

        public Context ApplicationContext => Application.Context;

        /// <summary>
        /// Every context shares this one Resources object, where Android can give each context its
        /// own.
        /// </summary>
        public Resources Resources => Resources.Instance;

        public ContentResolver ContentResolver => ContentResolver.Instance;

        public string PackageName => Host.PackageName;

        /// <summary>The app's private files folder.</summary>
        public Java.IO.File FilesDir
        {
            get
            {
                var dir = new Java.IO.File(Host.FilesDirectory);
                dir.Mkdirs();
                return dir;
            }
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService: return Host.NotificationManager;
                case InputMethodService: return s_inputMethodManager;
                case ClipboardService: return Host.Clipboard;
                default: return null;
            }
        }

        public void StartActivity(Intent intent) => Host.StartActivity(this, intent);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public void StartService(Intent service) => Host.StartService(this, service);
    }
}
