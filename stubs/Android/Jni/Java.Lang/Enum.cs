// Stand-in for Mono.Android's Java.Lang.Enum, the managed peer of java.lang.Enum (the Java
// runtime is stood in for by Android.Runtime.JNIEnv; no Java VM).
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract partial class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
