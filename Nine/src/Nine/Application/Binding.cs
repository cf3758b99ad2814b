/*
 * Re-runs a callback whenever any of up to four watched objects reports a change, and keeps a list
 * of detach actions so all subscriptions can be removed together. Each On call runs the callback
 * once at once, then Watch hooks PropertyChanged and, for collections, CollectionChanged.
 * Callbacks are posted to the synchronization context that was current when the Binding was
 * created, and their exceptions are swallowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using Nine.Formatting;
using Newtonsoft.Json;

namespace Nine.Application
{
    public class Binding
    {
        private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;
        private readonly IFormatter _json = new JsonFormatter();
        /// <summary>
        /// Holds one entry per event subscription made by Watch; each entry removes exactly the
        /// handler it added.
        /// </summary>
        private readonly List<Action> _unsubscribe = new List<Action>();

        /// <summary>
        /// Removes all the bindings that have been made.
        /// </summary>
        public void Unsubscribe()
        {
			// Clearing afterwards means a second call does nothing, and later On calls start a
			// fresh set of subscriptions.
			foreach (var item in _unsubscribe)
            {
                item.Invoke();
            }

            _unsubscribe.Clear();
        }
        
        /// <summary>
        /// Binds until this object is finalized.
        /// </summary>
        public void On(object obj, Action action)
        {
            // Invoke the initial action first
            action.Invoke();
            // The action runs before watching, so the target is up to date even if the object
            // never changes.
            Watch(obj, action);
        }

        /// <summary>
        /// Binds until this object is finalized.
        /// </summary>
        public void On(object obj1, object obj2, Action action)
        {
            // Invoke the initial action first
            action.Invoke();
            // Each watched object gets its own handlers, so a change in either one re-runs the
            // same action.
            Watch(obj1, action);
            Watch(obj2, action);
        }

        /// <summary>
        /// Binds until this object is finalized.
        /// </summary>
        public void On(object obj1, object obj2, object obj3, Action action)
        {
            // Invoke the initial action first
            action.Invoke();
            Watch(obj1, action);
            Watch(obj2, action);
            Watch(obj3, action);
        }

        /// <summary>
        /// Binds until this object is finalized.
        /// </summary>
        public void On(object obj1, object obj2, object obj3, object obj4, Action action)
        {
            // Invoke the initial action first
            action.Invoke();
            Watch(obj1, action);
            Watch(obj2, action);
            Watch(obj3, action);
            Watch(obj4, action);
        }

        /// <summary>
        /// Ensures deterministic behavior when threads race to notify changed.
        /// 1. The change must be synchronized.
        /// 2. Ignore the execeptions if the view model has been disposed.
        /// </summary>
        private void Watch(object obj, Action action)
        {
            // Exceptions from the action are discarded, for example when it touches a view model
            // that has been disposed.
            var safeAction = new Action(() =>
            {
                try { action(); }
                catch (Exception) { }
            });

            var syncedAction = new Action(() =>
            {
                // With a captured context the action is queued, not run inline, so it runs after
                // the event handler returns and on the creating thread. Without one it runs on the
                // thread that raised the event.
                if (_syncContext != null)
                {
                    _syncContext.Post(x => ((Action)x)(), safeAction);
                    return;
                }

                safeAction();
            });

            // Watch if the new value is a INPC
            var npc = obj as INotifyPropertyChanged;
            // Any property change re-runs the action; the property name is not checked.
            if (npc != null)
            {
                PropertyChangedEventHandler handler = (sender, e) => syncedAction();
                npc.PropertyChanged += handler;
                _unsubscribe.Add(() => npc.PropertyChanged -= handler);
            }

            // Watch if the new value is a NCC
            var ncc = obj as INotifyCollectionChanged;
            var collection = obj as IEnumerable;
            // An object that is neither INPC nor a notifying collection, including null, is not
            // watched at all.
            if (ncc != null && collection != null)
            {
                // Only count changes trigger the action. Replacing an item in a three-item list
                // keeps the count at 3 and is ignored, while an add moves it to 4 and fires. Every
                // event enumerates the whole collection to count it.
                var count = collection.Cast<object>().Count();
                NotifyCollectionChangedEventHandler handler = (sender, e) =>
                {
                    var newCount = collection.Cast<object>().Count();
                    if (count != newCount)
                    {
                        count = newCount;
                        syncedAction();
                    }
                };

                ncc.CollectionChanged += handler;
                _unsubscribe.Add(() => ncc.CollectionChanged -= handler);
            }
        }
    }
}
