// Stand-in for Mono.Android's Java.Net namespace. The app's files import it (`using Java.Net;`)
// but call nothing in it; this one type, URLEncoder (handed on to System.Net.WebUtility), makes
// the namespace exist.
namespace Java.Net
{
    public static class URLEncoder
    {
        public static string Encode(string s, string enc) => System.Net.WebUtility.UrlEncode(s);
    }
}
