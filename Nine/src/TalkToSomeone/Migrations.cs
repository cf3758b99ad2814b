/*
 * Moves data from older folder layouts into per-type SQLite files under "db", then deletes the old
 * folders. The folder that exists picks the reader: "Json" selects PersistedStorage; otherwise
 * "Data" selects DirectoryStorage, which reads the listed types through the data protector. The
 * credential is read first to find the user id. Without an id nothing is copied, but the folders
 * are still removed. With one, credentials are copied in full, then messages are converted to the
 * current Message shape within a 60-second limit. Each copy pages through partitions when the
 * source supports them, or else through pages of 20.
 */
using Newtonsoft.Json;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nine.Application;
using Nine.Formatting;
using Nine.Service.Messaging;
using Nine.Storage;
using Nine.Storage.Batching;
using Nine.Storage.Compatibility;

namespace TalkToSomeone
{
    public static class Migrations
    {
        /// <summary>
        /// One JSON formatter with no converters is used both to read the old persisted files and
        /// to write the SQLite stores.
        /// </summary>
        private static readonly IFormatter _formatter = new JsonFormatter(null, new JsonConverter[0]);
        private static readonly TimeSpan _maxMigrationTime = TimeSpan.FromSeconds(60);
        private static readonly List<Type> _protectedTypes = new List<Type> {typeof (Credential), typeof (Profile), typeof (Message), typeof (MessageData)};

        /// <summary>
        /// Any exception from the core, such as from invalid base64 in a guest token, is swallowed.
        /// If it is thrown before the final deletes, the old folders stay and a later call finds
        /// them again.
        /// </summary>
        public static async Task MigrateToSqlite(IFileStorage storage, IDataProtecter dataProtector)
        {
            try
            {
                await MigrateToSqliteCore(storage, dataProtector);
            }
            catch
            {
                // ignored
            }
        }

        private static async Task MigrateToSqliteCore(IFileStorage storage, IDataProtecter dataProtector)
        {
            var json = await FileSystem.Current.LocalStorage.CheckExistsAsync("Json");
            var data = await FileSystem.Current.LocalStorage.CheckExistsAsync("Data");
            // There is nothing to migrate unless at least one old folder exists; when both exist,
            // "Json" wins.
            if (json != ExistenceCheckResult.FolderExists && data != ExistenceCheckResult.FolderExists)
                return;

            var isPersisted = json == ExistenceCheckResult.FolderExists;
            var credentialStore = GetPreviousStorage<Credential>(isPersisted, storage, dataProtector);
            // Reads the record stored under the key Default, which is the key Credential.GetKey
            // gives when ProfileName is null.
            var credential = await credentialStore.Get(Credential.Default);
            var userId = TryGetUserId(credential);

            if (userId != null)
            {
                // The token and Task.Delay share the 60-second limit. WhenAny returns when the
                // message copy finishes or the delay ends, whichever comes first, and the copy
                // then stops at its next cancellation check.
                var cts = new CancellationTokenSource(_maxMigrationTime);
                // Credentials are copied without the time limit and before any message.
                await MigrateToSqlite(credentialStore);

                // Note: put a timeout on this transfer operation.
                try
                {
                    await Task.WhenAny(
                        Task.Delay(_maxMigrationTime),
                        MigrateMessageToSqlite(
                            userId,
                            GetPreviousStorage<MessageData>(isPersisted, storage, dataProtector),
                            cts.Token));
                }
                catch
                {
                    // ignored
                }
            }

            // Deletion runs whether or not a user id was found and whether or not the message copy
            // finished in time.
            await SafeDeleteFolder("Json");
            await SafeDeleteFolder("Data");
        }

        private static string TryGetUserId(Credential credential)
        {
            if (credential == null)
                return null;

            // A stored user id is used as is. Otherwise only a guest schema, in any letter case,
            // with a non-empty token can yield an id.
            if (!string.IsNullOrEmpty(credential.UserId))
                return credential.UserId;

            // Guest account
            if ("guest".Equals(credential.Schema, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(credential.Token))
            {
                    // The token is base64 and is decoded to UTF-8 text. The id is the text before
                    // its first colon; with no colon the result is null. Invalid base64 throws out
                    // of the whole migration.
                    var bytes = Convert.FromBase64String(credential.Token);
                    var decoded = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);

                    var index = decoded.IndexOf(":");
                    if (index >= 0)
                    {
                        return decoded.Substring(0, index);
                    }

                    return null;
            }

            return null;
        }

        private static IStorage<T> GetPreviousStorage<T>(bool isPersisted, IFileStorage storage, IDataProtecter dataProtector)
            where T : class, IKeyed, new()
        {
            // Credential, Profile and Message (read here as MessageData) are stored encrypted in
            // the folder layout, so they must be read through the data protector.
            var isProtected = _protectedTypes.Contains(typeof (T));
            // Only DirectoryStorage takes the protector and the IsProtected flag; PersistedStorage
            // reads the "Json" files with the shared formatter.
            if (isPersisted)
                return new PersistedStorage<T>(_formatter, "Json");
            else
                return new DirectoryStorage<T>(storage, "Data", dataProtector) { IsProtected = isProtected };
        }

