// Stand-in for Mono.Android's Android.Views.InputMethods.InputMethodManager: the soft keyboard.
// The host has none on screen, so there is never one to hide.
using Android.OS;

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager() { }

        /// <summary>True if a keyboard was hidden: never, as none is shown here.</summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => false;
    }

    [System.Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
    }
}
