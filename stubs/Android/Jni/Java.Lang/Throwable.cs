// Stand-in for Mono.Android's Java.Lang.Throwable: a java.lang.Throwable surfaced as a .NET
// exception (the Java runtime is stood in for by Android.Runtime.JNIEnv; no Java VM).
// Partial: other parts of the stand-in may add members or subclasses.
using System;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Throwable", DoNotGenerateAcw = true)]
    public partial class Throwable : Exception, IJavaObject, IDisposable
    {
        IntPtr handle;

        public Throwable()
        {
            SetHandle(JNIEnv.StartCreateInstance(GetType(), "()V"), JniHandleOwnership.TransferLocalRef);
        }

        public Throwable(string message) : base(message)
        {
            SetHandle(JNIEnv.StartCreateInstance(GetType(), "(Ljava/lang/String;)V"), JniHandleOwnership.TransferLocalRef);
        }

        public Throwable(string message, Exception innerException) : base(message, innerException)
        {
            SetHandle(JNIEnv.StartCreateInstance(GetType(), "(Ljava/lang/String;Ljava/lang/Throwable;)V"), JniHandleOwnership.TransferLocalRef);
        }

        public Throwable(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        ~Throwable()
        {
            Dispose(false);
        }

        /// <summary>Takes its own reference to the instance and registers as its peer, as Java.Lang.Object does.</summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            if (value == IntPtr.Zero)
                return;
            var inst = JniHandles.GetRequired(value);
            handle = JniHandles.NewRef(inst);
            if ((transfer & JniHandleOwnership.DoNotRegister) == 0)
                inst.TryRegisterPeer(this);
            JNIEnv.DeleteRef(value, transfer);
        }

        public IntPtr Handle => handle;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            var h = handle;
            if (h == IntPtr.Zero)
                return;
            handle = IntPtr.Zero;
            JniHandles.Get(h)?.UnregisterPeer(this);
            JniHandles.Delete(h);
        }
    }
}
