// Stand-in for Mono.Android's Android.App.ActionBar: the bar at the top of an activity, which can
// show a custom view instead of the title.
namespace Android.App
{
    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar(Activity activity)
        {
            Activity = activity;
        }

        internal Activity Activity { get; }

        public bool DisplayHomeAsUp { get; private set; }

        public bool DisplayShowCustom { get; private set; }

        public Android.Views.View CustomView { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUp = showHomeAsUp;

        public void SetDisplayShowCustomEnabled(bool showCustom) => DisplayShowCustom = showCustom;

        public void SetCustomView(Android.Views.View view) => CustomView = view;
    }
}
