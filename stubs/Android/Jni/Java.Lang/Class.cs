// Stand-in for Mono.Android's Java.Lang.Class, the managed peer of java.lang.Class (the Java
// runtime is stood in for by Android.Runtime.JNIEnv; no Java VM).
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Class", DoNotGenerateAcw = true)]
    public sealed partial class Class : Object
    {
        internal Class(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
