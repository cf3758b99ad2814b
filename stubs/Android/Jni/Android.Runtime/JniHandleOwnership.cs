// Stand-in for Mono.Android's JNI layer (Android.Runtime.JniHandleOwnership): how a JNI
// reference handed to a wrapper is owned. No Java VM is involved; see JNIEnv.cs.
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        /// <summary>The caller keeps the reference; the wrapper makes its own.</summary>
        DoNotTransfer = 0,
        /// <summary>The wrapper takes the local reference and deletes it.</summary>
        TransferLocalRef = 1,
        /// <summary>The wrapper takes the global reference and deletes it.</summary>
        TransferGlobalRef = 2,
        DoNotRegister = 0x10,
    }
}
