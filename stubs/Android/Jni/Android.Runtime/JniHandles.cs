// Stand-in for the Java runtime behind Mono.Android's JNI layer: an in-process table of
// "Java objects" and the handles (JNI references) that point at them. There is no Java VM;
// a "Java object" is a JavaInstance record, and a handle is a non-zero number mapped to one.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.Runtime
{
    /// <summary>
    /// The Java-side object a handle refers to. <see cref="Value"/> holds the state the
    /// stand-in keeps for it: the text of a java/lang/String, the class name of a
    /// java/lang/Class, the elements of an array, the contents of a collection; null for plain
    /// objects. <see cref="Peer"/> is the managed wrapper registered for it, if any.
    /// </summary>
    internal sealed class JavaInstance
    {
        readonly WeakReference<IJavaObject> peer = new WeakReference<IJavaObject>(null);

        public JavaInstance(string className, object value = null)
        {
            ClassName = className;
            Value = value;
        }

        public string ClassName { get; }
        public object Value { get; set; }

        public IJavaObject Peer
        {
            get { lock (peer) return peer.TryGetTarget(out var p) ? p : null; }
        }

        /// <summary>Registers <paramref name="candidate"/> as the peer unless a live one exists.</summary>
        public void TryRegisterPeer(IJavaObject candidate)
        {
            lock (peer)
            {
                if (!peer.TryGetTarget(out var p) || p == null)
                    peer.SetTarget(candidate);
            }
        }

        public void UnregisterPeer(IJavaObject current)
        {
            lock (peer)
            {
                if (peer.TryGetTarget(out var p) && ReferenceEquals(p, current))
                    peer.SetTarget(null);
            }
        }

        public override string ToString() => ClassName + (Value is string s ? " \"" + s + "\"" : "");
    }

    /// <summary>Handle table. Local and global references are not told apart.</summary>
    internal static class JniHandles
    {
        static long next = 0x10000;
        static readonly ConcurrentDictionary<IntPtr, JavaInstance> refs = new ConcurrentDictionary<IntPtr, JavaInstance>();

        /// <summary>A fresh non-zero number, used for references and for method/field ids.</summary>
        public static IntPtr NextId() => new IntPtr(Interlocked.Add(ref next, 8));

        public static IntPtr NewRef(JavaInstance instance)
        {
            if (instance == null)
                return IntPtr.Zero;
            var h = NextId();
            refs[h] = instance;
            return h;
        }

        /// <summary>The instance <paramref name="handle"/> refers to; null for IntPtr.Zero or an unknown handle.</summary>
        public static JavaInstance Get(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            return refs.TryGetValue(handle, out var i) ? i : null;
        }

        /// <summary>Like <see cref="Get"/>, but an unknown non-zero handle is an error, as in JNI.</summary>
        public static JavaInstance GetRequired(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            if (refs.TryGetValue(handle, out var i))
                return i;
            throw new ArgumentException($"Invalid JNI handle 0x{handle.ToInt64():x} (deleted or never created).", nameof(handle));
        }

        public static void Delete(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
                refs.TryRemove(handle, out _);
        }

        public static int Count => refs.Count;
    }
}
