// Stand-in for Mono.Android's Android.App.Application: the app's process-wide context, created by
// Host.Start.
using Android.Content;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; internal set; }
    }
}
