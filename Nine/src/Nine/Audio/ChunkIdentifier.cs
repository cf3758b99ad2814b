/*
 * Turns a four-character chunk ID into an Int32 built from its four UTF-8 bytes.
 */
using System;
using System.Text;

namespace Nine.Audio
{
    class ChunkIdentifier
    {
        /// <summary>
        /// Converts a string chunk ID to an Int32
        /// </summary>
        /// <param name="s">The string to convert to Int32 ID</param>
        /// <returns>The ID generated from the string</returns>
        public static int ChunkIdentifierToInt32(string s)
        {
            if (s.Length != 4)
            {
                throw new ArgumentException("Must be a four character string");
            }

            var bytes = Encoding.UTF8.GetBytes(s);
            // A four-character string can still encode longer. For example, "abcé" gives five
            // bytes and is rejected.
            if (bytes.Length != 4)
            {
                throw new ArgumentException("Must encode to exactly four bytes");
            }

            // Byte order follows BitConverter, which matches the machine's endianness.
            return BitConverter.ToInt32(bytes, 0);
        }
    }
}
