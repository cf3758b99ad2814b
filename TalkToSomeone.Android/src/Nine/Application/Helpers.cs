/*
 * Adapts .NET delegates to Android dialog and menu listeners, and gathers device details for
 * audits and support. ClientInfoProvider reads the OS version, model, manufacturer and Android ID
 * synchronously. It gets a push token by setting the static sender id on GcmRegistrationService,
 * subscribing to its TokenRefreshed event and starting the service; that event later completes the
 * returned task.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Provider;

namespace Nine.Application
{
    /// <summary>
    /// One instance serves either dialogs, through the two-argument delegate, or menu items,
    /// through the parameterless one; callbacks of the other kind do nothing because their delegate
    /// is null.
    /// </summary>
    class ClickListener : Java.Lang.Object, Android.Content.IDialogInterfaceOnClickListener, Android.Runtime.IJavaObject, IDisposable, Android.Content.IDialogInterfaceOnCancelListener, Android.Views.IMenuItemOnMenuItemClickListener
    {
        readonly Action<Android.Content.IDialogInterface, int> dialogAction;
        readonly Action action;
        public ClickListener(Action<Android.Content.IDialogInterface, int> dialogAction) { this.dialogAction = dialogAction; }
        public ClickListener(Action action) { this.action = action; }
        public void OnClick(Android.Content.IDialogInterface dialog, int which) => dialogAction?.Invoke(dialog, which);
        /// <summary>
        /// Cancelling a dialog reaches the same delegate, with which set to 0.
        /// </summary>
        public void OnCancel(Android.Content.IDialogInterface dialog) => dialogAction?.Invoke(dialog, 0);
        public bool OnMenuItemClick(Android.Views.IMenuItem item)
        {
            action?.Invoke();
            // Returning true reports the menu click as handled.
            return true;
        }
    }

    /// <summary>
    /// Provides information about the client for audits and support.
    /// </summary>
    public class ClientInfoProvider : IClientInfoProvider
    {
        readonly Context _context;
        readonly string _gcmClientId;

        public Task<ClientInfo> GetAsync()
        {
            try
            {
                return Task.FromResult(GetClientInfo());
            }
            catch (Exception)
            {
                return null;
            }
        }

        public PlatformName Platform => PlatformName.Android;

        /// <summary>
        /// Provides information about the client for audits and support.
        /// </summary>
        public ClientInfoProvider(Context context, string gcmClientId = null)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            _context = context;
            _gcmClientId = gcmClientId;
        }

        public ClientInfo GetClientInfo()
        {
            var clientInfo = new ClientInfo
            {
                OperatingSystem = PlatformName.Android,
                OperatingSystemVersion = Build.VERSION.Release,
                DeviceName = Build.Model,
                DeviceManufacturer = Build.Manufacturer
            };

            if (_context != null)
                clientInfo.DeviceUniqueId = Settings.Secure.GetString(_context.ContentResolver, Settings.Secure.AndroidId);
            return clientInfo;
        }

        /// <summary>
        /// Resolves to null at once when no sender id was given; otherwise it resolves to the
        /// token, or to null when the registration service fails.
        /// </summary>
        public Task<string> GetPushNotificationChannelAsync()
        {
            if (string.IsNullOrEmpty(_gcmClientId))
                return Task.FromResult((string)null);

            // !!! https://developers.google.com/cloud-messaging/android/start

            // requires Google Play Services
            // https://developers.google.com/cloud-messaging/android/client#sample-register

            // setup the registration
            var tcs = new TaskCompletionSource<string>();
            Action<string> refreshed = null;
            refreshed = (token) => { GcmRegistrationService.TokenRefreshed -= refreshed; tcs.TrySetResult(token); };

            try
            {
                GcmRegistrationService.GcmSenderId = _gcmClientId;
                // The event is static: each refresh reaches every waiting task, and each handler
                // removes itself once its task is complete.
                GcmRegistrationService.TokenRefreshed += refreshed;
                GcmRegistrationService.Register(_context);
            }
            catch
            {
                // fail silently: the caller gets null
                GcmRegistrationService.TokenRefreshed -= refreshed;
                tcs.TrySetResult(null);
            }

            return tcs.Task;
        }
    }
}
