// Stand-in for Mono.Android's Android.Views.GestureDetector: tells a fling (a quick swipe) from
// the touch events it is fed, and reports touches going down.
using System;

namespace Android.Views
{
    /// <summary>
    /// Unlike Android's detector, this stub reports only OnDown and OnFling, with no taps, scrolls
    /// or long presses, and takes a fling's velocity as the straight distance from down to up over
    /// the elapsed time.
    /// </summary>
    public class GestureDetector : Java.Lang.Object
    {
        /// <summary>Pixels a touch must travel, and pixels per second it must reach, to be a fling.</summary>
        const float TouchSlop = 8, MinimumFlingVelocity = 50;

        readonly IOnGestureListener _listener;
        MotionEvent _down;

        public GestureDetector(IOnGestureListener listener)
        {
            _listener = listener;
        }

        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    _down = e;
                    return _listener.OnDown(e);
                case MotionEventActions.Up:
                    var down = _down;
                    _down = null;
                    if (down == null)
                        return false;
                    float dx = e.GetX() - down.GetX(), dy = e.GetY() - down.GetY();
                    var seconds = Math.Max(e.EventTime - down.EventTime, 1) / 1000f;
                    float vx = dx / seconds, vy = dy / seconds;
                    if (Math.Sqrt(dx * dx + dy * dy) > TouchSlop && Math.Max(Math.Abs(vx), Math.Abs(vy)) > MinimumFlingVelocity)
                        return _listener.OnFling(down, e, vx, vy);
                    return false;
                case MotionEventActions.Cancel:
                    _down = null;
                    return false;
                default:
                    return false;
            }
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) => false;

            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
        }
    }
}
