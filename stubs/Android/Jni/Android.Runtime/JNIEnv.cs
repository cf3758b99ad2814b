// Stand-in for Mono.Android's JNI layer (Android.Runtime.JNIEnv) and, behind it, the Java
// runtime. No Java VM: handles round-trip through the in-process table in JniHandles.cs
// (NewString/GetString give the string back, ToLocalJniHandle of an object gives a handle that
// Java.Lang.Object.GetObject maps back to it, static fields keep what was stored), method and
// field ids are opaque non-zero numbers, and calls into "Java" do nothing and return default
// values (IntPtr.Zero / 0 / false). Only the members the bindings call are provided.
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace Android.Runtime
{
    public static class JNIEnv
    {
        static readonly ConcurrentDictionary<string, JavaInstance> classes = new ConcurrentDictionary<string, JavaInstance>();
        static readonly ConcurrentDictionary<string, IntPtr> memberIds = new ConcurrentDictionary<string, IntPtr>();
        static readonly ConcurrentDictionary<IntPtr, JavaInstance> staticFields = new ConcurrentDictionary<IntPtr, JavaInstance>();

        // ---- classes ------------------------------------------------------------------------

        static JavaInstance ClassInstance(string jniName)
        {
            if (string.IsNullOrEmpty(jniName))
                throw new ArgumentNullException(nameof(jniName));
            // Any name yields a class, made on first request and reused after that, whereas the
            // real FindClass throws when the VM cannot load the class.
            return classes.GetOrAdd(jniName.Replace('.', '/'), n => new JavaInstance("java/lang/Class", n));
        }

        /// <summary>JNI name of the class of <paramref name="classHandle"/>.</summary>
        internal static string ClassNameOf(IntPtr classHandle)
        {
            var inst = JniHandles.GetRequired(classHandle);
            if (inst == null)
                throw new ArgumentException("Class handle is null.", nameof(classHandle));
            return inst.Value as string ?? inst.ClassName;
        }

        /// <summary>The Java class name a managed type stands for: its [Register] name, else its full name.</summary>
        internal static string JniNameOf(Type type)
        {
            var reg = type.GetCustomAttribute<RegisterAttribute>(false);
            if (reg != null && !string.IsNullOrEmpty(reg.Name))
                return reg.Name;
            return (type.FullName ?? type.Name).Replace('.', '/').Replace('+', '_');
        }

        /// <summary>Returns a new local reference to the class.</summary>
        public static IntPtr FindClass(string classname) => JniHandles.NewRef(ClassInstance(classname));

        /// <summary>Returns a reference to the class, made once and cached in <paramref name="cachedJniClassHandle"/>.</summary>
        public static IntPtr FindClass(string className, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle != IntPtr.Zero)
                return cachedJniClassHandle;
            var h = JniHandles.NewRef(ClassInstance(className));
            var prev = System.Threading.Interlocked.CompareExchange(ref cachedJniClassHandle, h, IntPtr.Zero);
            if (prev != IntPtr.Zero)
            {
                JniHandles.Delete(h);
                return prev;
            }
            return h;
        }

        public static IntPtr FindClass(Type type) => FindClass(JniNameOf(type));

        // ---- ids ------------------------------------------------------------------------------

        static IntPtr MemberId(string kind, IntPtr jclass, string name, string signature)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            if (signature == null)
                throw new ArgumentNullException(nameof(signature));
            var key = kind + "|" + ClassNameOf(jclass) + "|" + name + "|" + signature;
            // Any name and signature get an id, and the same key always gets the same id, whereas
            // the real GetMethodID, GetStaticMethodID and GetStaticFieldID throw when the class
            // has no such member.
            return memberIds.GetOrAdd(key, _ => JniHandles.NextId());
        }

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => MemberId("m", kls, name, signature);
        public static IntPtr GetStaticMethodID(IntPtr jclass, string name, string signature) => MemberId("sm", jclass, name, signature);
        public static IntPtr GetStaticFieldID(IntPtr jclass, string name, string signature) => MemberId("sf", jclass, name, signature);

        // ---- references -------------------------------------------------------------------------

        /// <summary>A new local reference to the object's Java instance; IntPtr.Zero for null.</summary>
        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            if (value == null)
                return IntPtr.Zero;
            return JniHandles.NewRef(JniHandles.Get(value.Handle));
        }

        public static IntPtr NewLocalRef(IntPtr jobject) => JniHandles.NewRef(JniHandles.GetRequired(jobject));
        /// <summary>
        /// Local and global references are the same kind of handle here, and none of them is tied
        /// to a thread or call frame as real JNI local references are.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr jobject) => JniHandles.NewRef(JniHandles.GetRequired(jobject));
        public static void DeleteLocalRef(IntPtr jobject) => JniHandles.Delete(jobject);
        public static void DeleteGlobalRef(IntPtr jobject) => JniHandles.Delete(jobject);

        internal static void DeleteRef(IntPtr handle, JniHandleOwnership transfer)
        {
            switch (transfer & ~JniHandleOwnership.DoNotRegister)
            {
                case JniHandleOwnership.TransferLocalRef:
                case JniHandleOwnership.TransferGlobalRef:
                    JniHandles.Delete(handle);
                    break;
            }
        }

        // ---- strings ----------------------------------------------------------------------------

        public static IntPtr NewString(string text)
        {
            if (text == null)
                return IntPtr.Zero;
            return JniHandles.NewRef(new JavaInstance("java/lang/String", text));
        }

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            if (value == IntPtr.Zero)
                return null;
            try
            {
                var inst = JniHandles.GetRequired(value);
                return inst.Value as string ?? inst.Peer?.ToString();
            }
            finally
            {
                DeleteRef(value, transfer);
            }
        }

        // ---- object creation ----------------------------------------------------------------------

        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters)
            => JniHandles.NewRef(new JavaInstance(ClassNameOf(jclass)));

        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, params JValue[] constructorParameters)
            => JniHandles.NewRef(new JavaInstance(JniNameOf(type)));

        public static IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature, params JValue[] constructorParameters)
            => JniHandles.NewRef(new JavaInstance(jniClassName.Replace('.', '/')));

        /// <summary>Would run the Java constructor; the stand-in has none to run.</summary>
        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters)
            => CheckObject(instance);

        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters)
            => CheckObject(instance);

        // ---- calls into "Java": no VM, so they return default values --------------------------------

        static void CheckObject(IntPtr jobject)
        {
            if (jobject == IntPtr.Zero)
                throw new ArgumentException("JNI call on a null object reference.", nameof(jobject));
        }

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) { CheckObject(jobject); return IntPtr.Zero; }
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) { CheckObject(jobject); }
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) { CheckObject(jobject); return false; }
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) { CheckObject(jobject); return 0; }

        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) { CheckObject(jobject); return IntPtr.Zero; }
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) { CheckObject(jobject); }
        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) { CheckObject(jobject); return false; }
        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) { CheckObject(jobject); return 0; }

        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms) { CheckObject(jclass); return IntPtr.Zero; }

        // ---- static fields: kept per field id, so a stored value reads back -----------------------

        public static IntPtr GetStaticObjectField(IntPtr jclass, IntPtr jfieldID)
        {
            CheckObject(jclass);
            // A field that was never set reads as IntPtr.Zero rather than the value the Java
            // class's static initializer would have given it.
            return staticFields.TryGetValue(jfieldID, out var inst) ? JniHandles.NewRef(inst) : IntPtr.Zero;
        }

        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, IntPtr val)
        {
            CheckObject(jclass);
            var inst = JniHandles.GetRequired(val);
            if (inst == null)
                staticFields.TryRemove(jfieldID, out _);
            else
                staticFields[jfieldID] = inst;
        }

        // ---- arrays: a Java array is a JavaInstance whose Value is an object[] of elements ------------
        // Reference elements are held as JavaInstance, strings as their JavaInstance, primitives boxed.

        static object ToJavaElement(object value)
        {
            switch (value)
            {
                case null: return null;
                case IJavaObject jo: return JniHandles.Get(jo.Handle);
                case string s: return new JavaInstance("java/lang/String", s);
                default: return value;
            }
        }

        static object FromJavaElement(object element, Type elementType)
        {
            if (element == null)
                return null;
            if (element is JavaInstance inst)
            {
                if (elementType == typeof(string))
                    return inst.Value as string;
                var h = JniHandles.NewRef(inst);
                return Java.Lang.Object.GetObject(h, JniHandleOwnership.TransferLocalRef, elementType);
            }
            return elementType.IsInstanceOfType(element) ? element : Convert.ChangeType(element, elementType);
        }

        static object[] ArrayElements(IntPtr array)
        {
            var inst = JniHandles.GetRequired(array);
            if (inst == null)
                return null;
            return inst.Value as object[] ?? throw new ArgumentException($"JNI handle refers to {inst.ClassName}, not an array.", nameof(array));
        }

        static string ArrayClassName(Type elementType)
        {
            if (elementType == typeof(string)) return "[Ljava/lang/String;";
            if (elementType == typeof(int)) return "[I";
            if (elementType == typeof(bool)) return "[Z";
            if (elementType == typeof(long)) return "[J";
            if (elementType == typeof(byte) || elementType == typeof(sbyte)) return "[B";
            if (elementType == typeof(char)) return "[C";
            if (elementType == typeof(short)) return "[S";
            if (elementType == typeof(float)) return "[F";
            if (elementType == typeof(double)) return "[D";
            return "[L" + JniNameOf(elementType) + ";";
        }

        public static IntPtr NewArray<T>(T[] array)
        {
            if (array == null)
                return IntPtr.Zero;
            var elements = new object[array.Length];
            for (int i = 0; i < array.Length; i++)
                elements[i] = ToJavaElement(array[i]);
            return JniHandles.NewRef(new JavaInstance(ArrayClassName(typeof(T)), elements));
        }

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type = null)
        {
            if (array_ptr == IntPtr.Zero)
                return null;
            try
            {
                var elements = ArrayElements(array_ptr);
                element_type ??= typeof(Java.Lang.Object);
                var result = Array.CreateInstance(element_type, elements.Length);
                for (int i = 0; i < elements.Length; i++)
                    result.SetValue(FromJavaElement(elements[i], element_type), i);
                return result;
            }
            finally
            {
                DeleteRef(array_ptr, transfer);
            }
        }

        /// <summary>Copies a Java array's elements into <paramref name="dest"/>.</summary>
        public static void CopyArray<T>(IntPtr src, T[] dest)
        {
            if (dest == null)
                throw new ArgumentNullException(nameof(dest));
            var elements = ArrayElements(src) ?? throw new ArgumentNullException(nameof(src));
            for (int i = 0; i < Math.Min(elements.Length, dest.Length); i++)
                dest[i] = (T)FromJavaElement(elements[i], typeof(T));
        }

        /// <summary>Copies <paramref name="src"/> into an existing Java array.</summary>
        public static void CopyArray<T>(T[] src, IntPtr dest)
        {
            if (src == null)
                throw new ArgumentNullException(nameof(src));
            var elements = ArrayElements(dest) ?? throw new ArgumentNullException(nameof(dest));
            for (int i = 0; i < Math.Min(elements.Length, src.Length); i++)
                elements[i] = ToJavaElement(src[i]);
        }
    }
}
