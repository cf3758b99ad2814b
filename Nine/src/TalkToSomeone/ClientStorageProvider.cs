/*
 * Builds the per-type storage stack for the client. The innermost layer is a SQLite store shared
 * per type when SqlitePlatform is set, and a fresh in-memory store otherwise. That layer is
 * wrapped in ObservableStorage. Types listed in _syncedTypes are then wrapped once more in
 * SyncedStorage, which pairs the local store with an OnlineStorage built from the transport
 * factory. SqlitePlatform has to be assigned before the first request for a type, because the
 * SQLite store for each type is cached after its first creation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Nine.Formatting;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Storage;
using Nine.Transport;
using PCLStorage;
using SQLite.Net.Interop;

namespace TalkToSomeone
{
    public class ClientStorageProvider : StorageProvider
    {
        /// <summary>
        /// Keys are the types that get a SyncedStorage layer. Contact's array is handed over as
        /// UnsyncedProperties, and the other two entries pass null.
        /// </summary>
        static readonly Dictionary<Type, string[]> _syncedTypes = new Dictionary<Type, string[]>
        {
            {typeof(Contact), new [] { "Time", "UnreadCount", "LastMessage" }},
            {typeof(Profile), default(string[])},
            {typeof(Connect), default(string[])},
        };

        /// <summary>
        /// Looks up CreateCore by name among the declared methods. First throws if no method has
        /// that name, and it takes whichever method comes first if several share it.
        /// </summary>
        static readonly System.Reflection.MethodInfo _createCore = typeof(ClientStorageProvider)
            .GetTypeInfo().DeclaredMethods.First(m => m.Name == nameof(CreateCore));

        static readonly IFormatter s_formatter = new JsonFormatter();
        readonly Func<ITransport> _transport;

        public static ISQLitePlatform SqlitePlatform { get; set; }

        public ClientStorageProvider(Func<ITransport> transport=null)
        {
            _transport = transport;
        }

        protected override Task<IStorage<T>> CreateAsync<T>()
        {
            // Closes CreateCore over T at runtime so that its class, IKeyed and new() constraints
            // can be applied. A T that breaks those constraints fails inside MakeGenericMethod.
            return (Task<IStorage<T>>)_createCore.MakeGenericMethod(typeof(T)).Invoke(this, null);
        }

        async Task<IStorage<T>> CreateCore<T>() where T : class, IKeyed, new()
        {
            IStorage<T> storage = await CreateCoreInner<T>().ConfigureAwait(false);

            // Add observable storage
            storage = new ObservableStorage<T>(storage);

            if (_syncedTypes.ContainsKey(typeof(T)))
            {
                // Gives the layering synced → observable → local. The transport factory is called
                // once for each synced store created.
                var synced = new SyncedStorage<T>(storage, new OnlineStorage<T>(_transport()))
                {
                    UnsyncedProperties = _syncedTypes[typeof(T)],
                };
                if (typeof(T) == typeof(Message))
                {
                    // Smart Sync
                    synced.SyncOnWrite = false;
                    synced.Removing = (T m) => (m as Message).IsSent;
                }
                else if (typeof(T) == typeof(Connect))
                {
                    // Connect should only be synced when explicitly asked for
                    synced.SyncOnWrite = false;
                }
                storage = synced;
            }

            return storage;
        }

        Task<IStorage<T>> CreateCoreInner<T>()
        {
            // Without a platform, each call returns a new, unshared MemoryStorage.
            if (SqlitePlatform == null)
                return Task.FromResult<IStorage<T>>(new MemoryStorage<T>());

            return Sqlite<T>.Database.Value;
        }

        class Sqlite<T>
        {
            /// <summary>
            /// A static field in a generic class gives one Lazy per T, so Create runs at most once
            /// per type. Every later caller receives that same task, even if it faulted.
            /// </summary>
            public static Lazy<Task<IStorage<T>>> Database = new Lazy<Task<IStorage<T>>>(Create);

            static async Task<IStorage<T>> Create()
            {
                // Create a folder to store our objects
                var folder = "db";
                await FileSystem.Current
                                .LocalStorage
                                .CreateFolderAsync(folder, CreationCollisionOption.OpenIfExists);

                // Create a file for this type
                var path = Path.Combine(folder, typeof(T).Name);
                var file = await FileSystem.Current
                                           .LocalStorage
                                           .CreateFileAsync(path, CreationCollisionOption.OpenIfExists);

                return new SqliteStorage<T>(file.Path, SqlitePlatform, s_formatter);
            }
        }
    }
}
