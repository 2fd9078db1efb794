using System;
using System.Collections.Generic;
using System.Web;
using alrevan.BLL;
using System.Text.RegularExpressions;
using alrevan.WebControls;
using System.Drawing;
using System.Web.Script.Serialization;

namespace alrevan.Theme.Template
{
    /// <summary>
    /// 辅助类提供模版中使用的一些方法
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// 模版实例
        /// </summary>
        private ITemplate _Template;

        /// <summary>
        /// 初始化一个Helper类的实例
        /// </summary>
        /// <param name="template">模版实例</param>
        public Helper(ITemplate template)
        {
            this.Template = template;
        }

        /// <summary>
        /// 获取模版实例
        /// </summary>
        protected ITemplate Template
        {
            get { return _Template; }
            private set { _Template = value; }
        }

        /// <summary>
        /// 获取用户Cookie保存的昵称
        /// </summary>
        public string UserName
        {
            get
            {
                HttpCookie cookie = this.Template.Request.Cookies["alrevan.UserName"];
                // Returns null when the cookie is absent; the stored value is URL-encoded.
                if (cookie == null) return null;
                return alrevan.Common.Text.UrlDecode(cookie.Value);
            }
        }

        /// <summary>
        /// 获取用户Cookie保存的邮箱地址
        /// </summary>
        public string Email
        {
            get
            {
                HttpCookie cookie = this.Template.Request.Cookies["alrevan.Email"];
                if (cookie == null) return null;
                return alrevan.Common.Text.UrlDecode(cookie.Value);
            }
        }

        /// <summary>
        /// 根据原图路径与尺寸获取缩略图路径
        /// </summary>
        /// <param name="url">原图路径</param>
        /// <param name="width">宽（单位：像素）</param>
        /// <param name="height">高（单位：像素）</param>
        /// <param name="mode">生成模式</param>
        /// <returns>图片路径</returns>
        public string Thumb(string url, int width, int height, alrevan.Common.ImageThumbMode mode = alrevan.Common.ImageThumbMode.Cut,long quality = 80)
        {
            return alrevan.Common.Utils.Thumb(url, width, height, mode, quality);
        }

        /// <summary>
        /// 根据原图路径与尺寸获取缩略图路径
        /// </summary>
        /// <param name="url">原图路径</param>
        /// <param name="size">尺寸</param>
        /// <param name="mode">生成模式</param>
        /// <returns>图片路径</returns>
        public string Thumb(string url, System.Drawing.Size size, alrevan.Common.ImageThumbMode mode = alrevan.Common.ImageThumbMode.Cut, long quality = 80)
        {
            return Thumb(url, size.Width, size.Height, mode, quality);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="buttonCount">页码按钮数</param>
        /// <param name="list">分页数据源</param>
        public List<alrevan.WebControls.PageItem> GetPageList(int buttonCount, Theme.Template.ITemplateList list)
        {
            // Page links are built from the current raw URL, so other query parts carry over to
            // each page.
            alrevan.WebControls.PageUrlCallback rawUrlCallback = delegate(int index)
            {
                return alrevan.Theme.Parser.LISTPROVIDER.GetPageUrl(list.Template.Request.RawUrl, index);
            };
            return alrevan.WebControls.Pager.GetPageList(buttonCount, list.PageIndex, list.PageCount, list.FirstUrl, rawUrlCallback);
        }

        /// <summary>
        /// 对用户IP地址进行掩码
        /// </summary>
        /// <param name="ip">用户IP地址</param>
        /// <returns></returns>
        public string MaskIP(string ip)
        {
            return alrevan.Common.Text.MaskIP(ip);
        }

        /// <summary>
        /// 替换用于移动设备访问时不支持的HTML标签
        /// </summary>
        /// <param name="s">HTML内容</param>
        /// <returns></returns>
        public string Wap(string s)
        {
            // The setting is read before the empty check, so even empty input costs a settings
            // lookup.
            alrevan.BLL.Setting bll = new Setting();
            alrevan.Model.Setting setting = bll.Get();
            // Null or empty input is returned unchanged.
            if (alrevan.Common.Text.IsNullOrEmpty(s)) return s;
            // Removes every opening and closing tag except img, leaving text and images only.
            s = Regex.Replace(s, "<\\s*/?\\s*(?<tag>\\w*)[^>]*>", m => {
                return string.Equals(m.Result("${tag}"), "img", StringComparison.OrdinalIgnoreCase) ? m.Value : "";
            }, RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled);
            // Each image is rewritten as a centred 167x173 thumbnail at quality 70; an image with
            // no quoted src is dropped.
            s = Regex.Replace(s, "<img(.*?)>", m => {
                Match srcMatch = Regex.Match(m.Result("$1"), "\\s+src=[\"'](?<src>[^\"'>]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                if (!srcMatch.Success) return "";
                else return "<p align=\"center\"><img src=\"" + alrevan.Common.Text.AttributeEncode(
                    Thumb(srcMatch.Result("${src}"), 167, 173, alrevan.Common.ImageThumbMode.Cut, 70)
                ) + "\" alt=\"\"/></p>";
            }, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Whitespace around paragraph tags is trimmed so it does not turn into &nbsp; or line
            // breaks in the next step.
            s = Regex.Replace(s, "[\\s\\n\\r\\t]+<p", "<p", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            s = Regex.Replace(s, "</p>[\\s\\n\\r\\t]+", "</p>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Text between tags is decoded and then re-encoded for WML: spaces become &nbsp;,
            // newlines become <br />, and CR and tabs are removed. & is replaced first so later
            // entities are not escaped twice.
            s = Regex.Replace(s, "(^|>)([^<]+)(<|$)", m =>
            {
                return m.Result("$1") + alrevan.Common.Text.HtmlDecode(m.Result("$2"))
                    .Replace("&", "&amp;")
                    .Replace("'", "&apos;")
                    .Replace(" ", "&nbsp;")
                    .Replace("<", "&lt;")
                    .Replace(">", "&gt;")
                    .Replace("\"", "&quot;")
                    .Replace("\r", "")
                    .Replace("\t", "")
                    .Replace("\n", "<br />") + m.Result("$3");
            }, RegexOptions.Compiled);
            return s;
        }

        /// <summary>
        /// 序列化JSON
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string JSerialize(object obj)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(obj);
        }
    }
}
