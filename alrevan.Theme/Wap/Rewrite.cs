/*
 * Routes requests to theme handlers. A user agent containing Windows goes to Home. Otherwise, when
 * no physical file exists, the path is normalized through Parser.LISTPROVIDER and matched against
 * patterns for the home page, categories, posts, products, asks, infos and jobs. Each match remaps
 * the request to a handler with a model and template file. Configured WAP URLs are then checked,
 * and on a match they remap to a named file or run a rewrite target through the same matcher.
 */
using System;
using System.IO;
using System.Web;
using System.Text.RegularExpressions;
using alrevan.BLL;
using alrevan.Common;
using alrevan.Model;
using alrevan.Theme.Configuration;

namespace alrevan.Theme.Wap
{
    class Rewrite
    {
        public void Init(HttpApplication context)
        {
            var request = context.Request;
            var userAgent = request.UserAgent;
            // The check is case-insensitive and matches anywhere in the string; a null user agent
            // counts as not Windows and goes on to the routing below.
            if (userAgent != null && userAgent.IndexOf("Windows", StringComparison.OrdinalIgnoreCase) != -1)
                context.Context.RemapHandler(new Home());
            else if (!File.Exists(request.PhysicalPath))
            {
                // One BLL object per content type is created up front and shared by the processUrl
                // closure.
                var category = new BLL.Category();
                var post = new BLL.Post();
                var product = new BLL.Product();
                var ask = new BLL.Ask();
                var info = new BLL.Info();
                var job = new BLL.Job();
                // Every category page is rendered with List.cshtml, whatever the category's
                // ListTheme holds.
                var processCategory = new Action<Model.Category>(item => context.Context.RemapHandler(new BaseHandler<Template.Category.TemplateList, Model.Category>(item, "List.cshtml")));

                // Trailing slashes and backslashes are trimmed, so /Product/12/ becomes
                // /Product/12, and the bare root becomes an empty string.
                var sourceUrl = Parser.LISTPROVIDER.GetSourceUrl(request.Path).TrimEnd('/', '\\');
                // processUrl is a closure so the configured-URL loop below can send a rewrite
                // target through the same pattern chain.
                var processUrl = new Action<string>(url =>
                {
                    // The empty case covers the root after trimming, because "/" trims to "".
                    if (url == "/" || url == "")
                        context.Context.RemapHandler(new BaseHandler<Template.TemplateBase>("Default.cshtml"));
                    else
                    {
                        // The prefix matches in any case, e.g. /category/5 loads category 5. The
                        // optional trailing slash matters for rewrite targets, which are not
                        // trimmed.
                        var m = Regex.Match(url, @"^/Category/(\d+)/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                        if (m.Success)
                        {
                            // The \d+ group guarantees only digits, but a value above
                            // Int32.MaxValue makes int.Parse throw an OverflowException.
                            var item = category.GetByCategoryID(int.Parse(m.Result("$1")));
                            processCategory(item);
                        }
                        else
                        {
                            // A bare number is a post ID, e.g. /42 loads post 42; this pattern has
                            // no letters, so it needs no IgnoreCase.
                            m = Regex.Match(url, @"^/(\d+)/?$", RegexOptions.Compiled);
                            if (m.Success)
                            {
                                var item = post.GetByPostID(int.Parse(m.Result("$1")));
                                // A disabled post gets no remap here.
                                if (item.Enabled)
                                    context.Context.RemapHandler(new BaseHandler<Template.Post.Template, Model.Post>(item, "Post.cshtml"));
                            }
                            else
                            {
                                // The anchors make the list and detail patterns mutually
                                // exclusive, so /Product and /Product/7 each reach exactly one
                                // branch.
                                m = Regex.Match(url, @"^/Product/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                if (m.Success)
                                {
                                    context.Context.RemapHandler(new BaseHandler<Template.Product.TemplateList>("ProductList.cshtml"));
                                }
                                else
                                {
                                    m = Regex.Match(url, @"^/Product/(\d+)/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                    if (m.Success)
                                    {
                                        var item = product.GetByProductID(int.Parse(m.Result("$1")));
                                        // A disabled product gets no remap here.
                                        if (item.Enabled)
                                            context.Context.RemapHandler(new BaseHandler<Template.Product.Template, Model.Product>(item, "Product.cshtml"));
                                    }
                                    else
                                    {
                                        m = Regex.Match(url, @"^/Ask/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                        if (m.Success)
                                        {
                                            context.Context.RemapHandler(new BaseHandler<Template.Ask.TemplateList>("AskList.cshtml"));
                                        }
                                        else
                                        {
                                            m = Regex.Match(url, @"^/Ask/(\d+)/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                            if (m.Success)
                                            {
                                                var item = ask.GetByAskID(int.Parse(m.Result("$1")));
                                                // An ask is shown only when it is audited and not
                                                // closed; any other ask gets no remap.
                                                if (item.IsAudit && !item.IsClose)
                                                    context.Context.RemapHandler(new BaseHandler<Template.Ask.Template, Model.Ask>(item, "Ask.cshtml"));
                                            }
                                            else
                                            {
                                                m = Regex.Match(url, @"^/Info/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                                if (m.Success)
                                                {
                                                    context.Context.RemapHandler(new BaseHandler<Template.Info.TemplateList>("InfoList.cshtml"));
                                                }
                                                else
                                                {
                                                    m = Regex.Match(url, @"^/Info/(\d+)/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                                    if (m.Success)
                                                    {
                                                        var item = info.GetByInfoID(int.Parse(m.Result("$1")));
                                                        // As with asks, an info item is shown only when it
                                                        // is audited and not closed.
                                                        if (item.IsAudit && !item.IsClose)
                                                            context.Context.RemapHandler(new BaseHandler<Template.Info.Template, Model.Info>(item, "Info.cshtml"));
                                                    }
                                                    else
                                                    {
                                                        m = Regex.Match(url, @"^/Job/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                                        if (m.Success)
                                                        {
                                                            context.Context.RemapHandler(new BaseHandler<Template.Job.TemplateList>("JobList.cshtml"));
                                                        }
                                                        else
                                                        {
                                                            m = Regex.Match(url, @"^/Job/(\d+)/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                                            if (m.Success)
                                                            {
                                                                var item = job.GetByJobID(int.Parse(m.Result("$1")));
                                                                // A disabled job gets no remap here.
                                                                if (item.Enabled)
                                                                    context.Context.RemapHandler(new BaseHandler<Template.Job.Template, Model.Job>(item, "Job.cshtml"));
                                                            }
                                                            else
                                                            {
                                                                // This needs its own pattern because the anchored
                                                                // /Job/(\d+)/?$ rejects the /Try suffix. It renders
                                                                // JobTry.cshtml with the same job lookup and the
                                                                // same Enabled check.
                                                                m = Regex.Match(url, @"^/Job/(\d+)/Try/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                                                if (m.Success)
                                                                {
                                                                    var item = job.GetByJobID(int.Parse(m.Result("$1")));
                                                                    if (item.Enabled)
                                                                        context.Context.RemapHandler(new BaseHandler<Template.Job.Template, Model.Job>(item, "JobTry.cshtml"));
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                });
                // The built-in patterns run first and the configured URLs after, so a configured
                // match remaps after any built-in one.
                processUrl(sourceUrl);
                if (Parser.CONFIGWAP.Urls != null)
                {
                    // Only the first configured URL equal to sourceUrl is used, compared
                    // case-insensitively with its trailing slashes trimmed; break ends the search.
                    foreach (UrlElement u in Parser.CONFIGWAP.Urls)
                    {
                        if (string.Equals(sourceUrl, u.Url.TrimEnd('/', '\\'), StringComparison.OrdinalIgnoreCase))
                        {
                            // A non-blank File renders that theme file directly. Otherwise Rewrite
                            // goes through the built-in patterns, e.g. Url /m/news with Rewrite
                            // /Info lands on the info list.
                            if (!Text.IsNullOrWhiteSpace(u.File))
                                context.Context.RemapHandler(new BaseHandler<Template.TemplateBase>(u.File));
                            else
                                processUrl(u.Rewrite);
                            break;
                        }
                    }
                }
            }
        }
    }
}
