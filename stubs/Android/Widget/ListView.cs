// Stand-in for Mono.Android's Android.Widget.ListView (with AdapterView's context-menu info):
// shows the rows of its adapter that fit on screen (VisibleRowCount of them, the stand-in for its
// height) as child views, rebuilt when the adapter's data changes and when it scrolls (SetSelection,
// SmoothScrollToPosition); raises Scroll after each layout, as the platform does.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }

        internal abstract AdapterContextMenuInfo CreateContextMenuInfo(View child);

        public class AdapterContextMenuInfo : Java.Lang.Object, IContextMenuContextMenuInfo
        {
            public AdapterContextMenuInfo(View targetView, int position, long id)
            {
                TargetView = targetView;
                Position = position;
                Id = id;
            }

            /// <summary>The row the menu is for.</summary>
            public View TargetView { get; }

            public int Position { get; }

            public long Id { get; }
        }
    }

    public enum TranscriptMode
    {
        Disabled = 0,
        Normal = 1,
        AlwaysScroll = 2,
    }

    public class ListView : AdapterView
    {
        IListAdapter _adapter;
        Observer _observer;
        int _first;
        int _laidOutCount;

        public ListView(Context context) : base(context) { }

        /// <summary>How many rows fit on screen.</summary>
        public int VisibleRowCount { get; set; } = 10;

        public TranscriptMode TranscriptMode { get; set; }

        public IListAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                if (_adapter != null && _observer != null)
                    _adapter.UnregisterDataSetObserver(_observer);
                _adapter = value;
                _first = 0;
                _laidOutCount = 0;
                RemoveAllViews();
                if (value != null)
                    value.RegisterDataSetObserver(_observer ?? (_observer = new Observer(this)));
                Layout();
            }
        }

        public int Count => _adapter?.Count ?? 0;

        public int FirstVisiblePosition => _first;

        public int LastVisiblePosition => _first + ChildCount - 1;

        public event EventHandler<ScrollEventArgs> Scroll;

        /// <summary>Scrolls so that the row at <paramref name="position"/> is the first shown.</summary>
        public void SetSelection(int position)
        {
            _first = position;
            Layout();
        }

        /// <summary>Scrolls just enough to show the row at <paramref name="position"/>.</summary>
        public void SmoothScrollToPosition(int position)
        {
            // The scroll happens at once, with one Scroll event; Android animates it over several
            // frames.
            if (position < _first)
                _first = position;
            else if (position > _first + VisibleRowCount - 1)
                _first = Math.Min(position, Count - 1) - VisibleRowCount + 1;
            Layout();
        }

        void OnDataChanged()
        {
            var wasAtBottom = _first + ChildCount >= _laidOutCount;
            if (TranscriptMode == TranscriptMode.AlwaysScroll || (TranscriptMode == TranscriptMode.Normal && wasAtBottom))
                _first = Count - VisibleRowCount;
            Layout();
        }

        /// <summary>
        /// Rows are rebuilt at once, inside the call that asked for it; Android rebuilds them on
        /// its next layout pass.
        /// </summary>
        void Layout()
        {
            var count = Count;
            _first = Math.Max(0, Math.Min(_first, count - VisibleRowCount));
            var old = new List<View>();
            for (var i = 0; i < ChildCount; i++)
                old.Add(GetChildAt(i));
            RemoveAllViews();
            for (var i = 0; i < VisibleRowCount && _first + i < count; i++)
                AddView(_adapter.GetView(_first + i, i < old.Count ? old[i] : null, this));
            _laidOutCount = count;
            Scroll?.Invoke(this, new ScrollEventArgs(this, _first, ChildCount, count));
        }

        internal override AdapterContextMenuInfo CreateContextMenuInfo(View child)
        {
            for (var i = 0; i < ChildCount; i++)
            {
                if (GetChildAt(i) == child)
                    return new AdapterContextMenuInfo(child, _first + i, _adapter.GetItemId(_first + i));
            }
            return null;
        }

        sealed class Observer : DataSetObserver
        {
            readonly ListView _list;

            public Observer(ListView list)
            {
                _list = list;
            }

            public override void OnChanged()
            {
                // Changes reported off the UI thread are posted to it here; Android's list makes
                // no such hop.
                if (Host.IsUIThread)
                    _list.OnDataChanged();
                else
                    Host.Post(_list.OnDataChanged);
            }
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(ListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                View = view;
                FirstVisibleItem = firstVisibleItem;
                VisibleItemCount = visibleItemCount;
                TotalItemCount = totalItemCount;
            }

            public ListView View { get; }

            public int FirstVisibleItem { get; }

            public int VisibleItemCount { get; }

            public int TotalItemCount { get; }
        }
    }
}
