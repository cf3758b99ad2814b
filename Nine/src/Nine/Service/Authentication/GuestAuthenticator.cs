/*
 * Obtains a guest login. It first tries a user id and password from the default stored Credential,
 * then a token cached in memory, and otherwise posts a User to the service and builds a
 * Basic-encoded token from the returned id and password. The token is cached on the instance, so
 * later calls reuse it unless CreateNewUser is set.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Nine.Service.Http;
using Nine.Storage;
using Nine.Service.Authentication;

namespace Nine.Service.Authentication
{
    public class GuestAuthenticator : IAuthenticator
    {
        AuthenticationToken _token;
        public string Schema { get { return "guest"; } }
        public bool CreateNewUser { get; set; }
        /// <summary>
        /// This is static, so it applies to every instance: when set, the posted User is marked
        /// IsTest; otherwise null is posted.
        /// </summary>
        public static bool CreateTestUser;

        readonly IServiceClient _transport;
        private readonly IStorage _storage;

        public GuestAuthenticator(IStorage storage, string endpoint, HttpMessageHandler handler = null)
            : this(storage, new HttpServiceClient(endpoint, handler))
        {
        }

        public GuestAuthenticator(IStorage storage, IServiceClient transport)
        {
            _transport = transport;
            _storage = storage;
        }

        public async Task<AuthenticationToken> AuthenticateAsync()
        {
            if (!_token.IsValid && _storage != null)
            {
                var credential = await _storage.Get<Credential>(Credential.Default).ConfigureAwait(false);
                // Both obsolete fields must be non-empty. A match returns at once and skips the
                // CreateNewUser check.
                if (credential != null && !string.IsNullOrEmpty(credential.UserId) && !string.IsNullOrEmpty(credential.Password))
                    return _token = new AuthenticationToken() { Schema = Schema, Token = BasicAuthenticator.GetToken(credential.UserId, credential.Password) };
            }

            if (_token.IsValid && !CreateNewUser)
                return _token;

            User user = null;
            if (CreateTestUser) user = new User { IsTest = true };
            // The service reply supplies the Id and Password that are Base64-encoded into the new
            // guest token.
            user = await _transport.Post(user).ConfigureAwait(false);
            return _token = new AuthenticationToken() { Schema = Schema, Token = BasicAuthenticator.GetToken(user.Id, user.Password) };
        }
    }
}
