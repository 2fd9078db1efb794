/*
 * Tests the theme layer. ListProvider's paging-URL helpers are checked directly, with no site.
 * ThemeTests run against one live site for the whole class, started by ThemeSiteFixture with
 * cache, paging, WAP and extra templates set up. Each test inserts data through the BLL into the
 * site's own database and then checks the HTML, headers and status codes from HTTP requests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using alrevan.Theme.Template;
using Xunit;
using DT = alrevan.Model;

namespace alrevan.Tests
{
    public class ListProviderTests
    {
        readonly ListProvider provider = new ListProvider();

        [Fact]
        public void PagedUrlsAddAPagePartToThePath()
        {
            // GetPageUrl drops a trailing slash and appends "/Page/n". An existing page part is
            // replaced, and the query string is kept.
            Assert.Equal("/Category/3/Page/2", provider.GetPageUrl("/Category/3/", 2));
            Assert.Equal("/news/Page/4?x=1", provider.GetPageUrl("/news/Page/2?x=1", 4));
            // Page detection ignores case and a trailing slash.
            Assert.True(provider.IsPageUrl("/Category/3/page/2/"));
            Assert.False(provider.IsPageUrl("/Category/3"));
            Assert.Equal("/Category/3?x=1", provider.GetSourceUrl("/Category/3/Page/2?x=1"));
            Assert.Equal(2, provider.GetPageIndex("/Category/3/Page/2?x=1"));
            // Page 0 is read as page 1.
            Assert.Equal(1, provider.GetPageIndex("/Category/3/Page/0"));
        }

        [Fact]
        public void NeighbourUrlsStayWithinThePages()
        {
            // The page before page 2 is the plain list URL, not "/Page/1".
            Assert.Equal("/c", provider.GetPrevUrl("/c/Page/2"));
            Assert.Equal("/c/Page/2", provider.GetPrevUrl("/c/Page/3"));
            Assert.Equal("/c/Page/3", provider.GetNextUrl("/c/Page/2", 3));
            // The next URL stops at the last page: with 3 pages, page 3 links to itself.
            Assert.Equal("/c/Page/3", provider.GetNextUrl("/c/Page/3", 3));
            // With a single page, the last URL is the plain list URL.
            Assert.Equal("/c", provider.GetLastUrl("/c", 1));
            Assert.Equal("/c/Page/5", provider.GetLastUrl("/c", 5));
            Assert.Equal("/c", provider.GetFirstUrl("/c/Page/5"));
        }
    }

    public class ThemeSiteFixture : SiteFixture
    {
        /// <summary>
        /// The SQL turns caching on and sets a page size of 2, head and foot code, WAP and the site
        /// URL. It also adds the category "News", which gets id 1 in the fresh database. The lambda
        /// edits the copied web root before the site starts.
        /// </summary>
        public ThemeSiteFixture()
            : base("UPDATE alrevan_Setting SET CacheEnabled = 1, CacheType = 4, PageSize = 2, CodeHead = '<meta name=\"head-code\" />', CodeFoot = '<!--foot-code-->', WapEnabled = 1, WapDomain = 'wap.test', SiteUrl = 'http://www.test/';INSERT INTO alrevan_Category (Name, Url) VALUES ('News', '/Category/1');", root =>
            {
                string config = Path.Combine(root, "web.config");
                // The search text is built with real newlines so that it matches the empty urls
                // element in web.config. It is replaced with two entries: /About renders a
                // template file and /Latest is served as /Category/1. If the text is not found,
                // Replace leaves the config as it was.
                File.WriteAllText(config, File.ReadAllText(config).Replace("<alrevan.Theme>\\n    <urls />".Replace("\\n", "\n"),
                    "<alrevan.Theme>\n    <urls>\n      <add url=\"/About\" file=\"About.cshtml\" />\n      <add url=\"/Latest\" rewrite=\"/Category/1\" />\n    </urls>"));
                // The template for the /About URL.
                File.WriteAllText(Path.Combine(root, "Theme", "Default", "About.cshtml"), "<p>about @Setting.SiteName</p>");
                // The template that the home-theme test gives its category.
                File.WriteAllText(Path.Combine(root, "Theme", "Default", "Home.cshtml"), "<p>home @Model.Name @GetList(1).Count <a href=\"@ListUrl\">more</a></p>");
            })
        {
        }
    }

    public class ThemeTests : IClassFixture<ThemeSiteFixture>
    {
        readonly SiteFixture site;

        /// <summary>
        /// Use points this process's DbBase at the site's database, so BLL inserts in the tests
        /// land where the site reads.
        /// </summary>
        public ThemeTests(ThemeSiteFixture site)
        {
            this.site = site;
            site.Use();
        }

        /// <summary>
        /// A new client each time means no cookies carry between requests.
        /// </summary>
        string Get(string path, HttpStatusCode status = HttpStatusCode.OK)
        {
            var response = site.Client().GetAsync(path).Result;
            Assert.Equal(status, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// The body wraps the title in bold, so the tests can find the post's content in a page.
        /// </summary>
        DT.Post NewPost(int categoryID, string title, bool enabled = true, string rewrite = null)
        {
            var post = new DT.Post { CategoryID = categoryID, Title = title, Content = "<b>" + title + "</b>", Enabled = enabled, CommentEnabled = true, Rewrite = rewrite };
            new BLL.Post().Insert(post);
            return post;
        }

        int NewCategory(string name, string rewrite = null, string homeTheme = null)
        {
            var category = new DT.Category { Name = name, Rewrite = rewrite, HomeTheme = homeTheme };
            new BLL.Category().Insert(category);
            return category.CategoryID;
        }

        /// <summary>
        /// Because the settings enable caching, the home page comes with public Cache-Control and
        /// an Expires header. The head code must sit right before &lt;/head&gt; and the foot code
        /// right before &lt;/body&gt;.
        /// </summary>
        [Fact]
        public void HomeShowsCategoriesPostsAndLinksWithCacheHeaders()
        {
            NewPost(1, "home-post");
            new BLL.Link().Insert(new DT.Link { Name = "friend", Url = "http://friend.example/" });
            var response = site.Client().GetAsync("/").Result;
            string html = response.Content.ReadAsStringAsync().Result;
            Assert.Contains("<a href=\"/Category/1\">News</a>", html);
            Assert.Contains(">home-post</a>", html);
            Assert.Contains("<a href=\"http://friend.example/\">friend</a>", html);
            Assert.Contains("<meta name=\"head-code\" />\n</head>", html);
            Assert.Contains("<!--foot-code-->\n</body>", html);
            Assert.True(response.Headers.CacheControl.Public);
            Assert.NotNull(response.Content.Headers.Expires);
        }

        /// <summary>
        /// With a page size of 2, three posts give item3 and item2 on the first page and item1 on
        /// page 2. A category reached by its rewrite gets pager links built on that rewrite, and an
        /// unknown id answers 404.
        /// </summary>
        [Fact]
        public void CategoryListPagesByIdAndRewriteUrl()
        {
            int id = NewCategory("paged", "/paged");
            for (int i = 1; i <= 3; i++) NewPost(id, "item" + i);
            string first = Get("/Category/" + id);
            Assert.Contains(">item3</a>", first);
            Assert.DoesNotContain(">item1</a>", first);
            Assert.Contains("<a href=\"/Category/" + id + "/Page/2\">2</a>", first);
            Assert.Contains(">item1</a>", Get("/Category/" + id + "/Page/2"));
            Assert.Contains("<a href=\"/paged/Page/2\">2</a>", Get("/paged"));
            Get("/Category/" + (id + 100), HttpStatusCode.NotFound);
        }

        [Fact]
        public void RewriteUrlEndingInSlashAnswers()
        {
            NewCategory("talk", "/talk/");
            Assert.Contains("<h2>talk</h2>", Get("/talk/"));
        }

        /// <summary>
        /// Both pages are loaded once first. Then 40 requests run at once, and each must bring its
        /// own heading and end in &lt;/html&gt;, so no response is mixed with or cut by another.
        /// </summary>
        [Fact]
        public void ParallelRequestsEachGetTheirOwnPage()
        {
            Get("/");
            Get("/Job");
            var responses = new System.Threading.Tasks.Task<HttpResponseMessage>[40];
            for (int i = 0; i < responses.Length; i++)
                responses[i] = site.Client().GetAsync(i % 2 == 0 ? "/" : "/Job");
            for (int i = 0; i < responses.Length; i++)
            {
                Assert.Equal(HttpStatusCode.OK, responses[i].Result.StatusCode);
                string page = responses[i].Result.Content.ReadAsStringAsync().Result;
                // The headings are the ones on the home page and on the job list.
                Assert.Contains(i % 2 == 0 ? "<h2>最新文章</h2>" : "<h2>招聘</h2>", page);
                Assert.EndsWith("</html>", page.TrimEnd());
            }
        }

        /// <summary>
        /// A category with a home theme renders Home.cshtml at its plain URL: "home" is the name
        /// and 1 is GetList(1).Count. The "more" link points to Page/1, which shows the ordinary
        /// post list.
        /// </summary>
        [Fact]
        public void CategoryWithHomeThemeKeepsPagesOnTheList()
        {
            int id = NewCategory("home", null, "Home.cshtml");
            NewPost(id, "h1");
            NewPost(id, "h2");
            Assert.Equal("<p>home home 1 <a href=\"/Category/" + id + "/Page/1\">more</a></p>", Get("/Category/" + id));
            Assert.Contains(">h2</a>", Get("/Category/" + id + "/Page/1"));
        }

        /// <summary>
        /// The middle post's neighbours are the first and last posts, and the disabled post is
        /// skipped and answers 404. The comment shows its IP with the last part masked and its
        /// newline as &lt;br /&gt;. The post answers both at its rewrite and at its id.
        /// </summary>
        [Fact]
        public void PostShowsNeighboursAndCommentsAndHidesWhenDisabled()
        {
            int id = NewCategory("posts");
            var first = NewPost(id, "first");
            var middle = NewPost(id, "middle", rewrite: "/middle");
            var last = NewPost(id, "last");
            var disabled = NewPost(id, "disabled", false);
            new BLL.Comment().Insert(new DT.Comment { PostID = middle.PostID, Content = "nice\nwork", Name = "reader", IPAddr = "10.1.2.3", IsAudit = true });

            string html = Get("/middle");
            Assert.Contains("<b>middle</b>", html);
            Assert.Contains("上一篇：<a href=\"/" + first.PostID + "\">first</a>", html);
            Assert.Contains("下一篇：<a href=\"/" + last.PostID + "\">last</a>", html);
            Assert.Contains("reader (10.1.2.*)", html);
            Assert.Contains("nice<br />work", html);
            Assert.Contains("<form method=\"post\" action=\"/API/Comment.ashx\">", html);
            Assert.Contains("<b>middle</b>", Get("/" + middle.PostID));
            Get("/" + disabled.PostID, HttpStatusCode.NotFound);
        }

        /// <summary>
        /// Twelve comments are made, with the twelfth not audited, so 11 are listed. The assertions
        /// fit ten per page, oldest first: c1 to c10 on page 1 and c11 on page 2.
        /// </summary>
        [Fact]
        public void CommentPageListsApprovedCommentsByPage()
        {
            var post = NewPost(1, "commented");
            for (int i = 1; i <= 12; i++)
                new BLL.Comment().Insert(new DT.Comment { PostID = post.PostID, Content = "c" + i, IPAddr = "10.0.0.1", IsAudit = i != 12 });
            string first = Get("/" + post.PostID + "/Comment");
            Assert.Contains("共 11 条，第 1/2 页", first);
            Assert.Contains("<br />c10</li>", first);
            Assert.Contains("<br />c11</li>", Get("/" + post.PostID + "/Comment/Page/2"));
        }

        /// <summary>
        /// Only the enabled job is listed, with its area; the disabled one answers 404. Type 1
        /// shows its kind label on the detail page. The apply form carries the job id as a hidden
        /// field and a captcha image.
        /// </summary>
        [Fact]
        public void JobPagesListShowAndOfferTheForm()
        {
            var job = new DT.Job { Name = "tester", Enabled = true, Type = 1, Area = "north" };
            new BLL.Job().Insert(job);
            var closed = new DT.Job { Name = "closed", Enabled = false };
            new BLL.Job().Insert(closed);

            string list = Get("/Job");
            Assert.Contains("<a href=\"/Job/" + job.JobID + "\">tester</a> north", list);
            Assert.DoesNotContain(">closed</a>", list);
            Assert.Contains("性质：社会招聘", Get("/Job/" + job.JobID));
            string form = Get("/Job/" + job.JobID + "/Try");
            Assert.Contains("<input type=\"hidden\" name=\"JobID\" value=\"" + job.JobID + "\" />", form);
            Assert.Contains("<img src=\"/API/Authcode.ashx\"", form);
            Get("/Job/" + closed.JobID, HttpStatusCode.NotFound);
        }

        /// <summary>
        /// /About renders its file with the site name from the settings, and /Latest serves
        /// category 1.
        /// </summary>
        [Fact]
        public void ConfiguredUrlsRenderAFileOrRewrite()
        {
            Assert.Equal("<p>about alrevan</p>", Get("/About"));
            Assert.Contains("<h2>News</h2>", Get("/Latest"));
        }

        /// <summary>
        /// The Host header matches the WapDomain in the settings, and the user agent decides how
        /// the WAP host answers.
        /// </summary>
        HttpResponseMessage GetWap(string path, string userAgent)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, path);
            request.Headers.Host = "wap.test";
            request.Headers.UserAgent.ParseAdd(userAgent);
            return site.Client().SendAsync(request).Result;
        }

        /// <summary>
        /// A phone user agent on the WAP host gets the post as WML, while the same path on the
        /// normal host stays HTML.
        /// </summary>
        [Fact]
        public void WapDomainGetsThePostAsWml()
        {
            var post = NewPost(1, "wap-post");
            var response = GetWap("/" + post.PostID, "Nokia6300/2.0");
            Assert.Equal("text/vnd.wap.wml", response.Content.Headers.ContentType.MediaType);
            string wml = response.Content.ReadAsStringAsync().Result;
            Assert.Contains("<card id=\"post\" title=\"wap-post\">", wml);
            Assert.Contains("\nwap-post\n", wml);
            Assert.Equal("text/html", site.Client().GetAsync("/" + post.PostID).Result.Content.Headers.ContentType.MediaType);
        }

        /// <summary>
        /// On the WAP site, category links use the id path even when the category has a rewrite,
        /// and that path answers.
        /// </summary>
        [Fact]
        public void WapLinksUseThePathsTheWapSiteServes()
        {
            int id = NewCategory("wap-rewrite", "/wap-rewrite");
            string wml = GetWap("/", "Nokia6300/2.0").Content.ReadAsStringAsync().Result;
            Assert.Contains("<a href=\"/Category/" + id + "\">wap-rewrite</a>", wml);
            Assert.Equal(HttpStatusCode.OK, GetWap("/Category/" + id, "Nokia6300/2.0").StatusCode);
        }

        /// <summary>
        /// A Windows desktop browser on the WAP host is redirected with 302 to the configured
        /// SiteUrl.
        /// </summary>
        [Fact]
        public void WapDomainSendsWindowsBrowsersToTheSite()
        {
            var response = GetWap("/", "Mozilla/5.0 (Windows NT 10.0; Win64; x64)");
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Equal("http://www.test/", response.Headers.Location.ToString());
        }

        /// <summary>
        /// Each rewrite moves the file's write time later, so the site sees the template as changed
        /// and renders it again. A template using a missing member fails with 500, and the page
        /// names the compiler exception.
        /// </summary>
        [Fact]
        public void ChangedTemplatesRecompileAndBrokenOnesReport()
        {
            string file = Path.Combine(site.Root, "Theme", "Default", "Changing.cshtml");
            File.WriteAllText(file, "<p>one</p>");
            int id = NewCategory("changing", null, "Changing.cshtml");
            Assert.Equal("<p>one</p>", Get("/Category/" + id));
            File.WriteAllText(file, "<p>two @Model.Name</p>");
            File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddSeconds(5));
            Assert.Equal("<p>two changing</p>", Get("/Category/" + id));

            File.WriteAllText(file, "<p>@Model.NoSuchMember</p>");
            File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddSeconds(10));
            Assert.Contains("alrevan.Theme.Compiler.CompilerException", Get("/Category/" + id, HttpStatusCode.InternalServerError));
        }
    }
}
