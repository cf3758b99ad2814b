// Stand-in for Mono.Android's Android.Views.View: a plain object tree that the host reads and
// drives. PerformClick, PerformLongClick and DispatchTouchEvent play the user's taps and touches.
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        IOnTouchListener _onTouch;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public int Id { get; set; } = NoId;

        public ViewStates Visibility { get; set; }

        public bool Enabled { get; set; } = true;

        public Java.Lang.Object Tag { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public ViewGroup Parent { get; internal set; }

        /// <summary>The colour SetBackgroundColor gave, if that was the last background set.</summary>
        public Color? BackgroundColor { get; private set; }

        /// <summary>The drawable resource SetBackgroundResource gave, if that was the last background set.</summary>
        public int BackgroundResource { get; private set; }

        /// <summary>The token of the activity window the view is in; null when it is in none.</summary>
        public IBinder WindowToken
        {
            get
            {
                var root = this;
                while (root.Parent != null)
                    root = root.Parent;
                return root.AttachedWindow?.Token;
            }
        }

        internal Window AttachedWindow { get; set; }

        internal Activity ContextMenuActivity { get; set; }

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<TouchEventArgs> Touch;

        public void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
            BackgroundResource = 0;
        }

        public void SetBackgroundResource(int resid)
        {
            BackgroundResource = resid;
            BackgroundColor = null;
        }

        public void SetOnTouchListener(IOnTouchListener l) => _onTouch = l;

        /// <summary>A tap: raises Click, unless the view is disabled. True when something handled it.</summary>
        public bool PerformClick()
        {
            var click = Click;
            if (!Enabled || click == null)
                return false;
            click(this, EventArgs.Empty);
            return true;
        }

        /// <summary>A long press: raises LongClick, unless the view is disabled.</summary>
        public bool PerformLongClick()
        {
            var longClick = LongClick;
            if (!Enabled || longClick == null)
                return false;
            var args = new LongClickEventArgs(true);
            longClick(this, args);
            return args.Handled;
        }

        /// <summary>A touch: goes to the touch listener, then to the Touch handlers.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (!Enabled)
                return false;
            if (_onTouch != null && _onTouch.OnTouch(this, e))
                return true;
            var touch = Touch;
            if (touch == null)
                return false;
            var args = new TouchEventArgs(true, e);
            touch(this, args);
            return args.Handled;
        }

        public View FindViewById(int id) => FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);

        internal virtual View FindViewTraversal(int id) => id == Id ? this : null;

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }
}
