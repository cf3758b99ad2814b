// Stand-in for the Android system around an app (no device here): the main thread and its
// message loop, the activity manager (one task: a stack of activities and their lifecycle),
// started services, and what the system shows on screen for the app (toasts, dialogs, the open
// menu, notifications, intents that only another app could answer). A host program or a test
// starts it, launches the app and drives it through the objects it exposes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.Gms.Gcm;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// The device: call Launch (or Start, then start activities yourself), then drive the app with
    /// Invoke, WaitUntil and the views, dialogs, menus and notifications it exposes.
    /// </summary>
    public static class Host
    {
        static readonly BlockingCollection<(SendOrPostCallback Callback, object State)> s_queue =
            new BlockingCollection<(SendOrPostCallback, object)>();
        static readonly object s_lock = new object();
        static readonly List<Activity> s_activities = new List<Activity>();
        static readonly List<Toast> s_toasts = new List<Toast>();
        static readonly List<Dialog> s_dialogs = new List<Dialog>();
        static readonly List<ExternalRequest> s_external = new List<ExternalRequest>();
        static readonly List<Exception> s_crashes = new List<Exception>();
        static System.Threading.Thread s_thread;
        static UISynchronizationContext s_context;
        static IMenu s_menu;
        static string s_dataDirectory;
        static Assembly s_appAssembly;

        /// <summary>
        /// Root of the app's storage (its private files and the shared "external" storage). Set it
        /// before Start; by default a folder under the temp directory.
        /// </summary>
        public static string DataDirectory
        {
            get { return s_dataDirectory ?? (s_dataDirectory = Path.Combine(Path.GetTempPath(), "android-host", PackageName)); }
            set { s_dataDirectory = value; }
        }

        /// <summary>The app's assembly: the one that holds the launcher activity and the generated Resource class.</summary>
        public static Assembly AppAssembly
        {
            get { return s_appAssembly ?? (s_appAssembly = ResourceIdManager.ResourceClass?.Assembly); }
            set { s_appAssembly = value; }
        }

        public static string PackageName => (s_appAssembly ?? ResourceIdManager.ResourceClass?.Assembly)?.GetName().Name.ToLowerInvariant() ?? "app";

        internal static string FilesDirectory => Path.Combine(DataDirectory, "files");

        internal static string ExternalStorageDirectory => Path.Combine(DataDirectory, "sdcard");

        /// <summary>The main thread's context: Post queues work on the main thread.</summary>
        public static SynchronizationContext SynchronizationContext => s_context;

        public static bool IsUIThread => s_thread != null && System.Threading.Thread.CurrentThread == s_thread;

        /// <summary>Exceptions that escaped work on the main thread and that no handler took.</summary>
        public static IReadOnlyList<Exception> Crashes { get { lock (s_lock) return s_crashes.ToArray(); } }

        /// <summary>The task's activities, bottom first; finished ones leave it.</summary>
        public static IReadOnlyList<Activity> Activities { get { lock (s_lock) return s_activities.ToArray(); } }

        /// <summary>The activity on top, the one the user sees.</summary>
        public static Activity CurrentActivity { get { lock (s_lock) return s_activities.LastOrDefault(); } }

        /// <summary>Every toast shown, oldest first.</summary>
        public static IReadOnlyList<Toast> Toasts { get { lock (s_lock) return s_toasts.ToArray(); } }

        /// <summary>The dialogs on screen, oldest first.</summary>
        public static IReadOnlyList<Dialog> Dialogs { get { lock (s_lock) return s_dialogs.ToArray(); } }

        /// <summary>The options or context menu on screen, if any.</summary>
        public static IMenu Menu { get { lock (s_lock) return s_menu; } }

        public static NotificationManager NotificationManager { get; } = new NotificationManager();

        public static ClipboardManager Clipboard { get; } = new ClipboardManager();

        /// <summary>What the microphone hears: 16-bit mono PCM at the rate being recorded; null for silence.</summary>
        public static Stream Microphone { get; set; }

        /// <summary>Intents that name no activity of the app (a web page, a store page, an image picker), oldest first.</summary>
        public static IReadOnlyList<ExternalRequest> ExternalRequests { get { lock (s_lock) return s_external.ToArray(); } }

        /// <summary>Starts the main thread and creates the application, once.</summary>
        public static void Start()
        {
            lock (s_lock)
            {
                if (s_thread != null)
                    return;
                Directory.CreateDirectory(FilesDirectory);
                // As on Android, HOME is the app's files folder, where PCLStorage's local storage is.
                System.Environment.SetEnvironmentVariable("HOME", FilesDirectory);
                s_context = new UISynchronizationContext();
                s_thread = new System.Threading.Thread(Loop) { Name = "main", IsBackground = true };
                s_thread.Start();
            }
            Invoke(() => Application.Context = new Application());
        }

        /// <summary>Starts the main thread if needed and starts the app's launcher activity.</summary>
        public static void Launch()
        {
            Start();
            var launcher = ActivityTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No activity has [Activity(MainLauncher = true)].");
            Post(() => Application.Context.StartActivity(new Intent(Application.Context, launcher)));
        }

        /// <summary>Queues the action on the main thread.</summary>
        public static void Post(Action action)
        {
            if (s_context == null)
                throw new InvalidOperationException("Host.Start has not been called.");
            s_context.Post(_ => action(), null);
        }

        /// <summary>Runs the action on the main thread and waits for it; its exception is thrown here.</summary>
        public static void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        public static T Invoke<T>(Func<T> func)
        {
            if (IsUIThread)
                return func();
            var result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                throw new TargetInvocationException(error.Message, error);
            return result;
        }

        /// <summary>
        /// Checks the condition on the main thread until it holds (true) or the time is up (false).
        /// </summary>
        public static bool WaitUntil(Func<bool> condition, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (true)
            {
                if (Invoke(condition))
                    return true;
                if (DateTime.UtcNow >= end)
                    return false;
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// A cloud message for this app arrives: each of its GcmListenerService classes is created
        /// and handles it on a worker thread, as the system does.
        /// </summary>
        public static void DeliverGcmMessage(string from, Bundle data)
        {
            foreach (var type in AppTypes().Where(t => typeof(GcmListenerService).IsAssignableFrom(t) && !t.IsAbstract))
            {
                Invoke(() =>
                {
                    var service = (GcmListenerService)Activator.CreateInstance(type, true);
                    service.PerformCreate();
                    System.Threading.Tasks.Task.Run(() => service.OnMessageReceived(from, data))
                        .ContinueWith(_ => Post(service.PerformDestroy));
                });
            }
        }

        /// <summary>The user taps a notification: its content intent is sent, and an auto-cancel one goes away.</summary>
        public static void TapNotification(int id)
        {
            Invoke(() =>
            {
                var notification = NotificationManager.Get(id)
                    ?? throw new InvalidOperationException("No notification " + id + " is shown.");
                if (notification.AutoCancel)
                    NotificationManager.Cancel(id);
                notification.ContentIntent?.Send();
            });
        }

        /// <summary>The user presses the back button.</summary>
        public static void PressBack() => Invoke(() => CurrentActivity?.OnBackPressed());

        // ---- the main thread --------------------------------------------------------------------

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(s_context);
            foreach (var item in s_queue.GetConsumingEnumerable())
            {
                try
                {
                    item.Callback(item.State);
                }
                catch (Exception e)
                {
                    if (!HandleUncaught(e))
                    {
                        lock (s_lock) s_crashes.Add(e);
                    }
                }
            }
        }

        /// <summary>
        /// As on a device: AndroidEnvironment's raiser first, then the Java thread's default
        /// handler. False when neither took it: the app has crashed.
        /// </summary>
        static bool HandleUncaught(Exception e)
        {
            if (AndroidEnvironment.RaiseUnhandled(e))
                return true;
            var handler = Java.Lang.Thread.DefaultUncaughtExceptionHandler;
            if (handler == null)
                return false;
            handler.UncaughtException(Java.Lang.Thread.Main, e as Java.Lang.Throwable ?? new Java.Lang.Throwable(e.Message, e));
            return true;
        }

        sealed class UISynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => s_queue.Add((d, state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsUIThread)
                    d(state);
                else
                    Invoke(() => d(state));
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        // ---- app types --------------------------------------------------------------------------

        static IEnumerable<Type> AppTypes()
        {
            var assemblies = AppAssembly != null
                ? new[] { AppAssembly }
                : AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic);
            return assemblies.SelectMany(a =>
            {
                try { return a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
            });
        }

        static IEnumerable<Type> ActivityTypes() => AppTypes().Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract);

        // ---- the activity manager (called on the main thread) -------------------------------------

        internal static void StartActivity(Context from, Intent intent, Activity requester = null, int requestCode = -1)
        {
            Post(() =>
            {
                var type = intent.ComponentType;
                if (type == null)
                {
                    lock (s_lock) s_external.Add(new ExternalRequest(intent, requester, requestCode));
                    return;
                }
                if (typeof(Service).IsAssignableFrom(type))
                    throw new ArgumentException("StartActivity with a service: " + type.FullName);
                Launch(intent, type);
            });
        }

        static void Launch(Intent intent, Type type)
        {
            var previous = CurrentActivity;
            var flags = intent.Flags;

            if ((flags & ActivityFlags.ReorderToFront) != 0)
            {
                var existing = Activities.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
                if (existing != null)
                {
                    if (existing == previous)
                        return;
                    previous?.PerformPause();
                    lock (s_lock)
                    {
                        s_activities.Remove(existing);
                        s_activities.Add(existing);
                    }
                    existing.PerformStart();
                    existing.PerformResume();
                    if (previous != null)
                        Covered(previous);
                    return;
                }
            }

            previous?.PerformPause();
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            lock (s_lock) s_activities.Add(activity);
            activity.PerformCreate();
            activity.PerformStart();
            activity.PerformResume();

            if ((flags & (ActivityFlags.ClearTask | ActivityFlags.NewTask)) == (ActivityFlags.ClearTask | ActivityFlags.NewTask))
            {
                foreach (var old in Activities.Where(a => a != activity))
                    old.Finish();
            }
            else if (previous != null)
            {
                Covered(previous);
            }
        }

        static void Covered(Activity activity)
        {
            if (activity.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                activity.Finish();
            else
                activity.PerformStop();
        }

        internal static void FinishActivity(Activity activity)
        {
            Post(() =>
            {
                bool wasTop;
                lock (s_lock)
                {
                    if (!s_activities.Contains(activity))
                        return;
                    wasTop = s_activities.LastOrDefault() == activity;
                    s_activities.Remove(activity);
                    s_dialogs.RemoveAll(d => d.Context == activity);
                    if (s_menu != null && ((MenuBuilder)s_menu).Activity == activity)
                        s_menu = null;
                }
                if (wasTop)
                {
                    activity.PerformPause();
                    var next = CurrentActivity;
                    next?.PerformStart();
                    next?.PerformResume();
                }
                activity.PerformStop();
                activity.PerformDestroy();
            });
        }

        internal static void DeliverResult(Activity requester, int requestCode, Result resultCode, Intent data)
        {
            Post(() =>
            {
                if (!requester.IsDestroyed)
                    requester.PerformActivityResult(requestCode, resultCode, data);
            });
        }

        internal static void StartService(Context from, Intent intent)
        {
            var type = intent.ComponentType ?? throw new ArgumentException("StartService needs an intent that names the service.");
            Post(() =>
            {
                var service = (Service)Activator.CreateInstance(type, true);
                service.PerformCreate();
                service.PerformStartCommand(intent);
            });
        }

        // ---- what the system shows ----------------------------------------------------------------

        internal static void Show(Toast toast) { lock (s_lock) s_toasts.Add(toast); }

        internal static void Show(Dialog dialog) { lock (s_lock) if (!s_dialogs.Contains(dialog)) s_dialogs.Add(dialog); }

        internal static void Hide(Dialog dialog) { lock (s_lock) s_dialogs.Remove(dialog); }

        internal static void Show(IMenu menu) { lock (s_lock) s_menu = menu; }

        internal static void Hide(IMenu menu) { lock (s_lock) if (s_menu == menu) s_menu = null; }

        internal static void Answered(ExternalRequest request) { lock (s_lock) s_external.Remove(request); }
    }

    /// <summary>
    /// An intent that only another app could answer. The host plays that app: Answer delivers a
    /// result to the activity that asked for one (StartActivityForResult); Dismiss drops it.
    /// </summary>
    public sealed class ExternalRequest
    {
        readonly Activity _requester;

        internal ExternalRequest(Intent intent, Activity requester, int requestCode)
        {
            Intent = intent;
            _requester = requester;
            RequestCode = requestCode;
        }

        public Intent Intent { get; }

        public int RequestCode { get; }

        public bool WantsResult => _requester != null;

        public void Answer(Result resultCode, Intent data = null)
        {
            Host.Answered(this);
            if (_requester != null)
                Host.DeliverResult(_requester, RequestCode, resultCode, data);
        }

        public void Dismiss() => Answer(Result.Canceled);
    }
}
