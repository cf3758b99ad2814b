// Stand-in for Mono.Android's Android.Views.Window: an activity's window, holding its content
// view and background.
using Android.App;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        internal Window(Activity activity)
        {
            DecorView = new FrameLayout(activity) { AttachedWindow = this };
        }

        /// <summary>The window's root view; the content view is its child.</summary>
        public View DecorView { get; }

        public Drawable BackgroundDrawable { get; private set; }

        internal IBinder Token { get; } = new Binder();

        public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;

        internal void SetContentView(View view)
        {
            var root = (ViewGroup)DecorView;
            root.RemoveAllViews();
            root.AddView(view);
        }

        internal View FindViewById(int id) => DecorView.FindViewById(id);
    }
}
