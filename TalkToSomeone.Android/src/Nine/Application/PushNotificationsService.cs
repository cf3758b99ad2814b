/*
 * Obtains a cloud messaging push token on a background service and publishes it through a static
 * event. Register starts GcmRegistrationService, which reads the static sender id when it handles
 * the intent, so GcmSenderId must be set before Register is called. The listener service calls
 * Register again whenever the platform reports a token refresh.
 */
using System;
using Android.App;
using Android.Gms.Common;
using Android.Gms.Gcm;
using Android.Gms.Gcm.Iid;
using Android.Gms.Iid;
using Android.Util;
using Android.Content;
using Android.OS;
using Java.Net;

namespace Nine.Application
{
    [Service]
    public class GcmRegistrationService : IntentService
    {
        public static string GcmSenderId;
        public static event Action<string> TokenRefreshed;

        public static void Register(Context context) =>
            context.StartService(new Intent(context, typeof(GcmRegistrationService)));

        protected override void OnHandleIntent(Intent intent)
        {
            try
            {
                // make sure GPS is available
                if (GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Android.App.Application.Context) == ConnectionResult.ServiceMissing)
                    return;

                // do the actual token
                var instance = InstanceID.GetInstance(Android.App.Application.Context);
                // GetToken blocks on a network call, which suits the IntentService worker thread.
                var token = instance.GetToken(GcmSenderId, GoogleCloudMessaging.InstanceIdScope);

                // continue
                TokenRefreshed?.Invoke(token);
            }
            catch (System.Exception)
            {
                // Any other failure is reported as a null token, so waiting callers still
                // complete.
                TokenRefreshed?.Invoke(null);
                return;
            }
        }
    }

    [Service(Exported = false), IntentFilter(new[] { "com.google.android.gms.iid.InstanceID" })]
    public class GcmInstanceIDListenerService : InstanceIDListenerService
    {
        public override void OnTokenRefresh()
        {
            try
            {
                GcmRegistrationService.Register(this);
            }
            catch (System.Exception)
            {
            }
        }
    }
}
