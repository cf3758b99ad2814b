/*
 * Keeps one authenticated service client per profile name. GetOrCreateAsync looks up a lazily
 * built instance in a static cache. CreateAsync restores the stored user id and logs in. The
 * constructor puts an HttpServiceClient on top of an AuthenticationHandler, which reads the
 * current token field and re-authenticates through the nested AuthenticationListener. The listener
 * runs the active authenticator, stores its token and, when the token is valid, posts a Login to
 * refresh the user id and session id and writes them to storage. UserIdChanged fires synchronously
 * whenever the user id actually changes, whether through login, logout or an authenticator switch.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Nine.Application;
using Nine.Formatting;
using Nine.Service.Authentication;
using Nine.Service.Http;
using Nine.Storage;

namespace Nine.Service
{
    public class ClientIdentity : IClientIdentity
    {
        /// <summary>
        /// Bundles the arguments of GetOrCreateAsync so they can key the instance cache; only
        /// ProfileName takes part in equality.
        /// </summary>
        class CreationOptions
        {
            public Endpoint Endpoint;
            public TextConverter Converter;
            public IAuthenticator Authenticator;
            public IClientInfoProvider Info;
            public IStorage Storage;
            public Func<Exception, Task<bool>> Error;
            public string ProfileName;
        }

        /// <summary>
        /// Written by the listener after each authentication and read by the handler for every
        /// outgoing request; SwitchAsync resets it to default.
        /// </summary>
        private AuthenticationToken _token;
        private IClientInfoProvider _info;
        private AuthenticationListener _authenticationListener;
        private AuthenticationHandler _authenticationHandler;

        public Endpoint Endpoint { get; private set; }
        public string ProfileName { get; private set; }
        public string UserId { get; private set; }
        /// <summary>
        /// Delegates to the handler's field, which TryUpdateUserAsync sets from the Login reply and
        /// the handler sends as a "Session" header.
        /// </summary>
        public string SessionId { get { return _authenticationHandler.SessionId; } }
        public IServiceClient Client { get; private set; }
        public IStorage Storage { get; private set; }

        public HttpMessageHandler AuthenticatedMessageHandler { get { return _authenticationHandler; } }
        public event Action<string> UserIdChanged;

        /// <summary>
        /// Each entry wraps CreateAsync in a LazyAsync; with the comparer below, options are
        /// matched only by ProfileName, so endpoint, storage or authenticator do not distinguish
        /// entries.
        /// </summary>
        private static DictionaryInitializer<CreationOptions, LazyAsync<ClientIdentity>> instances =
            new DictionaryInitializer<CreationOptions, LazyAsync<ClientIdentity>>(
                x => new LazyAsync<ClientIdentity>(() => CreateAsync(x)), new EqualityComparer());

        /// <summary>
        /// A call whose profile name matches an existing entry gets that entry's instance; a null
        /// profileName becomes ClientLogin.Default.
        /// </summary>
        public static Task<ClientIdentity> GetOrCreateAsync(
            Endpoint endpoint,
            IAuthenticator authenticator, IStorage storage, IClientInfoProvider info = null,
            string profileName = null, Func<Exception, Task<bool>> error = null, TextConverter converter = null)
        {
            if (endpoint == null) throw new ArgumentNullException("endpoint");
            if (authenticator == null) throw new ArgumentNullException("authenticator");
            if (storage == null) throw new ArgumentNullException("storage");

            var options = new CreationOptions
            {
                Endpoint = endpoint,
                Storage = storage,
                Authenticator = authenticator,
                Error = error,
                Info = info,
                ProfileName = profileName ?? ClientLogin.Default,
                Converter = converter,
            };

            return instances[options].GetValueAsync();
        }

        private ClientIdentity(CreationOptions options)
        {
            var handler = options.Endpoint.MessageHandler ?? HttpClientSettings.DefaultMessageHandler;

            // Authenticator is the current authenticator, normally the one passed in; a null one
            // is replaced by a guest authenticator.
            var authenticator = options.Authenticator ??
                new GuestAuthenticator(options.Storage, options.Endpoint.Url, options.Endpoint.MessageHandler);

            _info = options.Info;
            Endpoint = options.Endpoint;
            Storage = options.Storage;
            ProfileName = options.ProfileName;
            _authenticationListener = new AuthenticationListener()
            {
                InnerAuthenticator = authenticator,
                Owner = this,
            };

            // The token is read through a lambda on every request, so the listener's and
            // SwitchAsync's writes to _token take effect without rebuilding the handler.
            _authenticationHandler = new AuthenticationHandler(
                () => _token,
                _authenticationListener.AuthenticateAsync) { InnerHandler = handler };

            Client = new HttpServiceClient(options.Endpoint.Url, _authenticationHandler, options.Converter);
        }

        class EqualityComparer : IEqualityComparer<CreationOptions>
        {
            public bool Equals(CreationOptions x, CreationOptions y)
            {
                return x.ProfileName == y.ProfileName;
            }

            public int GetHashCode(CreationOptions obj)
            {
                return obj.ProfileName.GetHashCode();
            }
        }

        /// <summary>
        /// A stored user id lets creation return at once, with login running in the background;
        /// without one, the caller waits for login, and error decides whether failures are retried
        /// or thrown.
        /// </summary>
        private static async Task<ClientIdentity> CreateAsync(CreationOptions options)
        {
            var instance = new ClientIdentity(options);

            var clientLogin = await options.Storage.Get<ClientLogin>(options.ProfileName);
            if (clientLogin != null)
            {
                instance.UserId = clientLogin.UserId;
            }

            if (instance.UserId == null)
            {
                await instance.LoginAsync(options.Error);
            }
            else
            {
                Task.Run(() => instance.LoginAsync()); // background.
            }

            return instance;
        }

        /// <summary>
        /// Loops until the listener authenticates without throwing; after each failure, error is
        /// asked whether to retry (true) or stop (false, rethrowing that exception).
        /// </summary>
        public async Task LoginAsync(Func<Exception, Task<bool>> error = null)
        {
            Exception failure;

            do
            {
                try
                {
                    var token = await _authenticationListener.AuthenticateAsync();
                    break;
                }
                catch (Exception ex) { failure = ex; }

                if (failure != null)
                {
                    // The default callback answers false, so with no callback the first failure is
                    // thrown.
                    error = error ?? (x => Task.FromResult(false));
                    if (!await error(failure))
                    {
                        throw failure;
                    }
                }
            } while (true);
        }

        private async Task<bool> TryUpdateUserAsync()
        {
            var info = _info != null ? await _info.GetAsync().ConfigureAwait(false) : null;
            // The Post goes through the authenticated handler, so it carries the token the
            // listener just stored.
            var login = await Client.Post<Login>(new Login(info)).ConfigureAwait(false);

            var userId = login == null ? null : login.UserId;
            if (this.Storage != null)
            {
                // The login is persisted under ProfileName even when userId is null, replacing any
                // earlier stored user.
                await this.Storage.Put(new ClientLogin()
                    {
                        UserId = userId,
                        ProfileName = this.ProfileName,
                    }).ConfigureAwait(false);
            }

            _authenticationHandler.SessionId = login == null ? null : login.SessionId;

            // Returns true only when the user id differs from before; the listener uses this to
            // detect a user change.
            return SetUserId(userId);
        }

        /// <summary>
        /// Removes the stored login and persisted authenticator for this profile, then clears
        /// UserId, raising UserIdChanged if one was set.
        /// </summary>
        public async Task LogoutAsync()
        {
            if (this.Storage != null)
            {
                await this.Storage.Delete<ClientLogin>(ProfileName)
                    .ConfigureAwait(false);
                await PersistedAuthenticator.DeleteAsync(this.Storage, ProfileName)
                    .ConfigureAwait(false);
            }

            SetUserId(null);
        }

        /// <summary>
        /// Authenticates with a second provider and posts its schema and token as a Connect; an
        /// invalid token sends nothing and leaves the current token untouched.
        /// </summary>
        public async Task ConnectAsync(IAuthenticator authenticator)
        {
            var authenticationToken = await authenticator.AuthenticateAsync();
            if (authenticationToken.IsValid)
            {
                await Client.Post(new Connect
                {
                    Provider = authenticationToken.Schema,
                    AccessToken = authenticationToken.Token,
                });
            }
        }

        public async Task SwitchAsync(IAuthenticator authenticator)
        {
            // Clearing the token, swapping the authenticator and invalidating the handler's cached
            // re-authentication come first, so the Login request below re-authenticates with the
            // new authenticator.
            _token = default(AuthenticationToken);
            _authenticationListener.InnerAuthenticator = authenticator;
            _authenticationHandler.Invalidate();

            try
            {
                // Failures are ignored; UserId changes only if SetUserId was reached.
                await TryUpdateUserAsync().ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
        }

        private bool SetUserId(string userId)
        {
            if (UserId != userId)
            {
                UserId = userId;
                // Copying the delegate first keeps an unsubscribe between the null check and the
                // call from causing a null invocation.
                var callback = UserIdChanged;
                if (callback != null) callback.Invoke(userId);
                return true;
            }

            return false;
        }

        class AuthenticationListener : IAuthenticator
        {
            public IAuthenticator InnerAuthenticator;
            public ClientIdentity Owner;

            public string Schema { get { return null; } }

            public async Task<AuthenticationToken> AuthenticateAsync()
            {
                // The token is stored on the owner before the validity check, so even an invalid
                // result replaces the previous token.
                var newToken = Owner._token = await InnerAuthenticator.AuthenticateAsync().ConfigureAwait(false);
                if (newToken.IsValid)
                {
                    var existingUser = Owner.UserId;
                    // Example: UserId "a" and the Login returns "b", so the id changed and both
                    // are non-null, which throws; going from null to "b" is a first login and does
                    // not throw. The handler answers that exception by returning the original 401.
                    if ((await Owner.TryUpdateUserAsync()) && existingUser != null && Owner.UserId != null)
                    {
                        throw new OperationCanceledException("Another user has logged in");
                    }
                }

                return newToken;
            }
        }
    }
}
