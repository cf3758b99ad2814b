/*
 * Android view and list helpers. View tags hold managed objects, booleans and strings map to
 * visibility states, packed ARGB numbers become colors, dp sizes become pixels, and activities
 * start on a fresh task. The RecyclerView part binds an IReadOnlyList to item views through
 * ObservableCollectionAdapter. When the list raises INotifyCollectionChanged, the adapter turns
 * those events into RecyclerView notifications, but only while it is attached. UpdateViews
 * re-pushes items into the holders that are currently visible.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Object = Java.Lang.Object;

namespace Android.Views
{
	static class UIExtensions
	{
		/// <summary>
		/// View.Tag only accepts a Java object, so any managed value is boxed in this Java-side
		/// wrapper instead of being stored directly.
		/// </summary>
		class Wrapper : Object
		{
			public object Value;
		}

		/// <summary>
		/// Returns the tag, if the tag is not set will default to T
		/// </summary>
		public static T GetTag<T>(this View view) where T : class
		{
			// Returns null when the tag is unset, was set by other code as a non-Wrapper, or holds
			// a value that is not a T.
			var wrapper = view.Tag as Wrapper;
			if (wrapper == null) return null;
			return wrapper.Value as T;
		}

		public static void SetTag<T>(this View view, T value)
		{
			// An existing Wrapper is reused and only its Value is swapped, so repeated calls
			// allocate no new Java peer.
			var wrapper = view.Tag as Wrapper;
			if (wrapper == null)
			{
				view.Tag = new Wrapper { Value = value };
				return;
			}
			wrapper.Value = value;
		}

		public static ViewStates ToVisible(this bool value)
		{
			// False maps to Gone, not Invisible, so the view also gives up its layout space.
			return value ? ViewStates.Visible : ViewStates.Gone;
		}

		public static ViewStates ToCollapsed(this bool value)
		{
			return !value ? ViewStates.Visible : ViewStates.Gone;
		}

		public static ViewStates ToVisible(this string value)
		{
			// A null or empty string counts as absent: "" gives Gone and "a" gives Visible.
			return !string.IsNullOrEmpty(value) ? ViewStates.Visible : ViewStates.Gone;
		}

		public static ViewStates ToCollapsed(this string value)
		{
			return !string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
		}

		public static Android.Graphics.Color ToColor(this uint color)
		{
			// The uint is read as 0xAARRGGBB and reordered into the (r, g, b, a) constructor; for
			// example, 0xFF336699 gives r=0x33, g=0x66, b=0x99 and a=0xFF.
			return new Android.Graphics.Color(
				(byte)((color >> 16) & 0xff),
				(byte)((color >> 8) & 0xff),
				(byte)((color >> 0) & 0xff),
				(byte)((color >> 24) & 0xff));
		}

		public static ColorStateList ToColorStateList(this uint color)
		{
			return ColorStateList.ValueOf(ToColor(color));
		}

		public static int ToDip(this int size, Context context)
		{
			// Converts dp to pixels with the screen density, truncating the fraction; at density
			// 2.0, a size of 16 becomes 32 pixels.
			return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, size, context.Resources.DisplayMetrics);
		}

		public static void StartActivityNoBackStack<T>(this Android.App.Activity activity)
		{
			var intent = new Android.Content.Intent(activity, typeof(T));
			// SetFlags replaces any existing flags; ClearTask takes effect only together with NewTask.
			intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
			activity.StartActivity(intent);
		}
	}
}

namespace Android.Support.V7.Widget
{
	public abstract class ViewHolder<T> : RecyclerView.ViewHolder, IViewHolder<T>
	{
		public ViewHolder(View view) : base(view) { }

		public abstract void UpdateView(T item);
	}

	public static class RecyclerViewExtensions
	{
		public static void SetAdapter<T, TViewHolder>(this RecyclerView list, int resource, IReadOnlyList<T> items, Func<View, TViewHolder> newView, Action<TViewHolder> destroyView = null, Func<T, long> stableId = null)
			where T : class
			where TViewHolder : IViewHolder<T>
		{
			// The factory must return a RecyclerView.ViewHolder subclass; otherwise the adapter's
			// casts throw when views are created.
			list.SetAdapter(new ObservableCollectionAdapter<T, TViewHolder>(resource, items, newView, destroyView, stableId));
		}

		public static void UpdateViews<T, TViewHolder>(this RecyclerView list)
			where T : class
			where TViewHolder : class, IViewHolder<T>
		{
			// Does nothing unless the adapter has exactly these type arguments and the layout
			// manager is linear, because visible positions come from LinearLayoutManager.
			var collection = list.GetAdapter() as ObservableCollectionAdapter<T, TViewHolder>;
			if (collection == null) return;

			var layout = list.GetLayoutManager() as LinearLayoutManager;
			if (layout == null) return;

			var first = layout.FindFirstVisibleItemPosition();
			var last = layout.FindLastVisibleItemPosition();
			for (var i = first; i <= last; i++)
			{
				var holder = list.FindViewHolderForAdapterPosition(i) as TViewHolder;
				if (holder == null) continue;
				// The bounds check skips positions that are still on screen after the list has
				// shrunk but before the layout catches up.
				if (i >= collection.Items.Count) continue;
				holder.UpdateView(collection.Items[i]);
			}
		}

		class ScrollListener : RecyclerView.OnScrollListener
		{
			readonly Action<RecyclerView, int, int> _scrolled;
			readonly Action<RecyclerView, int> _stateChanged;

			public ScrollListener(
				Action<RecyclerView, int, int> scrolled,
				Action<RecyclerView, int> stateChanged)
			{
				_scrolled = scrolled;
				_stateChanged = stateChanged;
			}

			/// <summary>
			/// A null callback is allowed and simply ignored.
			/// </summary>
			public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
			{
				_scrolled?.Invoke(recyclerView, dx, dy);
			}

			public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
			{
				_stateChanged?.Invoke(recyclerView, newState);
			}
		}

		public static void AddOnScrollListener(
			this RecyclerView list,
			Action<RecyclerView, int, int> scrolled,
			Action<RecyclerView, int> stateChanged = null)
		{
			list.AddOnScrollListener(new ScrollListener(scrolled, stateChanged));
		}

	}

	/// <summary>
	/// Takes ownership of no items; it reads the caller's list live, so the list must only change
	/// on the UI thread if it raises change events.
	/// </summary>
	public class ObservableCollectionAdapter<T, TViewHolder> : RecyclerView.Adapter
		where T : class
		where TViewHolder : IViewHolder<T>
	{
		readonly Func<T, long> _stableId;
		readonly IReadOnlyList<T> _items;
		readonly int _resource;
		readonly INotifyCollectionChanged _incc;
		readonly Func<View, TViewHolder> _newView;
		readonly Action<TViewHolder> _destroyView;

		public IReadOnlyList<T> Items => _items;

		public override int ItemCount => _items.Count;

		public override long GetItemId(int position)
		{
			// NoId is returned when no id function is given, matching HasStableIds staying false.
			if (_stableId == null) return NoId;
			return _stableId(_items[position]);
		}

		public ObservableCollectionAdapter(int resource, IReadOnlyList<T> items, Func<View, TViewHolder> newView, Action<TViewHolder> destroyView = null, Func<T, long> stableId = null)
		{
			_resource = resource;
			_items = items;
			_newView = newView;
			_destroyView = destroyView;
			_stableId = stableId;

			_incc = items as INotifyCollectionChanged;

			if (stableId != null) HasStableIds = true;
		}

		public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
		{
			// Subscribing on attach and unsubscribing on detach keeps a long-lived collection from
			// holding a detached adapter.
			if (_incc != null) _incc.CollectionChanged += OnCollectionChanged;
		}

		public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
		{
			if (_incc != null) _incc.CollectionChanged -= OnCollectionChanged;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			// A null parent means the inflated root's layout params from the resource are not
			// applied.
			var view = LayoutInflater.From(parent.Context)
				.Inflate(_resource, null);

			var viewHolder = _newView(view);
			// The cast goes through object because TViewHolder is constrained only to the
			// interface.
			return (RecyclerView.ViewHolder)(object)viewHolder;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var viewHolder = (TViewHolder)(object)holder;
			viewHolder.UpdateView(_items[position]);
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position, IList<Object> payloads)
		{
			// Payloads are ignored, so partial updates still rebind the whole item.
			var viewHolder = (TViewHolder)(object)holder;
			viewHolder.UpdateView(_items[position]);
		}

		public override void OnViewRecycled(Object holder)
		{
			// Gives the caller a hook to release per-item resources before the holder is reused.
			_destroyView?.Invoke((TViewHolder)(object)holder);
		}

		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only the starting index of each event is used, so each Add, Remove or Replace maps
			// to a single position notification; a Reset rebinds everything.
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				NotifyDataSetChanged();
			}
			else if (e.Action == NotifyCollectionChangedAction.Add)
			{
				NotifyItemInserted(e.NewStartingIndex);
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				NotifyItemRemoved(e.OldStartingIndex);
			}
			else if (e.Action == NotifyCollectionChangedAction.Replace)
			{
				NotifyItemChanged(e.NewStartingIndex);
			}
			else if (e.Action == NotifyCollectionChangedAction.Move)
			{
				NotifyItemMoved(e.OldStartingIndex, e.NewStartingIndex);
			}
		}
	}

}
