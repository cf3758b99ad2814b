// Stand-in for Mono.Android's Android.Provider.Settings.Secure: secure system settings; the one
// read here is the device id (see ContentResolver).
using Android.Content;

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name) => resolver.GetSecureSetting(name);
        }
    }
}
