/*
 * Converts booleans and strings into Android view visibility states, and loads image files into
 * ImageViews through shared, reference-counted bitmap caches. SetSource stores the current file
 * path as the view's data context, so binding the same path again does nothing. A new path
 * releases the old path's bitmap before the new one is fetched. Two lazily created BitmapManager
 * instances, one with a 512 and one with a 1024 size limit, each map a file path to a decoded
 * bitmap and a count of the views showing it. A bitmap is recycled when its count reaches zero.
 */
using Android.Graphics;
using Android.Views;
using System;
using System.Collections.Generic;
using Java.Lang;
using Nine.Application;
using Android.Widget;

namespace Nine.Application
{
    static class BindingExtensions
    {
        /// <summary>
        /// True gives Visible and false gives Gone, so a hidden view takes no layout space.
        /// </summary>
        public static ViewStates ToVisible(this bool value)
        {
            return value ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// The inverse of ToVisible: true hides the view with Gone.
        /// </summary>
        public static ViewStates ToCollapsed(this bool value)
        {
            return value ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Null or empty strings give Gone; any other text, whitespace included, gives Visible.
        /// </summary>
        public static ViewStates ToVisible(this string value)
        {
            return string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
        }

        public static ViewStates ToCollapsed(this string value)
        {
            return string.IsNullOrEmpty(value) ? ViewStates.Visible : ViewStates.Gone;
        }

        public static void SetSource(this ImageView image, string value, bool small = false)
        {
            var old = image.GetDataContext<string>();
            if (old == value)
            {
                return;
            }
            image.SetDataContext(value);
            // The view is cleared before the old entry is released, so it never keeps drawing a
            // bitmap that Release may have just recycled.
            image.SetImageBitmap(null);
            // The small flag must be the same when a view is set and when it is cleared, because
            // Release only looks in the manager it is called on.
            var manager = small ? BitmapManager.Small : BitmapManager.Large;
            manager.Release(old);
            // A null or empty value leaves the view blank, because Get returns null for it without
            // counting anything.
            image.SetImageBitmap(manager.Get(value));
        }
    }

    class BitmapManager
    {
        readonly int _maxSize;

        public static BitmapManager Small { get { return _small.Value; } }
        public static BitmapManager Large { get { return _large.Value; } }

        static readonly Lazy<BitmapManager> _small = new Lazy<BitmapManager>(() => new BitmapManager(512));
        static readonly Lazy<BitmapManager> _large = new Lazy<BitmapManager>(() => new BitmapManager(1024));

        readonly Dictionary<string, Entry> _bitmaps = new Dictionary<string, Entry>();

        public BitmapManager(int maxSize)
        {
            _maxSize = maxSize;
        }

        /// <summary>
        /// Decodes a file on its first request and counts every call. Each Get must be paired with
        /// one Release of the same path, or the bitmap stays in memory.
        /// </summary>
        public Bitmap Get(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                return null;
            }
            Entry entry;
            if (!_bitmaps.TryGetValue(file, out entry))
            {
                // The entry is stored even if CreateBitmap returns null, so the file is not
                // decoded again until its count drops back to zero.
                _bitmaps[file] = entry = new Entry()
                {
                    Bitmap = MediaLibrary.CreateBitmap(file, _maxSize)
                };
            }
            entry.RefCount++;
            return entry.Bitmap;
        }

        public void Release(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            Entry entry;
            if (_bitmaps.TryGetValue(file, out entry))
            {
                // Releasing a path that was never fetched does nothing; only the last holder
                // recycles the bitmap and removes the entry.
                if (--entry.RefCount == 0)
                {
                    if (entry.Bitmap != null)
                    {
                        // Recycle frees the native pixel memory at once, and Dispose then drops
                        // the managed wrapper.
                        entry.Bitmap.Recycle();
                        entry.Bitmap.Dispose();
                        entry.Bitmap = null;
                    }
                    _bitmaps.Remove(file);
                }
            }
        }

        class Entry
        {
            public Bitmap Bitmap;
            public int RefCount;
        }
    }
}
