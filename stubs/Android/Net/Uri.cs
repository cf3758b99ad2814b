// Stand-in for Mono.Android's Android.Net.Uri: an address; a plain path reads as a file Uri's
// path.
namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _text;

        Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        /// <summary>"file", "http" ...; null for a bare path.</summary>
        public string Scheme
        {
            get
            {
                var colon = _text.IndexOf(':');
                var slash = _text.IndexOf('/');
                return colon > 0 && (slash < 0 || colon < slash) ? _text.Substring(0, colon) : null;
            }
        }

        public string Path
        {
            get
            {
                if (Scheme == null)
                    return _text;
                System.Uri uri;
                return System.Uri.TryCreate(_text, System.UriKind.Absolute, out uri) ? uri.LocalPath : null;
            }
        }

        public override string ToString() => _text;
    }
}
