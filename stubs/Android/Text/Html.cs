// Stand-in for Mono.Android's Android.Text.Html and ISpanned: text from HTML, keeping its plain
// text and its links.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public interface ISpanned
    {
        /// <summary>The addresses of the text's links, in order.</summary>
        IReadOnlyList<string> Links { get; }
    }

    public static class Html
    {
        static readonly Regex s_tag = new Regex("<[^>]*>");
        static readonly Regex s_href = new Regex("<a\\s[^>]*href\\s*=\\s*\"([^\"]*)\"", RegexOptions.IgnoreCase);

        public static ISpanned FromHtml(string source) => new Spanned(
            WebUtility.HtmlDecode(s_tag.Replace(source ?? "", "")),
            s_href.Matches(source ?? "").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray());

        sealed class Spanned : Java.Lang.Object, ISpanned
        {
            readonly string _text;

            public Spanned(string text, IReadOnlyList<string> links)
            {
                _text = text;
                Links = links;
            }

            public IReadOnlyList<string> Links { get; }

            public override string ToString() => _text;
        }
    }
}
