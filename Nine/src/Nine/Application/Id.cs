#if WINDOWS_PHONE
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Notification; 
#endif

namespace Nine.Application
{
    public struct Id<T>
    {
        public string Value { get; }

        public Id(string value)
        {
            Value = value;
        }

        public static implicit operator string(Id<T> id)
        {
            return id.Value;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
