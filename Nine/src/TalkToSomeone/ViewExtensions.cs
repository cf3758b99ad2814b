/*
 * Adds a shortcut for a default view update, and a wrapper that moves updates onto the
 * synchronization context that was current when the wrapper was made. The wrapper merges change
 * flags raised before the posted update runs.
 */
using System;
using System.Threading;

namespace TalkToSomeone
{
    public static class ViewExtensions
    {
        public static void UpdateView(this IView view)
        {
            view.UpdateView(ViewChange.Default);
        }

        public static IView ToSynchronizedView(this IView view)
        {
            return new SynchronizedView(view);
        }

        class SynchronizedView : IView, IView<ViewChange>
        {
            readonly IView _view;
            int _updateCount;
            int _change;
            readonly SynchronizationContext _syncContext = SynchronizationContext.Current;

            public SynchronizedView(IView view)
            {
                _view = view;
            }

            /// <summary>
            /// Atomically ORs the change bits into _change, and queues a post only when this call
            /// added new bits. A change already pending, or a zero value, queues nothing; for
            /// example, two Collection updates before the drain post only once.
            /// </summary>
            public void UpdateView(ViewChange change)
            {
                int oldChange, newChange;
                for (;;)
                {
                    oldChange = _change;
                    newChange = oldChange | (int)change;
                    if (newChange == oldChange)
                        break;
                    var prevChange = Interlocked.CompareExchange(ref _change, newChange, oldChange);
                    if (prevChange == oldChange)
                        break;
                    else
                        oldChange = prevChange;
                }

                if (newChange != oldChange)
                    _syncContext.Post(UpdateViewCore, null);
            }

            void UpdateViewCore(object state)
            {
                ++_updateCount;

                // Takes and clears all pending bits in one step, so changes arriving after this
                // point queue a new post. Any exception from the inner view is swallowed.
                var change = Interlocked.Exchange(ref _change, 0);
                try
                {
                    _view.UpdateView((ViewChange)change);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
