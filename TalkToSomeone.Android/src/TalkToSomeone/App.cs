/*
 * Registers this app's platform services in the dependency container and serves as the chat UI
 * host. The constructor adds a Setup callback that maps media, icons, raw resources, geolocation
 * and client info, and maps the app itself as IChatUI. OnCreate routes uncaught exceptions and
 * sets the HTTP and SQLite platforms. The conversation queries and navigation methods all read
 * BaseActivity.Current, so their answers follow whichever activity it currently holds.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Java.Lang;
using Nine.Application;
using Nine.Injection;
using Nine.Service;
using Nine.Service.Http;
using Nine.Service.Messaging;

namespace TalkToSomeone
{
    [global::Android.App.Application]
    public class App : Android.App.Application, IChatUI, Thread.IUncaughtExceptionHandler
    {
        public App(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            // The mappings run only when Dependencies raises Setup. The lambdas read
            // BaseActivity.Current at each call rather than capturing an activity now.
            Dependencies.Setup += container =>
            {
                container.Map<IMediaLibrary>(new MediaLibrary(() => BaseActivity.Current))
                    .Map<IAppUI>(new AppUI(() => BaseActivity.Current)
                    {
                        SmallIcon = Resource.Drawable.icon_small,
                        LargeIcon = Resource.Drawable.icon
                    })
                    .Map<IAppBundle>(new AppBundle(this, typeof(Resource), "raw"))
                    .Map<IChatUI>(this)
                    .Map<IGeolocator>(new Geolocator(this))
                    .Map<IClientInfoProvider>(new ClientInfoProvider(this));
            };
        }

        public override void OnCreate()
        {
            base.OnCreate();
            BaseActivity.Current = this;
            // Java thread crashes and managed exceptions raised through the Android runtime both
            // end in ExceptionHandler.Error.
            Thread.DefaultUncaughtExceptionHandler = this;

            AndroidEnvironment.UnhandledExceptionRaiser += (sender, e) =>
            {
                ExceptionHandler.Error(e.Exception);
            };

            HttpClientSettings.DefaultMessageHandler = new ModernHttpClient.NativeMessageHandler();
            StorageProvider.SqlitePlatform = new SQLite.Net.Platform.XamarinAndroid.SQLitePlatformAndroid();
        }

        public bool IsPlayServicesAvailable()
        {
            try
            {
                int resultCode = Android.Gms.Common.GooglePlayServicesUtil.IsGooglePlayServicesAvailable(this);
                // Zero is ConnectionResult.SUCCESS. Any other status, or an exception from the
                // check, yields false.
                return resultCode == 0;
            }
            catch
            {
                return false;
            }
        }

        public void UncaughtException(Thread thread, Throwable ex)
        {
            if (ex != null)
            {
                // Uses the wrapped managed exception when there is one; otherwise builds a new
                // exception holding only the Java message.
                ExceptionHandler.Error(ex.InnerException ?? new System.Exception(ex.Message));
            }
        }

        public bool InAnyConversation()
        {
            // True for any current activity other than MainActivity, not only MessageActivity.
            return !(BaseActivity.Current is MainActivity);
        }

        public bool InConversation(string contactId)
        {
            var convActivity = BaseActivity.Current as MessageActivity;
            // A paused MessageActivity for the same contact does not count.
            return convActivity != null && !convActivity.IsPaused && convActivity.ContactId == contactId;
        }

        public bool InActiveConversation(string contactId)
        {
            if (!InConversation(contactId))
                return false;
            
            var convActivity = BaseActivity.Current as MessageActivity;
            return convActivity != null && !convActivity.IsViewingHistory;
        }

        public void ShowContact(string contactId)
        {
            // If this contact is already on screen, it scrolls to the newest message instead of
            // opening another activity.
            if (InConversation(contactId))
            {
                (BaseActivity.Current as MessageActivity)?.ScrollToBottom();
                return;
            }

            ExceptionHandler.Try(async () =>
            {
                var intent = new Intent(BaseActivity.Current, typeof(MessageActivity));
                intent.PutExtra("id", contactId);
                // Finishes the top activity and waits 10 ms, up to 10 times, so that MainActivity
                // is on top before MessageActivity starts. If MainActivity is still not reached,
                // it starts from whatever activity is current.
                for (int i = 0; i < 10; i++)
                {
                    if (BaseActivity.Current is MainActivity)
                        break;
                    BaseActivity.Activity?.Finish();
                    await Task.Delay(10);
                }
                BaseActivity.Current.StartActivity(intent);
            });
        }

        public void ShowImage(string[] images, int selected)
        {
            // The viewer reads these statics in OnCreate, so they must be set before
            // StartActivity.
            ImageViewerActivity.SelectedImage = selected;
            ImageViewerActivity.Images = images;
            BaseActivity.Current.StartActivity(new Intent(BaseActivity.Current, typeof(ImageViewerActivity)));
        }
    }
}
