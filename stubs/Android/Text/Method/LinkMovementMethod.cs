// Stand-in for Mono.Android's Android.Text.Method.LinkMovementMethod: makes a text view's links
// followable (a marker here: the host reads TextView.TextFormatted.Links).
namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        LinkMovementMethod() { }

        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}
