// Stand-in for Mono.Android's JNI layer (Android.Runtime.RegisterAttribute): names the Java
// type, member or field a managed member binds. Here it is only metadata; JNIEnv reads the
// type-level name to label instances it creates.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method |
                    AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field,
                    AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
            : this(name)
        {
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
        public int ApiSince { get; set; }
    }
}
