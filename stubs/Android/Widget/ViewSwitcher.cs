// Stand-in for Mono.Android's Android.Widget.ViewSwitcher and ImageSwitcher: two child views
// from a factory, one shown at a time; setting an image fills the hidden one and shows it.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class ViewSwitcher : FrameLayout
    {
        int _current;

        public ViewSwitcher(Context context) : base(context) { }

        public View CurrentView => GetChildAt(_current);

        public View NextView => GetChildAt(1 - _current);

        /// <summary>The animation resources the next switch uses.</summary>
        public int InAnimation { get; private set; }

        public int OutAnimation { get; private set; }

        public void SetFactory(IViewFactory factory)
        {
            RemoveAllViews();
            AddView(factory.MakeView());
            AddView(factory.MakeView());
            _current = 0;
            NextView.Visibility = ViewStates.Gone;
        }

        public void SetInAnimation(Context context, int resourceID) => InAnimation = resourceID;

        public void SetOutAnimation(Context context, int resourceID) => OutAnimation = resourceID;

        public void ShowNext()
        {
            _current = 1 - _current;
            CurrentView.Visibility = ViewStates.Visible;
            NextView.Visibility = ViewStates.Gone;
        }

        public interface IViewFactory
        {
            View MakeView();
        }
    }

    public class ImageSwitcher : ViewSwitcher
    {
        public ImageSwitcher(Context context) : base(context) { }

        public void SetImageURI(Android.Net.Uri uri)
        {
            ((ImageView)NextView).SetImageURI(uri);
            ShowNext();
        }
    }
}
