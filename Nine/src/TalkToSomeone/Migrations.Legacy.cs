/*
 * Copies data from the older folder stores, "Json" or "Data", into per-type SQLite files under
 * "db", then removes those folders. MigrateToSqlite wraps MigrateToSqliteCore so that no exception
 * escapes. The core picks the source layout, reads the Default credential and resolves a user id
 * from it. It then copies credentials and races the message copy against a 60 second limit,
 * converting each MessageData row into a Message owned by that user. The old folders are deleted
 * only when no user id was found or the message copy finished in time, so an interrupted run is
 * tried again on a later start.
 */
using Nine.Formatting;
using Nine.Service.Authentication;
using Nine.Service.Messaging;
using Nine.Storage;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TalkToSomeone
{
    public static class Migrations
    {
        /// <summary>
        /// Drives both the cancellation token and the Task.Delay race in MigrateToSqliteCore, so
        /// the message copy stops soon after the race gives up on it.
        /// </summary>
        private static readonly TimeSpan _maxMigrationTime = TimeSpan.FromSeconds(60);
        /// <summary>
        /// These types are read with IsProtected set when the source is the "Data" directory store;
        /// the "Json" store does not consult this list.
        /// </summary>
        private static readonly List<Type> _protectedTypes = new List<Type>
        {
            typeof(Credential),
            typeof(Profile),
            typeof(Message),
        };

        /// <summary>
        /// Migrate json files and data files to sqlite.
        /// </summary>
        /// <param name="storage"></param>
        /// <param name="dataProtector"></param>
        /// <returns></returns>
        public static async Task MigrateToSqlite(IFileStorage storage, IDataProtecter dataProtector)
        {
            // Any failure, such as a malformed guest token or a storage error, is swallowed here,
            // so callers can await this without a try block.
            try
            {
                await MigrateToSqliteCore(storage, dataProtector);
            }
            catch
            { }
        }

        private static async Task MigrateToSqliteCore(IFileStorage storage, IDataProtecter dataProtector)
        {
            // is Json file exsits?
            var json = await FileSystem.Current.LocalStorage.CheckExistsAsync("Json");

            // is Data file exists?
            var data = await FileSystem.Current.LocalStorage.CheckExistsAsync("Data");
            // When neither folder exists there is nothing to migrate and nothing to delete.
            if (json != ExistenceCheckResult.FolderExists &&
                data != ExistenceCheckResult.FolderExists)
                return;

            // "Json" wins when both folders exist; the "Data" store is then never read, but both
            // folders are still removed at the end.
            var isPersisted = json == ExistenceCheckResult.FolderExists;

            // check credential migration
            var credentialStore = GetPreviousStorage<Credential>(isPersisted, storage, dataProtector);
            // Only the credential under Credential.Default is used to find the user, although the
            // whole credential store is copied below.
            var credential = await credentialStore.Get(Credential.Default);
            // A null id skips all copying and falls through to deleting the old folders.
            var userId = TryGetUserId(credential);

            // userId is empty? we can't do more migration.
            if (userId != null)
            {
                // Migrate Credential with userId
                var cts = new CancellationTokenSource(_maxMigrationTime);
                // Runs before the message copy and outside its time limit, so credentials reach
                // SQLite even if messages later time out.
                await MigrateToSqlite(credentialStore);
                try
                {
                    // max migration time, since the message might be too many.
                    var messages = MigrateMessageToSqlite(userId, GetPreviousStorage<MessageData>(isPersisted, storage, dataProtector), cts.Token);
                    // WhenAny does not stop the losing task. If the delay wins, the copy keeps
                    // running until it next checks the token, which was set to cancel at the same
                    // 60 seconds.
                    await Task.WhenAny(Task.Delay(_maxMigrationTime), messages);

                    // failed or out of time: the old folders stay, so a later start migrates again.
                    if (messages.Status != TaskStatus.RanToCompletion || cts.IsCancellationRequested)
                        return;
                }
                catch
                {
                    // ignore errors
                }
            }

            // remove previous data
            await SafeDeleteFolder("Json");
            await SafeDeleteFolder("Data");
        }

        /// <summary>
        /// Returns UserId when it is set. Otherwise, only for a guest credential with a token, it
        /// returns the part of the decoded token before the first colon, and null in every other
        /// case.
        /// </summary>
        private static string TryGetUserId(Credential credential)
        {
            if (credential == null)
                return null;

            if (!string.IsNullOrEmpty(credential.UserId))
                return credential.UserId;

            // The scheme match ignores case, so "Guest" also qualifies. A token that is not valid
            // Base64 throws, which silently ends the migration through the catch in
            // MigrateToSqlite.
            if ("guest".Equals(credential.Schema, StringComparison.OrdinalIgnoreCase)
                && !string.IsNullOrEmpty(credential.Token))
            {
                // Guest
                var bytes = Convert.FromBase64String(credential.Token);
                var text = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                // For example, a token that decodes to "abc:xyz" yields "abc" and one with no
                // colon yields null. A leading colon yields an empty string, which is not null and
                // so still passes the user id check.
                var index = text.IndexOf(":");
                if (index >= 0)
                    return text.Substring(0, index);

                return null;
            }

            return null;
        }

        /// <summary>
        /// isPersisted selects the "Json" store; otherwise the "Data" directory store is used,
        /// reading through the data protector.
        /// </summary>
        private static IStorage<T> GetPreviousStorage<T>(bool isPersisted, IFileStorage storage, IDataProtecter dataProtector) where T : class, IKeyed, new()
        {
            var protect = _protectedTypes.Contains(typeof(T));
            if (!isPersisted)
                return new DirectoryStorage<T>(storage, "Data", dataProtector) { IsProtected = protect };
            else
                return new PersistedStorage<T>("Json");
        }

        private static async Task MigrateToSqlite<T>(IStorage<T> from) where T : class, IKeyed, new()
        {
            // Prepare migration path
            string folder = "db";
            // Each type gets its own file, e.g. Credential goes to "Credential" inside "db".
            string dbFile = Path.Combine(folder, typeof(T).Name);
            await FileSystem.Current.LocalStorage.CreateFolderAsync(folder, CreationCollisionOption.OpenIfExists);
            // OpenIfExists keeps an existing file, so a rerun adds to whatever that table already
            // holds.
            var file = await FileSystem.Current.LocalStorage.CreateFileAsync(dbFile, CreationCollisionOption.OpenIfExists);
            var to = new SqliteStorage<T>(file.Path, StorageProvider.SqlitePlatform);

            // Partition version
            var data = from as IPartitionedDataSource<T>;
            // Partitioned sources are walked partition by partition; other sources go through
            // All() with its default paging.
            if (data != null)
            {
                var partitions = await data.GetPartitions();
                foreach (var partition in partitions)
                {
                    var enumerable = data.GetValues(partition);
                    while (enumerable.HasMore)
                    {
                        var items = await enumerable.LoadMoreAsync();
                        // Items in a page are added concurrently, and the next page loads only
                        // after all of them finish.
                        await Task.WhenAll(items.Select(item => to.Add(item)));
                    }
                }
            }
            else
            {
                var enumerable = from.All();
                while (enumerable.HasMore)
                {
                    var items = await enumerable.LoadMoreAsync();
                    await Task.WhenAll(items.Select(item => to.Add(item)));
                }
            }
        }

        /// <summary>
        /// The shape in which the folder stores kept messages; it is read here only to be converted
        /// into Message.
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

        private static async Task MigrateMessageToSqlite(string userId, IStorage<MessageData> from, CancellationToken cancellation)
        {
            // To always names the other party. With userId "u1", a row From "u1" To "c7" keeps To
            // "c7", and a row From "c7" gets To "c7". ImageId and AudioId fall back to the Image
            // and Audio fields when they are unset.
            Func<MessageData, Message> convert = (m) => new Message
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

            // Prepare migration path
            string folder = "db";
            string dbFile = Path.Combine(folder, typeof(Message).Name);
            await FileSystem.Current.LocalStorage.CreateFolderAsync(folder, CreationCollisionOption.OpenIfExists);
            var file = await FileSystem.Current.LocalStorage.CreateFileAsync(dbFile, CreationCollisionOption.OpenIfExists);
            var to = new SqliteStorage<Message>(file.Path, StorageProvider.SqlitePlatform);

            // Partition version
            var data = from as IPartitionedDataSource<MessageData>;
            if (data != null)
            {
                var partitions = await data.GetPartitions();
                // Cancellation is checked after the partitions load, before each partition and
                // before each page. A page in progress is finished before a stop is seen.
                if (cancellation.IsCancellationRequested)
                    return;

                foreach (var partition in partitions)
                {
                    if (cancellation.IsCancellationRequested)
                        return;

                    var enumerable = data.GetValues(partition);
                    while (enumerable.HasMore)
                    {
                        if (cancellation.IsCancellationRequested)
                            return;

                        var items = await enumerable.LoadMoreAsync();
                        await Task.WhenAll(items.Select(item => to.Add(convert(item))));
                    }
                }
            }
            else
            {
                var enumerable = from.All();
                while (enumerable.HasMore)
                {
                    if (cancellation.IsCancellationRequested)
                        return;

                    var items = await enumerable.LoadMoreAsync();
                    await Task.WhenAll(items.Select(item => to.Add(convert(item))));
                }
            }
        }

        /// <summary>
        /// Missing folders and delete errors are both ignored; a folder left behind makes the next
        /// start run the migration again.
        /// </summary>
        private static async Task SafeDeleteFolder(string name)
        {
            try
            {
                // Delete Directory
                var folder = await FileSystem.Current.LocalStorage.GetFolderAsync(name);
                if (folder != null)
                    await folder.DeleteAsync();
            }
            catch
            { }
        }
    }
}
