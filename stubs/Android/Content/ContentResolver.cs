// Stand-in for Mono.Android's Android.Content.ContentResolver: opens the data an Uri points to
// (files only: no content providers here) and answers the system settings Settings.Secure reads.
using System;
using System.IO;
using System.Security.Cryptography;
using Android.App;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        ContentResolver() { }

        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            if (uri.Scheme != null && uri.Scheme != "file")
                throw new Java.IO.FileNotFoundException("No content provider: " + uri);
            try
            {
                return File.OpenRead(uri.Path);
            }
            catch (IOException e)
            {
                throw new Java.IO.FileNotFoundException(e.Message);
            }
        }

        /// <summary>
        /// A secure setting of this device. The device id (android_id) is made once, 16 random hex
        /// digits, and kept with the device's data.
        /// </summary>
        internal string GetSecureSetting(string name)
        {
            if (name != Android.Provider.Settings.Secure.AndroidId)
                return null;
            lock (this)
            {
                var file = Path.Combine(Host.DataDirectory, "android_id");
                if (File.Exists(file))
                    return File.ReadAllText(file).Trim();
                var id = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
                Directory.CreateDirectory(Host.DataDirectory);
                File.WriteAllText(file, id);
                return id;
            }
        }
    }
}
