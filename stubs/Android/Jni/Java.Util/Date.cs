// Stand-in for Mono.Android's Java.Util.Date, the managed peer of java.util.Date (the Java
// runtime is stood in for by Android.Runtime.JNIEnv; no Java VM). Only what the bindings
// call: the wrapping constructor used by GetObject.
using System;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/Date", DoNotGenerateAcw = true)]
    public partial class Date : Java.Lang.Object
    {
        protected Date(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
