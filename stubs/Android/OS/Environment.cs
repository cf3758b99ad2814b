// Stand-in for Mono.Android's Android.OS.Environment: the shared ("external") storage folders,
// kept under Android.App.Host.DataDirectory.
namespace Android.OS
{
    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) =>
            new Java.IO.File(System.IO.Path.Combine(Android.App.Host.ExternalStorageDirectory, type));
    }
}
