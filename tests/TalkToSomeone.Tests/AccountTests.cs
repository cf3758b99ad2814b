/*
 * Tests Account's sign-in, provider linking, logout, loading of stored credential forms, retried
 * creation and the reaction to an unauthorized answer, against the ServerFixture server shared by
 * the class. Requests go through a Wire handler that records each one as text starting with its
 * method and path, so tests can check what was sent as well as what came back. Private Account
 * records are written by reflection to recreate older stored forms. The tests join a collection
 * that runs alone because one of them sets AppState.Instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Nine.Service;
using Nine.Storage;
using Nine.Transport;
using Xunit;
using static TalkToSomeone.Tests.Wait;

namespace TalkToSomeone.Tests
{
    /// <summary>
    /// Tests that set the app's statics (AppState.Instance, ExceptionHandler) run alone.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class AccountsStatics
    {
        /// <summary>
        /// One name is shared by the CollectionDefinition above and each Collection attribute that
        /// joins it, so the classes that use it never run in parallel with each other.
        /// </summary>
        public const string Name = "Accounts statics";
    }

    /// <summary>
    /// Joins the statics collection because the unauthorized test sets AppState.Instance and
    /// registers an OnInvalidate callback, both of which are seen process-wide.
    /// </summary>
    [Collection(AccountsStatics.Name)]
    public class AccountTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture _server;

        public AccountTests(ServerFixture server) => _server = server;

        /// <summary>
        /// Points a recording Wire at the fixture's port, so a request reaches the server and is
        /// also kept in Calls for the asserts.
        /// </summary>
        Wire ToServer() => new Wire { Port = new Uri(_server.Url).Port };

        /// <summary>
        /// A new container on each call, so credentials stored by one test are never read by
        /// another.
        /// </summary>
        static IStorage NewStorage() => new StorageContainer(new ClientStorageProvider(transport: null));

        [Fact]
        public async Task GuestLogsInWithItsClientInfoAndRegistersItsPushChannel()
        {
            var account = await Account.Guest(_server.Url);
            var handler = ToServer();

            var userId = await Account.Login(new HttpTransport(_server.Url, account.Token.ToString(), handler), new FakeHost { PushChannel = "ch1" });

            Assert.Equal(account.UserId, userId);
            Assert.Contains(handler.Calls, r => r.StartsWith("POST login ") && r.Contains("\"DeviceName\":\"Test\"") && r.Contains("\"OperatingSystem\":\"Android\""));
            // The push-channel PUT is polled for, not asserted outright, because it may land after
            // Login has already returned.
            await Until(() => handler.Calls.Any(r => r.StartsWith("PUT pushchannel ") && r.Contains("\"Url\":\"ch1\"") && r.Contains("\"Platform\":\"Android\"")));
        }

        [Fact]
        public async Task ConnectSignsInOrLinksAProviderAndDisconnectRemovesTheLink()
        {
            var code = Guid.NewGuid().ToString("N");
            // The same code serves both providers: with Facebook it signs in a user of its own,
            // and with Google it links to the guest already signed in, which keeps the guest's id.
            var external = await Account.Connect(new ConnectUser { Provider = "Facebook", Code = code }, _server.Url);
            Assert.Equal(external.UserId, await Account.Login(new HttpTransport(_server.Url, external.Token.ToString())));

            var guest = await Account.Guest(_server.Url);
            var transport = new HttpTransport(_server.Url, guest.Token.ToString());
            Assert.Equal(guest.UserId, (await Account.Connect(transport, new ConnectUser { Provider = "Google", Code = code })).UserId);

            await Account.Disconnect(transport, "Google");
            // The link is gone after the first Disconnect, so the second one is answered with
            // NotFound.
            var e = await Assert.ThrowsAsync<PackageException>(() => Account.Disconnect(transport, "Google"));
            Assert.Equal(PackageStatus.NotFound, e.Status);
        }

        [Fact]
        public async Task LogoutSendsTheDeleteButWaitsAtMostHalfASecond()
        {
            var handler = new Wire { Hold = "" };
            var watch = Stopwatch.StartNew();
            // The transport's address is not the fixture's, and the elapsed time must fall between
            // 400 ms and 3 s while the DELETE is still recorded: Logout gives up waiting near half
            // a second.
            await Account.Logout(new HttpTransport("http://127.0.0.1:9/api/", "Guest abc", handler));
            Assert.InRange(watch.ElapsedMilliseconds, 400, 3000);
            Assert.Contains(handler.Calls, r => r.StartsWith("DELETE login "));
        }

        /// <summary>
        /// The first five columns fill the stored Credential record and the sixth a ClientLogin
        /// record; the last two are the expected UserId and token text, both null when Load finds
        /// no usable account.
        /// </summary>
        [Theory]
        [InlineData(null, null, "Guest", "YWJjOnh5eg==", null, null, "abc", "Guest YWJjOnh5eg==")] // old guest: id from "abc:xyz"
        [InlineData("u", "pw", null, null, null, null, "u", "Guest dTpwdw==")]                       // id and password
        [InlineData("u", null, "Other", "t", "Bearer", null, "u", "Bearer t")]                        // Name wins over Schema
        [InlineData(null, null, "Bearer", "t", null, "c", "c", "Bearer t")]                           // id from ClientLogin
        [InlineData(null, null, "Guest", "bm9Db2xvbg==", null, null, null, null)]                     // "noColon": no id
        [InlineData("u", null, null, null, null, null, null, null)]                                   // no token
        public async Task LoadReadsOlderCredentialForms(string userId, string password, string schema, string token, string name,
            string loginUserId, string expectedUserId, string expectedToken)
        {
            var storage = NewStorage();
            await PutRecord(storage, "Credential", new { UserId = userId, Password = password, Schema = schema, Token = token, Name = name });
            if (loginUserId != null)
                await PutRecord(storage, "ClientLogin", new { UserId = loginUserId });

            var account = await Account.Load(storage);

            // Comparing one tuple lets a null account match the (null, null) rows, because both
            // fields are read with ?.
            Assert.Equal((expectedUserId, expectedToken), (account?.UserId, account?.Token.ToString()));
        }

        // Stores one of Account's private profile records with the given property values.
        static Task PutRecord(IStorage storage, string type, object values)
        {
            // The record types are nested non-public types of Account, so they can only be reached
            // by reflection with BindingFlags.NonPublic.
            var recordType = typeof(Account).GetNestedType(type, BindingFlags.NonPublic);
            var record = Activator.CreateInstance(recordType);
            // Each property of the anonymous object is copied by name; a name that the record does
            // not have makes GetProperty return null, and the SetValue call then throws.
            foreach (var property in values.GetType().GetProperties())
                recordType.GetProperty(property.Name).SetValue(record, property.GetValue(values));
            // IStorage.Put is generic, so it is closed over the private record type, which stores
            // the record under that type; the returned object is the Task that Put made.
            return (Task)typeof(IStorage).GetMethod(nameof(IStorage.Put)).MakeGenericMethod(recordType).Invoke(storage, new[] { record });
        }

        [Fact]
        public async Task LoadOrCreateRetriesUntilAnAccountThenSavesItUnderItsProfile()
        {
            var storage = NewStorage();
            var errors = new List<Exception>();
            var calls = 0;

            // The factory is called until it returns an account: call 1 throws and is passed to
            // the error callback, call 2 returns null and is simply tried again, and call 3
            // returns a guest.
            var account = await Account.LoadOrCreate(async () =>
            {
                if (++calls == 1)
                    throw new HttpRequestException("down");
                return calls == 2 ? null : await Account.Guest(_server.Url);
            }, storage, "work", e => { errors.Add(e); return Task.CompletedTask; });

            Assert.Equal(3, calls);
            Assert.IsType<HttpRequestException>(Assert.Single(errors));
            // The account was saved under the "work" profile, so a plain Load finds nothing.
            Assert.Null(await Account.Load(storage));
            // A second LoadOrCreate on the same profile returns the saved account and not the
            // factory's "other" account.
            var again = await Account.LoadOrCreate(() => Task.FromResult(new Account("other", AuthenticationToken.Basic("other", "x"))), storage, "work");
            Assert.Equal((account.UserId, account.Token), (again.UserId, again.Token));
        }

        [Fact]
        public async Task UnauthorizedInvalidatesTheStateAndDeletesTheStoredAccount()
        {
            var account = await Account.Guest(_server.Url);
            var handler = ToServer();
            using var ui = new UiThread();
            using var state = await new FakeHost().Start(ui, account, new ClientOptions(_server.Url, handler));
            var invalidated = new TaskCompletionSource<bool>();
            await ui.Run(() =>
            {
                // Records whether the callback ran with the UI thread as the current
                // SynchronizationContext, which is checked further down.
                AppState.OnInvalidate(() => invalidated.TrySetResult(SynchronizationContext.Current == ui));
                // The instance is set on the UI thread, so the invalidation has a state to act on.
                return AppState.Instance = state;
            });
            try
            {
                await account.Save(state.Storage);
                // The handler now answers 401, so sending a Login request below is what starts the
                // invalidation.
                handler.Status = HttpStatusCode.Unauthorized;
                handler.Fail = "";
                await state.Transport.Send(new DefaultRequest<Login>(new Login()));

                // Waits at most 10 s, so a callback that never runs fails the test instead of
                // hanging it.
                Assert.Same(invalidated.Task, await Task.WhenAny(invalidated.Task, Task.Delay(10000)));
                Assert.True(invalidated.Task.Result, "OnInvalidate ran off the UI thread");
                Assert.Null(await Account.Load(state.Storage));
            }
            finally
            {
                // Clears the static, so later tests in the collection do not see this test's
                // disposed state.
                AppState.Instance = null;
            }
        }

        [Fact]
        public void BasicTokensEncodeUserAndPasswordAndInvalidOnesAreRefused()
        {
            var token = AuthenticationToken.Basic("ü", "p");
            // The user "ü" is two bytes in UTF-8, and the scheme compares without regard to case,
            // since "basic" equals the token made as "Basic".
            Assert.Equal("Basic w7w6cA==", token.ToString());
            Assert.Equal(new AuthenticationToken("basic", "w7w6cA=="), token);
            // An empty user or a null password is refused when the token is built, while a Bearer
            // token with a null value is built and is only reported as not valid.
            Assert.Throws<ArgumentException>(() => AuthenticationToken.Basic("", "p"));
            Assert.Throws<ArgumentException>(() => AuthenticationToken.Basic("u", null));
            Assert.False(new AuthenticationToken("Bearer", null).IsValid);
            Assert.Throws<ArgumentException>(() => new Account("u", AuthenticationToken.Missing));
            Assert.Throws<ArgumentException>(() => new Account("", token));
        }

        /// <summary>
        /// Lower-case input still matches, and the numeric forms map to names too; an unknown name
        /// gives null, while an empty name stays empty.
        /// </summary>
        [Theory]
        [InlineData("windowsstore8", "WindowsStore")]
        [InlineData("WindowsPhone8", "WindowsPhone")]
        [InlineData("1", "Windows")]
        [InlineData("MacOSX", "Mac")]
        [InlineData("4", "Android")]
        [InlineData("Linux", null)]
        [InlineData("", "")]
        public void FriendlyPlatformName(string platform, string expected) =>
            Assert.Equal(expected, Login.GetFriendlyPlatformName(platform));
    }
}
