/*
 * Represents a signed-in user as an id plus an authentication token, and offers the ways to get
 * one. It can create a guest account, link an external provider over HTTP or a transport, or
 * restore credentials saved under a profile name. LoadOrCreate combines these: it loads the
 * profile's saved credential, otherwise retries the supplied factory until it gives an account,
 * then saves it. With an account in place, Login posts device details through the transport and
 * registers the push channel in the background. Logout deletes the server-side login, waiting for
 * it for at most half a second.
 */
using Nine.Service.Http;
using Nine.Application;
using Nine.Storage;
using Nine.Transport;
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;

namespace Nine.Service
{
    public class Account
    {
        public readonly AuthenticationToken Token;
        public readonly string UserId;
        public Account(string userId, AuthenticationToken token)
        {
            // Both checks throw ArgumentException with the parameter name as its message, so
            // server replies without an id or a valid token surface as exceptions here.
            if (string.IsNullOrEmpty(userId))
                throw new ArgumentException(nameof(userId));

            if (!token.IsValid)
                throw new ArgumentException(nameof(token));

            UserId = userId;
            Token = token;
        }


        /// <summary>
        /// Creates a guest account.
        /// </summary>
        public static async Task<Account> Guest(string endpoint, HttpMessageHandler handler = null)
        {
            // disposeHandler is false, so disposing the client leaves the shared default handler,
            // or the caller's, usable for later requests.
            var client = new HttpClient(handler ?? HttpClientSettings.DefaultMessageHandler, false)
            {
                BaseAddress = new Uri(endpoint),
            };
            using (var http = client)
            {
                // Serializing null gives the JSON text "null", which is posted as the body.
                var json = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(null));

                var response = await http.PostAsync(nameof(User), json).ConfigureAwait(false);
                // A non-success status throws HttpRequestException here instead of returning null.
                var value = await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().ConfigureAwait(false);
                var user = Newtonsoft.Json.JsonConvert.DeserializeObject<User>(value);

                return new Account(user.Id, AuthenticationToken.Basic(user.Id, user.Password, "Guest"));
            }
        }


