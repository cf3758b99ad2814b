/*
 * Supplies storage per entity type for one profile. Each type gets an SQLite file under the
 * profile's folder, or an in-memory store when UseMemoryStorage is set. Stores are wrapped in
 * ObservableStorage, and types listed in syncedTypes are wrapped again in a SyncedStorage that
 * talks to the server through Client. Client, Identity and Sync must be assigned before synced or
 * bootstrapped storage is created, since those paths read them. Update forces a type's storage to
 * exist, then pulls a key range for synced types.
 */
using Nine.Formatting;
using Nine.Service;
using Nine.Service.Advertising;
using Nine.Service.Authentication;
using Nine.Service.Messaging;
using Nine.Storage;
using PCLStorage;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace TalkToSomeone
{
	public class StorageProvider : StorageProviderBase
	{
		/// <summary>
		/// For testing purposes only.
		/// </summary>
		public static bool UseMemoryStorage = false;
		public static bool BootstrapTestData = false;
		public static SQLite.Net.Interop.ISQLitePlatform SqlitePlatform;

		public IClientIdentity Identity { get; set; }
		public ISyncSource Sync { get; set; }
		public IServiceClient Client { get; set; }

		/// <summary>
		/// Keys are the synced types. Each value is assigned to UnsyncedProperties: Contact lists
		/// three properties and the other types list null.
		/// </summary>
		private static readonly Dictionary<Type, string[]> syncedTypes = new Dictionary<Type, string[]>
		{
			{ typeof(Contact), new[] { "Time", "UnreadCount", "LastMessage" } },
			{ typeof(Nine.Service.Messaging.Profile), null },
			{ typeof(AdSettings), null },
			{ typeof(ThemeImage), null },
		};

		private readonly string profileName;
		private readonly ConcurrentDictionary<Type, object> syncedStorages = new ConcurrentDictionary<Type, object>();

		public StorageProvider(string profileName = null)
		{
			this.profileName = profileName;
		}

		protected override async Task<IStorage<T>> CreateAsync<T>()
		{
			var storage = await CreateCoreAsync<T>().ConfigureAwait(false);

			if (BootstrapTestData)
			{
				// The as-casts yield null for any other T, and each Bootstrap returns at once on
				// null, so only the matching type gets test data. This path skips the sync
				// wrapper.
				await Task.WhenAll(Bootstrap(storage as IStorage<Contact>), Bootstrap(storage as IStorage<Message>));
				return new ObservableStorage<T>(storage, false);
			}

			storage = new ObservableStorage<T>(storage, false);
			if (syncedTypes.ContainsKey(typeof(T)))
			{
				var typedStorage = new SyncedStorage<T>(storage, new OnlineStorage<T>(Client))
				{
					UnsyncedProperties = syncedTypes[typeof(T)],
				};
				if (typeof(T) == typeof(Message))
				{
					typedStorage.SyncOnWrite = false;
					typedStorage.Removing = m => ((Message)(object)m).IsSent;
				}
				if (typeof(T) == typeof(ThemeImage))
				{
					typedStorage.SyncOnWrite = true;
					typedStorage.Removing = m => false;
				}
				// Recorded so that Update can find the wrapper. TryAdd keeps the first entry if a
				// type is created twice.
				syncedStorages.TryAdd(typeof(T), storage = typedStorage);
			}
			return storage;
		}

		private async Task<IStorage<T>> CreateCoreAsync<T>() where T : class, IKeyed, new()
		{
			if (UseMemoryStorage)
				return new MemoryStorage<T>();

			var folderName = "db";
			// For example, profile "abc" gives "abc/db/Contact". A null or default profile
			// (compared case-insensitively) gives "db/Contact". OpenIfExists reuses existing
			// folders and files.
			if (profileName != null && !Credential.Default.Equals(profileName, StringComparison.OrdinalIgnoreCase))
				folderName = profileName + "/" + folderName;
			await FileSystem.Current.LocalStorage.CreateFolderAsync(folderName, CreationCollisionOption.OpenIfExists);
			var path = Path.Combine(folderName, typeof(T).Name);
			var file = await FileSystem.Current.LocalStorage.CreateFileAsync(path, CreationCollisionOption.OpenIfExists);
			return new SqliteStorage<T>(file.Path, SqlitePlatform);
		}

		public async Task Update<T>(string minKey = null, string maxKey = null) where T : class, IKeyed, new()
		{
			// Ensures the storage exists first, so syncedStorages is populated before the lookup.
			// Types that are not synced do nothing further.
			await GetAsync<T>();
			object storage;
			if (syncedStorages.TryGetValue(typeof(T), out storage))
				await ((SyncedStorage<T>)storage).Update(minKey, maxKey);
		}

		/// <summary>
		/// Waits two seconds and passes the task to ExceptionHandler.Try only if it is still
		/// running.
		/// </summary>
		private async void ShowProgress(Task task)
		{
			await Task.Delay(TimeSpan.FromSeconds(2));
			if (task.IsCompleted || task.IsCanceled || task.IsFaulted)
				return;
			ExceptionHandler.Try(() => task);
		}

		private async Task Bootstrap(IStorage<Message> storage)
		{
			if (storage == null)
				return;
			var time = new DateTime(2015, 1, 1);
			// Writes 1000 messages. Even i come from testcontact and odd i from the user, and each
			// message's time is one second later than the previous one's, in the order they are
			// created.
			await Task.WhenAll(Enumerable.Range(0, 1000).Select(i =>
				storage.Put(new Message
				{
					Time = time = time.AddSeconds(1),
					Text = "msg " + i,
					From = i % 2 == 0 ? "testcontact" : Identity.UserId,
					To = i % 2 == 0 ? Identity.UserId : "testcontact",
					Status = MessageStatus.Received,
					UserId = Identity.UserId,
				})
			));
		}

		/// <summary>
		/// Creats contacts used for testing.
		/// </summary>
		private async Task Bootstrap(IStorage<Contact> storage)
		{
			if (storage == null)
				return;
			await storage.Put(new Contact
			{
				Name = "Test Contact",
				ContactId = "testcontact",
				UserId = Identity.UserId,
			});
		}
	}
}
