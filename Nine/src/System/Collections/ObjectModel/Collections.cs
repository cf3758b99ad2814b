/*
 * Keeps a list ordered by a comparer and raises change notifications, and offers a read-only,
 * sorted view that merges several source sequences. SortedObservableCollection ignores the index
 * callers pass for insertion and finds each position by binary search. It listens to
 * PropertyChanged on every item it holds so that it can move an item whose sort key changed.
 * SortedReadOnlyObservableCollection wraps one such collection and passes its subscribers straight
 * to the inner collection's events. It also copies Add, Remove, Replace and Reset notifications
 * from each observable source into the inner collection.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace System.Collections.ObjectModel
{
    public class SortedObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Never null after construction, because both constructors fall back to
        /// Comparer&lt;T&gt;.Default.
        /// </summary>
        private IComparer<T> _comparer;

        public IComparer<T> Comparer
        {
            get { return _comparer; }
            set
            {
                if (_comparer == value) return;
                if (_comparer != value)
                {
                    this._comparer = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Comparer"));
                    // Changing the comparer re-sorts the existing items at once.
                    this.Sort();
                }
            }
        }

        public SortedObservableCollection(IComparer<T> comparer = null)
        {
            this._comparer = comparer ?? Comparer<T>.Default;
        }

        public SortedObservableCollection(Comparison<T> comparison)
        {
            this._comparer = (comparison == null) ? Comparer<T>.Default : Comparer<T>.Create(comparison);
        }

        /// <summary>
        /// Calls the base ClearItems and InsertItem directly, bypassing the overrides, so item
        /// PropertyChanged handlers stay attached and no position search happens. Listeners get one
        /// Reset, then one Add for each item.
        /// </summary>
        public void Sort()
        {
            if (Count <= 1) return;
            var list = this.Items.ToList();
            list.Sort(_comparer);
            base.ClearItems();
            foreach (T t in list)
            {
                base.InsertItem(this.Items.Count, t);
            }
        }

        /// <summary>
        /// The index argument is ignored. For example, inserting 4 into [1,3,5] checks 3, then 5,
        /// and lands at index 2. An item equal to an existing one goes in at that item's position.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            var npc = item as INotifyPropertyChanged;
            if (npc != null) npc.PropertyChanged += OnItemPropertyChanged;

            base.InsertItem(FindIndex(item), item);
        }

        protected override void SetItem(int index, T item)
        {
            // The search still runs against the list that contains the old item, so a match means
            // the new item already belongs in this slot.
            if (FindIndex(item) == index)
            {
                // fast path, insertion position will not be changed
                var npc = item as INotifyPropertyChanged;
                if (npc != null) npc.PropertyChanged += OnItemPropertyChanged;

                // Subscribing before unsubscribing means that replacing an item with itself leaves
                // it with the same handlers it had before.
                npc = this[index] as INotifyPropertyChanged;
                if (npc != null) npc.PropertyChanged -= OnItemPropertyChanged;

                base.SetItem(index, item);
            }
            else
            {
                // RemoveAt goes through RemoveItem, which detaches the old item. InsertItem then
                // attaches the new one and finds its sorted position again.
                this.RemoveAt(index);
                this.InsertItem(FindIndex(item), item);
            }
        }

        protected override void RemoveItem(int index)
        {
            // The handler must be detached while the item is still at this index.
            var npc = this[index] as INotifyPropertyChanged;
            if (npc != null) npc.PropertyChanged -= OnItemPropertyChanged;

            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            var count = this.Count;
            for (int i = 0; i < count; i++)
            {
                var npc = this[i] as INotifyPropertyChanged;
                if (npc != null) npc.PropertyChanged -= OnItemPropertyChanged;
            }

            base.ClearItems();
        }

        /// <summary>
        /// Move requests from callers are dropped, so only the comparer decides order. Internal
        /// moves call base.MoveItem instead.
        /// </summary>
        protected override void MoveItem(int oldIndex, int newIndex)
        {
            return;
        }

        /// <summary>
        /// Every property change triggers a check, whichever property it was. An item stays put
        /// unless it now sorts before its left neighbour or after its right one.
        /// </summary>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = (T)sender;
            // IndexOf uses default equality and returns the first match.
            int oldIndex = this.IndexOf(item);

            if (oldIndex < 0) return; // its not in this collection, ignore the event

            int newIndex = oldIndex;
            if (oldIndex > 0 && _comparer.Compare(item, this.Items[oldIndex - 1]) < 0)
            {
                newIndex = FindIndex(item, 0, oldIndex - 1);
            }
            else if (oldIndex < this.Items.Count - 1 && _comparer.Compare(item, this.Items[oldIndex + 1]) > 0)
            {
                // The result is reduced by one because the later items shift down once the item
                // leaves oldIndex. For example, in [1,5,7,9], if 5 becomes 8, the search over
                // indexes 2 to 3 gives 3, and the item moves to 2, giving [1,7,8,9].
                newIndex = FindIndex(item, oldIndex + 1, this.Items.Count - 1) - 1;
            }
            if (newIndex != oldIndex) base.MoveItem(oldIndex, newIndex);
        }

        private int FindIndex(T value)
        {
            return FindIndex(value, 0, Items.Count - 1);
        }

        private int FindIndex(T value, int left, int right)
        {
            if (left <= right)
            {
                // The shift binds after the subtraction, so this is left plus half the width, and
                // left plus right is never formed.
                int middle = left + (right - left >> 1);
                int comparison = _comparer.Compare(value, this.Items[middle]);
                if (comparison == 0) return middle;
                if (comparison < 0) return FindIndex(value, left, middle - 1);
                return FindIndex(value, middle + 1, right);
            }
            // When no equal element is found, left is the insertion point that keeps the list
            // ordered.
            return left;
        }
    }

    /// <summary>
    /// Items is always the SortedObservableCollection created in the constructor, which the casts
    /// below rely on.
    /// </summary>
    public class SortedReadOnlyObservableCollection<T> : ReadOnlyCollection<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private INotifyPropertyChanged propertyChanged;
        private INotifyCollectionChanged collectionChanged;
        /// <summary>
        /// Kept so that a Reset can rebuild the contents from every source.
        /// </summary>
        private readonly List<IEnumerable<T>> sources = new List<IEnumerable<T>>();

        public IComparer<T> Comparer
        {
            get { return ((SortedObservableCollection<T>)this.Items).Comparer; }
            set { ((SortedObservableCollection<T>)this.Items).Comparer = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are attached to the inner collection, so they receive it as sender.
            add { this.propertyChanged.PropertyChanged += value; }
            remove { this.propertyChanged.PropertyChanged -= value; }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { this.collectionChanged.CollectionChanged += value; }
            remove { this.collectionChanged.CollectionChanged -= value; }
        }

        public SortedReadOnlyObservableCollection(Comparison<T> comparison, params IEnumerable<T>[] sources)
            : base(new SortedObservableCollection<T>(comparison))
        {
            // This sets the event targets before any source is added.
            ForwardEvents(sources);
        }

        public void AddSource(IEnumerable<T> source)
        {
            this.Items.AddRange(source);
            // Adding the same source twice copies its items twice and subscribes twice.
            this.sources.Add(source);

            var incc = source as INotifyCollectionChanged;
            if (incc != null) incc.CollectionChanged += OnSourceCollectionChanged;
        }

        private void ForwardEvents(IEnumerable<IEnumerable<T>> sources)
        {
            this.propertyChanged = (INotifyPropertyChanged)this.Items;
            this.collectionChanged = (INotifyCollectionChanged)this.Items;
            foreach (var source in sources) this.AddSource(source);
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    // Reset carries no items, so everything is cleared and re-read from all the
                    // sources.
                    this.Items.Clear();
                    foreach (var source in this.sources) this.Items.AddRange(source);
                    break;
                case NotifyCollectionChangedAction.Add:
                    // OfType drops null and non-T entries.
                    this.Items.AddRange(e.NewItems.OfType<T>());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Each removed entry takes out only the first equal item.
                    foreach (var item in e.OldItems.OfType<T>()) this.Items.Remove(item);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        int index = this.Items.IndexOf((T)e.OldItems[i]);
                        if (index < 0) continue;
                        // The indexer goes through SetItem, which re-sorts the new item. Old items
                        // that are not found are skipped.
                        this.Items[index] = (T)e.NewItems[i];
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // Source order does not matter here, because the comparer sets the position.
                    break;
                default:
                    break;
            }
        }
    }
}
