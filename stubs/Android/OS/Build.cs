// Stand-in for Mono.Android's Android.OS.Build: what the device says about itself. The host
// machine answers: its OS version and machine name; the maker is not known ("unknown", as
// Android reports a missing value).
namespace Android.OS
{
    public static class Build
    {
        public static readonly string Model = System.Environment.MachineName;

        public static readonly string Manufacturer = "unknown";

        public static class VERSION
        {
            public static readonly string Release = System.Environment.OSVersion.Version.ToString();
        }
    }
}
