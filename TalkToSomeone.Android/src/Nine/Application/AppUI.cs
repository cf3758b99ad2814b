/*
 * The app's dialogs, toasts and notifications on Android. Dialogs and toasts show on the context
 * the factory gives when they are asked for (the screen on top). Notify posts notification 902;
 * its task ends true when the user opens it (NotificationRedirectActivity completes
 * _notificationTcs as it closes) and false when it is cancelled or a newer one replaces it.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;

namespace Nine.Application
{
    public class AppUI : IAppUI
    {
        internal const int NotificationId = 902;

        /// <summary>
        /// The pending notification's answer; NotificationRedirectActivity sets it true.
        /// </summary>
        internal static TaskCompletionSource<bool> _notificationTcs;

        readonly Func<Context> _context;

        public int SmallIcon { get; set; }

        public int LargeIcon { get; set; }

        /// <summary>
        /// The activity a notification opens; by default one that only reports the tap.
        /// </summary>
        public Type NotificationActivityType { get; set; } = typeof(NotificationRedirectActivity);

        public AppUI(Func<Context> context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            _context = context;
        }

        public AppUI(Context context) : this(() => context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
        }

        public void Toast(string title, string message)
        {
            var text = string.IsNullOrEmpty(title) ? message : string.IsNullOrEmpty(message) ? title : title + "\n" + message;
            OnUiThread(() => Android.Widget.Toast.MakeText(_context(), text, ToastLength.Long).Show());
        }

        public Task<bool> Confirm(string title, string message, string yes, string no = null)
        {
            var tcs = new TaskCompletionSource<bool>();
            OnUiThread(() =>
            {
                // One listener answers the buttons and a cancel; only the positive button is yes.
                var listener = new ClickListener((dialog, which) => tcs.TrySetResult(which == (int)DialogButtonType.Positive));
                var builder = new AlertDialog.Builder(_context())
                    .SetTitle(title)
                    .SetMessage(message)
                    .SetPositiveButton(yes, listener)
                    .SetOnCancelListener(listener);
                if (no != null)
                    builder.SetNegativeButton(no, listener);
                builder.Show();
            });
            return tcs.Task;
        }

        /// <summary>
        /// The text entered, or null when the dialog is cancelled.
        /// </summary>
        public Task<string> Input(string title, string defaultText, string yes)
        {
            var tcs = new TaskCompletionSource<string>();
            OnUiThread(() =>
            {
                var context = _context();
                var input = new EditText(context) { Text = defaultText ?? "" };
                var listener = new ClickListener((dialog, which) => tcs.TrySetResult(which == (int)DialogButtonType.Positive ? input.Text : null));
                new AlertDialog.Builder(context)
                    .SetTitle(title)
                    .SetView(input)
                    .SetPositiveButton(yes, listener)
                    .SetOnCancelListener(listener)
                    .Show();
            });
            return tcs.Task;
        }

        public Task<bool> Notify(string title, string message, CancellationToken cancellationToken = default(CancellationToken))
        {
            var tcs = new TaskCompletionSource<bool>();
            // The new notification takes the place of the pending one, which can no longer be opened.
            Interlocked.Exchange(ref _notificationTcs, tcs)?.TrySetResult(false);

            var context = _context();
            var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            var intent = new Intent(context, NotificationActivityType);
            intent.SetFlags(ActivityFlags.NewTask);

            var notification = new Notification.Builder(context)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetSmallIcon(SmallIcon)
                .SetLargeIcon(BitmapFactory.DecodeResource(context.Resources, LargeIcon))
                .SetAutoCancel(true)
                .SetContentIntent(PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.UpdateCurrent))
                .Build();
            manager.Notify(NotificationId, notification);

            if (cancellationToken.CanBeCanceled)
            {
                cancellationToken.Register(() =>
                {
                    if (tcs.TrySetResult(false))
                        manager.Cancel(NotificationId);
                });
            }
            return tcs.Task;
        }

        public Size GetWindowSize()
        {
            var metrics = _context().Resources.DisplayMetrics;
            return new Size(metrics.WidthPixels, metrics.HeightPixels);
        }

        public void CopyToClipboard(string text)
        {
            var clipboard = (ClipboardManager)_context().GetSystemService(Context.ClipboardService);
            clipboard.Text = text;
        }

        public void Browse(string url)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            intent.SetFlags(ActivityFlags.NewTask);
            _context().StartActivity(intent);
        }

        public void RateMe()
        {
            Browse("market://details?id=" + _context().PackageName);
        }

        static void OnUiThread(Action action)
        {
            if (Looper.MyLooper() == Looper.MainLooper)
                action();
            else
                new Handler(Looper.MainLooper).Post(action);
        }
    }
}
