// Stand-in for Mono.Android's Android.Widget.ImageView and ImageButton: hold the image they were
// given (a bitmap or an Uri) and how to show it.
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public Bitmap Bitmap { get; private set; }

        public Android.Net.Uri ImageUri { get; private set; }

        public ScaleType ImageScaleType { get; private set; } = ScaleType.FitCenter;

        public Color? ColorFilter { get; private set; }

        public void SetImageBitmap(Bitmap bm)
        {
            Bitmap = bm;
            ImageUri = null;
        }

        public void SetImageURI(Android.Net.Uri uri)
        {
            ImageUri = uri;
            Bitmap = null;
        }

        public void SetScaleType(ScaleType scaleType) => ImageScaleType = scaleType;

        public void SetColorFilter(Color color) => ColorFilter = color;

        /// <summary>
        /// Only CenterInside and FitCenter exist in this stub; the platform's ScaleType has more
        /// values, such as Center, CenterCrop and FitXY.
        /// </summary>
        public sealed class ScaleType : Java.Lang.Object
        {
            public static readonly ScaleType CenterInside = new ScaleType("CENTER_INSIDE");
            public static readonly ScaleType FitCenter = new ScaleType("FIT_CENTER");

            readonly string _name;

            ScaleType(string name)
            {
                _name = name;
            }

            public override string ToString() => _name;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
    }
}
