// Stand-in for Mono.Android's Android.Content.Intent: names the activity or service to start (by
// its type) or, for other apps, an action and data; carries string extras and start flags.
namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";

        Android.OS.Bundle _extras;

        public Intent() { }

        public Intent(Context packageContext, System.Type type)
        {
            ComponentType = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>The activity or service class the intent names; null for an intent to another app.</summary>
        public System.Type ComponentType { get; }

        public string Action { get; }

        public Android.Net.Uri Data { get; private set; }

        /// <summary>The MIME type of the data asked for or given.</summary>
        public string Type { get; private set; }

        public ActivityFlags Flags { get; private set; }

        /// <summary>Null until an extra is put.</summary>
        public Android.OS.Bundle Extras => _extras;

        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }

        public Intent SetType(string type) { Type = type; return this; }

        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent PutExtra(string name, string value)
        {
            (_extras ?? (_extras = new Android.OS.Bundle())).PutString(name, value);
            return this;
        }

        public string GetStringExtra(string name) => Extras?.GetString(name);
    }

    [System.Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        NoAnimation = 0x10000,
        ReorderToFront = 0x20000,
        NewTask = 0x10000000,
    }
}
