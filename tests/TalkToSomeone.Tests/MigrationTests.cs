/*
 * Tests that Migrations.MigrateToSqlite moves old per-record storage into SQLite files under the
 * home folder's db folder and removes the old folder. For the "Data" folder the records are
 * written protected through DirectoryStorage; for "Json" they go through PersistedStorage as JSON.
 * In both cases a credential and two messages are written. After migration the credential is read
 * under the key "Default", and the messages come back with the owner and other party filled in.
 * FilesFixture gives each case a new folder to run in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Nine.Formatting;
using Nine.Service.Messaging;
using Nine.Storage;
using Nine.Storage.Compatibility;
using Xunit;

using static TalkToSomeone.Tests.OldRecords;
namespace TalkToSomeone.Tests
{
    [Collection("Files")]
    public class MigrationTests
    {
        readonly FilesFixture _files;

        public MigrationTests(FilesFixture files)
        {
            _files = files;
        }

        [Theory]
        [InlineData("Data", "u1", "token")]
        [InlineData("Data", null, "dTE6cHc=")] // a guest's id is its token's part before ':' ("u1:pw")
        [InlineData("Json", "u1", "token")]
        public async Task OldFolderIsMigratedIntoSqliteAndRemoved(string folder, string userId, string token)
        {
            var home = _files.NewFolder();
            using (_files.Use(home))
            {
                var files = new FolderFileStorage(home);
                var protecter = new XorProtecter();
                var credential = new Credential { UserId = userId, Schema = "Guest", Token = token };
                var time = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                var messages = new[]
                {
                    new MessageData { From = "u1", To = "u2", Id = "m1", Time = time },
                    new MessageData { From = "u2", To = "u1", Id = "m2", Time = time.AddMinutes(1) },
                };
                if (folder == "Data")
                {
                    // Protected files pass through the protecter, so the migration must be given
                    // the same protecter to read them back.
                    await new DirectoryStorage<Credential>(files, folder, protecter) { IsProtected = true }.Put(credential);
                    foreach (var m in messages)
                        await new DirectoryStorage<MessageData>(files, folder, protecter) { IsProtected = true }.Put(m);
                }
                else
                {
                    await new PersistedStorage<Credential>(new JsonFormatter(), folder).Put(credential);
                    foreach (var m in messages)
                        await new PersistedStorage<MessageData>(new JsonFormatter(), folder).Put(m);
                }

                await Migrations.MigrateToSqlite(files, protecter);

                Assert.False(Directory.Exists(Path.Combine(home, folder)));
                var db = Path.Combine(home, "db");
                var platform = ClientStorageProvider.SqlitePlatform;
                var migrated = await new SqliteStorage<Credential>(Path.Combine(db, "Credential"), platform, new JsonFormatter()).Get("Default");
                Assert.Equal(token, migrated?.Token);
                // A null to null range reads every stored message; sorting by time fixes an order
                // to assert on.
                var stored = (await new SqliteStorage<Message>(Path.Combine(db, "Message"), platform, new JsonFormatter()).Range(null, null))
                    .OrderBy(m => m.Time).ToList();
                Assert.Equal(new[] { "u1", "u2" }, stored.Select(m => m.From));
                // Both messages get owner u1 and To u2, even m2, which went from u2 to u1, so To
                // holds the other party.
                Assert.All(stored, m => Assert.Equal(("u1", "u2"), (m.UserId, m.To)));
            }
        }

        /// <summary>
        /// Files under a root folder, listed by name as the Android FileStorage does.
        /// </summary>
        class FolderFileStorage : IFileStorage
        {
            readonly string _root;
            public FolderFileStorage(string root) { _root = root; }
            string Full(string name) => Path.Combine(_root, name);

            /// <summary>
            /// A missing folder lists as empty; files in subfolders are listed by file name only.
            /// </summary>
            public Task<IEnumerable<string>> ListFilesAsync(string directoryName) => Task.FromResult(Directory.Exists(Full(directoryName))
                ? Directory.GetFiles(Full(directoryName), "*", SearchOption.AllDirectories).Select(Path.GetFileName)
                : Enumerable.Empty<string>());

            public Task<Stream> ReadFileAsync(string filename) =>
                Task.FromResult<Stream>(File.Exists(Full(filename)) ? File.OpenRead(Full(filename)) : null);

            public Task<Stream> WriteFileAsync(string filename)
            {
                // Creates the parent folders first, since File.Create needs them.
                Directory.CreateDirectory(Path.GetDirectoryName(Full(filename)));
                return Task.FromResult<Stream>(File.Create(Full(filename)));
            }

            public Task DeleteFileAsync(string filename) => Task.Run(() => File.Delete(Full(filename)));

            public Task RenameAsync(string filename, string desiredName) => Task.Run(() => File.Move(Full(filename), Full(desiredName)));
        }

        class XorProtecter : IDataProtecter
        {
            /// <summary>
            /// Each byte is XORed with one fixed byte; doing it twice gives the bytes back, so
            /// Unprotect is Protect.
            /// </summary>
            public byte[] Protect(byte[] bytes) => bytes.Select(b => (byte)(b ^ 0x5A)).ToArray();
            public byte[] Unprotect(byte[] bytes) => Protect(bytes);
        }
    }
}
