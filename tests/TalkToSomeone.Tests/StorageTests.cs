/*
 * Checks the client storage stack: file and memory stores, the sync layer between a local and a
 * remote store, how keys are built and ordered, and which writes reach the server. Tests that swap
 * the process-wide HOME variable or SQLite platform join the Files collection. They make each swap
 * through a FilesFixture.Use scope, which restores both values on dispose. Several tests wrap a
 * MemoryStorage in small stores that hold a write or a range answer behind a TaskCompletionSource
 * gate. The test opens the gate at the moment that exposes a race, then polls with Wait.Until.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nine.Formatting;
using Nine.Service;
using Nine.Storage;
using Nine.Transport;
using SQLite.Net.Interop;
using Xunit;
using static TalkToSomeone.Tests.Wait;

namespace TalkToSomeone.Tests
{
    /// <summary>
    /// Tests that set HOME or ClientStorageProvider.SqlitePlatform; they run alone, one at a time.
    /// </summary>
    [CollectionDefinition("Files", DisableParallelization = true)]
    public class FilesCollection : ICollectionFixture<FilesFixture> { }

    /// <summary>
    /// Owns one temporary root for the whole collection; each NewFolder is a fresh uniquely named
    /// subfolder, and Dispose removes the whole tree.
    /// </summary>
    public sealed class FilesFixture : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "tts-files-" + Guid.NewGuid().ToString("N"));

        public string NewFolder() => Directory.CreateDirectory(Path.Combine(Root, Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// HOME and a SQLite platform for the program's file stores, restored when disposed.
        /// </summary>
        public IDisposable Use(string home) => new Scope(home);

        public void Dispose()
        {
            // Any failure to delete is swallowed, so cleanup cannot fail the run.
            try { Directory.Delete(Root, true); } catch { }
        }

        /// <summary>
        /// The fields capture HOME and the SQLite platform in their initializers, which run before
        /// the constructor body replaces both, so Dispose puts back the values current when Use was
        /// called.
        /// </summary>
        class Scope : IDisposable
        {
            readonly string _home = Environment.GetEnvironmentVariable("HOME");
            readonly ISQLitePlatform _platform = ClientStorageProvider.SqlitePlatform;

            public Scope(string home)
            {
                Environment.SetEnvironmentVariable("HOME", home);
                ClientStorageProvider.SqlitePlatform = new TestSqlitePlatform();
            }

            public void Dispose()
            {
                ClientStorageProvider.SqlitePlatform = _platform;
                Environment.SetEnvironmentVariable("HOME", _home);
            }
        }
    }

    public class TestSqlitePlatform : ISQLitePlatform { }

    /// <summary>
    /// Joining the Files collection keeps it from running alongside other tests that change HOME;
    /// it takes the collection's FilesFixture plus its own class-level ServerFixture.
    /// </summary>
    [Collection("Files")]
    public class StorageTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture _server;
        readonly FilesFixture _files;

        public StorageTests(ServerFixture server, FilesFixture files)
        {
            _server = server;
            _files = files;
        }

        /// <summary>
        /// Builds an AppState through FakeHost on the UI thread, with the given account and a
        /// client aimed at url.
        /// </summary>
        static Task<AppState> Start(UiThread ui, Account account, string url) => new FakeHost().Start(ui, account, new ClientOptions(url));

        [Fact]
        public async Task WhatOneAppStateStoresTheNextReadsFromTheSameFiles()
        {
            // Sqlite<T>.Database binds each type's file once a process, so every run uses one HOME.
            using (_files.Use(Path.Combine(_files.Root, "app")))
            using (var ui = new UiThread())
            {
                // A fresh user id keeps these records apart from anything else written under the
                // same HOME.
                var userId = "u" + Guid.NewGuid().ToString("N");
                // The account is built locally with a basic token rather than registered, since
                // nothing listens at the address the states are given.
                var account = new Account(userId, AuthenticationToken.Basic(userId, "secret", "Guest"));
                // No server answers, so only the files can carry the change.
                var first = await Start(ui, account, "http://127.0.0.1:9/api/");
                await ui.Run(() => first.Profile.ChangeMode(PairingMode.GirlToGirl));
                first.Dispose();

                var second = await Start(ui, account, "http://127.0.0.1:9/api/");
                second.Dispose();
                // Checked after Dispose: the value is what the second state loaded when it
                // started.
                Assert.Equal(PairingMode.GirlToGirl, second.Profile.Data.PairingMode);
            }
        }

        [Fact]
        public async Task ProfileChangeReachesTheServerAndASecondInstall()
        {
            var account = await Account.Guest(_server.Url);
            using (var ui = new UiThread())
            {
                // Memory storage: each AppState is a fresh install, used once its first run is done.
                var first = await MatchTests.Open(ui, _server.Url, new FakeHost(), account: account);
                await ui.Run(() => first.Profile.ChangeMode(PairingMode.GuyToGirl));
                first.Dispose();

                var second = await MatchTests.Open(ui, _server.Url, new FakeHost(), account: account);
                second.Dispose();
                // GuyToGirl can only have come from the server here, since the second install
                // begins with empty memory storage.
                Assert.Equal(PairingMode.GuyToGirl, second.Profile.Data.PairingMode);
            }
        }

        /// <summary>
        /// Time, UnreadCount and LastMessage are expected to stay local, leaving the server copy
        /// different from the changed one; only a Name change is expected to be sent.
        /// </summary>
        [Theory]
        [InlineData("Time", false)]
        [InlineData("UnreadCount", false)]
        [InlineData("LastMessage", false)]
        [InlineData("Name", true)]
        public async Task ContactPutIsSentUnlessOnlyUnsyncedPropertiesChanged(string property, bool sent)
        {
            var account = await Account.Guest(_server.Url);
            var transport = new HttpTransport(_server.Url, account.Token.ToString());
            var storage = new StorageContainer(new ClientStorageProvider(() => transport));
            var contact = new Contact { UserId = account.UserId, ContactId = "c1", Name = "Ann" };
            await storage.Put(contact);

            // The discard arm covers "Name", the only other value the rows pass.
            Action<Contact> change = property switch
            {
                "Time" => c => c.Time = c.Time.AddDays(1),
                "UnreadCount" => c => c.UnreadCount = 3,
                "LastMessage" => c => c.LastMessage = "hi",
                _ => c => c.Name = "Bob",
            };
            change(contact);
            await storage.Put(contact);

            var remote = await transport.Get<Contact>("c1");
            var p = typeof(Contact).GetProperty(property);
            // Equality of the changed property between the local and server copies is the signal.
            // Example: Name "Bob" locally and "Bob" remotely gives true, matching sent=true.
            // UnreadCount 3 locally against the server's unchanged value gives false.
            Assert.Equal(sent, Equals(p.GetValue(contact), p.GetValue(remote)));
        }

        [Fact]
        public async Task RangeReplacesLocalConnectsWithTheServerOnes()
        {
            var account = await Account.Guest(_server.Url);
            var transport = new HttpTransport(_server.Url, account.Token.ToString());
            // Written straight to the server, bypassing local storage.
            await transport.Put(new Connect { UserId = account.UserId, Provider = "Facebook" });
            var storage = new StorageContainer(new ClientStorageProvider(() => transport));
            // Connect is not synced on write, so the server never hears of this one.
            await storage.Put(new Connect { UserId = account.UserId, Provider = "Weibo" });

            // Polls because the server's list may replace the local one only after a first answer;
            // it passes once the listing is exactly Facebook, with the local-only Weibo gone.
            await Until(async () => (await storage.List<Connect>(account.UserId)).Select(c => c.Provider).SequenceEqual(new[] { "Facebook" }),
                "only the server's connect is listed");
        }

        /// <summary>
        /// For Contact, the owner segment up to the first separator is dropped: "u1|a|b" sends
        /// "a|b", and a bare "u1" sends an empty id. Note keys are expected to go out unchanged.
        /// </summary>
        [Theory]
        [InlineData("u1|c1", "c1")]
        [InlineData("u1|a|b", "a|b")]
        [InlineData("u1", "")]
        public async Task OnlineStorageSendsOwnedKeysWithoutTheOwnerPrefix(string key, string sent)
        {
            var transport = new RecordingTransport();
            await new OnlineStorage<Contact>(transport).Get(key);
            await new OnlineStorage<Contact>(transport).Delete(key);
            await new OnlineStorage<Note>(transport).Get(key);

            // Requests are queued in call order: the Contact Get, the Contact Delete, then the
            // Note Get.
            Assert.Equal(new[] { sent, sent, key }, transport.Requests.Select(r => r.Id));
        }

        /// <summary>
        /// Each pair holds an earlier and a later value of one type under owner "u", and their keys
        /// must compare ordinally in that order. The pairs include DateTime.MaxValue minus a time,
        /// which reverses time order. They also include enum values 9 and 10, which bare digits
        /// would misorder, since "10" sorts before "9".
        /// </summary>
        [Fact]
        public void StorageKeysSortLikeTheirValues()
        {
            var early = DateTime.MinValue.AddDays(1);
            var late = new DateTime(2016, 1, 1);
            var pairs = new[]
            {
                (StorageKey.Get("u", early), StorageKey.Get("u", late)),
                (StorageKey.Get("u", DateTime.MaxValue - late), StorageKey.Get("u", DateTime.MaxValue - early)),
                (StorageKey.Get("u", TimeSpan.FromSeconds(9)), StorageKey.Get("u", TimeSpan.FromSeconds(10))),
                (StorageKey.Get("u", false), StorageKey.Get("u", true)),
                (StorageKey.Get("u", (PairingMode)9), StorageKey.Get("u", (PairingMode)10)),
            };
            Assert.All(pairs, p => Assert.True(string.CompareOrdinal(p.Item1, p.Item2) < 0, p.Item1 + " < " + p.Item2));

            // min is the owner prefix plus the separator; Increment gives a bound past every key
            // starting with it, and each later key above must fall below that bound.
            var min = StorageKey.Get("u") + StorageKey.Separator;
            Assert.True(StorageKey.IsIncrement(min, StorageKey.Increment(min)));
            Assert.All(pairs, p => Assert.True(string.CompareOrdinal(p.Item2, StorageKey.Increment(min)) < 0));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task RangeIsOrdinalFromMinUpToMaxWithEmptyBoundsOpen(bool sqlite)
        {
            // Both stores get the same assertions, so the memory store and the SQLite store must
            // agree on ordering and bounds.
            IStorage<Note> store = sqlite
                ? new SqliteStorage<Note>(Path.Combine(_files.NewFolder(), "Note"), new TestSqlitePlatform(), new JsonFormatter())
                : new MemoryStorage<Note>();
            // Inserted out of order, with uppercase "B" included to show that ordering is ordinal.
            foreach (var key in new[] { "b", "a|2", "a", "a|1", "B" })
                Assert.True(await store.Add(new Note { Key = key }));
            // Add on an existing key returns false and keeps the first value; the null Text read
            // back below confirms it.
            Assert.False(await store.Add(new Note { Key = "a", Text = "again" }));
            Func<IEnumerable<Note>, string[]> keys = notes => notes.Select(n => n.Key).ToArray();

            // Range includes its min and excludes its max: "a|" up to its increment takes exactly
            // the keys beginning with "a|".
            Assert.Equal(new[] { "a|1", "a|2" }, keys(await store.Range("a|", StorageKey.Increment("a|"))));
            // A null min is open. "B" comes first because uppercase letters sort before lowercase
            // ones ordinally, and "a|2" itself is excluded as the max.
            Assert.Equal(new[] { "B", "a", "a|1" }, keys(await store.Range(null, "a|2")));
            // An empty max is open like null, and the min "a|2" is included.
            Assert.Equal(new[] { "a|2", "b" }, keys(await store.Range("a|2", "")));
            // A count of 2 keeps only the first two keys in order.
            Assert.Equal(new[] { "B", "a" }, keys(await store.Range("", null, 2)));
            Assert.Null((await store.Get("a")).Text);
            // Delete reports true only when a key was there to remove.
            Assert.True(await store.Delete("a"));
            Assert.False(await store.Delete("a"));
            Assert.Null(await store.Get("a"));
        }

        [Fact]
        public async Task ARemoteRangeInFlightDoesNotDeleteANewerLocalWrite()
        {
            // PausingStore stores each Add at once but holds its completion until Gate opens.
            var local = new PausingStore();
            var remote = new HeldRemote();
            var synced = new SyncedStorage<Note>(local, remote);
            await synced.Range("a", "b"); // its sync with the remote starts and waits for the answer
            var add = synced.Add("a1", new Note { Key = "a1" }); // stored locally, held before the remote write
            await Until(() => local.Paused, "the local write");
            remote.Gate.SetResult(0); // the answer predates the write
            // Ranges counts every local range read: the one behind the caller's Range and the one
            // the sync makes once the remote answer arrives.
            await Until(() => local.Ranges == 2, "the sync reads the local range");
            // Gives any deletion of a1 by the sync time to happen while the local write is still
            // held.
            await Task.Delay(100);
            local.Gate.SetResult(0);
            await add;
            // a1 must survive even though the remote answer, taken before the write, lacked it.
            Assert.NotNull(await local.Get("a1"));
        }

        [Fact]
        public async Task ACountLimitedRangeSyncsItsPageAndFetchesKeysPastItOnTheirOwn()
        {
            var local = new MemoryStorage<Note>();
            var remote = new HeldRemote();
            // The remote lacks a3 and a4 but has a5, which lies past a two-key page.
            foreach (var key in new[] { "a1", "a2", "a5" })
                await remote.Store.Add(new Note { Key = key });
            foreach (var key in new[] { "a1", "a2", "a3", "a4" })
                await local.Add(new Note { Key = key });
            var synced = new SyncedStorage<Note>(local, remote);
            // With a count of 2, the page covers a1 and a2.
            await synced.Range("a", "b", 2);
            Assert.Null(await synced.Get("a5")); // queued behind the range in flight
            remote.Gate.SetResult(0);
            await Until(async () => await local.Get("a5") != null, "a5 past the page is fetched");
            // a3 and a4 lie past the synced page and stay, though the remote lacks them; a5 is
            // added by its own fetch.
            Assert.Equal(new[] { "a1", "a2", "a3", "a4", "a5" }, (await local.Range(null, null)).Select(n => n.Key));
        }

        [Fact]
        public async Task AnOpenRangeIsSyncedAfterABoundedOneWithTheSameStart()
        {
            var local = new MemoryStorage<Note>();
            var remote = new HeldRemote();
            // The gate is open from the start, so every remote range answers at once.
            remote.Gate.SetResult(0);
            await remote.Store.Add(new Note { Key = "a1" });
            await remote.Store.Add(new Note { Key = "c1" });
            var synced = new SyncedStorage<Note>(local, remote);
            await synced.Range("a", "b");
            await Until(async () => await local.Get("a1") != null, "the bounded range is synced");
            // Same start as the bounded range; c1, outside a to b, appears only if the open range
            // is synced rather than treated as already done.
            await synced.Range("a", null);
            await Until(async () => await local.Get("c1") != null, "the open range is synced");
        }

        [Fact]
        public async Task PatchesOfOneKeyDoNotUndoEachOther()
        {
            // YieldingProvider's stores yield before each Put, which widens the gap between a
            // patch's read and its write.
            var storage = new StorageContainer(new YieldingProvider());
            var key = StorageKey.Get("u", "c");
            await storage.Put(new Contact { UserId = "u", ContactId = "c" });
            // Twenty concurrent increments on one key; the expected total of 20 means no increment
            // is lost to an overlapping read and write.
            await Task.WhenAll(Enumerable.Range(0, 20).Select(_ => Task.Run(() => storage.Patch<Contact>(key, c => c.UnreadCount++))));
            Assert.Equal(20, (await storage.Get<Contact>(key)).UnreadCount);
        }

        class YieldingProvider : StorageProvider
        {
            protected override Task<IStorage<T>> CreateAsync<T>() => Task.FromResult<IStorage<T>>(new YieldingStore<T>());
        }

        /// <summary>Memory storage whose writes let other work run first.</summary>
        class YieldingStore<T> : IStorage<T>
        {
            readonly MemoryStorage<T> _inner = new MemoryStorage<T>();
            public Task<T> Get(string key) => _inner.Get(key);
            public Task<IEnumerable<T>> Range(string minKey, string maxKey, int? count = null) => _inner.Range(minKey, maxKey, count);
            public Task<bool> Add(string key, T value) => _inner.Add(key, value);
            /// <summary>
            /// Task.Yield makes Put finish asynchronously, so other patches get to run before the
            /// write lands.
            /// </summary>
            public async Task Put(string key, T value) { await Task.Yield(); await _inner.Put(key, value); }
            public Task<bool> Delete(string key) => _inner.Delete(key);
        }

        /// <summary>
        /// Ranges is bumped with Interlocked and Paused is volatile because the sync may touch them
        /// from other threads while the test polls.
        /// </summary>
        class PausingStore : IStorage<Note>
        {
            readonly MemoryStorage<Note> _inner = new MemoryStorage<Note>();
            public readonly TaskCompletionSource<int> Gate = new TaskCompletionSource<int>();
            public volatile bool Paused;
            public int Ranges;

            public Task<Note> Get(string key) => _inner.Get(key);
            public Task<IEnumerable<Note>> Range(string minKey, string maxKey, int? count = null) { Interlocked.Increment(ref Ranges); return _inner.Range(minKey, maxKey, count); }
            /// <summary>
            /// The value is already stored when Paused is set, so a reader sees it while the Add is
            /// held.
            /// </summary>
            public async Task<bool> Add(string key, Note value) { var added = await _inner.Add(key, value); Paused = true; await Gate.Task; return added; }
            public Task Put(string key, Note value) => _inner.Put(key, value);
            public Task<bool> Delete(string key) => _inner.Delete(key);
        }

        /// <summary>A remote that answers ranges from Store once Gate opens; writes do not reach Store.</summary>
        class HeldRemote : IStorage<Note>
        {
            public readonly MemoryStorage<Note> Store = new MemoryStorage<Note>();
            public readonly TaskCompletionSource<int> Gate = new TaskCompletionSource<int>();

            public Task<Note> Get(string key) => Store.Get(key);
            public async Task<IEnumerable<Note>> Range(string minKey, string maxKey, int? count = null) { await Gate.Task; return await Store.Range(minKey, maxKey, count); }
            /// <summary>
            /// Writes report success but never reach Store, so a remote's contents change only
            /// through the test.
            /// </summary>
            public Task<bool> Add(string key, Note value) => Task.FromResult(true);
            public Task Put(string key, Note value) => Task.CompletedTask;
            public Task<bool> Delete(string key) => Task.FromResult(true);
        }

        public class Note : IKeyed
        {
            public string Key { get; set; }
            public string Text { get; set; }
            /// <summary>
            /// The Key property alone serves as the storage key.
            /// </summary>
            public string GetKey() => Key;
        }
    }
}