        private static async Task MigrateToSqlite<T>(IStorage<T> from)
            where T : class, IKeyed, new()
        {
            var folder = "db";
            await FileSystem.Current.LocalStorage.CreateFolderAsync(folder, CreationCollisionOption.OpenIfExists);
            // ReplaceExisting starts each type's database file fresh, so a rerun does not add to
            // an earlier partial copy.
            var file = await FileSystem.Current.LocalStorage.CreateFileAsync(Path.Combine(folder, typeof (T).Name), CreationCollisionOption.ReplaceExisting);
            var to = new SqliteStorage<T>(file.Path, ClientStorageProvider.SqlitePlatform, _formatter);

            // Partitioned sources are read partition by partition; other sources fall back to All
            // with pages of 20.
            var data = from as IPartitionedDataSource<T>;
            if (data != null)
            {
                var partitions = await data.GetPartitions();
                foreach (var partition in partitions)
                {
                    var enumerator = data.GetValues(partition);
                    while (enumerator.HasMore)
                    {
                        var page = await enumerator.LoadMoreAsync();
                        // A page's items are added concurrently, and the page must finish before
                        // the next one loads.
                        await Task.WhenAll(page.Select(item => to.Add(item)));
                    }
                }
            }
            else
            {
                var enumerator = from.All(20);
                while (enumerator.HasMore)
                {
                    var page = await enumerator.LoadMoreAsync();
                    await Task.WhenAll(page.Select(item => to.Add(item)));
                }
            }
        }

        private static async Task MigrateMessageToSqlite(string userId, IStorage<MessageData> from, CancellationToken cancellation)
        {
            // To always holds the other party. For user u1, a message From u2 To u1 is stored with
            // To u2, while one From u1 keeps its To. The older Image and Audio fields fill in when
            // ImageId or AudioId is null.
            Func<MessageData, Message> convert = m => new Message()
            {
                From = m.From,
                To = userId == m.From ? m.To : m.From,
                UserId = userId,
                Status = m.Status,
                ImageId = m.ImageId ?? m.Image,
                AudioId = m.AudioId ?? m.Audio,
                AudioDuration = m.AudioDuration,
                ContactCard = m.ContactCard,
                Id = m.Id,
                PromotionUrl = m.PromotionUrl,
                Text = m.Text,
                Time = m.Time
            };

            var folder = "db";
            await FileSystem.Current.LocalStorage.CreateFolderAsync(folder, CreationCollisionOption.OpenIfExists);
            // Message data goes to its own file named after Message, replacing any earlier one.
            var file = await FileSystem.Current.LocalStorage.CreateFileAsync(Path.Combine(folder, typeof (Message).Name), CreationCollisionOption.ReplaceExisting);
            var to = new SqliteStorage<Message>(file.Path, ClientStorageProvider.SqlitePlatform, _formatter);

            var data = from as IPartitionedDataSource<MessageData>;
            if (data != null)
            {
                var partitions = await data.GetPartitions();
                // Cancellation is checked after the partitions are listed, before each partition
                // and before each page, so at most the page in progress finishes after the limit.
                if (cancellation.IsCancellationRequested)
                    return;
                foreach (var partition in partitions)
                {
                    if (cancellation.IsCancellationRequested)
                        return;
                    var enumerator = data.GetValues(partition);
                    while (enumerator.HasMore)
                    {
                        if (cancellation.IsCancellationRequested)
                            return;
                        var page = await enumerator.LoadMoreAsync();
                        await Task.WhenAll(page.Select(item => to.Add(convert(item))));
                    }
                }
            }
            else
            {
                // The unpartitioned path checks cancellation before each page of 20.
                var enumerator = from.All(20);
                while (enumerator.HasMore)
                {
                    if (cancellation.IsCancellationRequested)
                        return;
                    var page = await enumerator.LoadMoreAsync();
                    await Task.WhenAll(page.Select(item => to.Add(convert(item))));
                }
            }
        }

        private static async Task SafeDeleteFolder(string name)
        {
            try
            {
                // Any failure in lookup or delete is swallowed, so the second folder's deletion
                // still runs.
                var folder = await FileSystem.Current.LocalStorage.GetFolderAsync(name);
                if (folder != null)
                {
                    await folder.DeleteAsync();
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Old message shape, used only as a migration source. GetKey combines sender, time and id.
        /// </summary>
        private class MessageData : IKeyed
        {
            public TimeSpan AudioDuration { get; set; }

            public string AudioId { get; set; }

            public string ContactCard { get; set; }

            public string From { get; set; }

            public string Id { get; set; }

            public string Audio { get; set; }

            public string Image { get; set; }

            public string ImageId { get; set; }

            public string PromotionUrl { get; set; }

            public MessageStatus Status { get; set; }

            public string Text { get; set; }

            public DateTime Time { get; set; }

            public string To { get; set; }

            public string UserId { get; set; }

            public string GetKey()
            {
                return StorageKey.Get(From, Time, Id);
            }
        }

        /// <summary>
        /// Old credential shape. GetKey falls back to Default when ProfileName is null, and that is
        /// the key MigrateToSqliteCore reads.
        /// </summary>
        private class Credential : IKeyed
        {
            public static readonly string Default = "Default";
            public string UserId { get; set; }

            public string Password { get; set; }

            public string Schema { get; set; }

            public string Token { get; set; }

            public string ProfileName { get; set; }

            public string Name { get; set; }

            public string GetKey()
            {
                return ProfileName ?? Default;
            }
        }
    }
}
