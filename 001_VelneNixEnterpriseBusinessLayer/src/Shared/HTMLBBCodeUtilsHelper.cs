/*
 * Converts a comment's text to e-mail HTML in two stages: it HTML-encodes all of the text, then
 * applies a fixed list of regex rules in array order, each rule working on the previous rule's
 * output, so only the listed BBCode pairs and line breaks become tags.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace VelneNix.Enterprise.BusinessLayer.Shared
{
    /// <summary>
    /// Turns the BBCode of user comments into HTML for e-mails. The text is HTML-encoded first,
    /// so only the tags below become markup.
    /// </summary>
    public static class HTMLBBCodeUtilsHelper
    {
        /// <summary>
        /// Each pair matches lazily in a single pass, so nested tags of the same kind pair the
        /// first opening tag with the first closing one: [b]x[b]y[/b][/b] gives
        /// &lt;strong&gt;x[b]y&lt;/strong&gt;[/b]. Tags without a partner stay as text.
        /// </summary>
        private static readonly (Regex Pattern, string Replacement)[] Rules =
        {
            (new Regex(@"\[b\](.*?)\[/b\]", RegexOptions.IgnoreCase | RegexOptions.Singleline), "<strong>$1</strong>"),
            (new Regex(@"\[i\](.*?)\[/i\]", RegexOptions.IgnoreCase | RegexOptions.Singleline), "<em>$1</em>"),
            (new Regex(@"\[u\](.*?)\[/u\]", RegexOptions.IgnoreCase | RegexOptions.Singleline), "<u>$1</u>"),
            (new Regex(@"\[s\](.*?)\[/s\]", RegexOptions.IgnoreCase | RegexOptions.Singleline), "<s>$1</s>"),
            (new Regex(@"\[quote\](.*?)\[/quote\]", RegexOptions.IgnoreCase | RegexOptions.Singleline), "<blockquote>$1</blockquote>"),
            (new Regex(@"\[url=(https?://[^\]\s""]+)\](.*?)\[/url\]", RegexOptions.IgnoreCase | RegexOptions.Singleline), "<a href=\"$1\">$2</a>"),
            (new Regex(@"\[url\](https?://[^\[\s""]+)\[/url\]", RegexOptions.IgnoreCase), "<a href=\"$1\">$1</a>"),
            (new Regex(@"\r\n|\n", RegexOptions.None), "<br />")
        };

        public static string BBCode2HTML(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            // Encoding comes before the rules so that markup typed by a user stays text: "a<b"
            // becomes "a&lt;b" and is never read as a tag.
            string html = WebUtility.HtmlEncode(text);
            foreach (var rule in Rules)
                html = rule.Pattern.Replace(html, rule.Replacement);
            return html;
        }
    }
}
