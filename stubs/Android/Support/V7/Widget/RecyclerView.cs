// Stand-in for Android.Support.V7.Widget.RecyclerView (support library v7) and its
// LinearLayoutManager: a list that binds view holders for the rows that fit on screen
// (VisibleRowCount of them), recycling holders as rows leave; rebuilt on the adapter's change
// notices and on ScrollToPosition, after which scroll listeners hear of it.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Support.V7.Widget
{
    /// <summary>
    /// Unlike the support library's RecyclerView, which fits rows to its measured height and lays
    /// out on a later frame, this stub shows at most VisibleRowCount rows and rebuilds them at once
    /// on each change notice, rebinding every shown row even for a one-item notice.
    /// </summary>
    public class RecyclerView : ViewGroup
    {
        readonly List<ViewHolder> _holders = new List<ViewHolder>();
        readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        Adapter _adapter;
        LayoutManager _layout;
        int _first;

        public RecyclerView(Context context) : base(context) { }

        /// <summary>How many rows fit on screen.</summary>
        public int VisibleRowCount { get; set; } = 10;

        public void SetAdapter(Adapter adapter)
        {
            if (_adapter != null)
            {
                Recycle(0);
                _adapter.Attached = null;
                _adapter.OnDetachedFromRecyclerView(this);
            }
            _adapter = adapter;
            _first = 0;
            if (adapter != null)
            {
                adapter.Attached = this;
                adapter.OnAttachedToRecyclerView(this);
            }
            Layout();
        }

        public Adapter GetAdapter() => _adapter;

        public void SetLayoutManager(LayoutManager layout)
        {
            _layout = layout;
            if (layout != null)
                layout.RecyclerView = this;
            Layout();
        }

        public LayoutManager GetLayoutManager() => _layout;

        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);

        public void ScrollToPosition(int position)
        {
            var old = _first;
            if (position < _first)
                _first = position;
            else if (position > _first + VisibleRowCount - 1)
                _first = position - VisibleRowCount + 1;
            Layout();
            // Here dy counts the rows the first shown row moved, where the library gives pixels:
            // with 20 items and rows 0 to 9 shown, ScrollToPosition(15) gives dy 6.
            foreach (var listener in _scrollListeners.ToArray())
                listener.OnScrolled(this, 0, _first - old);
        }

        /// <summary>The holder bound to the row at that position, if it is on screen.</summary>
        public ViewHolder FindViewHolderForAdapterPosition(int position)
        {
            var index = position - _first;
            return index >= 0 && index < _holders.Count ? _holders[index] : null;
        }

        internal int FirstVisible => _holders.Count == 0 ? -1 : _first;

        internal int LastVisible => _holders.Count == 0 ? -1 : _first + _holders.Count - 1;

        internal void Layout()
        {
            if (_adapter == null || _layout == null)
            {
                Recycle(0);
                return;
            }
            var count = _adapter.ItemCount;
            _first = Math.Max(0, Math.Min(_first, count - VisibleRowCount));
            var shown = Math.Max(0, Math.Min(VisibleRowCount, count - _first));
            Recycle(shown);
            RemoveAllViews();
            for (var i = 0; i < shown; i++)
            {
                if (i == _holders.Count)
                    _holders.Add(_adapter.OnCreateViewHolder(this, 0));
                // Holders are made with view type 0 and bound through the two-argument
                // OnBindViewHolder, while the library calls the payload overload, so an override
                // of that one is skipped here.
                _adapter.OnBindViewHolder(_holders[i], _first + i);
                AddView(_holders[i].ItemView);
            }
        }

        void Recycle(int keep)
        {
            while (_holders.Count > keep)
            {
                var holder = _holders[_holders.Count - 1];
                _holders.RemoveAt(_holders.Count - 1);
                RemoveView(holder.ItemView);
                _adapter?.OnViewRecycled(holder);
            }
        }

        void OnDataChanged()
        {
            if (Host.IsUIThread)
                Layout();
            else
                Host.Post(Layout);
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            public const long NoId = -1;

            internal RecyclerView Attached { get; set; }

            public abstract int ItemCount { get; }

            public bool HasStableIds { get; set; }

            public virtual long GetItemId(int position) => NoId;

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);

            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }

            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }

            public virtual void OnViewRecycled(Java.Lang.Object holder) { }

            public void NotifyDataSetChanged() => Attached?.OnDataChanged();

            public void NotifyItemInserted(int position) => Attached?.OnDataChanged();

            public void NotifyItemRemoved(int position) => Attached?.OnDataChanged();

            public void NotifyItemChanged(int position) => Attached?.OnDataChanged();

            public void NotifyItemMoved(int fromPosition, int toPosition) => Attached?.OnDataChanged();
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView { get; set; }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }

            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) { }

        /// <summary>-1 when nothing is shown.</summary>
        public int FindFirstVisibleItemPosition() => RecyclerView?.FirstVisible ?? -1;

        public int FindLastVisibleItemPosition() => RecyclerView?.LastVisible ?? -1;
    }
}
