// Stand-in for Mono.Android's Android.Views.ViewGroup: a view that holds child views.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    /// <summary>
    /// Every visible child gets a touch whatever its coordinates, and a child that already has a
    /// parent is moved instead of rejected; Android does neither.
    /// </summary>
    public abstract class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public void AddView(View child) => AddView(child, -1);

        public void AddView(View child, int index)
        {
            // A child with a parent is moved here; Android throws IllegalStateException instead.
            child.Parent?.RemoveView(child);
            if (index < 0 || index > _children.Count)
                _children.Add(child);
            else
                _children.Insert(index, child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (_children.Remove(view))
                view.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var child in _children)
                child.Parent = null;
            _children.Clear();
        }

        /// <summary>A touch goes to the shown children, the one on top first, then to the group itself.</summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Visible children get the event whatever its coordinates; Android only offers it to
            // children under the touch point.
            for (var i = _children.Count - 1; i >= 0; i--)
            {
                if (_children[i].Visibility == ViewStates.Visible && _children[i].DispatchTouchEvent(e))
                    return true;
            }
            return base.DispatchTouchEvent(e);
        }

        internal override View FindViewTraversal(int id)
        {
            if (id == Id)
                return this;
            foreach (var child in _children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }
}
