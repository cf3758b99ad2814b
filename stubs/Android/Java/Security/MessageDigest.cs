// Stand-in for Mono.Android's Java.Security.MessageDigest, handed on to
// System.Security.Cryptography.IncrementalHash.
using System;
using System.Security.Cryptography;

namespace Java.Security
{
    public class MessageDigest : Java.Lang.Object
    {
        readonly IncrementalHash _hash;

        MessageDigest(HashAlgorithmName algorithm)
        {
            _hash = IncrementalHash.CreateHash(algorithm);
        }

        /// <summary>"MD5", "SHA-1" or "SHA-256".</summary>
        public static MessageDigest GetInstance(string algorithm)
        {
            // Only MD5, SHA-1 and SHA-256 are recognized here, so SHA-384 and SHA-512, which
            // Android's MessageDigest provides, throw NoSuchAlgorithmException.
            switch (algorithm.ToUpperInvariant())
            {
                case "MD5": return new MessageDigest(HashAlgorithmName.MD5);
                case "SHA-1": case "SHA1": return new MessageDigest(HashAlgorithmName.SHA1);
                case "SHA-256": case "SHA256": return new MessageDigest(HashAlgorithmName.SHA256);
                default: throw new NoSuchAlgorithmException(algorithm + " MessageDigest not available");
            }
        }

        public void Update(byte[] input) => _hash.AppendData(input);

        /// <summary>The hash of everything given since the last Digest; starts over.</summary>
        public byte[] Digest() => _hash.GetHashAndReset();
    }

    public class NoSuchAlgorithmException : Java.Lang.Throwable
    {
        public NoSuchAlgorithmException(string message) : base(message) { }
    }
}
