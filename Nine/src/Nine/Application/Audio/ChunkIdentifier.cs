/*
 * Packs a four-character chunk identifier into an Int32, rejecting strings that are not four
 * characters long or that encode to more than four UTF-8 bytes.
 */
using System;
using System.Text;

namespace Nine.Application.Audio
{
    class ChunkIdentifier
    {
        public static Int32 ChunkIdentifierToInt32(string s)
        {
            if (s.Length != 4)
                throw new ArgumentException("Must be a four character string");
            var bytes = Encoding.UTF8.GetBytes(s);
            if (bytes.Length != 4)
                throw new ArgumentException("Must encode to exactly four bytes");

            // BitConverter reads the bytes in the machine's byte order.
            return BitConverter.ToInt32(bytes, 0);
        }
    }
}
