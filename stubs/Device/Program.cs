// The device example: it does the host's part for the app on the Android stand-in (stubs/Android)
// and no more. It starts the stand-in's UI thread, launches the launcher activity with the
// device's files in the folder given at start, prints the current screen and reads commands.
// The back end is the one that TALKTOSOMEONE_URL names (stubs/start sets it).
//
// Usage: Device FOLDER      Commands (ID is a view id name of Resource.Id, as printed):
//   show                 print the screen again
//   click ID             tap a view             hold ID MS       press a view for MS milliseconds
//   type ID TEXT         set a text field       enter ID         press Enter in a text field
//   row ID N [VIEW]      tap row N of a list, or the view VIEW in it
//   longrow ID N [VIEW]  long-press it          scroll ID N      scroll list ID so that row N is at the top
//   swipe ID left|right  fling view ID
//   back                 the back button        menu             open the options menu
//   item N               choose menu item N     dialog yes|no    answer the dialog on top
//   input TEXT           type into the dialog   pick FILE        answer the open request with a file
//   open URL             answer the open sign-in page with a redirect address
//   push TITLE|TEXT      deliver a push message tap N           tap notification N
//   quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

static class Device
{
    static readonly Dictionary<int, string> s_names = typeof(TalkToSomeone.Resource.Id)
        .GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral)
        .GroupBy(f => (int)f.GetRawConstantValue()).ToDictionary(g => g.Key, g => g.First().Name);
    static int s_toasts, s_crashes;

    static void Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("Usage: Device FOLDER");
            return;
        }
        Host.DataDirectory = Path.GetFullPath(args[0]);
        Host.AppAssembly = typeof(TalkToSomeone.AppActivity).Assembly;
        Host.Launch();
        Thread.Sleep(1500);
        Show();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                continue;
            if (parts[0] == "quit")
                break;
            try
            {
                Run(parts[0], parts.Skip(1).ToArray());
                Thread.Sleep(700);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
            Show();
        }
    }

    static void Run(string command, string[] a)
    {
        switch (command)
        {
            case "show": break;
            case "click": Host.Invoke(() => View(a[0]).PerformClick()); break;
            case "hold":
                Touch(a[0], MotionEventActions.Down, 0, 0);
                Thread.Sleep(int.Parse(a[1]));
                Touch(a[0], MotionEventActions.Up, 0, 0);
                break;
            case "swipe":
                var from = a[1] == "left" ? 400 : 0;
                Touch(a[0], MotionEventActions.Down, 0, from);
                Touch(a[0], MotionEventActions.Up, 100, 400 - from);
                break;
            case "scroll": Host.Invoke(() => ((ListView)View(a[0])).SetSelection(int.Parse(a[1]))); break;
            case "type": Host.Invoke(() => ((TextView)View(a[0])).Text = a.Length > 1 ? a[1] : ""); break;
            case "enter": Host.Invoke(() => ((TextView)View(a[0])).DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Enter))); break;
            case "row": Host.Invoke(() => Row(a[0], a[1]).PerformClick()); break;
            case "longrow": Host.Invoke(() => Row(a[0], a[1]).PerformLongClick()); break;
            case "back": Host.PressBack(); break;
            case "menu": Host.Invoke(() => Host.CurrentActivity.OpenOptionsMenu()); break;
            case "item": Host.Invoke(() => Host.Menu.PerformIdentifierAction(Host.Menu.GetItem(int.Parse(a[0])).ItemId, 0)); break;
            case "dialog":
                Host.Invoke(() => ((AlertDialog)Host.Dialogs.Last()).GetButton((int)(a[0] == "yes" ? DialogButtonType.Positive : DialogButtonType.Negative)).PerformClick());
                break;
            case "input": Host.Invoke(() => ((TextView)((AlertDialog)Host.Dialogs.Last()).View).Text = string.Join(" ", a)); break;
            case "pick":
                var file = Path.GetFullPath(string.Join(" ", a));
                Host.Invoke(() => Host.ExternalRequests.Last().Answer(Result.Ok, new Intent().SetData(Android.Net.Uri.Parse("file://" + file))));
                break;
            case "open": Host.Invoke(() => ((Xamarin.Auth.WebAuthenticatorActivity)Host.CurrentActivity).Navigate(a[0])); break;
            case "push":
                var text = string.Join(" ", a).Split('|');
                var data = new Bundle();
                data.PutString("title", text[0]);
                data.PutString("subtitle", text.Length > 1 ? text[1] : "");
                Host.DeliverGcmMessage("device", data);
                break;
            case "tap": Host.TapNotification(int.Parse(a[0])); break;
            default: Console.WriteLine("! unknown command " + command); break;
        }
    }

    static void Touch(string view, MotionEventActions action, long time, float x) =>
        Host.Invoke(() => View(view).DispatchTouchEvent(MotionEvent.Obtain(0, time, action, x, 0, 0)));

    static View View(string name)
    {
        var id = s_names.FirstOrDefault(p => p.Value == name).Key;
        return (Host.Dialogs.LastOrDefault() as AlertDialog)?.View?.FindViewById(id)
            ?? Host.CurrentActivity.FindViewById(id)
            ?? Host.CurrentActivity.ActionBar.CustomView?.FindViewById(id)
            ?? throw new ArgumentException("No view " + name + " on this screen");
    }

    static View Row(string list, string rowAndView)
    {
        var parts = rowAndView.Split(' ');
        var row = ((ViewGroup)View(list)).GetChildAt(int.Parse(parts[0])) ?? throw new ArgumentException("No row " + parts[0]);
        return parts.Length < 2 ? row : row.FindViewById(s_names.FirstOrDefault(p => p.Value == parts[1]).Key) ?? throw new ArgumentException("No view " + parts[1] + " in the row");
    }

    static void Show()
    {
        Host.Invoke(() =>
        {
            var activity = Host.CurrentActivity;
            Console.WriteLine("== " + activity?.GetType().Name + (string.IsNullOrEmpty(activity?.Title) ? "" : ": " + activity.Title));
            if (activity?.ActionBar.CustomView != null)
            {
                Console.WriteLine("  action bar:");
                Print(activity.ActionBar.CustomView, "    ");
            }
            if (activity != null)
                Print(activity.Window.DecorView, "  ");
            var menu = Host.Menu;
            for (var i = 0; menu != null && i < menu.Size(); i++)
                Console.WriteLine($"  menu item {i}: {menu.GetItem(i).Title}");
            foreach (var dialog in Host.Dialogs.OfType<AlertDialog>())
            {
                Console.WriteLine($"  dialog: {dialog.Title} {dialog.Message}".TrimEnd());
                if (dialog.View != null)
                    Print(dialog.View, "    ");
            }
            foreach (var toast in Host.Toasts.Skip(s_toasts))
                Console.WriteLine("  toast: " + toast.Text);
            s_toasts = Host.Toasts.Count;
            foreach (var n in Host.NotificationManager.Shown)
                Console.WriteLine($"  notification {n.Key}: {n.Value.ContentTitle} - {n.Value.ContentText}");
            foreach (var request in Host.ExternalRequests)
                Console.WriteLine("  open request: " + request.Intent.Action + " " + request.Intent.Data);
            foreach (var crash in Host.Crashes.Skip(s_crashes))
                Console.WriteLine("  crash: " + crash.Message);
            s_crashes = Host.Crashes.Count;
            if (Host.Clipboard.Text != null)
                Console.WriteLine("  clipboard: " + Host.Clipboard.Text);
            if (activity is Xamarin.Auth.WebAuthenticatorActivity web)
                Console.WriteLine("  sign-in page: " + web.Url);
        });
    }

    static void Print(View view, string indent)
    {
        if (view.Visibility != ViewStates.Visible)
            return;
        string name;
        s_names.TryGetValue(view.Id, out name);
        var image = view as ImageView;
        var text = (view as TextView)?.Text ?? (image?.ImageUri != null ? Path.GetFileName(image.ImageUri.Path)
            : image?.Bitmap != null ? $"{image.Bitmap.Width}x{image.Bitmap.Height}" : null);
        if (name != null || !string.IsNullOrEmpty(text))
        {
            Console.WriteLine($"{indent}{name ?? "-"} ({view.GetType().Name}){(string.IsNullOrEmpty(text) ? "" : ": " + text)}{(view.Enabled ? "" : " [disabled]")}");
            indent += "  ";
        }
        var group = view as ViewGroup;
        for (var i = 0; group != null && i < group.ChildCount; i++)
            Print(group.GetChildAt(i), indent);
    }
}
