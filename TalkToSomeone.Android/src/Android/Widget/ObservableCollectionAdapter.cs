using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
	/// <summary>
	/// Something that shows one item in a view.
	/// </summary>
	public interface IViewHolder<T>
	{
		void UpdateView(T item);
	}

	/// <summary>
	/// ListView adapter over a read-only list: each row is inflated from a layout, set up once by
	/// newView, given its item as data context and shown by viewItem; destroyView runs when a row
	/// leaves its item or the adapter is disposed. The list is told of changes when the items
	/// raise CollectionChanged (on the thread that made the adapter) and on Refresh.
	/// </summary>
	public class ObservableCollectionAdapter<T> : BaseAdapter where T : class
	{
		readonly Context _context;
		readonly int _resource;
		readonly IReadOnlyList<T> _items;
		readonly Action<View> _newView;
		readonly Action<View, T> _viewItem;
		readonly Action<View> _destroyView;
		readonly INotifyCollectionChanged _incc;
		readonly SynchronizationContext _syncContext = SynchronizationContext.Current;
		readonly List<View> _views = new List<View>();

		public ObservableCollectionAdapter(Context context, int resource, IReadOnlyList<T> items, Action<View> newView, Action<View, T> viewItem, Action<View> destroyView)
		{
			_context = context;
			_resource = resource;
			_items = items;
			_newView = newView;
			_viewItem = viewItem;
			_destroyView = destroyView;

			_incc = items as INotifyCollectionChanged;
			if (_incc != null) _incc.CollectionChanged += OnCollectionChanged;
		}

		public IReadOnlyList<T> Items => _items;

		public override int Count => _items.Count;

		/// <summary>
		/// The items are not Java objects; read them from Items.
		/// </summary>
		public override Java.Lang.Object GetItem(int position) => null;

		public override long GetItemId(int position) => position;

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = _items[position];
			var view = convertView;
			if (view == null)
			{
				view = LayoutInflater.From(_context).Inflate(_resource, null);
				_newView?.Invoke(view);
				_views.Add(view);
			}
			else if (view.GetDataContext<T>() != item)
			{
				_destroyView?.Invoke(view);
			}

			view.SetDataContext(item);
			_viewItem?.Invoke(view, item);
			return view;
		}

		/// <summary>
		/// Shows every row again.
		/// </summary>
		public void Refresh()
		{
			NotifyDataSetChanged();
		}

		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (_syncContext != null && SynchronizationContext.Current != _syncContext)
			{
				_syncContext.Post(x => NotifyDataSetChanged(), null);
				return;
			}
			NotifyDataSetChanged();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_incc != null) _incc.CollectionChanged -= OnCollectionChanged;
				foreach (var view in _views)
				{
					_destroyView?.Invoke(view);
				}
				_views.Clear();
			}
			base.Dispose(disposing);
		}
	}
}
