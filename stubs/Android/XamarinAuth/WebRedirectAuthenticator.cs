// Stand-in for Xamarin.Auth's WebRedirectAuthenticator: a sign-in through a web page that ends by
// redirecting to a known address. GetUI gives an intent for the page (WebAuthenticatorActivity);
// there the user (the host) goes to addresses with Navigate. Reaching the redirect address passes
// its query and fragment values to OnRedirectPageLoaded, which raises Completed (or Error, when
// the values hold an "error"); backing out raises Completed unauthenticated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Auth
{
    public class WebRedirectAuthenticator
    {
        static readonly Dictionary<string, WebRedirectAuthenticator> s_pending = new Dictionary<string, WebRedirectAuthenticator>();

        readonly string _key = Guid.NewGuid().ToString("N");

        public WebRedirectAuthenticator(Uri initialUrl, Uri redirectUrl)
        {
            InitialUrl = initialUrl;
            RedirectAddress = redirectUrl;
        }

        internal Uri InitialUrl { get; }

        internal Uri RedirectAddress { get; }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        /// <summary>An intent that opens the sign-in page.</summary>
        public Intent GetUI(Context context)
        {
            lock (s_pending) s_pending[_key] = this;
            return new Intent(context, typeof(WebAuthenticatorActivity)).PutExtra(WebAuthenticatorActivity.KeyExtra, _key);
        }

        internal static WebRedirectAuthenticator Take(string key)
        {
            lock (s_pending)
            {
                WebRedirectAuthenticator auth;
                if (key != null && s_pending.TryGetValue(key, out auth))
                {
                    s_pending.Remove(key);
                    return auth;
                }
                return null;
            }
        }

        /// <summary>True when the page at <paramref name="url"/> is the redirect address, which ends the sign-in.</summary>
        internal bool OnPageLoaded(Uri url)
        {
            if (!string.Equals(url.GetLeftPart(UriPartial.Path), RedirectAddress.GetLeftPart(UriPartial.Path), StringComparison.OrdinalIgnoreCase))
                return false;
            OnRedirectPageLoaded(url, FormDecode(url.Query), FormDecode(url.Fragment));
            return true;
        }

        protected virtual void OnRedirectPageLoaded(Uri url, IDictionary<string, string> query, IDictionary<string, string> fragment)
        {
            var all = query.Concat(fragment).GroupBy(x => x.Key).ToDictionary(g => g.Key, g => g.Last().Value);
            string error;
            if (all.TryGetValue("error", out error))
            {
                string description;
                Error?.Invoke(this, new AuthenticatorErrorEventArgs(all.TryGetValue("error_description", out description) ? description : error));
                return;
            }
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(true, all));
        }

        internal void OnCancelled() => Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(false, new Dictionary<string, string>()));

        static IDictionary<string, string> FormDecode(string part)
        {
            var values = new Dictionary<string, string>();
            foreach (var pair in part.TrimStart('?', '#').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = pair.IndexOf('=');
                var name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                values[name] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return values;
        }
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(bool isAuthenticated, IDictionary<string, string> properties)
        {
            IsAuthenticated = isAuthenticated;
            Properties = properties;
        }

        public bool IsAuthenticated { get; }

        /// <summary>The redirect address's query and fragment values.</summary>
        public IDictionary<string, string> Properties { get; }
    }

    public class AuthenticatorErrorEventArgs : EventArgs
    {
        public AuthenticatorErrorEventArgs(string message)
        {
            Message = message;
            Exception = new AuthException(message);
        }

        public string Message { get; }

        public Exception Exception { get; }
    }

    public class AuthException : Exception
    {
        public AuthException(string message) : base(message) { }
    }

    /// <summary>
    /// The sign-in page. Url is the address shown; Navigate goes to another (as following a link
    /// or the provider's redirect does). The page closes when the redirect address is reached.
    /// </summary>
    public class WebAuthenticatorActivity : Activity
    {
        internal const string KeyExtra = "xamarin.auth.key";

        WebRedirectAuthenticator _authenticator;
        bool _done;

        public Uri Url { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _authenticator = WebRedirectAuthenticator.Take(Intent?.GetStringExtra(KeyExtra));
            if (_authenticator == null)
            {
                Finish();
                return;
            }
            Url = _authenticator.InitialUrl;
        }

        public void Navigate(string url)
        {
            if (_done)
                return;
            Url = new Uri(url);
            if (_authenticator.OnPageLoaded(Url))
            {
                _done = true;
                Finish();
            }
        }

        public override void OnBackPressed()
        {
            if (!_done && _authenticator != null)
            {
                _done = true;
                _authenticator.OnCancelled();
            }
            base.OnBackPressed();
        }
    }
}
