// Stand-in for Mono.Android's Android.Widget layouts and simple views: LinearLayout,
// FrameLayout, ProgressBar.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public GravityFlags Gravity { get; private set; }

        /// <summary>
        /// Nothing is measured or laid out here; the gravity is only stored.
        /// </summary>
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
    }
}
