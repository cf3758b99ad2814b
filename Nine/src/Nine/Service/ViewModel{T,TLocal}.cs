/*
 * Exposes one keyed value and a local companion record with the same key, kept current by storage
 * subscriptions. Each constructor registers two handlers under the key, one for T and one for
 * TLocal. Every non-null value replaces the matching property, raises PropertyChanged and calls
 * OnChanged. Load's task completes, and IsLoading drops to false, when loading is judged done.
 * With a starting value that is the first TLocal callback; with only a key, it is once both types
 * have reported at least once.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Nine.Storage;

#pragma warning disable 67

namespace Nine.Service
{
	public abstract class ViewModel<T, TLocal> : INotifyPropertyChanged where T : class, IKeyed, new() where TLocal : class, IKeyed, new()
	{
		private T data;

		public T Data
		{
			get { return this.data; }
			private set
			{
				this.data = value;
				this.OnPropertyChanged(nameof(this.Data));
			}
		}

		private TLocal localData;

		public TLocal LocalData
		{
			get { return this.localData; }
			private set
			{
				this.localData = value;
				this.OnPropertyChanged(nameof(this.LocalData));
			}
		}

		private string key;

		public string Key
		{
			get { return this.key; }
			private set
			{
				// Keys that differ only in case under the current culture count as equal, so no
				// change is stored or announced.
				if (String.Equals(this.key, value, StringComparison.CurrentCultureIgnoreCase))
					return;

				this.key = value;
				this.OnPropertyChanged(nameof(this.Key));
			}
		}

		public virtual Task<T> Load()
		{
			return this.loadTcs.Task;
		}

		/// <summary>
		/// Handlers can fire repeatedly, so completion uses TrySetResult and only the first call
		/// sets the result.
		/// </summary>
		private readonly TaskCompletionSource<T> loadTcs = new TaskCompletionSource<T>();

		public ViewModel(T value, IStorage storage)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));

			// T is already known here, so only the TLocal callback decides when loading ends.
			this.Data = value;
			this.Key = value.GetKey();

			storage.On(this.Key, (T data) =>
			{
				if (data != null)
				{
					this.Data = data;
					this.OnChanged();
				}
			});

			storage.On(this.Key, (TLocal data) =>
			{
				if (data != null)
				{
					this.LocalData = data;
					this.OnChanged();
				}

				// Loading ends even when no local record exists (data null), returning the value
				// given at construction or a later one.
				this.loadTcs.TrySetResult(this.Data);
				this.IsLoading = false;
			});
		}

		public ViewModel(string key, IStorage storage)
		{
			if (String.IsNullOrEmpty(key))
				throw new ArgumentException(nameof(key));

			this.Key = key;

			// These flags are captured and shared by both handlers. Each turns true on its
			// handler's first callback and stays true.
			bool dataLoaded = false;
			bool localDataLoaded = false;

			storage.On(key, (T data) =>
			{
				dataLoaded = true;

				if (data != null)
				{
					this.Data = data;
					this.OnChanged();
				}

				if (dataLoaded && localDataLoaded)
				{
					// The result is the value just received, which is null when storage had no T.
					this.loadTcs.TrySetResult(data);
					this.IsLoading = false;
				}
			});

			storage.On(this.Key, (TLocal data) =>
			{
				localDataLoaded = true;

				if (data != null)
				{
					this.LocalData = data;
					this.OnChanged();
				}

				if (dataLoaded && localDataLoaded)
				{
					this.loadTcs.TrySetResult(this.Data);
					this.IsLoading = false;
				}
			});
		}

		public override string ToString()
		{
			// Without data, this falls back to object's ToString, which is the type name.
			return this.Data?.ToString() ?? base.ToString();
		}

		protected virtual void OnChanged()
		{
		}

		private bool isLoading = true;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Starts true and is set false only by the storage handlers.
		/// </summary>
		public bool IsLoading
		{
			get { return this.isLoading; }
			private set
			{
				if (this.isLoading == value)
					return;

				this.isLoading = value;

				this.OnPropertyChanged(nameof(this.IsLoading));
			}
		}

		/// <summary>
		/// The null-conditional call makes raising with no subscribers a no-op.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
