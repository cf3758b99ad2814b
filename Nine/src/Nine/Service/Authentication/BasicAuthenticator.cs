/*
 * Builds one Basic-style credential from a username and password at construction, and hands that
 * same token back on every authentication request.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Nine.Storage;
using System.Text;
using Nine.Service.Authentication;
using Nine.Formatting;

namespace Nine.Service.Authentication
{
    public class BasicAuthenticator : IAuthenticator
    {
        /// <summary>
        /// A shared UTF-8 encoder that turns the "user:password" text into bytes before Base64
        /// encoding.
        /// </summary>
        static readonly Encoding _encoding = new UTF8Encoding(false);

        readonly AuthenticationToken _token;
        public string Schema { get { return "basic"; } }

        public BasicAuthenticator(string username, string password)
        {
            // A null or empty username or password is rejected here, so a token is never built
            // from a missing part.
            if (string.IsNullOrEmpty(username))
                throw new ArgumentException(nameof(username));

            if (string.IsNullOrEmpty(password))
                throw new ArgumentException(nameof(password));

            _token = new AuthenticationToken
            {
                Schema = Schema,
                Token = GetToken(username, password),
            };
        }

        public static string GetToken(string username, string password)
        {
            // For example, "ann" and "pw" become "ann:pw", which encodes to "YW5uOnB3".
            var credential = username + ':' + password;
            return Convert.ToBase64String(_encoding.GetBytes(credential));
        }

        public virtual Task<AuthenticationToken> AuthenticateAsync()
        {
            // Returns an already-completed task, so no network or storage work happens per call.
            return Task.FromResult(_token);
        }
    }
}
