/*
 * Holds the scheme name, authorization request URL and callback URL for an OAuth sign-in, with
 * three preset providers.
 */
namespace TalkToSomeone
{
    public class OAuthSettings
    {
        public string Schema;
        public string RequestUrl;
        public string CallbackUrl;

        public OAuthSettings()
        {
        }

        /// <summary>
        /// In each preset, the redirect_uri inside RequestUrl equals CallbackUrl, and
        /// response_type=code requests an authorization code. The fields are public and mutable, so
        /// changing a preset changes it for every user of that shared instance.
        /// </summary>
        public static readonly OAuthSettings Microsoft = new OAuthSettings
        {
            Schema = "Microsoft",
            RequestUrl = "https://login.live.com/oauth20_authorize.srf?client_id=YOUR_MICROSOFT_CLIENT_ID&scope=wl.basic,wl.signin,wl.emails&response_type=code&display=touch&redirect_uri=https://login.live.com/oauth20_desktop.srf",
            CallbackUrl = "https://login.live.com/oauth20_desktop.srf",
        };

        public static readonly OAuthSettings Weibo = new OAuthSettings
        {
            Schema = "Weibo",
            RequestUrl = "https://api.weibo.com/oauth2/authorize?client_id=YOUR_WEIBO_CLIENT_ID&redirect_uri=http://chat.example/connected/weibo&scope=email&display=mobile&response_type=code",
            CallbackUrl = "http://chat.example/connected/weibo",
        };

        public static readonly OAuthSettings Facebook = new OAuthSettings
        {
            Schema = "Facebook",
            RequestUrl = "https://www.facebook.com/dialog/oauth?client_id=YOUR_FACEBOOK_APP_ID&redirect_uri=https://www.facebook.com/connect/login_success.html&scope=public_profile,email&display=popup&response_type=code",
            CallbackUrl = "https://www.facebook.com/connect/login_success.html",
        };
    }
}
