// Stand-in for Mono.Android's Android.OS.Looper and Handler: the main thread's message loop
// (Android.App.Host runs it) and posting work to it.
using System;
using Android.App;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        Looper() { }

        public static Looper MainLooper { get; } = new Looper();

        /// <summary>The main looper on the main thread; null on any other thread.</summary>
        public static Looper MyLooper() => Host.IsUIThread ? MainLooper : null;
    }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) { }

        public bool Post(Action action)
        {
            Host.Post(action);
            return true;
        }
    }
}
