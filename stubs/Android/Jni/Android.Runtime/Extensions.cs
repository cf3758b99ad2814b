// Stand-in for Mono.Android's JNI layer (Android.Runtime.Extensions.JavaCast): re-wraps a Java
// object as another bound type. Without a Java VM the instance's Java class hierarchy is
// unknown, so the cast is checked only against managed peers (see JavaCast).
using System;

namespace Android.Runtime
{
    public static class Extensions
    {
        /// <summary>
        /// Returns <paramref name="instance"/> itself when it already is a
        /// <typeparamref name="TResult"/>. An object whose instance was created by a managed
        /// class (it is that instance's peer) is of that class only, so casting it elsewhere
        /// throws InvalidCastException. Otherwise a <typeparamref name="TResult"/> wrapper of
        /// the same Java instance is returned.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            if (instance == null)
                return null;
            if (instance is TResult same)
                return same;
            var inst = JniHandles.Get(instance.Handle)
                ?? throw new ObjectDisposedException(instance.GetType().FullName, "JavaCast on an object without a JNI handle.");
            var peer = inst.Peer;
            if (peer != null && inst.ClassName == JNIEnv.JniNameOf(peer.GetType()))
            {
                // The instance belongs to a class whose peer we know; it is not a TResult.
                if (!(peer is TResult))
                    throw new InvalidCastException($"Unable to convert instance of type '{peer.GetType().FullName}' to type '{typeof(TResult).FullName}'.");
                return (TResult)peer;
            }
            return Java.Lang.Object.GetObject<TResult>(instance.Handle, JniHandleOwnership.DoNotTransfer);
        }
    }
}