        /// <summary>
        /// Connects to an external account.
        /// </summary>
        public static async Task<Account> Connect(ConnectUser request, string endpoint, HttpMessageHandler handler = null)
        {
            if (request == null || !request.IsValid)
                return null;

            var client = new HttpClient(handler ?? HttpClientSettings.DefaultMessageHandler, false)
            {
                BaseAddress = new Uri(endpoint),
            };
            using (var http = client)
            {
                var json = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(request));
                // A success reply is an AccessToken, whose type and value become the account's
                // token.
                var response = await http.PostAsync(nameof(ConnectUser), json).ConfigureAwait(false);
                var value = await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().ConfigureAwait(false);
                var access = Newtonsoft.Json.JsonConvert.DeserializeObject<AccessToken>(value);
                // A reply body of JSON "null" deserializes to null and is returned as null instead
                // of throwing.
                if (access == null)
                    return null;

                return new Account(access.UserId, new AuthenticationToken(access.TokenType, access.Token));
            }
        }

        /// <summary>
        /// Connects to an external account.
        /// </summary>
        public static async Task<Account> Connect(ITransport transport, ConnectUser connect)
        {
            if (connect == null) return null;
            // Unlike the HTTP overload, this one checks only the provider, so a request without a
            // code or URL is still sent.
            if (string.IsNullOrEmpty(connect.Provider)) return null;

            var response = await transport.Send<ConnectUser, AccessToken>(connect).ConfigureAwait(false);
            // An account is built only when the reply has both a token type and a token. A null
            // reply, or one missing either field, gives null.
            if (!string.IsNullOrEmpty(response?.TokenType) && !string.IsNullOrEmpty(response?.Token))
                return new Account(response.UserId, new AuthenticationToken(response.TokenType, response.Token));

            return null;
        }

        /// <summary>
        /// Disconnects from an external account.
        /// </summary>
        public static Task Disconnect(ITransport transport, string provider)
        {
            // The provider name is the address of the Connect record to delete.
            return transport.Delete<Connect>(provider);
        }


        // Profiles

        [DataContract]
        class Credential : IKeyed
        {
            /// <summary>
            /// Records saved without a profile name share this key, as do Load, Save and Delete
            /// calls made with a null profile.
            /// </summary>
            public static readonly string Default = "Default";

            [DataMember(Order = 5)]
            public string ProfileName { get; set; }
            public string GetKey()
            {
                return ProfileName ?? Default;
            }

            [DataMember(Order = 1)]
            public string UserId { get; set; }

            [DataMember(Order = 2)]
            public string Password { get; set; }

            [DataMember(Order = 3)]
            public string Schema { get; set; }
            [DataMember(Order = 4)]
            public string Token { get; set; }

            [DataMember(Order = 6)]
            public string Name { get; set; }

            public AuthenticationToken ToAuthenticationToken()
            {
                // Name wins over Schema, and with either set the stored token is used as it is.
                // Save never sets Name or Password, so credentials it writes always take the
                // Schema branch.
                var name = this.Name ?? this.Schema;
                if (!string.IsNullOrEmpty(name))
                {
                    return new AuthenticationToken(name, this.Token);
                }
                else if (this.UserId != null && this.Password != null)
                {
                    return AuthenticationToken.Basic(this.UserId, this.Password, "Guest");
                }
                // A record with no scheme and no user id and password gives Missing, which Load
                // rejects as invalid.
                return AuthenticationToken.Missing;
            }

            public string GuessUserId()
            {
                // The stored id wins. For guest records without one, the id is the part before ':'
                // in the Base64-decoded token, so a token that decodes to "abc:xyz" gives "abc".
                if (!string.IsNullOrEmpty(UserId))
                    return UserId;

                if ("guest".Equals(Schema, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(Token))
                {
                    // Decode base64, old account for guest
                    var decode = Convert.FromBase64String(Token);
                    var decoded = Encoding.UTF8.GetString(decode, 0, decode.Length);

                    var index = decoded.IndexOf(':');
                    // Decoded text with no ':' gives no id.
                    if (index >= 0)
                    {
                        return decoded.Substring(0, index);
                    }
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Holds only a user id for each profile, under the same key scheme as Credential. Load
        /// reads it as a fallback when the credential yields no id, and Delete removes it with the
        /// credential.
        /// </summary>
        [DataContract]
        class ClientLogin : IKeyed
        {
            public static readonly string Default = "Default";

            [DataMember(Order = 2)]
            public string ProfileName { get; set; }
            public string GetKey()
            {
                return ProfileName ?? Default;
            }

            [DataMember(Order = 1)]
            public string UserId { get; set; }
        }

        /// <summary>
        /// Reads local storage only and never contacts the server. Returns null when no credential
        /// is stored, no user id can be found, or the token is not valid.
        /// </summary>
        public static async Task<Account> Load(IStorage storage, string profile = null)
        {
            profile = profile ?? Credential.Default;

            var cred = await storage.Get<Credential>(profile).ConfigureAwait(false);
            if (cred != null)
            {
                var userId = cred.GuessUserId();
                var token = cred.ToAuthenticationToken();

                if (string.IsNullOrEmpty(userId))
                {
                    var login = await storage.Get<ClientLogin>(profile).ConfigureAwait(false);
                    userId = login?.UserId;
                }

                if (!string.IsNullOrEmpty(userId))
                {
                    if (token.IsValid)
                    {
                        return new Account(userId, token);
                    }
                }
            }
            return null;
        }

        public static async Task<Account> LoadOrCreate(Func<Task<Account>> create, IStorage storage, string profile = null, Func<Exception, Task> error = null)
        {
            var account = await Load(storage, profile);
            // Keeps calling create until it returns an account. Each exception goes to error, if
            // one is given, and then the loop tries again, so a factory that only fails or returns
            // null keeps this task running.
            while (account == null)
            {
                try
                {
                    account = await create();
                }
                catch (Exception e)
                {
                    if (error != null)
                    {
                        await error(e);
                    }
                }
            }
            // Saves both loaded and new accounts, so a profile read through the Name, Password or
            // token-decoding paths is rewritten with UserId, Schema and Token.
            await account.Save(storage, profile);
            return account;
        }

        public async Task<Account> Save(IStorage storage, string profile = null)
        {
            profile = profile ?? Credential.Default;
            {
                // Storing UserId lets later loads take the id directly instead of decoding it from
                // the token.
                await storage.Put(new Credential
                {
                    ProfileName = profile,
                    UserId = this.UserId,

                    Token = Token.Token,
                    Schema = Token.Schema,
                }).ConfigureAwait(false);
            }
            // Returns the same account so a call can be chained or awaited inline.
            return this;
        }
        public static async Task Delete(IStorage storage, string profile = null)
        {
            profile = profile ?? Credential.Default;
            // Both deletes run at the same time, and the task faults if either fails.
            await Task.WhenAll(storage.Delete<ClientLogin>(profile), storage.Delete<Credential>(profile));
        }


        // Login

        public static async Task<string> Login(ITransport transport, IClientInfoProvider info = null)
        {
            // Without an info provider the login carries no device details and no push
            // registration happens.
            var clientInfo = info != null
                ? await info.GetAsync().ConfigureAwait(false)
                : null
                ;

            var login = await transport.Post(ToLogin(clientInfo)).ConfigureAwait(false);

            // The push update is started without being awaited, so Login returns before
            // registration finishes and its errors never reach the caller.
            if (clientInfo != null)
            {
                // Ensure device has a correct push channel to receive notifications
                UpdatePushChannelAsync(transport, info, clientInfo.OperatingSystem.ToString());
            }

            // Null when the transport returns no login.
            return login?.UserId;
        }

        static Login ToLogin(ClientInfo info)
        {
            // Only device and version fields are filled, and OperatingSystem is sent as its
            // ToString text. Password, token, session and push fields stay unset.
            if (info != null)
            {
                return new Login
                {
                    ClientVersion = info.ClientVersion,

                    DeviceName = info.DeviceName,
                    DeviceManufacturer = info.DeviceManufacturer,

                    DeviceUniqueId = info.DeviceUniqueId,

                    OperatingSystem = info.OperatingSystem.ToString(),
                    OperatingSystemVersion = info.OperatingSystemVersion,
                };
            }
            else
            {
                return new Login();
            }
        }

        /// <summary>
        /// As async void, this method cannot be awaited. Its catch-all stops exceptions from
        /// escaping to the synchronization context.
        /// </summary>
        static async void UpdatePushChannelAsync(ITransport transport, IClientInfoProvider info, string operatingSystem)
        {
            try
            {
                var channel = await info.GetPushNotificationChannelAsync().ConfigureAwait(false);
                // The provider's channel string is sent as the URL, and IsSandbox is always false
                // here.
                var sandbox = false;

                // Notification.PushChannel
                await transport.Put(new Service.Notification.PushChannel
                {
                    Url = channel,
                    IsSandbox = sandbox,
                    Platform = Service.Notification.PushChannel.FromName(operatingSystem),
                });
            }
            catch { }
        }

        public static async Task Logout(ITransport transport)
        {
            try
            {
                // Waits at most 500 ms for the server-side delete, and if the delay wins the
                // delete keeps running unobserved. WhenAny does not rethrow the delete's failure,
                // and the catch covers a synchronous throw, so Logout never throws. Stored
                // credentials are left in place; Delete removes those.
                await Task.WhenAny(Task.Delay(500), transport.Delete<Login>());
            }
            catch { }
        }
    }
}
