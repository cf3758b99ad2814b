/*
 * Produces authentication tokens under schema "test" from a random per-instance GUID, without any
 * network or credential check.
 */
using System;
using System.Threading.Tasks;

namespace Nine.Service.Authentication
{
    public class TestConnectAuthenticator : IAuthenticator
    {
        public string Schema => "test";
        public string AccessToken { set; get; }

        public TestConnectAuthenticator()
        {
            AccessToken = Guid.NewGuid().ToString();
        }

        public Task<AuthenticationToken> AuthenticateAsync()
        {
            // Completes synchronously. Repeated calls return the same token until AccessToken is
            // reassigned.
            return Task.FromResult(new AuthenticationToken { Schema = Schema, Token = AccessToken });
        }
    }
}
