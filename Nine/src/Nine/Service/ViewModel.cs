/*
 * Base view model that wraps one keyed storage item, keeps Data in step with storage updates and
 * raises change notifications. Built from a value, it is ready at once. Built from a key, it stays
 * loading until storage first supplies the item or OnCreate provides one, and Load completes at
 * that point.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Nine.Storage;

#pragma warning disable 67

namespace Nine.Service
{
	public abstract class ViewModel<T> : INotifyPropertyChanged where T : class, IKeyed, new()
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

		private string key;

		public string Key
		{
			get	{ return this.key; }
			private set
			{
				// Keys that differ only in case count as equal, so no notification is raised for
				// them.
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

		private readonly TaskCompletionSource<T> loadTcs = new TaskCompletionSource<T>();

		public ViewModel(T value, IStorage storage)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));

			this.Data = value;
			this.Key = value.GetKey();
			this.IsLoading = false;
			this.loadTcs.TrySetResult(value);

			storage.On(this.Key, (T data) => 
			{
				if (data != null)
				{
					this.Data = data;
					this.OnChanged();
				}
			});
		}

		public ViewModel(string key, IStorage storage)
		{
			if (String.IsNullOrEmpty(key))
				throw new ArgumentException(nameof(key));

			this.Key = key;

			// When storage reports no item, OnCreate may supply a default, which is stored before
			// it is used. If OnCreate returns null, nothing changes and loading continues.
			storage.On(key, async (T data) =>
			{
				if (data == null)
				{
					data = this.OnCreate();

					if (data != null)
						await storage.Put(data);
				}

				if (data != null)
				{
					this.Data = data;
					
					// Only the first delivered item completes Load and clears IsLoading. Later
					// updates just replace Data.
					if (this.loadTcs.TrySetResult(data))
						this.IsLoading = false;

					this.OnChanged();
				}
			});
		}

		public override string ToString()
		{
			return this.Data?.ToString() ?? base.ToString();
		}

		protected virtual T OnCreate()
		{
			return null;
		}

		protected virtual void OnChanged()
		{
		}

		private bool isLoading = true;

		public event PropertyChangedEventHandler PropertyChanged;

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

		protected virtual void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
