/*
 * Bundles the services a messaging session uses (storage, UI, media, service client, sync, blob
 * stores, identity and config) into one object filled in by the constructor. Only LocalBlob can be
 * reassigned afterwards, and only from within the assembly.
 */
using Nine.Imaging;
using Nine.Injection;
using Nine.Service.Http;
using Nine.Storage;

namespace Nine.Service.Messaging
{
	/// <summary>
	/// Represents a messaging context.
	/// </summary>
	public class MessagingContext
	{
		public IChatUI App { get; private set; }
		public Application.IAppUI UI { get; private set; }
		public Application.IMediaLibrary Media { get; private set; }
		public Service.IServiceClient Client { get; private set; }
		public ISyncSource Sync { get; private set; }
		public IStorage Storage { get; private set; }
		public IContentAddressableStorage Blob { get; private set; }
		public IContentAddressableStorage LocalBlob { get; internal set; }
		public IClientIdentity Identity { get; private set; }
		public MessagingConfig Config { get; private set; }

		public string UserId
		{
			// Reads through to Identity, so a null identity makes this getter throw.
			get { return Identity.UserId; }
		}

		public MessagingContext(IStorage storage,
			Nine.Application.IAppUI ui,
			Nine.Application.IMediaLibrary media,
			Nine.Service.IServiceClient client, 
			ISyncSource sync,
			IContentAddressableStorage blob,
			IChatUI app,
			Nine.Service.Http.HttpSyncSource notification,
			ClientIdentity identity,
			MessagingConfig config)
		{
			App = app;
			Config = config;

			Storage = storage;
			UI = ui;
			Media = media;
			Client = client;
			Sync = sync; 
			Identity = identity;
			Blob = blob;
			// Unwraps blob to reach its cache; a blob of another concrete type throws
			// InvalidCastException, and a null blob throws NullReferenceException.
			LocalBlob = (IContentAddressableStorage)((HttpBlobStorage)((ContentAddressableStorage)blob).Blob).Cache;
		}
	}
}
