// Stand-in for Mono.Android's Java.Nio namespace (java.nio). The bindings only import it
// (`using Java.Nio;`) and call nothing in it; this class makes the namespace exist.
using System;
using Android.Runtime;

namespace Java.Nio
{
    [Register("java/nio/Buffer", DoNotGenerateAcw = true)]
    public abstract partial class Buffer : Java.Lang.Object
    {
        protected Buffer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
