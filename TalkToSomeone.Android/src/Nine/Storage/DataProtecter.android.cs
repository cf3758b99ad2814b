/*
 * Encrypts and decrypts byte arrays with a Rijndael cipher and produces MD5 digests. The
 * constructor derives the key and IV once, from a password and a fixed salt. Protect and Unprotect
 * pass the stored 32-byte key and 16-byte IV to the static Encrypt and Decrypt. Data protected by
 * one instance can therefore be read by any instance built with the same password.
 */
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using Android.Runtime;
using Java.IO;
using Nine.Service;

namespace Nine.Storage
{
    public class DataProtecter : IDataProtecter
    {
        byte[] key;
        byte[] iv;

        public DataProtecter(string password = null)
        {
            if (string.IsNullOrEmpty(password))
            {
                password = "PASSWORD_PLACEHOLDER";
            }

            byte[] salt = System.Text.Encoding.UTF8.GetBytes("SALT_PLACEHOLDER");

            var pdb = new PasswordDeriveBytes(password, salt);
            // Both values come from one PasswordDeriveBytes stream in order: the key first, then
            // the IV. Swapping these calls would change both values.
            key = pdb.GetBytes(32);
            iv = pdb.GetBytes(16);
        }

        public byte[] Protect(byte[] bytes)
        {
            return Encrypt(bytes, key, iv);
        }

        public byte[] Unprotect(byte[] bytes)
        {
            return Decrypt(bytes, key, iv);
        }

        public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();

            alg.Key = Key;
            alg.IV = IV;

            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);

            cs.Write(clearData, 0, clearData.Length);
            // Closing the CryptoStream flushes the final padded block into ms. ToArray still works
            // after the MemoryStream is closed along with it.
            cs.Close();

            return ms.ToArray();
        }

        public static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();

            alg.Key = Key;
            alg.IV = IV;

            // Decryption also uses a write-mode stream: ciphertext is written in and plain text
            // collects in ms.
            CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);

            cs.Write(cipherData, 0, cipherData.Length);
            cs.Close();

            return ms.ToArray();
        }

        public byte[] Hash(byte[] bytes)
        {
            // Uses the Java MessageDigest and returns the 16-byte MD5 digest of the whole input.
            var md = Java.Security.MessageDigest.GetInstance("MD5");
            md.Update(bytes);
            return md.Digest();
        }

    }
}
