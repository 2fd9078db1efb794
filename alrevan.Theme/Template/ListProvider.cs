/*
 * Implements the default page-address rules with one regular expression that finds a "/Page/n"
 * segment just before the query string or the end. GetPageIndex reads the number and GetSourceUrl
 * strips the segment. Every navigation URL is rebuilt from the stripped form, so an address never
 * carries two page segments.
 */
using System;
using System.Text.RegularExpressions;

namespace alrevan.Theme.Template
{
    /// <summary>
    /// Paged URLs add "/Page/{index}" to the path of the list's URL, for example "/Category/3/Page/2";
    /// the query string is kept. Page 1 is the plain URL, unless asked for by GetPageUrl.
    /// </summary>
    public class ListProvider : IListProvider
    {
        /// <summary>
        /// The lookahead keeps the query string out of the match, and the optional slash lets
        /// "/Page/2/" match too.
        /// </summary>
        private static readonly Regex PAGE = new Regex(@"/Page/(\d+)/?(?=\?|$)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public bool IsPageUrl(string url)
        {
            return PAGE.IsMatch(url);
        }

        public int GetPageIndex(string url)
        {
            Match match = PAGE.Match(url);
            int index;
            // Falls back to 1 when there is no segment, the digits overflow int, or the number is
            // 0. For example, "/x/Page/0" gives 1.
            return match.Success && int.TryParse(match.Groups[1].Value, out index) && index > 0 ? index : 1;
        }

        public string GetSourceUrl(string url)
        {
            return PAGE.Replace(url, "");
        }

        public string GetPageUrl(string url, int index)
        {
            string source = GetSourceUrl(url);
            int query = source.IndexOf('?');
            string path = query < 0 ? source : source.Substring(0, query);
            // Example: "/Category/3/Page/5?a=1" with index 2 strips to "/Category/3?a=1", splits
            // at '?', and gives "/Category/3/Page/2?a=1". An index of 0 or less becomes 1.
            return path.TrimEnd('/') + "/Page/" + Math.Max(index, 1) + (query < 0 ? "" : source.Substring(query));
        }

        public string GetFirstUrl(string url)
        {
            return GetSourceUrl(url);
        }

        public string GetLastUrl(string url, int pageCount)
        {
            return pageCount > 1 ? GetPageUrl(url, pageCount) : GetFirstUrl(url);
        }

        public string GetPrevUrl(string url)
        {
            int index = GetPageIndex(url);
            // From page 2 or below, this goes to the plain URL, never to a "/Page/1" form.
            return index > 2 ? GetPageUrl(url, index - 1) : GetFirstUrl(url);
        }

        public string GetNextUrl(string url, int pageCount)
        {
            // Clamped to pageCount, so on the last page the link points to itself. With 0 pages
            // the result is "/Page/1".
            return GetPageUrl(url, Math.Max(Math.Min(GetPageIndex(url) + 1, pageCount), 1));
        }
    }
}
