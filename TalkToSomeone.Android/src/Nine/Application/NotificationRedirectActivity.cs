/*
 * Closes itself as soon as it starts; on destroy it completes AppUI's pending notification task
 * and, only when this call is what completed it, cancels notification 902.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Nine.Application
{
    [Activity]
    class NotificationRedirectActivity : Activity
    {
        protected override void OnStart()
        {
            base.OnStart();
            Finish();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (AppUI._notificationTcs != null && AppUI._notificationTcs.TrySetResult(true))
                ((NotificationManager)GetSystemService(NotificationService)).Cancel(AppUI.NotificationId);
        }
    }
}
