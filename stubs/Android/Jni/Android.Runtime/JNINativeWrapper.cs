// Stand-in for Mono.Android's JNI layer (Android.Runtime.JNINativeWrapper): wraps the
// Java-to-managed callback delegates. With no Java VM nothing calls them, so the delegate is
// returned as is.
using System;

namespace Android.Runtime
{
    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg)
        {
            if (dlg == null)
                throw new ArgumentNullException(nameof(dlg));
            return dlg;
        }
    }
}
