/*
 * Produces an XML sitemap in the sitemap 0.9 schema and writes it to the response, unless
 * MapEnabled is off in settings. A local writeUrl delegate emits each url entry: it resolves the
 * location against the request URL and adds lastmod, changefreq and priority only when they have
 * values. Entries come in a fixed order: the site root, every category from GetList(0), then
 * recent enabled, non-hidden posts outside categories with MapEnabled = 0, newest first.
 */
using System;
using System.Linq;
using System.Web;
using System.Xml;
using alrevan.BLL;
using alrevan.Common;
using alrevan.DBUtility;
using alrevan.Model;

namespace alrevan.API
{
    public class Sitemap : BaseHandler
    {
        /// <summary>
        /// 变更频率
        /// </summary>
        enum ChangeFreq
        {
            /// <summary>
            /// Enum.GetName writes these member names verbatim into changefreq, so their spelling
            /// is the output text.
            /// </summary>
            always,
            hourly,
            daily,
            weekly,
            mothly,
            yearly,
            never
        }

        public override void Process()
        {
            alrevan.BLL.Setting bll = new alrevan.BLL.Setting();
            alrevan.Model.Setting model = bll.Get();
            if (!model.MapEnabled)
            {
                return;
            }
            HttpRequest request = Request;
            HttpResponse response = Response;
            response.Clear();
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.Cache.SetNoStore();
            XmlTextWriter xml = OutputXml;
            xml.WriteStartDocument();
            Action<string, DateTime?, ChangeFreq?, double?> writeUrl = delegate(string loc, DateTime? lastmod, ChangeFreq? changefreq, double? priority)
            {
                xml.WriteStartElement("url");
                // Relative category and post URLs become absolute against the current request,
                // while an absolute SiteUrl passes through unchanged.
                xml.WriteElementString("loc", new Uri(request.Url, loc).ToString());
                if (lastmod.HasValue)
                {
                    xml.WriteElementString("lastmod", lastmod.Value.ToString("yyy-MM-ddTHH:mm:sszzz"));
                }
                if (changefreq.HasValue)
                {
                    xml.WriteElementString("changefreq", Enum.GetName(typeof(ChangeFreq), changefreq.Value));
                }
                if (priority.HasValue)
                {
                    // Formats with one decimal, e.g. 0.64 becomes "0.6". Every call in Process
                    // passes null, so no priority is written at present.
                    xml.WriteElementString("priority", priority.Value.ToString("0.0"));
                }
                xml.WriteEndElement();
            };
            xml.WriteStartElement("urlset");
            xml.WriteAttributeString("xmlns", "http://www.sitemaps.org/schemas/sitemap/0.9");
            writeUrl(Text.IifNullOrWhiteSpace(model.SiteUrl, new Uri(request.Url, "/").ToString()), null, ChangeFreq.always, null);
            alrevan.BLL.Category bllCategory = new alrevan.BLL.Category();
            foreach (alrevan.Model.Category i in bllCategory.GetList(0))
            {
                writeUrl(i.Url, null, ChangeFreq.always, null);
            }
            alrevan.BLL.Post bllPost = new alrevan.BLL.Post();
            {
                IQuery query = DbBase.GetQuery().Equal("Enabled", true).And().NotEqual("IsHide", true).And().NotIn("CategoryID", new QueryText("SELECT CategoryID FROM alrevan_Category WHERE MapEnabled = 0"));
                // At least one post is requested even when MapRowCount is zero or negative. Each
                // post uses LastDate as lastmod, with a daily change frequency.
                foreach (alrevan.Model.Post i in bllPost.GetList(Math.Max(model.MapRowCount, 1), 1, query, "ORDER BY PostID DESC").ToList<alrevan.Model.Post>(alrevan.DAL.Post.FillItem))
                {
                    writeUrl(i.Url, i.LastDate, ChangeFreq.daily, null);
                }
            }
            xml.WriteEndElement();
            xml.WriteEndDocument();
            xml.Close();
            response.End();
        }
    }
}
