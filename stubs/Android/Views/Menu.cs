// Stand-in for Mono.Android's Android.Views menus (IMenu, IContextMenu, IMenuItem and the click
// listener). An open menu is Host.Menu; the host picks an item with
// PerformIdentifierAction(item.ItemId, MenuPerformFlags.None). Items get ids 1, 2, 3 ... in the
// order they are added.
using System.Collections.Generic;
using Android.App;

namespace Android.Views
{
    public interface IMenu
    {
        IMenuItem Add(string title);
        void Clear();
        int Size();
        IMenuItem GetItem(int index);
        bool PerformIdentifierAction(int id, MenuPerformFlags flags);
    }

    public interface IContextMenu : IMenu
    {
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string Title { get; }
        IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener);
    }

    public interface IMenuItemOnMenuItemClickListener
    {
        bool OnMenuItemClick(IMenuItem item);
    }

    /// <summary>Extra information a view gives its context menu (see Android.Widget.AdapterView.AdapterContextMenuInfo).</summary>
    public interface IContextMenuContextMenuInfo
    {
    }

    [System.Flags]
    public enum MenuPerformFlags
    {
        None = 0,
    }

    class MenuBuilder : Java.Lang.Object, IMenu
    {
        readonly List<MenuItem> _items = new List<MenuItem>();
        int _nextId = 1;

        public MenuBuilder(Activity activity)
        {
            Activity = activity;
        }

        public Activity Activity { get; }

        public IMenuItem Add(string title)
        {
            var item = new MenuItem(_nextId++, title);
            _items.Add(item);
            return item;
        }

        public void Clear() => _items.Clear();

        public int Size() => _items.Count;

        public IMenuItem GetItem(int index) => _items[index];

        /// <summary>Picks the item: the menu closes and the item's listener runs.</summary>
        public bool PerformIdentifierAction(int id, MenuPerformFlags flags)
        {
            var item = _items.Find(i => i.ItemId == id);
            if (item == null)
                return false;
            Host.Hide(this);
            return item.Listener?.OnMenuItemClick(item) ?? false;
        }

        sealed class MenuItem : Java.Lang.Object, IMenuItem
        {
            public MenuItem(int id, string title)
            {
                ItemId = id;
                Title = title;
            }

            public int ItemId { get; }

            public string Title { get; }

            public IMenuItemOnMenuItemClickListener Listener { get; private set; }

            public IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener)
            {
                Listener = menuItemClickListener;
                return this;
            }
        }
    }

    class ContextMenuBuilder : MenuBuilder, IContextMenu
    {
        public ContextMenuBuilder(Activity activity) : base(activity) { }
    }
}
