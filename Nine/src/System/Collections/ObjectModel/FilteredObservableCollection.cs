/*
 * Presents a read-only, live, filtered view of an IReadOnlyList by keeping _map, the ascending
 * source indices of the items that pass the predicate, and reading every element through it. The
 * constructor builds _map with UpdateFilteredItems, then subscribes to the source's
 * CollectionChanged if the source offers it. OnUnderlyingCollectionChanged then patches _map for
 * single-item Add, Remove, Replace and Move, shifting the stored indices so they stay aligned with
 * the source. Items that implement INotifyPropertyChanged are re-tested by OnItemPropertyChanged,
 * and setting Predicate rebuilds everything. Each change is reported to listeners with filtered
 * positions, plus a Count property change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace System.Collections.ObjectModel
{
	/// <summary>
	/// Implements IList&lt;T&gt; so it can be indexed as a list, but every mutating member throws
	/// NotSupportedException; contents change only through the source list, item property changes
	/// or Predicate.
	/// </summary>
	public class FilteredObservableCollection<T> : IList<T>, IReadOnlyList<T>, INotifyCollectionChanged, INotifyPropertyChanged
	{
		public event NotifyCollectionChangedEventHandler CollectionChanged;
		public event PropertyChangedEventHandler PropertyChanged;

		#region Constructors

		/// <summary>
		/// Constructs a new instance of the filterable collection.
		/// </summary>
		/// <param name="list">The collection which contains all the items.</param>
		/// <param name="predicate">The filter which each item must pass.</param>
		public FilteredObservableCollection(IReadOnlyList<T> list, Func<T, bool> predicate = null)
		{
			_items = list;
			// A null predicate becomes accept-all, so _predicate is never null.
			_predicate = predicate ?? (x => true);
			_map = new List<int>(list.Count); // Just to avoid some possible resizes in case of many items are added later.
			// The map is built before the source subscription below. Events raised during this
			// build reach no one, because nothing can have subscribed yet.
			UpdateFilteredItems();

			// If the source does not notify, the view changes only on item property changes or a
			// new Predicate.
			var listNotifyingCollectionChanged = list as INotifyCollectionChanged;
			if (listNotifyingCollectionChanged != null)
				listNotifyingCollectionChanged.CollectionChanged += OnUnderlyingCollectionChanged;
		}

		/// <summary>
		/// Each branch uses only the first element of NewItems or OldItems and the starting
		/// indices, so one event is treated as one item.
		/// </summary>
		private void OnUnderlyingCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// The entire underlying collection was changed.
			// Just refresh the entire collection.
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				if (hasNotifyPropertyChanged)
				{
					// Remember to remove event handlers.
					foreach (var item in _items)
						if (item is INotifyPropertyChanged)
							(item as INotifyPropertyChanged).PropertyChanged -= OnItemPropertyChanged;
				}

				// We don't know about which items were removed, so the map is rebuilt from what the
				// source holds now, which raises reset rather than remove.
				UpdateFilteredItems();
				return;
			}

			// A new item has been inserted into the observable collection.
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				// First we find the candidate position of that item
				// in the filtered collection via binary search.
				var newCandidatePos = _map.BinarySearch(e.NewStartingIndex);

				// We are interested in the index of the element close
				// to our new element if not found.

				// List.BinarySearch returns the binary complement of the
				// index of the element which is greater than item if the element
				// is not found and the list is not empty.
				if (newCandidatePos < 0)
					newCandidatePos = ~newCandidatePos;

				// The item is subscribed even if it fails the filter, so a later property change
				// can bring it into view.
				var item = (T)e.NewItems[0];

				// Let's subscribe to the PropertyChanged event if supported.
				var notify = item as INotifyPropertyChanged;
				if (notify != null)
				{
					hasNotifyPropertyChanged = true;
					notify.PropertyChanged += OnItemPropertyChanged;
				}

				// Since the item isn't inserted in the filtered collection yet, we manipulate
				// the sourceIndices to indicate that the source items have moved.
				for (var i = newCandidatePos; i < _map.Count; i++)
					++_map[i];

				// And if the new item matches our filter predicate, we update the filtered collection.
				if (_predicate(item))
				{
					// Example: with _map [0,2,5] and an insert at source 2, the search finds
					// position 1. Shifting gives [0,3,6], the insert gives [0,2,3,6], and Add is
					// raised at filtered position 1.
					_map.Insert(newCandidatePos, e.NewStartingIndex);
					CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, newCandidatePos));
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
				}

				return;
			}

			// A new item has replaced an older item in the observable collection.
			if (e.Action == NotifyCollectionChangedAction.Replace)
			{
				var oldItem = (T)e.OldItems[0];
				var newItem = (T)e.NewItems[0];

				// Unsubscribe events from the removed item.
				var notify = oldItem as INotifyPropertyChanged;
				if (notify != null)
					notify.PropertyChanged -= OnItemPropertyChanged;

				// Subscribe events on the new item.
				notify = newItem as INotifyPropertyChanged;
				if (notify != null)
				{
					hasNotifyPropertyChanged = true;
					notify.PropertyChanged += OnItemPropertyChanged;
				}

				// Find the old item's position.
				var oldSourceIndex = e.OldStartingIndex;
				// A replace keeps the source index, so no other entries in _map need shifting in
				// this branch.
				var realIndex = _map.BinarySearch(oldSourceIndex);
				if (realIndex < 0)
				{
					// The old item isn't in our filtered collection currently.
					// But it will be now since the new item take its place.
					if (_predicate(newItem))
					{
						// The complement of the search result is where oldSourceIndex keeps _map
						// ascending.
						realIndex = ~realIndex;
						_map.Insert(realIndex, oldSourceIndex);
						CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, realIndex));
						PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
					}
				}
				else
				{
					// The old item was in our filtered collection.
					// Now we check if the new item matches our filter predicate,
					// if so, we just replace the old item with the new item.
					// Otherwise, we remove the item from our filtered collection.
					if (!_predicate(newItem))
					{
						_map.RemoveAt(realIndex);
						// If the new item still passes, the Replace event at the same filtered
						// position is raised instead, and Count is unchanged.
						CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItem, realIndex));
						PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
					}
					else
						CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, realIndex));
				}

				return;
			}

			// An item has been removed from the observable collection.
			if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				var oldSourceIndex = e.OldStartingIndex;
				var realIndex = _map.BinarySearch(oldSourceIndex);
				// Example: with _map [0,3,6], removing source 3 finds position 1, and removing and
				// decrementing give [0,5]. Removing source 4 instead gives ~2, so only 6 drops to
				// 5, giving [0,3,5], and no event is raised.
				var contains = realIndex >= 0;

				// Remove the old source index and get the correct position in the filtered collection.
				if (contains)
					_map.RemoveAt(realIndex);
				else
					realIndex = ~realIndex;

				// Update the indices of the filtered collection.
				for (var i = realIndex; i < _map.Count; i++)
					--_map[i];

				// Unsubscribe from the removed item.
				if (hasNotifyPropertyChanged)
				{
					// Skipped entirely if no item was ever subscribed.
					var notify = e.OldItems[0] as INotifyPropertyChanged;
					if (notify != null)
						notify.PropertyChanged -= OnItemPropertyChanged;
				}

				// Now we need to communicate the change to the outside world, but only if the item is actually contained in the filtered list.
				if (contains)
				{
					CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, e.OldItems[0], realIndex));
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
				}

				return;
			}

			// Items in the collection have been moved/reordered.
			if (e.Action == NotifyCollectionChangedAction.Move)
			{
				// Move means an item was at a previous position,
				// but now it has taken the position of up to one other item
				// in the list. The positions of the other items are not changed.

				// Nothing changed when the old and new positions are the same.
				if (e.OldStartingIndex == e.NewStartingIndex)
					return;

				// Find the position of the item in our sorted-source-index-array.
				// Let's see if it is contained in the filtered collection.
				var oldSourceIndex = e.OldStartingIndex;
				// Treated as a removal at the old index followed by an insertion at the new one.
				// Example: with _map [1,4], moving source 1 to 3 removes 1, decrements to [3],
				// increments at the match to [4], and inserts to [3,4].
				var oldIndex = _map.BinarySearch(oldSourceIndex);
				var contains = oldIndex >= 0;

				// Take it out if in filtered list
				if (contains)
					_map.RemoveAt(oldIndex);
				else
					oldIndex = ~oldIndex;

				// Move all the filtered elements after the old position of the item,
				// one step towards the start of the collection.
				for (var i = oldIndex; i < _map.Count; i++)
					--_map[i];

				// Find the new position of the item.
				var newSourceIndex = e.NewStartingIndex;
				var newCandidatePos = _map.BinarySearch(newSourceIndex);

				// We want the index of the next greater element,
				// not the exact match.
				if (newCandidatePos < 0)
					newCandidatePos = ~newCandidatePos;

				// Move all the filtered elements after the new item,
				// one step towards the end of the collection.
				for (var i = newCandidatePos; i < _map.Count; i++)
					++_map[i];

				// If the moved item is hidden, only indices shift; the visible order is unchanged,
				// so nothing is raised and the item is not re-tested against the predicate.
				if (contains)
				{
					// Insert the item in the filtered collection.
					_map.Insert(newCandidatePos, e.NewStartingIndex);
					// Raises Move with the new and then the old filtered position.
					CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, e.OldItems, newCandidatePos, oldIndex));
				}

				return;
			}

			// Any other action ends up here.
			throw new NotSupportedException($"{e.Action} is not supported by FilteredObservableCollection.");
		}

		#endregion Constructors

		#region Private methods
		/// <summary>
		/// Once set to true, it stays true for the life of the view.
		/// </summary>
		private bool hasNotifyPropertyChanged; // Used to prevent enumeration of every item in the collection when removing handlers (for instance, when resetting)

		/// <summary>
		/// Recreates the filtered collection.
		/// </summary>
		private void UpdateFilteredItems()
		{
			_map.Clear();
			// Listeners see a Reset, then one Add per passing item at its filtered position, and
			// then Count.
			CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

			for (var i = 0; i < _items.Count; i++)
			{
				var item = _items[i];

				// Should this element be a part of the filtered elements?
				if (_predicate(item))
				{
					_map.Add(i);
					CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, _map.Count - 1));
				}

				// Subscribe to item changes.
				var notify = item as INotifyPropertyChanged;
				if (notify != null)
				{
					hasNotifyPropertyChanged = true;
					// All items are subscribed, not only those that pass the filter, and only once
					// however often the map is rebuilt.
					notify.PropertyChanged -= OnItemPropertyChanged;
					notify.PropertyChanged += OnItemPropertyChanged;
				}
			}

			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
		}

		private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var item = (T)sender;

			// Get real index in source collection
			var realIndex = _items.IndexOf(item);
			if (realIndex < 0)
				return;

			// Get index in filtered collection.
			var filteredIndex = _map.BinarySearch(realIndex);
			if (filteredIndex < 0)
			{
				// The item was not in our filtered collection.
				// We should raise add only, if item now matches our filter.
				if (_predicate(item))
				{
					filteredIndex = ~filteredIndex;
					_map.Insert(filteredIndex, realIndex);
					CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, filteredIndex));
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
				}
			}
			else
			{
				// The item was in our filtered collection.
				// Now we check if it still matches the predicate.
				// If not, we remove the item from our filtered collection.
				if (!_predicate(item))
				{
					// Only membership changes raise events; an item that stays visible raises
					// nothing.
					var currentRealIndex = _map[filteredIndex];
					_map.RemoveAt(filteredIndex);
					CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, _items[currentRealIndex], filteredIndex));
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
				}
			}
		}
		#endregion Private methods

		#region Private fields

		private readonly IReadOnlyList<T> _items;
		/// <summary>
		/// Strictly ascending, and every value is a valid index into _items; every BinarySearch
		/// call above depends on this.
		/// </summary>
		private readonly List<int> _map; // Map for filtered item's source index. [filtered_pos] = full_source_pos.
		/// <summary>
		/// The constructor always overwrites this initializer.
		/// </summary>
		private Func<T, bool> _predicate = x => true;
		#endregion Private fields

		#region IReadOnlyList implementation

		/// <summary>
		/// The size of the filtered view, not of the source.
		/// </summary>
		public int Count => _map.Count;

		bool ICollection<T>.IsReadOnly => true;

		public T this[int index]
		{
			get { return _items[_map[index]]; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// A linear scan in filtered order using object.Equals, which returns the filtered position
		/// or -1.
		/// </summary>
		public int IndexOf(T item)
		{
			for (int i = 0; i < _map.Count; ++i)
			{
				if (object.Equals(_items[_map[i]], item))
					return i;
			}

			return -1;
		}

		public bool Contains(T item)
		{
			for (int i = 0; i < _map.Count; ++i)
			{
				if (object.Equals(_items[_map[i]], item))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Writes Count elements starting at arrayIndex; an array that is too short throws
		/// IndexOutOfRangeException partway through.
		/// </summary>
		public void CopyTo(T[] array, int arrayIndex)
		{
			for (int i = 0; i < _map.Count; ++i)
				array[arrayIndex++] = _items[_map[i]];
		}

		void IList<T>.Insert(int index, T item) { throw new NotSupportedException(); }
		void IList<T>.RemoveAt(int index) { throw new NotSupportedException(); }
		void ICollection<T>.Add(T item) { throw new NotSupportedException(); }
		void ICollection<T>.Clear() { throw new NotSupportedException(); }
		bool ICollection<T>.Remove(T item) { throw new NotSupportedException(); }

		#endregion IReadOnlyList implementation

		#region IEnumerable

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public IEnumerator<T> GetEnumerator()
		{
			// Lazy over _map, so a source change during enumeration makes the List<int> enumerator
			// throw InvalidOperationException.
			return _map.Select(i => _items[i])
					   .GetEnumerator();
		}

		#endregion IEnumerable

		#region PropertyChanged event

		public Func<T, bool> Predicate
		{
			get { return _predicate; }
			set
			{
				// Delegate equality compares the method and its target, so assigning an equal
				// delegate does nothing.
				if (_predicate == value)
					return;

				if (_predicate != value)
				{
					// Null becomes accept-all.
					_predicate = value ?? (x => true);

					// Listeners get a Predicate change both before and after the rebuild; the
					// rebuild itself raises a Reset and then one Add per passing item.
					OnPropertyChanged("Predicate");
					UpdateFilteredItems();
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Predicate"));
				}
			}
		}

		/// <summary>
		/// Virtual, so a derived class can intercept the first Predicate notification; the second
		/// is raised directly and bypasses it.
		/// </summary>
		public virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion PropertyChanged event
	}
}
