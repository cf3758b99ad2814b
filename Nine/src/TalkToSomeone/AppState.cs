/*
 * Builds and owns the client graph for one account: storage, HTTP transport, blob stores, view
 * models and notification listeners, all exposed as readonly fields. The constructor creates these
 * in dependency order, then starts login and the app view model. A single static Instance is
 * tracked. When the transport raises Unauthorized or the profile raises LoggedOut, Invalidate
 * disposes that instance once, deletes the account from storage and posts the callback registered
 * with OnInvalidate. ClientInfoWrapper wraps the platform client info so that a missing provider
 * gives neutral values and reported info carries this app's version.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nine.Application;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Storage;
using Nine.Storage.Blobs;
using Nine.Storage.Syncing;
using Nine.Transport;

namespace TalkToSomeone
{
    public class AppState : IDisposable
    {
        public readonly IAppUI UI;
        public readonly IChatApp App;
        public readonly IMediaLibrary Media;
        public readonly IClientInfoProvider Info;
        public readonly ISyncSource Sync;
        public readonly IStorage Storage;
        public readonly ITransport Transport;
        public readonly IView View;
        public readonly IContentAddressableStorage Blob;
        public readonly IContentAddressableStorage LocalBlob; // those that should not go to the cloud but should be persisted locally
        public readonly MessagingConfig Config;

        public readonly AppViewModel AppViewModel;
        public readonly TransportListener TransportListener;

        public readonly MatchViewModel Match;

        public readonly Account Account;
        public readonly ProfileViewModel Profile;
        public string UserId
        {
            get { return Account.UserId; }
        }

        /// <summary>
        /// Created on first access, so contacts are not loaded from storage until something asks
        /// for the list; GetContact checks IsValueCreated so that it does not force this.
        /// </summary>
        private readonly Lazy<ContactListViewModel> _contactList;
        public ContactListViewModel ContactList
        {
            get { return _contactList.Value; }
        }

        /// <summary>
        /// Returns one cached view model per contact id. Under a race GetOrAdd may run the factory
        /// more than once, but only one result is stored and handed out.
        /// </summary>
        public MessageListViewModel GetMessageList(string contactId) =>
            _messageLists.GetOrAdd(contactId, this.CreateMessageListViewModel);

        MessageListViewModel CreateMessageListViewModel(string contactId) =>
            new MessageListViewModel(GetContact(contactId), TransportListener, this);

        readonly ConcurrentDictionary<string, MessageListViewModel> _messageLists = new ConcurrentDictionary<string, MessageListViewModel>();

        public ContactViewModel GetContact(string contactId)
        {
            // Searches only a list that already exists. If the list is not built or the id is not
            // in it, a new ContactViewModel is returned that the list does not share.
            if (_contactList.IsValueCreated)
            {
                var contact = _contactList.Value.Contacts.FirstOrDefault(c => c.Data.ContactId == contactId);
                if (contact != null)
                    return contact;
            }
            return new ContactViewModel(contactId, this);
        }

        public AppState(Account account, IView view, IChatApp app, IAppUI ui, IMediaLibrary media, IClientInfoProvider info, ClientOptions options = null, MessagingConfig config = null)
        {
            this.UI = ui;
            this.App = app;
            this.View = view;
            this.Media = media;
            this.Account = account;
            this.Config = config ?? new MessagingConfig();
            options = options ?? ClientOptions.Default;

            Info = new ClientInfoWrapper(info);
            // Transport is read through a lambda because it is assigned only below; the provider
            // gets the value later, after the constructor has set it.
            var storage = new StorageContainer(new ClientStorageProvider(() => Transport));

            Storage = storage;
            Sync = storage;
            Transport = new HttpTransport(options.Url, account.Token.ToString(), options.MessageHandler);
            Transport.Unauthorized += Invalidate;

            // UseMemoryStorage selects a blob store that is not persisted; otherwise blobs are
            // kept under a local Blobs folder. Either one backs LocalBlob, which the HTTP store
            // behind Blob also receives.
            IBlobStorage blobStorage;
            if (!options.UseMemoryStorage)
                blobStorage = new PortableBlobStorage(@"Blobs");
            else
                blobStorage = new MemoryBlobStorage();

            LocalBlob = new ContentAddressableStorage(blobStorage);
            Blob = new ContentAddressableStorage(new HttpBlobStorage(options.Url + "blob/", account.Token.ToString(), options.MessageHandler, LocalBlob, "https://cdn.example/blobs/"));

            // Connection state combines the transport, when it implements
            // IConnectionStateProvider, with an echo reconnector against the same URL.
            var connectionState = new ConnectionStateIndicator(new[]
            {
                Transport as IConnectionStateProvider,
                new EchoReconnector(options.Url),
            });

            Profile = new ProfileViewModel(this, Config);
            Profile.LoggedOut += Invalidate;

            // Match is also registered below as a notification listener, so it must exist before
            // the NotificationHandler is built.
            Match = new MatchViewModel(() => Profile, this, Config);

            TransportListener = new TransportListener(Transport);

            var notificationHandler = new NotificationHandler(Storage, TransportListener, new INotificationListener[]
            {
                new ContactNotificationListener(this),
                new MessageNotificationListener(this),
                Match,
            });

            AppViewModel = new AppViewModel(notificationHandler, () => Profile, this, connectionState);

            _contactList = new Lazy<ContactListViewModel>(() => new ContactListViewModel(this));

            // Login starts without being awaited and its task is ignored. AppViewModel.Start runs
            // last, so everything it uses is already wired.
            Account.Login(Transport, Info).Ignore();
            AppViewModel.Start();
        }


        /// <summary>
        /// Unsubscribes from Unauthorized first, so an event during teardown no longer reaches
        /// Invalidate. Then it disposes the listener before the transport it was built on.
        /// </summary>
        public void Dispose()
        {
            Transport.Unauthorized -= Invalidate;

            TransportListener.Dispose();
            (Transport as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Runs at most once per assigned Instance. The plain check skips the work cheaply, and
        /// CompareExchange lets only the caller that moves the flag from 0 to 1 dispose, delete and
        /// fire the callback. It acts on the current static instance, while the deletion uses this
        /// object's Account and Storage.
        /// </summary>
        void Invalidate()
        {
            ExceptionHandler.Try(async () =>
            {
                var instance = s_instance;
                if (instance == null)
                    return;

                if (s_instanceInvalidated != 0)
                    return;

                if (Interlocked.CompareExchange(ref s_instanceInvalidated, 1, 0) == 0)
                {
                    instance.Dispose();

                    await Account.Delete(Storage, null);

                    s_invalidate?.Invoke();
                }
            }).Ignore();
        }

        private static Action s_invalidate;

        /// <summary>
        /// Captures the caller's SynchronizationContext now, so the action later runs on that
        /// context even when invalidation completes on another thread. A later call replaces the
        /// earlier action.
        /// </summary>
        public static void OnInvalidate(Action action)
        {
            var syncContext = SynchronizationContext.Current;
            s_invalidate = () => syncContext.Post(state => ((Action) state)(), action);
        }

        static AppState s_instance;
        static int s_instanceInvalidated;

        public static AppState Instance
        {
            get { return s_instance; }
            // Setting a different object disposes the previous instance and re-arms invalidation
            // by clearing the flag; assigning the same object does nothing.
            set
            {
                var current = s_instance;
                if (current != value)
                {
                    current?.Dispose();

                    s_instance = value;
                    s_instanceInvalidated = 0;
                }
            }
        }
    }

    /// <summary>
    /// Wraps a platform info provider that may be null.
    /// </summary>
    class ClientInfoWrapper : IClientInfoProvider
    {
        private readonly IClientInfoProvider _provider;
        /// <summary>
        /// Read once at construction and written onto every ClientInfo that GetAsync returns,
        /// replacing whatever version the provider set.
        /// </summary>
        private readonly string _version = AppViewModel.Version;
        
        public ClientInfoWrapper(IClientInfoProvider provider)
        {
            _provider = provider;
        }

        public PlatformName Platform => _provider?.Platform ?? PlatformName.None;

        public Task<string> GetPushNotificationChannelAsync()
        {
            // With no provider there is no push channel, and the task completes with null.
            return _provider?.GetPushNotificationChannelAsync() ?? Task.FromResult<string>(null);
        }

        public async Task<ClientInfo> GetAsync()
        {
            if (_provider == null)
                return null;

            var clientInfo = await _provider.GetAsync();
            if (clientInfo != null)
                clientInfo.ClientVersion = _version;
            
            return clientInfo;
        }
    }
}
