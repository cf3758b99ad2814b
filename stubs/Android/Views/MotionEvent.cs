// Stand-in for Mono.Android's Android.Views.MotionEvent and KeyEvent: one touch or key event,
// as the host makes them (MotionEvent.Obtain, new KeyEvent).
namespace Android.Views
{
    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float _x;
        readonly float _y;

        MotionEvent(long downTime, long eventTime, MotionEventActions action, float x, float y)
        {
            DownTime = downTime;
            EventTime = eventTime;
            Action = action;
            _x = x;
            _y = y;
        }

        /// <summary>Times in milliseconds; x and y in pixels from the view's top left.</summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
            new MotionEvent(downTime, eventTime, action, x, y);

        public long DownTime { get; }

        public long EventTime { get; }

        public MotionEventActions Action { get; }

        public float GetX() => _x;

        public float GetY() => _y;
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public enum Keycode
    {
        Enter = 66,
    }
}
