/*
 * Wraps a set of named authenticators and remembers, per profile, the last token obtained, stored
 * as a Credential. Instances come from GetAsync and are shared per profile name. The first call
 * for a name loads the stored credential and picks the matching authenticator as Current, and
 * later calls for that name get the same instance whatever storage or authenticators they pass.
 * The first AuthenticateAsync hands back the saved token once; after that, each call goes to
 * Current and writes any valid result back to storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nine.Service.Authentication;
using Nine.Storage;

namespace Nine.Service.Authentication
{
    public class PersistedAuthenticator : IAuthenticator
    {
        public string Schema
        {
            get { return null; }
        }

        public string ProfileName { get; private set; }

        public IReadOnlyDictionary<string, IAuthenticator> Authenticators { get { return _authenticators; } }

        public IAuthenticator Current
        {
            get { return _current; }
            set
            {
                // Only authenticators already in the dictionary are accepted, and null selects the
                // first entry in enumeration order.
                if (_current != value)
                {
                    if (value != null && !_authenticators.Values.Contains(value)) throw new ArgumentException();

                    _current = value ?? Authenticators.Values.First();
                }
            }
        }
        IAuthenticator _current;
        AuthenticationToken _savedToken;
        private readonly Storage.IStorage _storage;
        /// <summary>
        /// Names compare case-insensitively, so "Basic" and "basic" select the same authenticator.
        /// </summary>
        private readonly Dictionary<string, IAuthenticator> _authenticators = new Dictionary<string, IAuthenticator>(StringComparer.OrdinalIgnoreCase);

        private PersistedAuthenticator(Storage.IStorage storage,
            string profileName, IDictionary<string, IAuthenticator> authenticators)
        {
            _storage = storage;
            ProfileName = profileName;

            // Entries whose authenticator is null are dropped.
            _authenticators.AddRange(authenticators.Where(x => x.Value != null));
        }

        public static Task<PersistedAuthenticator> GetAsync(Storage.IStorage storage,
            string profileName = null, params IAuthenticator[] authenticators)
        {
            // Keys each non-null authenticator by its Schema. ToDictionary throws on duplicate
            // schemas and on a null schema, such as the one this class itself returns.
            return GetAsync(storage, profileName, authenticators.OfType<IAuthenticator>().ToDictionary(x => x.Schema));
        }

        public static Task<PersistedAuthenticator> GetAsync(Storage.IStorage storage,
             string profileName = null, IDictionary<string, IAuthenticator> authenticators = null)
        {
            if (storage == null) throw new ArgumentNullException(nameof(storage));
            // At least one authenticator is required because CreateAsync and the Current setter
            // fall back to the first entry.
            if (authenticators == null || authenticators.Count() < 1) throw new ArgumentException(nameof(authenticators));

            CreationOptions options = new CreationOptions
            {
                Storage = storage,
                Authenticators = authenticators,
                ProfileName = profileName ?? Credential.Default,
            };

            // The lookup compares only ProfileName, so the storage and authenticators given after
            // the first call for a name are ignored.
            return instances[options].GetValueAsync();
        }

        class CreationOptions
        {
            public string ProfileName;
            public IDictionary<string, IAuthenticator> Authenticators;
            public Storage.IStorage Storage;
        }

        /// <summary>
        /// Equality and hashing use ProfileName alone; GetAsync never leaves it null because it
        /// substitutes Credential.Default.
        /// </summary>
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
        /// Maps each options value to a LazyAsync that runs CreateAsync for it, giving one instance
        /// per profile name.
        /// </summary>
        static DictionaryInitializer<CreationOptions, LazyAsync<PersistedAuthenticator>>
            instances = new DictionaryInitializer<CreationOptions, LazyAsync<PersistedAuthenticator>>
            (x => new LazyAsync<PersistedAuthenticator>(() => CreateAsync(x)), new EqualityComparer());

        private static async Task<PersistedAuthenticator> CreateAsync(CreationOptions options)
        {
            PersistedAuthenticator result = new PersistedAuthenticator(options.Storage,
                options.ProfileName, options.Authenticators);

            var credential = await options.Storage.Get<Credential>(options.ProfileName).ConfigureAwait(false); 
            // A stored credential is used only when it has both a token and a schema, and its Name
            // (or its Schema when Name is null) finds an authenticator. TryGetValue writes
            // _current directly and sets it to null on a miss, which the else branch then
            // replaces.
            if (credential != null && credential.Token != null && credential.Schema != null &&
                result.Authenticators.TryGetValue((credential.Name ?? credential.Schema), out result._current))
            {
                result._savedToken = new AuthenticationToken()
                {
                    Token = credential.Token,
                    Schema = credential.Schema
                };
            }
            else
            {
                result._current = result.Authenticators.First().Value;
            }

            return result;
        }

        public async Task<AuthenticationToken> AuthenticateAsync()
        {
            // The saved token is returned once and then cleared, so the next call really
            // authenticates through Current.
            if (_savedToken.IsValid)
            {
                var token = _savedToken;
                _savedToken = new AuthenticationToken();
                return token;
            }

            var _token = await _current.AuthenticateAsync().ConfigureAwait(false);
            if (_token.IsValid)
            {
                // Looks up the name Current is registered under and stores it as Name, so a reload
                // picks the same authenticator even when names differ from schemas.
                var pair = _authenticators.FirstOrDefault(x => x.Value == _current);
                var credential = new Credential()
                {
                    ProfileName = ProfileName,
                    Token = _token.Token,
                    Name = pair.Key,
                    Schema = _token.Schema,
                };

                // Overwrites the stored credential for this profile, keyed by ProfileName.
                await _storage.Put(credential).ConfigureAwait(false);
            }

            return _token;
        }

        public static Task DeleteAsync(Storage.IStorage storage, 
            string profileName)
        {
            // Only storage is touched; an instance already cached for this profile keeps its
            // state.
            return storage.Delete<Credential>(profileName);
        }

        public static async Task DeleteAllAsync(Storage.IStorage storage)
        {
            // Each stored credential is deleted under its own key, and null entries in the result
            // are skipped.
            var result = await storage.Range<Credential>(null, null).ConfigureAwait(false);
            await Task.WhenAll(result.Where(x => x != null).Select(profile =>
                                                                   storage.Delete<Credential>(profile.GetKey())));
        }
    }
}
