// Stand-in for Mono.Android's Java.Lang.Object, the managed peer of a java.lang.Object (the
// Java runtime itself is stood in for by Android.Runtime.JNIEnv's handle table; no Java VM).
// Partial: other parts of the stand-in may add members.
using System;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public partial class Object : IJavaObject, IDisposable
    {
        static IntPtr java_class_handle;
        IntPtr handle;

        /// <summary>Creates a new "Java" instance for this (possibly app-defined) type and becomes its peer.</summary>
        public Object()
        {
            if (handle != IntPtr.Zero)
                return;
            SetHandle(JNIEnv.StartCreateInstance(GetType(), "()V"), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>Wraps an existing Java instance; IntPtr.Zero leaves the handle unset.</summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        ~Object()
        {
            Dispose(false);
            ReleaseHandle();
        }

        /// <summary>This wrapper's own reference to its Java instance.</summary>
        public IntPtr Handle => handle;

        /// <summary>The Java class the binding was generated for.</summary>
        protected virtual IntPtr ThresholdClass => JNIEnv.FindClass("java/lang/Object", ref java_class_handle);

        protected virtual Type ThresholdType => typeof(Object);

        /// <summary>
        /// Takes a reference of its own to the instance <paramref name="value"/> refers to,
        /// registers this object as the instance's peer (unless a live one exists), and releases
        /// <paramref name="value"/> as <paramref name="transfer"/> says.
        /// </summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            ReleaseHandle();
            if (value == IntPtr.Zero)
                return;
            var inst = JniHandles.GetRequired(value);
            handle = JniHandles.NewRef(inst);
            if ((transfer & JniHandleOwnership.DoNotRegister) == 0)
                inst.TryRegisterPeer(this);
            JNIEnv.DeleteRef(value, transfer);
        }

        void ReleaseHandle()
        {
            var h = handle;
            if (h == IntPtr.Zero)
                return;
            handle = IntPtr.Zero;
            JniHandles.Get(h)?.UnregisterPeer(this);
            JniHandles.Delete(h);
        }

        public void Dispose()
        {
            Dispose(true);
            ReleaseHandle();
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        // ---- handle -> managed object ------------------------------------------------------------

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => (T)GetObject(handle, transfer, typeof(T));

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => (T)GetObject(handle, transfer, typeof(T));

        /// <summary>
        /// The managed object for <paramref name="handle"/>: the instance's registered peer when it
        /// is a <paramref name="type"/>, otherwise a new wrapper of <paramref name="type"/> (or of
        /// its Invoker, for an interface or abstract class) built with the
        /// (IntPtr, JniHandleOwnership) constructor. IntPtr.Zero gives null.
        /// </summary>
        public static IJavaObject GetObject(IntPtr handle, JniHandleOwnership transfer, Type type = null)
        {
            if (handle == IntPtr.Zero)
                return null;
            try
            {
                var inst = JniHandles.GetRequired(handle);
                type ??= typeof(Object);
                var peer = inst.Peer;
                if (peer != null && type.IsInstanceOfType(peer))
                    return peer;
                return CreateWrapper(handle, type, inst);
            }
            finally
            {
                JNIEnv.DeleteRef(handle, transfer);
            }
        }

        static IJavaObject CreateWrapper(IntPtr handle, Type type, JavaInstance inst)
        {
            var concrete = type;
            if (type.IsInterface || type.IsAbstract)
            {
                concrete = type.Assembly.GetType(type.FullName + "Invoker", false);
                if (concrete == null)
                    throw new InvalidCastException(
                        $"Unable to convert instance of Java type '{inst.ClassName}' to '{type.FullName}': no peer of that type and no '{type.FullName}Invoker' to wrap it.");
            }
            var ctor = concrete.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            if (ctor == null)
                throw new NotSupportedException(
                    $"Unable to activate instance of type '{concrete.FullName}' from a JNI handle: no ({nameof(IntPtr)}, {nameof(JniHandleOwnership)}) constructor.");
            try
            {
                return (IJavaObject)ctor.Invoke(new object[] { handle, JniHandleOwnership.DoNotTransfer });
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw e.InnerException;
            }
        }
    }
}
