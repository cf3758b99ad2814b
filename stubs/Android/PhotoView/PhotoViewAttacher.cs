// Stand-in for PhotoView's UK.CO.Senab.Photoview.PhotoViewAttacher: the zoom of an image view.
// The host's touches are single-finger, so there is no pinch: the scale changes through SetScale,
// and touches are taken (consumed) as the attacher would take them to pan.
using Android.Views;
using Android.Widget;

namespace UK.CO.Senab.Photoview
{
    public class PhotoViewAttacher : Java.Lang.Object
    {
        readonly ImageView _imageView;

        public PhotoViewAttacher(ImageView imageView)
        {
            _imageView = imageView;
        }

        public float MinimumScale { get; set; } = 1f;

        public float Scale { get; private set; } = 1f;

        public void SetScale(float scale, bool animate) => Scale = scale;

        public bool OnTouch(View v, MotionEvent e) => v == _imageView;
    }
}
