/*
 * Drives the admin WebForms pages over HTTP as a browser would, then checks the results in the
 * returned HTML, the database, the files on disk and the business layer. AdminPage holds the last
 * response for one page path. Fields scrapes the form's current values, Click or Link lays changes
 * over them and posts back to the same path, and Message pulls out the script alert text. Each
 * AdminTests instance gets an admin client from the shared SiteFixture. Several tests put back the
 * settings or theme they changed, so later tests see the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using DT = alrevan.Model;

namespace alrevan.Tests
{
    /// <summary>
    /// Fills and posts an admin page's form as a browser does: the current values of its fields,
    /// the changed ones, and the button or link that posts it back.
    /// </summary>
    public class AdminPage
    {
        readonly HttpClient client;
        /// <summary>
        /// Admin-relative path of the last opened page. Every post-back goes here, so after Open
        /// the next Click targets the new page.
        /// </summary>
        string path;
        /// <summary>
        /// Html and Response hold the last response read, whether from Open or from a post-back.
        /// </summary>
        public string Html;
        public HttpResponseMessage Response;

        public AdminPage(HttpClient client, string path)
        {
            this.client = client;
            Open(path);
        }

        public AdminPage Open(string path)
        {
            this.path = path;
            // Blocks on the request with Result.
            Read(client.GetAsync("Admin/" + path).Result);
            return this;
        }

        void Read(HttpResponseMessage response)
        {
            Response = response;
            Html = response.Content.ReadAsStringAsync().Result;
        }

        Dictionary<string, string> Fields()
        {
            var fields = new Dictionary<string, string>();
            // Attributes are read with regular expressions, not an HTML parser, so only
            // double-quoted values are seen.
            foreach (Match m in Regex.Matches(Html, "<input([^>]*)>"))
            {
                // An input with no type attribute counts as text, as in HTML.
                string attributes = m.Groups[1].Value, type = Attribute(attributes, "type") ?? "text", name = Attribute(attributes, "name");
                // Skips nameless inputs and submit buttons, since only the clicked button is
                // posted, by Click. It also skips checkboxes without the substring "checked" in
                // their attributes, as a browser would.
                if (name == null || type == "submit" || (type == "checkbox" && !attributes.Contains("checked"))) continue;
                // A checked box with no value posts "on", the browser default. Any other input
                // without a value posts "". A later field with the same name overwrites an earlier
                // one.
                fields[name] = Attribute(attributes, "value") ?? (type == "checkbox" ? "on" : "");
            }
            foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                var options = Regex.Matches(m.Groups[2].Value, "<option([^>]*)value=\"([^\"]*)\"").Cast<Match>();
                // The option marked selected wins, else the first one, as a browser submits a
                // single select. A select with no valued options posts "".
                var selected = options.FirstOrDefault(o => o.Groups[1].Value.Contains("selected")) ?? options.FirstOrDefault();
                fields[m.Groups[1].Value] = selected == null ? "" : HttpUtility.HtmlDecode(selected.Groups[2].Value);
            }
            // Leading CR and LF characters are trimmed, since HTML drops the line break right
            // after the opening tag. The rest is HTML-decoded.
            foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                fields[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
            return fields;
        }

        static string Attribute(string attributes, string name)
        {
            Match m = Regex.Match(attributes, "\\b" + name + "=\"([^\"]*)\"");
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        string Name(string id)
        {
            // Turns a control ID into its full post-back name, for example
            // "ctl00$contentPlaceHolder$pager": the optional group accepts any prefix ending in
            // '$'. Passing part of the path, as in contentRightPlaceHolder$txtName, picks between
            // two controls that share an ID. The first match wins, and First throws when the ID is
            // absent.
            return Regex.Matches(Html, "name=\"((?:[^\"]*\\$)?" + Regex.Escape(id) + ")\"").Cast<Match>().First().Groups[1].Value;
        }

        /// <param name="values">Pairs of a control's ID and its new value.</param>
        public AdminPage Click(string button, params string[] values)
        {
            var fields = Fields();
            // values must come in ID and value pairs.
            for (int i = 0; i < values.Length; i += 2) fields[Name(values[i])] = values[i + 1];
            // ASP.NET raises a Button's click when the button's name is in the posted form, so a
            // placeholder value is enough. A null button posts the form with no button.
            if (button != null) fields[Name(button)] = "x";
            return Send(fields);
        }

        /// <summary>Follows the n-th link button with this text, as __doPostBack does.</summary>
        public AdminPage Link(string text, int index = 0)
        {
            // Matches link buttons by their rendered href, where quotes are HTML-encoded as &#39;
            // and the argument is empty. index picks among links with the same text in page order,
            // such as one table row's edit link; too few matches throws.
            var targets = Regex.Matches(Html, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + Regex.Escape(text) + "</a>").Cast<Match>().ToList();
            var fields = Fields();
            // Setting the target to the link's control name is what __doPostBack does in a
            // browser, so the server raises that link's click.
            fields["__EVENTTARGET"] = targets[index].Groups[1].Value;
            fields["__EVENTARGUMENT"] = "";
            return Send(fields);
        }

        AdminPage Send(Dictionary<string, string> fields)
        {
            // Hidden inputs such as view state are among the scraped fields, so they travel back
            // with the post.
            Read(client.PostAsync("Admin/" + path, new FormUrlEncodedContent(fields)).Result);
            return this;
        }

        /// <summary>The text handed to $.Msg.info, $.Msg.error or $.Msg.alert.</summary>
        public string Message
        {
            get
            {
                // Takes the first $.Msg call whose single argument is a double-quoted JavaScript
                // string, allowing backslash escapes. JavaScriptSerializer then unescapes the
                // string. The result is null when the page shows no message.
                Match m = Regex.Match(Html, "\\$\\.Msg\\.\\w+\\((\"(?:[^\"\\\\]|\\\\.)*\")\\)");
                return m.Success ? new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<string>(m.Groups[1].Value) : null;
            }
        }

        public int Count(string text)
        {
            // Counts non-overlapping literal occurrences; Escape makes regex characters in text
            // match as themselves.
            return Regex.Matches(Html, Regex.Escape(text)).Count;
        }
    }

    public class AdminTests : IClassFixture<SiteFixture>
    {
        readonly SiteFixture site;
        readonly HttpClient admin;

        public AdminTests(SiteFixture site)
        {
            this.site = site;
            site.Use();
            // xUnit builds a new instance for each test, so every test signs in with its own admin
            // client.
            admin = site.Client(site.SignIn("admin"));
        }

        AdminPage Open(string path)
        {
            return new AdminPage(admin, path);
        }

        [Fact]
        public void LoginChecksCaptchaPasswordAndLock()
        {
            var client = site.Client();
            string code = site.SolveCaptcha(client);
            var login = new AdminPage(client, "Login.aspx");
            Assert.Equal("验证码错误", login.Click("btnLogin", "txtUserName", "admin", "txtPassWord", "admin", "txtAuthcode", "0").Message);
            Assert.Equal("用户名或密码错误", login.Click("btnLogin", "txtUserName", "admin", "txtPassWord", "x", "txtAuthcode", code).Message);
            // The answer that worked for the failed-password attempt is refused now, so a captcha
            // answer serves one attempt only.
            Assert.Equal("验证码错误", login.Click("btnLogin", "txtUserName", "admin", "txtPassWord", "admin", "txtAuthcode", code).Message);

            // The stored password is the MD5 of "p", matching what is typed, so only the lock can
            // refuse this login.
            site.Execute("INSERT INTO alrevan_User (UserName, PassWord, IsLock) VALUES ('locked', {0}, 1)", Common.Text.HashMD5("p"));
            Assert.Equal("帐号被锁定，无法登陆", login.Click("btnLogin", "txtUserName", "locked", "txtPassWord", "p", "txtAuthcode", site.SolveCaptcha(client)).Message);

            login.Click("btnLogin", "txtUserName", "admin", "txtPassWord", "admin", "txtAuthcode", site.SolveCaptcha(client));
            // Success answers 302, and the next request shows the client's cookie now gets through
            // the guard.
            Assert.Equal(HttpStatusCode.Found, login.Response.StatusCode);
            Assert.Equal(HttpStatusCode.OK, client.GetAsync("Admin/Setting.aspx").Result.StatusCode);

            client.GetAsync("Admin/Login.aspx?Action=Logout").Result.EnsureSuccessStatusCode();
            Assert.Equal(HttpStatusCode.Found, client.GetAsync("Admin/Setting.aspx").Result.StatusCode);
        }

        [Fact]
        public void GuardSendsOthersToLogin()
        {
            // Covers three rejected cases: no login, a non-admin member and a locked admin, which
            // the guard reports as ErrorCode 1, 2 and 3.
            site.Execute("INSERT INTO alrevan_User (UserName, PassWord) VALUES ('member2', 'x');INSERT INTO alrevan_User (UserName, PassWord, IsAdmin, IsLock) VALUES ('lockedadmin', 'x', 1, 1)");
            Assert.EndsWith("Login.aspx?ErrorCode=1", site.Client().GetAsync("Admin/Default.aspx").Result.Headers.Location.ToString());
            Assert.EndsWith("Login.aspx?ErrorCode=2", site.Client(site.SignIn("member2")).GetAsync("Admin/Default.aspx").Result.Headers.Location.ToString());
            Assert.EndsWith("Login.aspx?ErrorCode=3", site.Client(site.SignIn("lockedadmin")).GetAsync("Admin/Default.aspx").Result.Headers.Location.ToString());
            Assert.Contains("$.Msg.error(\"没有权限进行管理\")", site.Client().GetStringAsync("Admin/Login.aspx?ErrorCode=2").Result);
        }

        [Fact]
        public void DashboardRecountsAndClearsCache()
        {
            var page = Open("Default.aspx");
            // PostCount is forced out of step, so only a real recount from alrevan_Post shows the
            // true figure.
            site.Execute("UPDATE alrevan_Setting SET PostCount = 42");
            Assert.Contains("lblPostCount\">" + site.Scalar("SELECT COUNT(0) FROM alrevan_Post") + "<", page.Click("btnSettingSumup").Html);
            site.Execute("UPDATE alrevan_Setting SET PostCount = 42");
            Assert.Equal("清除缓存数据成功", page.Click("btnClearCache").Message);
            // After the cache is cleared, the label shows the stored 42 that was just forced in.
            Assert.Contains("lblPostCount\">42<", page.Html);
            foreach (var button in new[] { "btnCategorySumup", "btnPostSumup", "btnUserSumup", "btnJobSumup", "btnUpfileSumup" })
                Assert.StartsWith("重新统计", page.Click(button).Message);
            // Recounts again so later tests see the true post total.
            page.Click("btnSettingSumup");
        }

        [Fact]
        public void SettingsAreSaved()
        {
            // A non-numeric page size gets no success message.
            Assert.Null(Open("Setting.aspx").Click("btnSave", "txtPageSize", "abc").Message);
            var page = Open("Setting.aspx");
            Assert.Equal("保存设置成功", page.Click("btnSave", "txtSiteName", "站点二", "dropCommentSort", "1").Message);
            var setting = new BLL.Setting();
            setting.RemoveCache();
            Assert.Equal("站点二", setting.Get().SiteName);
            Assert.Equal(1, setting.Get().CommentSort);
            Assert.Contains("<title>站点二</title>", site.Client().GetStringAsync("/").Result);
            // Puts the site name and comment order back for other tests.
            page.Click("btnSave", "txtSiteName", "alrevan", "dropCommentSort", "0");
        }

        [Fact]
        public void CategoriesAreAddedEditedReorderedAndDeleted()
        {
            var page = Open("CategoryList.aspx");
            var bll = new BLL.Category();
            int count = bll.GetList().Count;
            // An empty name gets no message and adds no row.
            Assert.Null(page.Click("btnEdit", "txtName", "", "txtRewrite", "/nameless").Message);
            Assert.Equal(count, bll.GetList().Count);
            Assert.Equal("添加栏目成功", page.Click("btnEdit", "txtName", "cat-a", "txtRewrite", "/cat-a").Message);
            var added = bll.GetList().Single(c => c.Name == "cat-a");
            Assert.Equal("/cat-a", added.Url);

            // The grid is expected to list categories in GetList order, so this index picks that
            // category's link.
            int row = bll.GetList().FindIndex(c => c.CategoryID == added.CategoryID);
            page.Link("编辑", row);
            // With the edit form open, these IDs appear twice, so the placeholder prefix picks
            // one. An empty rewrite leaves the Url as /Category/{id}.
            Assert.Equal("编辑栏目成功", page.Click("btnEdit", "contentRightPlaceHolder$txtName", "cat-b", "contentRightPlaceHolder$txtRewrite", "").Message);
            Assert.Equal("/Category/" + added.CategoryID, bll.GetByCategoryID(added.CategoryID).Url);

            // Repeater items are named ctl01, ctl02 and so on, so row 2 becomes
            // rptList$ctl03$txtDisplayOrder. This pattern holds only for rows 0 to 8.
            string order = "rptList$ctl0" + (row + 1) + "$txtDisplayOrder";
            Assert.Equal("更新列表成功", page.Click("btnUpdateList", order, "7", "contentRightPlaceHolder$txtName", "").Message);
            Assert.Equal(7, bll.GetByCategoryID(added.CategoryID).DisplayOrder);

            Assert.Equal("删除栏目成功", page.Link("删除", bll.GetList().FindIndex(c => c.CategoryID == added.CategoryID)).Message);
            Assert.Null(bll.GetByCategoryID(added.CategoryID));
        }

        [Fact]
        public void PostsAreSearchedFilteredPagedToggledAndDeleted()
        {
            var bll = new BLL.Post();
            // listed0 is disabled and listed1 to listed20 are enabled.
            for (int i = 0; i < 21; i++) bll.Insert(new DT.Post { Title = "listed" + i, Content = "c", Enabled = i > 0 });
            var page = Open("PostList.aspx");
            page.Click("btnSearch", "txtTitle", "listed1");
            // "listed1" matches listed1 and listed10 to listed19, which is 11 highlighted titles.
            Assert.Equal(11, page.Count("background:yellow;color:red;"));
            page.Click("btnSearch", "txtTitle", "listed", "dropEnabled", "False");
            // Filtering on False leaves only listed0.
            Assert.Equal(1, page.Count(">停用</a>"));
            page.Click("btnSearch", "txtTitle", "listed", "dropEnabled", "");
            // All 21 posts match, 20 rows are shown, and the pager links to page 2.
            Assert.Equal(20, page.Count(">删除</a>"));
            Assert.Contains("__doPostBack(&#39;ctl00$contentPlaceHolder$pager&#39;,&#39;2&#39;)", page.Html);

            // The toggle disables one more post, making two; the delete then leaves 20 of the 21.
            Assert.Equal("切换文章状态成功", page.Link("启用").Message);
            Assert.Equal(2, Convert.ToInt32(site.Scalar("SELECT COUNT(0) FROM alrevan_Post WHERE Title LIKE 'listed%' AND Enabled = 0")));
            Assert.Equal("删除文章成功", page.Link("删除").Message);
            Assert.Equal(20, Convert.ToInt32(site.Scalar("SELECT COUNT(0) FROM alrevan_Post WHERE Title LIKE 'listed%'")));
        }

        [Fact]
        public void JobsArePublishedEditedSearchedToggledAndDeleted()
        {
            var edit = Open("JobEdit.aspx");
            // Salary, sex and end date go through the form and are read back through the data
            // layer.
            Assert.StartsWith("发布职位成功", edit.Click("btnEdit", "txtName", "job-x", "txtArea", "east", "txtSalary", "5000", "dropSex", "2", "txtEndDate", "2031-02-03").Message);
            var job = DAL.Job.GetByJobID(Convert.ToInt32(site.Scalar("SELECT JobID FROM alrevan_Job WHERE Name = 'job-x'")));
            Assert.Equal(2, job.Sex);
            Assert.Equal(5000m, job.Salary);

            edit.Open("JobEdit.aspx?JobID=" + job.JobID);
            Assert.StartsWith("编辑职位成功", edit.Click("btnEdit", "txtName", "job-y").Message);

            var list = Open("JobList.aspx").Click("btnSearch", "txtName", "job-y");
            Assert.Contains("JobEdit.aspx?JobID=" + job.JobID, list.Html);
            Assert.Equal("切换职位状态成功", list.Link("启用").Message);
            Assert.False(new BLL.Job().GetByJobID(job.JobID).Enabled);
            Assert.Equal("删除职位成功", list.Link("删除").Message);
            Assert.Null(new BLL.Job().GetByJobID(job.JobID));
        }

        [Fact]
        public void ApplicationsAreListedViewedAndDeleted()
        {
            var job = new DT.Job { Name = "job-t", Enabled = true };
            new BLL.Job().Insert(job);
            var application = new DT.JobTry { JobID = job.JobID, RealName = "applicant", Contact = "555", Bday = new DateTime(1990, 1, 1) };
            new BLL.JobTry().Insert(application);

            var list = Open("JobTryList.aspx").Click("btnSearch", "txtJobName", "job-t");
            Assert.Contains("JobTryView.aspx?TryID=" + application.TryID, list.Html);
            // The list shows the applicant's age, the current year minus 1990.
            Assert.Contains((DateTime.Now.Year - 1990).ToString(), list.Html);
            Assert.Contains("lblRealName\">applicant<", Open("JobTryView.aspx?TryID=" + application.TryID).Html);
            Assert.Equal("删除应聘成功", list.Link("删除").Message);
            Assert.Equal(0, new BLL.Job().GetByJobID(job.JobID).TryCount);
        }

        [Fact]
        public void LinksAreAddedEditedAndDeleted()
        {
            var page = Open("LinkList.aspx");
            Assert.Equal("添加连接成功", page.Click("btnEdit", "txtName", "link-a", "txtUrl", "http://a.test/", "txtLogo", "/logo.png").Message);
            Assert.Contains("<img src=\"/logo.png\"", page.Html);
            page.Link("编辑");
            Assert.Equal("编辑连接成功", page.Click("btnEdit", "contentRightPlaceHolder$txtName", "link-b").Message);
            Assert.Equal("link-b", new BLL.Link().GetList().Single().Name);
            // After an edit is saved, the form is back in add mode, so this save creates a second
            // link.
            Assert.Equal("添加连接成功", page.Click("btnEdit", "contentRightPlaceHolder$txtName", "link-c").Message);
            Assert.Equal(new[] { "link-b", "link-c" }, new BLL.Link().GetList().Select(l => l.Name).OrderBy(n => n));
            Assert.Equal("删除连接成功", page.Link("删除").Message);
            // Two deletes of the first row must empty the list, which expects no other links to
            // exist.
            Assert.Equal("删除连接成功", page.Link("删除").Message);
            Assert.Empty(new BLL.Link().GetList());
        }

        [Fact]
        public void ThemesAreCopiedUsedDeletedAndEdited()
        {
            var list = Open("ThemeList.aspx");
            // Finds a theme's table row by the first cell's text, cut at '<' or at the full-width
            // bracket so the （使用中） mark is left out.
            Func<string, int> row = dir => Regex.Matches(list.Html, "<tr>\\s*<td>([^<（]+)").Cast<Match>().ToList().FindIndex(m => m.Groups[1].Value == dir);
            Assert.Equal("复制主题成功", list.Link("复制", row("Default")).Message);
            Assert.True(File.Exists(Path.Combine(site.Root, "Theme", "Default_1", "Post.cshtml")));
            Assert.Equal("使用主题成功", list.Link("使用", row("Default_1")).Message);
            Assert.Contains("Default_1（使用中）", list.Html);
            // Switches back to Default before Default_1 is deleted, so later pages use Default.
            list.Link("使用", row("Default"));
            Assert.Equal("删除主题成功", list.Link("删除", row("Default_1")).Message);
            Assert.False(Directory.Exists(Path.Combine(site.Root, "Theme", "Default_1")));

            var edit = Open("ThemeEdit.aspx?Path=Default");
            Assert.Equal("新建文件成功", edit.Click("btnNew", "txtName", "Extra.cshtml", "txtContent", "<p>extra</p>").Message);
            Assert.Equal("已存在相同文件", edit.Click("btnNew", "txtName", "Extra.cshtml").Message);
            // Indexes the file table's rows by file name, to pick that file's links.
            int file = Regex.Matches(edit.Html, "<td>([^<]+)</td><td>[^<]*</td><td>").Cast<Match>().ToList().FindIndex(m => m.Groups[1].Value == "Extra.cshtml");
            // The textarea content comes back HTML-encoded; &gt; is turned back so only the &lt;
            // form is compared.
            Assert.Contains("&lt;p>extra&lt;/p>", edit.Link("编辑", file).Html.Replace("&gt;", ">"));
            Assert.Equal("保存文件成功", edit.Click("btnSave", "txtContent", "<p>saved</p>").Message);
            Assert.Equal("<p>saved</p>", File.ReadAllText(Path.Combine(site.Root, "Theme", "Default", "Extra.cshtml")));
            Assert.Equal("删除文件成功", edit.Link("删除", file).Message);
            Assert.False(File.Exists(Path.Combine(site.Root, "Theme", "Default", "Extra.cshtml")));
        }

        [Fact]
        public void DatabaseIsBackedUpDownloadedAndQueried()
        {
            var page = Open("Database.aspx");
            Assert.Contains(Path.Combine(site.Root, "App_Data", "alrevan.db"), page.Html);
            Assert.Equal("备份数据库成功", page.Click("btnBackup").Message);
            // The backup name is scraped from the download link in URL-encoded form, so it is
            // decoded to build the path on disk.
            string file = Regex.Match(page.Html, "FileName=([^'\"]+)").Groups[1].Value;
            var download = admin.GetAsync("Admin/Database.aspx?Action=Down&FileName=" + file).Result;
            Assert.Equal(File.ReadAllBytes(Path.Combine(site.Root, "Backup", HttpUtility.UrlDecode(file))), download.Content.ReadAsByteArrayAsync().Result);
            // An anonymous client must get 404 for the backup folder and for the database file.
            Assert.Equal(HttpStatusCode.NotFound, site.Client().GetAsync("Backup/" + file).Result.StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, site.Client().GetAsync("App_Data/alrevan.db").Result.StatusCode);
            Assert.Equal("删除数据备份文件成功", page.Link("删除").Message);
            // Backup is expected to hold only the one file made above.
            Assert.Empty(Directory.GetFiles(Path.Combine(site.Root, "Backup")));

            // The message carries the affected row count, 1 for the settings row.
            Assert.Equal("SQL 执行成功，受影响行数(1)", page.Click("btnSQL", "txtSQL", "UPDATE alrevan_Setting SET MetaDescr = 'sql'").Message);
            Assert.Equal("sql", site.Scalar("SELECT MetaDescr FROM alrevan_Setting"));
        }
    }
}
