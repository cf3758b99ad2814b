/*
 * Builds one configured dependency-injection container per profile name and caches it, so each
 * profile shares a single container. Get stores a LazyAsync in a concurrent dictionary keyed by
 * profile name, and callers awaiting the same entry share the result of one CreateAsync run.
 * GetNew uses a fresh random profile name, so every call builds a separate container. CreateAsync
 * first runs the setup hooks, then authenticates, creates or restores the client identity, gives
 * that identity to the storage provider, maps the services, freezes the container and may start
 * follow-up work. Invalidate drops a cached entry so the next Get rebuilds it.
 */
using Nine;
using Nine.Application;
using Nine.Formatting;
using Nine.Injection;
using Nine.Service;
using Nine.Service.Advertising;
using Nine.Service.Authentication;
using Nine.Service.Http;
using Nine.Service.Messaging;
using Nine.Storage;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using TalkToSomeone.Resources;
using TalkToSomeone.ViewModels;

namespace TalkToSomeone
{
	public class Dependencies
	{
		private static Endpoint defaultEndpoint = new Endpoint("https://service.example/api/");
		public static bool ThrowOnCreationFailure = false;
		private IContainer _container;

		public static event Action<IContainer> Setup;

		public static IContainer Current { get; private set; }

		#region Static

		private static readonly ConcurrentDictionary<string, LazyAsync<Dependencies>> instances = new ConcurrentDictionary<string, LazyAsync<Dependencies>>();

		private Dependencies()
		{
		}

		/// <summary>
		/// Looks only at the default profile and returns null if there is no entry for it or its
		/// creation has not produced a value yet.
		/// </summary>
		private static IContainer TryGet()
		{
			Dependencies cur;
			LazyAsync<Dependencies> lazy;
			if (!instances.TryGetValue(Credential.Default, out lazy) || !lazy.TryGetValue(out cur)) return null;
			return cur._container;
		}

		/// <summary>
		/// Gets or instatiates a singleton service
		/// </summary>
		public static async Task<IContainer> Get(string profileName = null, Endpoint endpoint = null, Action<IContainer> setup = null)
		{
			profileName = profileName ?? Credential.Default;
			// The factory captures endpoint and setup from the first call for a profile. Later
			// calls for the same profile get the cached container, and whatever endpoint or setup
			// they pass is ignored.
			var dependencies = await instances.GetOrAdd(profileName, key => new LazyAsync<Dependencies>(() => CreateAsync(profileName, endpoint, setup))).GetValueAsync();
			return dependencies._container;
		}

		public static Task<IContainer> GetNew(Endpoint endpoint, Action<IContainer> setup = null)
		{
			// The "N" format yields 32 hex digits with no hyphens. Each name is unique, so the
			// cache never returns an existing container, and every container gets its own storage
			// folder.
			return Get(Guid.NewGuid().ToString("N"), endpoint, setup);
		}

		public static Task<IContainer[]> GetNew(Endpoint endpoint, int count, Action<IContainer> setup = null)
		{
			// For example, count 3 builds three independent containers concurrently. A count of 0
			// yields an empty array.
			return Task.WhenAll(Enumerable.Range(0, count).Select(i => GetNew(endpoint, setup)));
		}

		public static T TryGet<T>(params object[] parameterOverrides) where T : class
		{
			var container = TryGet();
			return container == null ? null : container.Get<T>(parameterOverrides);
		}

		public static bool Invalidate(string profileName = null)
		{
			profileName = profileName ?? Credential.Default;
			LazyAsync<Dependencies> lazy;
			// Returns false when the profile has no entry. The removed container is not cleared
			// from Current.
			return instances.TryRemove(profileName, out lazy);
		}

		public static async Task<T> Get<T>(string profileName = null, Endpoint endpoint = null, Action<IContainer> setup = null) where T : class
		{
			return (await Get(profileName, endpoint, setup)).Get<T>();
		}

		public static async Task<T> GetNew<T>(Endpoint endpoint = null, Action<IContainer> setup = null) where T : class
		{
			return (await GetNew(endpoint, setup)).Get<T>();
		}

