// Stand-in for Mono.Android's Android.Runtime.AndroidEnvironment: raises UnhandledExceptionRaiser
// for an exception that escapes work on the main thread (Host's loop), before the Java thread's
// default handler.
using System;

namespace Android.Runtime
{
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        /// <summary>True when a handler set Handled.</summary>
        internal static bool RaiseUnhandled(Exception e)
        {
            var handler = UnhandledExceptionRaiser;
            if (handler == null)
                return false;
            var args = new RaiseThrowableEventArgs(e);
            handler(null, args);
            return args.Handled;
        }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e)
        {
            Exception = e;
        }

        public Exception Exception { get; }

        public bool Handled { get; set; }
    }
}
