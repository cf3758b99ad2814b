using System;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Nine.Service.Authentication;

namespace Nine.Service.Http
{
    /// <summary>
    /// Provides <see cref="AuthenticationHeaderValue"/> to outgoing <see cref="HttpRequestMessage"/>s,
    /// and gracefully handles invalid authentication by <i>using</i> <see cref="IAuthenticator"/>s
    /// for re-authentication and proceding with original request.
    /// </summary>
    internal class AuthenticationHandler : System.Net.Http.DelegatingHandler
    {
        private bool _authenticating;

        private Func<AuthenticationToken> _token;
        private LazyAsync<AuthenticationToken> _reauthenticate;

        public string SessionId;
        
        public void Invalidate()
        {
            _reauthenticate.Invalidate();
        }

        /// <summary>
        /// The maximum retry counts of allowed to authenticate the request and send the request.
        /// Defaults to 3.
        /// </summary>
        public int MaxRetryCountOnUnauthenticated = 3;

        public AuthenticationHandler(Func<AuthenticationToken> getToken, Func<Task<AuthenticationToken>> reauthenticate)
        {
            _token = getToken;
            _reauthenticate = new LazyAsync<AuthenticationToken>(reauthenticate);
        }

        protected override async Task<System.Net.Http.HttpResponseMessage> SendAsync(
            System.Net.Http.HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (InnerHandler == null)
            {
                InnerHandler = HttpClientSettings.DefaultMessageHandler;
            }

            var retryDelay = 0; // ms.
            System.Net.Http.HttpResponseMessage message = null;

            for (int i = 0; i < MaxRetryCountOnUnauthenticated; i++)
            {
                // 1. Adds current authentication to request.
                request.Headers.Authorization = ToAuthenticationHeader(_token());

                // 1'. Adds session id if needed.
                request.Headers.Remove("Session");
                if (this.SessionId != null)
                {
                    request.Headers.TryAddWithoutValidation("Session", this.SessionId);
                }

                // 2. Obtains response.
                message?.Dispose();
                message = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);

                // 3. Handle unauthorized request by re-athenticate and retry.
                if (message == null || message.StatusCode != System.Net.HttpStatusCode.Unauthorized)
                {
                    return message;
                }

                // 4. Returns 401 message if already authenticating.
                if (_authenticating)
                {
                    return message;
                }

                // 5. Refresh current auth token.
                try
                {
                    Volatile.Write(ref _authenticating, true);
                    var token = await _reauthenticate.GetValueAsync().ConfigureAwait(false);
                    _reauthenticate.Invalidate();
                    if (!token.IsValid)
                    {
                        return message;
                    }
                }
                catch (OperationCanceledException)
                {
                    return message;
                }
                finally
                {
                    Volatile.Write(ref _authenticating, false);
                }

                // Prevents callstack overflow cause by re-authenticate/loop.
                await Task.Delay(retryDelay);
                retryDelay += 200;
            }

            return message; // Maximum attempt to login has been reached: Return 401 messaage.
        }

        private AuthenticationHeaderValue ToAuthenticationHeader(AuthenticationToken authenticationToken)
        {
            if (!authenticationToken.IsValid)
            {
                return null;
            }

            return new AuthenticationHeaderValue(authenticationToken.Schema, authenticationToken.Token);
        }
    }
}
