// Stand-in for Google Play services (Xamarin.GooglePlayServices.Gcm, .Iid, .Basement):
// GoogleApiAvailability, cloud messaging (GcmListenerService, GoogleCloudMessaging) and the
// instance id (InstanceID, InstanceIDListenerService). No Google servers here: the instance id is
// made on the device and kept with its data; a token names it, the sender and the scope; messages
// reach the app through Android.App.Host.DeliverGcmMessage.
using System;
using System.IO;
using System.Security.Cryptography;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        GoogleApiAvailability() { }

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>The stand-in is the services, so they are there.</summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
    }
}

namespace Android.Gms.Gcm
{
    public static class GoogleCloudMessaging
    {
        public const string InstanceIdScope = "GCM";
    }

    /// <summary>Receives the app's cloud messages (see Android.App.Host.DeliverGcmMessage), on a worker thread.</summary>
    public abstract class GcmListenerService : Service
    {
        public virtual void OnMessageReceived(string from, Bundle data) { }
    }
}

namespace Android.Gms.Iid
{
    public class InstanceID : Java.Lang.Object
    {
        static readonly object s_lock = new object();

        readonly string _id;

        InstanceID(string id)
        {
            _id = id;
        }

        /// <summary>This app install's instance; its id is made once and kept with the device's data.</summary>
        public static InstanceID GetInstance(Context context)
        {
            lock (s_lock)
            {
                var file = Path.Combine(Host.DataDirectory, "instance_id");
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(Host.DataDirectory);
                    File.WriteAllText(file, Convert.ToBase64String(RandomNumberGenerator.GetBytes(8)).TrimEnd('=').Replace('+', '-').Replace('/', '_'));
                }
                return new InstanceID(File.ReadAllText(file).Trim());
            }
        }

        public string Id => _id;

        /// <summary>The token that lets <paramref name="authorizedEntity"/> (a sender id) reach this instance in <paramref name="scope"/>.</summary>
        public string GetToken(string authorizedEntity, string scope)
        {
            if (string.IsNullOrEmpty(authorizedEntity))
                throw new Java.IO.IOException("INVALID_PARAMETERS");
            return _id + ":" + authorizedEntity + ":" + scope;
        }
    }
}

namespace Android.Gms.Gcm.Iid
{
    /// <summary>Hears that the instance id's tokens must be made again.</summary>
    public abstract class InstanceIDListenerService : Service
    {
        public virtual void OnTokenRefresh() { }
    }
}
