/*
 * Extension methods that share one ZBase32Encoder for converting between bytes and z-base-32 text.
 * A null array yields "", and null or empty text yields null.
 */
namespace System
{
    using Linq;

    static class ZBase32Extensions
    {
        static readonly ZBase32Encoder zBase32 = new ZBase32Encoder();

        public static string ToZBase32String(this byte[] bytes)
        {
            if (bytes == null)
                return "";
            return zBase32.Encode(bytes);
        }

        public static byte[] FromZBase32String(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            return zBase32.Decode(value);
        }
    }
}
