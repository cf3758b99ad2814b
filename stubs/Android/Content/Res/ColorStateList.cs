// Stand-in for Mono.Android's Android.Content.Res.ColorStateList: colours by view state; here
// only the single-colour list ValueOf makes.
using Android.Graphics;

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        ColorStateList(Color color)
        {
            DefaultColor = color;
        }

        public Color DefaultColor { get; }

        public static ColorStateList ValueOf(Color color) => new ColorStateList(color);
    }
}
