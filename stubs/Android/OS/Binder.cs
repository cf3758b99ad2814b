// Stand-in for Mono.Android's Android.OS.IBinder: here only the token that identifies an
// activity's window (View.WindowToken).
namespace Android.OS
{
    public interface IBinder
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }
}
