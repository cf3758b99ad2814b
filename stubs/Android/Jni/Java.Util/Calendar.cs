// Stand-in for Mono.Android's Java.Util.Calendar, the managed peer of the abstract
// java.util.Calendar (the Java runtime is stood in for by Android.Runtime.JNIEnv; no Java VM).
// Only what the bindings call: wrapping by GetObject, which goes through CalendarInvoker.
using System;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/Calendar", DoNotGenerateAcw = true)]
    public abstract partial class Calendar : Java.Lang.Object
    {
        protected Calendar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    [Register("java/util/Calendar", DoNotGenerateAcw = true)]
    internal partial class CalendarInvoker : Calendar
    {
        public CalendarInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }
}
