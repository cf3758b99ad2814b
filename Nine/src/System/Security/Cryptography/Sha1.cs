/*
 * Computes SHA-1 digests through SHA1Internal, either over a whole byte array or over a stream
 * read in 4096-byte chunks, each passed to HashCore in order before HashFinal closes the digest.
 * The string variants turn that digest into lowercase hex, two characters per byte.
 */
using System.IO;
namespace System.Security.Cryptography
{
    class Sha1
    {
        public static byte[] ComputeHash(byte[] bytes)
        {
            var sha1 = new SHA1Internal();

            sha1.HashCore(bytes, 0, bytes.Length);

            return sha1.HashFinal();
        }

        public static byte[] ComputeHash(Stream stream)
        {
            var sha1 = new SHA1Internal();
            byte[] buffer = new byte[1024 * 4];
            // Reads from the stream's current position until Read returns 0; the stream is neither
            // rewound nor disposed here.
            var length = stream.Read(buffer, 0, 1024 * 4);

            while (length > 0)
            {
                sha1.HashCore(buffer, 0, length);
                length = stream.Read(buffer, 0, 1024 * 4);
            }

            return sha1.HashFinal();            
        }

        public static string ComputeHashString(byte[] bytes)
        {
            return ToHexString(ComputeHash(bytes));
        }

        public static string ComputeHashString(Stream stream)
        {
            return ToHexString(ComputeHash(stream));
        }

        static string ToHexString(byte[] bytes)
        {
            // A null array gives an empty string rather than an exception.
            if (bytes == null)
            {
                return "";
            }

            var result = new char[bytes.Length * 2];

            for (var iter = 0; iter < bytes.Length; iter++)
            {
                var aux = bytes[iter] >> 4;
                // Branch-free hex digit: (aux - 10) >> 31 is -1 when aux < 10 and 0 otherwise, so
                // the mask adds -39 only for 0–9. For aux = 3 this gives 87 + 3 - 39 = 51, which
                // is '3'; for aux = 11 it gives 98, which is 'b'.
                result[iter * 2] = (char)(87 + aux + (((aux - 10) >> 31) & -39));
                aux = bytes[iter] & 0xF;
                result[iter * 2 + 1] = (char)(87 + aux + (((aux - 10) >> 31) & -39));
            }

            return new string(result);
        }
    }
}
