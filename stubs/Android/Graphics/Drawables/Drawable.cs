// Stand-in for Mono.Android's Android.Graphics.Drawables.Drawable: something that can be drawn
// (here only the type a window background takes).
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }
}
