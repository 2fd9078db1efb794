/*
 * Builds an RSS 2.0 feed of recent posts and writes it straight to the response through the base
 * handler's XML writer. Process returns before touching the response when RssEnabled is off in
 * settings. The channel holds the site name, a link and a CDATA description. One item follows per
 * post selected by a query that keeps enabled, non-hidden posts outside categories whose
 * RssEnabled is 0, newest first by PostID.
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
    public class Rss : BaseHandler
    {
        public override void Process()
        {
            alrevan.BLL.Setting bll = new alrevan.BLL.Setting();
            alrevan.Model.Setting model = bll.Get();
            if (!model.RssEnabled)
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
            xml.WriteStartElement("rss");
            xml.WriteAttributeString("version", "2.0");
            xml.WriteStartElement("channel");
            xml.WriteElementString("title", model.SiteName);
            // When SiteUrl is blank, the link falls back to the root of the current request's
            // host.
            xml.WriteElementString("link", Text.IifNullOrWhiteSpace(model.SiteUrl, new Uri(request.Url, "/").ToString()));
            xml.WriteStartElement("description");
            xml.WriteCData(model.MetaDescr);
            xml.WriteEndElement();
            alrevan.BLL.Post bllPost = new alrevan.BLL.Post();
            IQuery query = DbBase.GetQuery().Equal("Enabled", true).And().NotEqual("IsHide", true).And().NotEqual("IsHide", true).And().NotIn("CategoryID", new QueryText("SELECT CategoryID FROM alrevan_Category WHERE RssEnabled = 0"));
            {
                // Page 1 is requested with at least one row, so an RssRowCount of 0 or less still
                // yields one item.
                foreach (alrevan.Model.Post i in bllPost.GetList(Math.Max(model.RssRowCount, 1), 1, query, "ORDER BY PostID DESC").ToList<alrevan.Model.Post>(alrevan.DAL.Post.FillItem))
                {
                    xml.WriteStartElement("item");
                    xml.WriteElementString("title", i.Title);
                    // Type 1 omits the description element. Type 2 writes the summary, 3 passes
                    // the content through HtmlDel, Substr with 200 and a "..." suffix, and
                    // HtmlWrap, and 4 writes the full content. Any other value leaves the
                    // description empty.
                    if (model.RssShowType != 1)
                    {
                        xml.WriteStartElement("description");
                        switch (model.RssShowType)
                        {
                            case 2:
                                xml.WriteCData(i.Summary);
                                break;
                            case 3:
                                xml.WriteCData(Text.HtmlWrap(Text.Substr(Text.HtmlDel(i.Content), 200, "...")));
                                break;
                            case 4:
                                xml.WriteCData(i.Content);
                                break;
                        }
                        xml.WriteEndElement();
                    }
                    xml.WriteElementString("link", new Uri(request.Url, i.Url).ToString());
                    xml.WriteElementString("author", i.Author);
                    // The "r" format produces the RFC 1123 date form that RSS uses and labels it
                    // GMT, so the local time is converted to UTC first.
                    xml.WriteElementString("pubDate", i.PostDate.ToUniversalTime().ToString("r"));
                    xml.WriteEndElement();
                }
            }
            xml.WriteEndElement();
            xml.WriteEndElement();
            xml.WriteEndDocument();
            xml.Close();
            response.End();
        }
    }
}