		private static async Task<Dependencies> CreateAsync(string profileName = null, Endpoint endpoint = null, Action<IContainer> setup = null)
		{
			#region Dependency configuration

			// Configure dependency injection container

			profileName = profileName ?? Credential.Default;
			endpoint = endpoint ?? defaultEndpoint;
			var container = new Container
			{
				EqualityComparer = new KeyedEqualityComparer(),
			};

			// The hooks run before anything is resolved, so they can supply IAppUI,
			// MessagingConfig and IClientInfoProvider, which are read just below. The per-call
			// setup runs before the static Setup event.
			if (setup != null)
				setup(container);
			if (Setup != null)
				Setup(container);

			container.Map<Nine.Formatting.ITextConverter>(new GeoLocationConverter());

			var ui = container.Get<IAppUI>();
			var storageProvider = new StorageProvider(profileName);
			var storage = new Nine.Storage.Storage(storageProvider);
			var authenticators = new List<IAuthenticator>();
			var config = container.Get<MessagingConfig>();
			// A basic authenticator is added only when both the user id and the password are
			// non-empty. The guest authenticator is always added, and always last.
			if (!string.IsNullOrEmpty(config.UserId) && !string.IsNullOrEmpty(config.Password))
				authenticators.Add(new BasicAuthenticator(config.UserId, config.Password));
			authenticators.Add(new GuestAuthenticator(storage, endpoint.Url, endpoint.MessageHandler));

			#endregion

			var id = await PersistedAuthenticator.GetAsync(storage, profileName, authenticators.ToArray());

			#region Client Identity creation (user registration)

			// Configure/create (user registration) client identity

			var exceptionCount = 0;
			// Non-network errors are shown and end the attempt by returning false. Network errors
			// return true after one second. Because exceptionCount++ > 1 first holds on the third
			// network error (count 2), the ConnectFailed prompt appears from then on, or false is
			// returned when ThrowOnCreationFailure is set.
			var identity = await ClientIdentity.GetOrCreateAsync(endpoint, id, storage, new ClientInfoWrapper(container.Get<IClientInfoProvider>()), profileName, async e =>
			{
				if (!ExceptionHandler.IsNetworkException(e))
				{
					await ui.Confirm(":(", e.Message, StringTable.Yes);
					return false;
				}

				if (exceptionCount++ > 1)
				{
					if (ThrowOnCreationFailure)
						return false;
					await ui.Confirm(":(", StringTable.ConnectFailed, StringTable.Yes);
				}
				await Task.Delay(1000); // let the user try again or something
				return true;
			}, container.Get<TextConverter>());

			var syncSource = new HttpSyncSource(endpoint.Url, identity.AuthenticatedMessageHandler, container.Get<TextConverter>());

			// These are set only once the identity exists, because synced storages created later
			// read Client.
			storageProvider.Client = identity.Client;
			storageProvider.Identity = identity;
			storageProvider.Sync = syncSource;

			#endregion

			#region Blob and Content-Addressable storage

			// Configure blob and content-addressable storage

			var blobStorage = StorageProvider.UseMemoryStorage ? (IBlobStorage)new MemoryBlobStorage() : new FileBlobStorage("Blobs");
			var contentAddressableLocalStorage = new ContentAddressableStorage(blobStorage);
			// The remote blob storage sits under the identity endpoint's "blob/" path and is
			// backed by the local content-addressable store.
			var contentAddressableStorage = new ContentAddressableStorage(new HttpBlobStorage(identity.Endpoint.Url + "blob/", identity.AuthenticatedMessageHandler, contentAddressableLocalStorage, "http://cdn.example/blobs/", "https://storage.example/blobs/"));

			#endregion

			#region Map dependencies

			container.Map(syncSource)
				.Map(identity.Client)
				.Map(endpoint)
				.Map(identity)
				.Map(storageProvider)
				.Map<IStorageProvider>(storageProvider)
				.Map<IClientIdentity>(identity)
				.Map<IStorage>(storage)
				.Map<ISyncSource>(storage)
				.Map(blobStorage)
				.Map<IContentAddressableStorage>(contentAddressableStorage)
				.Map<IConnectionStateProvider>(new ConnectionStateProvider(syncSource, identity.Client as IConnectionStateProvider))
				.MapAll<INotificationListener>(new[] { typeof(Dependencies).GetTypeInfo().Assembly });

			// Every map is registered before this point. The view model and notification handler
			// below are resolved afterwards.
			container.Freeze();

			#endregion

			if (config.ShowFirstTimeExperience)
				await container.Get<AppViewModel>().FirstTimeUserExperience();

			if (!config.SuppressNotification)
				container.Get<NotificationHandler>().Start();

			// Set only after a creation finishes, and overwritten by each new container, including
			// those from GetNew.
			Current = container;
			return new Dependencies { _container = container };
		}

		#endregion
	}
}
