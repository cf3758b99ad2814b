// Stand-in for Mono.Android's JNI layer (Android.Runtime.IJavaObject): anything that wraps a
// "Java" object reachable through a JNI handle.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
