using System;
using System.Text;
using System.Text.RegularExpressions;

using System.Web;
using System.Web.Security;

namespace alrevan.Common
{
    /// <summary>
    /// 字符串处理
    /// </summary>
    public static class Text
    {
        public const string Null = null;

        /// <summary>
        /// Requires at least one dot after the @, so an address whose domain has no dot fails.
        /// </summary>
        public const string VALIDATION_EMAIL = @"^[a-zA-Z0-9_][-+.'a-zA-Z0-9_]*@[a-zA-Z0-9_][-.a-zA-Z0-9_]*\.[a-zA-Z0-9_][-.a-zA-Z0-9_]*$";

        /// <summary>
        /// 将字符串重复若干次
        /// </summary>
        /// <param name="s"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static string Replicate(this string s, int count)
        {
            // Null or empty input is returned as is, even when count is less than 1.
            if (s.IsNullOrEmpty()) return s;
            if (count < 1)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            string result = "";

            for (int i = 0; i < count; i++)
            {
                result += s;
            }

            return result;
        }

        /// <summary>
        /// 判断是否为 Null 或空字符串
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        /// <summary>
        /// 判断是否为 Null 或空白字符串
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsNullOrWhiteSpace(this string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        /// <summary>
        /// 如果字符串为 Null 或空则返回替换字符串
        /// </summary>
        /// <param name="s"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string IifNullOrEmpty(this string s, string defaultValue)
        {
            if (s.IsNullOrEmpty()) return defaultValue;
            return s;
        }

        /// <summary>
        /// 如果字符串为 Null 或空白字符串则返回替换字符串
        /// </summary>
        /// <param name="s"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string IifNullOrWhiteSpace(this string s, string defaultValue)
        {
            if (s.IsNullOrWhiteSpace()) return defaultValue;
            return s;
        }

        /// <summary>
        /// 高亮显示
        /// </summary>
        /// <param name="s"></param>
        /// <param name="key"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public static string Highlight(this string s, string key, string style = "background:yellow;color:red;")
        {
            if (s.IsNullOrWhiteSpace() || key.IsNullOrEmpty()) return s;

            // The key is escaped so it matches literally and without case; $ in the style is
            // doubled so it is not read as a substitution, and $0 keeps the original casing of
            // each match.
            return Regex.Replace(s, Regex.Escape(key), "<span style=\"" + style.Replace("$", "$$") + "\">$0</span>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        /// <summary>
        /// HTML 编码
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string HtmlEncode(this string s)
        {
            if (s.IsNullOrEmpty()) return s;
            return HttpUtility.HtmlEncode(s);
        }

        /// <summary>
        /// HTML 解码
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string HtmlDecode(this string s)
        {
            if (s.IsNullOrEmpty()) return s;
            return HttpUtility.HtmlDecode(s);
        }

        /// <summary>
        /// URL 编码
        /// </summary>
        /// <param name="s">要编码的字符串</param>
        /// <param name="e">编码名称</param>
        /// <returns></returns>
        public static string UrlEncode(this string s, string e = null)
        {
            if (s.IsNullOrEmpty()) return s;
            // Without an encoding name this needs a current HttpContext; outside a request it
            // throws.
            if (e == null) return HttpContext.Current.Server.UrlEncode(s);
            return HttpUtility.UrlEncode(s, Encoding.GetEncoding(e));
        }

        /// <summary>
        /// URL 解码
        /// </summary>
        /// <param name="s">要解码的字符串</param>
        /// <param name="e">编码名称</param>
        /// <returns></returns>
        public static string UrlDecode(this string s, string e = null)
        {
            if (s.IsNullOrEmpty()) return s;
            // Needs a current HttpContext when no encoding name is given.
            if (e == null) return HttpContext.Current.Server.UrlDecode(s);
            return HttpUtility.UrlDecode(s, Encoding.GetEncoding(e));
        }

        /// <summary>
        /// 将换行符替换为 "&lt;br /&gt;" 标记
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string HtmlWrap(this string s)
        {
            if (s.IsNullOrEmpty()) return s;
            // Leading and trailing newlines are removed before conversion so no <br /> appears at
            // either end; \r is kept.
            return s.Trim('\n').Replace("\n", "<br />");
        }

        /// <summary>
        /// 删除所有 HTML 标记
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string HtmlDel(this string s)
        {
            if (s.IsNullOrEmpty()) return s;
            // Also removes an unclosed tag up to the end of the string and any character entity
            // such as &amp;.
            return Regex.Replace(s, @"(<.*?(>|$)|\&[#a-zA-Z0-9_]+;)", "", RegexOptions.Compiled);
        }

        public static string AttributeEncode(this string s)
        {
            if (s.IsNullOrEmpty()) return s;
            return HttpUtility.HtmlAttributeEncode(s);
        }

        /// <summary>
        /// 截取字符串
        /// </summary>
        /// <param name="s"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string Substr(this string s, int length, string modifier = null)
        {
            if (s.IsNullOrEmpty()) return s;
            if (length <= 0) throw new ArgumentOutOfRangeException("length");
            // Trimming is applied only when the raw string is over the limit; the modifier is
            // added only when the trimmed text is still too long. For example "abcdef" with length
            // 3 and "..." gives "abc...".
            if (s.Length > length) return s.Trim().Length > length ? s.Trim().Substring(0, length) + modifier : s.Trim();
            return s;
        }

        /// <summary>
        /// 计算字符串的 MD5 杂凑值
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string HashMD5(this string s)
        {
            // Null, empty or whitespace input is returned unchanged rather than hashed.
            if (s.IsNullOrWhiteSpace()) return s;
            return FormsAuthentication.HashPasswordForStoringInConfigFile(s, "MD5");
        }

        /// <summary>
        /// 判断是否为有效 Email
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsEmail(this string s)
        {
            if (s.IsNullOrWhiteSpace()) return false;
            return Regex.IsMatch(s, VALIDATION_EMAIL, RegexOptions.Compiled);
        }

        /// <summary>
        /// 对 IP 地址进行掩码（隐藏最后一段，如 192.168.1.*）
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static string MaskIP(this string ip)
        {
            if (ip.IsNullOrWhiteSpace()) return ip;
            return Regex.Replace(ip, @"[^.:]+$", "*");
        }
    }
}
