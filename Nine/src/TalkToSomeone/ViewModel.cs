/*
 * Binds a view model to one keyed record in storage. The constructor loads the record
 * synchronously, or creates it through OnCreate and stores it, then subscribes to changes on its
 * key. Each change that is not a removal replaces Data, calls OnDataChanged and refreshes the
 * View. Dispose ends the subscription. The second constructor takes an object already loaded and
 * can skip subscribing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Nine.Storage;
using Nine.Storage.Syncing;

namespace TalkToSomeone
{
    /// <summary>
    /// We assume that no error handling should happen in the ViewModel, use ExceptionHandler.Try
    /// </summary>
    public abstract class ViewModel<T> : IDisposable where T : class, IKeyed, new()
    {
        /// <summary>
        /// Gets the data object associated with this view model
        /// </summary>
        public T Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Gets the key associated with this view model
        /// </summary>
        public string Key
        {
            get { return _key; }
        }

        /// <summary>
        /// These view models have a reference to the view so that they can
        /// manually refresh the view whenever they feel necessary.
        /// </summary>
        public readonly IView View;

        /// <summary>
        /// Create the ViewModel<T>
        /// </summary>
        public ViewModel(string key, IStorage storage, IView view)
        {
            // The view is checked before any data is loaded.
            if (view == null)
                throw new ArgumentNullException(nameof(view));

            View = view;

            // Initialize with the data from storage
            Init(GetDataSync(key, storage), storage);
        }

        /// <summary>
        /// Create the ViewModel<T>
        /// </summary>
        public ViewModel(T value, IStorage storage, IView view, bool subscribe = true)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));

            View = view;

            // Initialize with the data from storage
            Init(value, storage, subscribe);
        }

        /// <summary>
        /// Register to the storage view model changes
        /// </summary>
        void Init(T value, IStorage storage, bool subscribe = true)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            _data = value;
            // Key comes from the object's own GetKey, not from the key passed to the constructor.
            _key = value.GetKey();

            if (subscribe)
            {
                // With raiseFirstEvent true, the callback may run right away for the current
                // value.
                _dispose = storage.On<T>(Key, delta =>
                {
                    // Removals are ignored, so Data keeps the last value it had.
                    if (delta.Action != DeltaAction.Remove && Data != null)
                    {
                        _data = delta.Value;
                        OnDataChanged();
                        View.UpdateView();
                    }
                }, raiseFirstEvent: true);
            }
        }

        T GetDataSync(string key, IStorage storage)
        {
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException(nameof(key));
            _key = key; // OnCreate reads Key before Init sets it

            // The load runs on the thread pool with ConfigureAwait(false), and .Result blocks the
            // caller until it completes. A failure reaches the caller wrapped in an
            // AggregateException.
            return Task.Run(async () =>
            {
                var data = await storage.Get<T>(key).ConfigureAwait(false);
                if (data == null)
                {
                    data = OnCreate();
                    // With the default OnCreate returning null, a missing record makes
                    // construction throw.
                    if (data == null)
                        throw new InvalidOperationException($"{typeof(T).Name} with key '{key}' does not exist");

                    // The new record is stored so later loads and subscribers find it.
                    await storage.Put(data).ConfigureAwait(false);
                }
                return data;
            }).Result;
        }

        public override string ToString()
        {
            return Data.ToString() ?? base.ToString();
        }

        /// <summary>
        /// Called when the underlying object is created/requested
        /// </summary>
        protected virtual T OnCreate()
        {
            return null; // This is normal, default = null
        }

        /// <summary>
        /// Raised when the underlying object is changed
        /// </summary>
        protected virtual void OnDataChanged()
        {
        }

        /// <summary>
        /// Disposes the view-model
        /// </summary>
        public void Dispose()
        {
            // There is no subscription when subscribe was false, hence the null check.
            _dispose?.Dispose();
        }

        // The data object backing this ViewModel
        T _data;

        // Key for the underlying object
        string _key;

        // Disposable subscription to the underlying object update event
        IDisposable _dispose;
    }
}
