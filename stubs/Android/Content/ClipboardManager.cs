// Stand-in for Mono.Android's Android.Content.ClipboardManager: the device's clipboard text
// (Host.Clipboard).
namespace Android.Content
{
    public class ClipboardManager : Java.Lang.Object
    {
        internal ClipboardManager() { }

        public string Text { get; set; }
    }
}
