/*
 * Drives the site's handlers over HTTP through a shared SiteFixture. Each test seeds rows with the
 * BLL classes, then checks JSON codes, redirects, content types, stored rows and files on disk.
 * ApiTests runs against the fixture's default settings. SwitchedOffApiTests uses a fixture that
 * first applies an UPDATE switching off the captcha, comments, RSS, sitemap and the site, so the
 * same handlers are checked in both states. Several calls share one client where the result
 * depends on what that client did earlier, such as a solved captcha or a counted view.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using Xunit;
using DT = alrevan.Model;

namespace alrevan.Tests
{
    public class ApiTests : IClassFixture<SiteFixture>
    {
        readonly SiteFixture site;

        /// <summary>
        /// xUnit builds a new instance for every test while sharing one fixture, so Use runs before
        /// each test body.
        /// </summary>
        public ApiTests(SiteFixture site)
        {
            this.site = site;
            site.Use();
        }

        /// <summary>
        /// Inserts an enabled post and returns the ID that Insert writes back onto the object;
        /// commentEnabled false gives a post that refuses comments, which the -4 check below relies
        /// on.
        /// </summary>
        int NewPost(int? categoryID, bool commentEnabled = true)
        {
            var post = new DT.Post { CategoryID = categoryID, Title = "p", Content = "c", Enabled = true, CommentEnabled = commentEnabled };
            new BLL.Post().Insert(post);
            return post.PostID;
        }

        /// <summary>
        /// rss and map decide whether the category's posts may appear in the RSS feed and in the
        /// sitemap.
        /// </summary>
        int NewCategory(bool rss, bool map)
        {
            var category = new DT.Category { Name = "c", RssEnabled = rss, MapEnabled = map };
            new BLL.Category().Insert(category);
            return category.CategoryID;
        }

        [Fact]
        public void AuthcodeIsAJpegImage()
        {
            var response = site.Client().GetAsync("API/Authcode.ashx").Result;
            Assert.Equal("image/jpeg", response.Content.Headers.ContentType.MediaType);
            // The captcha is expected as an 80 by 26 JPEG.
            using (var image = Image.FromStream(response.Content.ReadAsStreamAsync().Result))
                Assert.Equal(new Size(80, 26), image.Size);
        }

        [Fact]
        public void CommentPostFollowsTheRules()
        {
            int open = NewPost(null), closed = NewPost(null, false);
            var client = site.Client();
            // Authcode=0 sent before any captcha was solved yields -1.
            Assert.Contains("\"Code\":-1", site.Post(client, "API/Comment.ashx", "Action=Post&Ajax=1&PostID=" + open + "&Content=hi&Authcode=0"));

            // SolveCaptcha is given this client, and every later post reuses both the client and
            // the returned code.
            string code = site.SolveCaptcha(client);
            string form = "Action=Post&Ajax=1&Authcode=" + code + "&PostID=";
            // Content=+ decodes to a single space, so blank content gets -2 even with a valid
            // code.
            Assert.Contains("\"Code\":-2", site.Post(client, "API/Comment.ashx", form + open + "&Content=+"));
            // The code check passes here, so -4 comes from the post created with commentEnabled
            // false.
            Assert.Contains("\"Code\":-4", site.Post(client, "API/Comment.ashx", form + closed + "&Content=hi"));
            Assert.Equal("{\"Code\":0,\"Msg\":\"发表评论成功！\"}", site.Post(client, "API/Comment.ashx", form + open + "&Content=hi&Name=n"));
            // Repeating the identical successful request is refused with -1, the same code a wrong
            // captcha gets.
            Assert.Contains("\"Code\":-1", site.Post(client, "API/Comment.ashx", form + open + "&Content=hi&Name=n"));
            // Only the one accepted comment raised the post's CommentCount.
            Assert.Equal(1, Convert.ToInt32(site.Scalar("SELECT CommentCount FROM alrevan_Post WHERE PostID = {0}", open)));
            // The newest comment carries IsAudit true.
            Assert.True(new BLL.Comment().GetByCommentID(Convert.ToInt32(site.Scalar("SELECT MAX(CommentID) FROM alrevan_Comment"))).IsAudit);

            // Without Ajax=1 the handler answers with a 302 to the posted Url instead of JSON.
            var redirect = client.PostAsync("API/Comment.ashx", new FormUrlEncodedContent(new[] {
                new System.Collections.Generic.KeyValuePair<string, string>("Action", "Post"),
                new System.Collections.Generic.KeyValuePair<string, string>("Authcode", code),
                new System.Collections.Generic.KeyValuePair<string, string>("PostID", open.ToString()),
                new System.Collections.Generic.KeyValuePair<string, string>("Content", "again"),
                new System.Collections.Generic.KeyValuePair<string, string>("Url", "/" + open) })).Result;
            Assert.Equal(HttpStatusCode.Found, redirect.StatusCode);
            Assert.Equal("/" + open, redirect.Headers.Location.OriginalString);
            // An absolute Url pointing at another host is replaced by the site root.
            Assert.Equal("/", client.PostAsync("API/Comment.ashx", new StringContent("Action=Post&Url=http%3A%2F%2Felsewhere.test%2F", System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result.Headers.Location.OriginalString);
        }

        [Fact]
        public void JobApplicationStoresTheAttachedFile()
        {
            var job = new DT.Job { Name = "dev", Enabled = true };
            new BLL.Job().Insert(job);
            var client = site.Client();
            string code = site.SolveCaptcha(client);
            // Posts a multipart form with the given file name; each pair is split at '=' into name
            // and value, which works only because no value here contains '='.
            Func<string, string> apply = name =>
            {
                var form = new MultipartFormDataContent();
                foreach (var pair in new[] { "Action=TryPost", "Ajax=1", "Authcode=" + code, "JobID=" + job.JobID, "RealName=r", "Contact=c", "Bday=1990-01-02" })
                    form.Add(new StringContent(pair.Split('=')[1]), pair.Split('=')[0]);
                form.Add(new ByteArrayContent(new byte[] { 1, 2, 3 }), "File", name);
                return client.PostAsync("API/Job.ashx", form).Result.Content.ReadAsStringAsync().Result;
            };
            // The .exe attachment is refused with -4, the pdf is accepted, and repeating it
            // returns -1, so exactly one application is stored, as TryCount confirms below.
            Assert.Contains("\"Code\":-4", apply("cv.exe"));
            Assert.Contains("\"Code\":0", apply("cv.pdf"));
            Assert.Contains("\"Code\":-1", apply("cv.pdf"));
            // A protocol-relative Url to another host is also sent to the site root.
            Assert.Equal("/", client.PostAsync("API/Job.ashx", new StringContent("Action=TryPost&Url=%2F%2Felsewhere.test%2F", System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result.Headers.Location.OriginalString);

            // The newest JobTry row is the accepted application.
            var stored = new BLL.JobTry().GetByTryID(Convert.ToInt32(site.Scalar("SELECT MAX(TryID) FROM alrevan_JobTry")));
            Assert.Equal(new DateTime(1990, 1, 2), stored.Bday);
            // FileUrl is absolute; its path, with the leading slash removed, is resolved under the
            // fixture's Root to find the saved three-byte file.
            Assert.Equal(3, File.ReadAllBytes(Path.Combine(site.Root, new Uri(stored.FileUrl).LocalPath.TrimStart('/'))).Length);
            Assert.StartsWith(new Uri(site.BaseUri, "upfile/JobTry/").ToString(), stored.FileUrl);
            Assert.Equal(1, new BLL.Job().GetByJobID(job.JobID).TryCount);
        }

        [Fact]
        public void RssAndSitemapLeaveOutTheirCategories()
        {
            // Categories (true,true), (false,true) and (true,false): the second post must be
            // missing from the feed but present in the sitemap, the third missing from the
            // sitemap.
            int shown = NewPost(NewCategory(true, true)), hiddenFromRss = NewPost(NewCategory(false, true)), hiddenFromMap = NewPost(NewCategory(true, false));
            var client = site.Client();
            var rss = client.GetAsync("API/Rss.ashx").Result;
            Assert.Equal("text/xml", rss.Content.Headers.ContentType.MediaType);
            string xml = rss.Content.ReadAsStringAsync().Result;
            // Links are BaseUri followed by the post ID.
            Assert.Contains("<link>" + site.BaseUri + shown + "</link>", xml);
            Assert.DoesNotContain("<link>" + site.BaseUri + hiddenFromRss + "</link>", xml);

            string map = client.GetStringAsync("API/Sitemap.ashx").Result;
            Assert.Contains("<loc>" + site.BaseUri + hiddenFromRss + "</loc>", map);
            Assert.DoesNotContain("<loc>" + site.BaseUri + hiddenFromMap + "</loc>", map);
        }

        [Fact]
        public void UpfileManagesFilesForSignedInUsers()
        {
            // An anonymous List fails with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, site.Client().GetAsync("API/Upfile.ashx?Action=List").Result.StatusCode);

            site.Execute("INSERT INTO alrevan_User (UserName, PassWord) VALUES ('member', 'x')");
            // A signed-in non-admin user may list but not create directories.
            var member = site.Client(site.SignIn("member"));
            Assert.Equal(HttpStatusCode.OK, member.GetAsync("API/Upfile.ashx?Action=List").Result.StatusCode);
            Assert.Equal(HttpStatusCode.InternalServerError, member.GetAsync("API/Upfile.ashx?Action=CreateDir&Path=x").Result.StatusCode);

            var admin = site.Client(site.SignIn("admin"));
            // CreateDir answers with the created path.
            Assert.Equal("pics", admin.GetStringAsync("API/Upfile.ashx?Action=CreateDir&Path=pics").Result);
            var image = new MemoryStream();
            using (var bitmap = new Bitmap(40, 20)) bitmap.Save(image, System.Drawing.Imaging.ImageFormat.Png);
            // Length in the query matches the body size; the reply is the absolute URL of the
            // stored file under upfile.
            string url = admin.PostAsync("API/Upfile.ashx?Action=Upfile&FileName=pics/a.png&Length=" + image.Length, new ByteArrayContent(image.ToArray())).Result.Content.ReadAsStringAsync().Result;
            Assert.Equal(new Uri(site.BaseUri, "upfile/pics/a.png").ToString(), url);
            Assert.Contains("<url>" + url + "</url>", admin.GetStringAsync("API/Upfile.ashx?Action=List&Path=pics").Result);
            // A Path of .. is rejected with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, admin.GetAsync("API/Upfile.ashx?Action=List&Path=..").Result.StatusCode);

            // Cut mode fills the full 10 by 10 box from the 40 by 20 upload and returns a JPEG.
            var thumb = site.Client().GetAsync("API/Thumb.ashx?Size=10,10&Mode=Cut&Url=" + Uri.EscapeDataString(url)).Result;
            Assert.Equal("image/jpeg", thumb.Content.Headers.ContentType.MediaType);
            using (var small = Image.FromStream(thumb.Content.ReadAsStreamAsync().Result))
                Assert.Equal(new Size(10, 10), small.Size);

            // With mask.png placed in the upload root, a PicMask=1 upload of b.png is stored and
            // returned as b.jpg.
            File.WriteAllBytes(Path.Combine(site.Root, "upfile", "mask.png"), image.ToArray());
            string masked = admin.PostAsync("API/Upfile.ashx?Action=Upfile&PicMask=1&FileName=pics/b.png&Length=" + image.Length, new ByteArrayContent(image.ToArray())).Result.Content.ReadAsStringAsync().Result;
            Assert.Equal(new Uri(site.BaseUri, "upfile/pics/b.jpg").ToString(), masked);

            // EnsureSuccessStatusCode throws on a failed delete, so the existence checks only run
            // after a success status.
            admin.GetAsync("API/Upfile.ashx?Action=DelFile&Url=" + Uri.EscapeDataString(url)).Result.EnsureSuccessStatusCode();
            Assert.False(File.Exists(Path.Combine(site.Root, "upfile", "pics", "a.png")));
            admin.GetAsync("API/Upfile.ashx?Action=DelDir&Path=pics").Result.EnsureSuccessStatusCode();
            Assert.False(Directory.Exists(Path.Combine(site.Root, "upfile", "pics")));
        }

        [Fact]
        public void UserInfoAndLogout()
        {
            // Info returns the JSON literal null when nobody is signed in.
            Assert.Equal("null", site.Client().GetStringAsync("API/User.ashx?Action=Info").Result);
            var admin = site.Client(site.SignIn("admin"));
            Assert.Contains("\"username\":\"admin\"", admin.GetStringAsync("API/User.ashx?Action=Info").Result);
            var logout = admin.GetAsync("API/User.ashx?Action=Logout").Result;
            // Logout sets the alrevan cookie to an empty value.
            Assert.Contains(logout.Headers.GetValues("Set-Cookie"), c => c.StartsWith("alrevan=;"));
        }

        [Fact]
        public void WapDomainGetsTheDesktopSiteWhileWapIsOff()
        {
            // Only the Host header says wap.test; the response must still be the desktop HTML
            // page.
            var request = new HttpRequestMessage(HttpMethod.Get, "/");
            request.Headers.Host = "wap.test";
            var response = site.Client().SendAsync(request).Result;
            Assert.Equal("text/html", response.Content.Headers.ContentType.MediaType);
            Assert.Contains("<!DOCTYPE html>", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void ViewCountsEveryRequest()
        {
            int post = NewPost(null);
            var client = site.Client();
            // Each plain request adds one view and prints the new total; Click=0 prints the
            // current total without adding.
            Assert.Equal("document.write(1);", client.GetStringAsync("API/View.ashx?PostID=" + post).Result);
            Assert.Equal("document.write(2);", client.GetStringAsync("API/View.ashx?PostID=" + post).Result);
            Assert.Equal("document.write(2);", client.GetStringAsync("API/View.ashx?Click=0&PostID=" + post).Result);
        }
    }

    public class SwitchedOffSiteFixture : SiteFixture
    {
        /// <summary>
        /// The UPDATE handed to the base fixture switches off the captcha, comments, RSS, sitemap
        /// and the site, and sets TotalType to 2; the tests below depend on each of these.
        /// </summary>
        public SwitchedOffSiteFixture()
            : base("UPDATE alrevan_Setting SET AuthcodeEnabled = 0, CommentEnabled = 0, RssEnabled = 0, MapEnabled = 0, TotalType = 2, SiteEnabled = 0;")
        {
        }
    }

    public class SwitchedOffApiTests : IClassFixture<SwitchedOffSiteFixture>
    {
        readonly SiteFixture site;

        public SwitchedOffApiTests(SwitchedOffSiteFixture site)
        {
            this.site = site;
            site.Use();
        }

        [Fact]
        public void CommentsRssAndSitemapSwitchedOff()
        {
            var client = site.Client();
            // No captcha is solved because AuthcodeEnabled is 0; empty content still gets -2
            // before the comments-off check yields -3.
            Assert.Contains("\"Code\":-2", site.Post(client, "API/Comment.ashx", "Action=Post&Ajax=1&PostID=1&Content="));
            Assert.Contains("\"Code\":-3", site.Post(client, "API/Comment.ashx", "Action=Post&Ajax=1&PostID=1&Content=hi"));
            // With RSS and sitemap off, both handlers return an empty body.
            Assert.Equal("", client.GetStringAsync("API/Rss.ashx").Result);
            Assert.Equal("", client.GetStringAsync("API/Sitemap.ashx").Result);
        }

        [Fact]
        public void ThemePagesAnswer503WhenTheSiteIsOff()
        {
            var response = site.Client().GetAsync("/").Result;
            Assert.Equal(HttpStatusCode.ServiceUnavailable, response.StatusCode);
            // The site being off gives 503 for the home page but not for the RSS handler.
            Assert.Equal(HttpStatusCode.OK, site.Client().GetAsync("API/Rss.ashx").Result.StatusCode);
        }

        [Fact]
        public void ViewCountsOnceADayPerCookie()
        {
            var job = new DT.Job { Name = "j", Enabled = true };
            new BLL.Job().Insert(job);
            var client = site.Client();
            // With TotalType 2, a second request from the same client adds no view, while a fresh
            // client counts again.
            Assert.Equal("document.write(1);", client.GetStringAsync("API/View.ashx?Type=Job&JobID=" + job.JobID).Result);
            Assert.Equal("document.write(1);", client.GetStringAsync("API/View.ashx?Type=Job&JobID=" + job.JobID).Result);
            Assert.Equal("document.write(2);", site.Client().GetStringAsync("API/View.ashx?Type=Job&JobID=" + job.JobID).Result);
        }
    }
}
