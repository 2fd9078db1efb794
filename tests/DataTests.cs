/*
 * Checks the data layer against a fresh database for every test. Each test writes through the BLL
 * classes and reads results back through them, or reads counter columns with raw SQL through
 * TestDb. The tests cover URL building, counters that inserts and deletes keep, paging, neighbour
 * lookups, audit flags, dirty-word checks, view counting, the settings cache and recounting. The
 * constructor's reset is what keeps the tests independent: a test may assume the only rows are the
 * schema's seed rows plus its own.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using alrevan.DBUtility;
using Xunit;
using DT = alrevan.Model;

namespace alrevan.Tests
{
    public class DataTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test. It
        /// recreates the database from the schema and drops the cached settings.
        /// </summary>
        public DataTests()
        {
            TestDb.Reset();
        }

        /// <summary>
        /// The content holds an IMG tag, which the posts test expects to mark the post as a picture
        /// post. Callers read PostID from the returned object, so they rely on Insert to fill it
        /// in.
        /// </summary>
        static DT.Post NewPost(int categoryID, string title = "t", bool enabled = true)
        {
            var post = new DT.Post { CategoryID = categoryID, Title = title, Content = "<IMG src=a.png>", Enabled = enabled, CommentEnabled = true };
            new BLL.Post().Insert(post);
            return post;
        }

        [Fact]
        public void CategoryUrlComesFromRewriteOrId()
        {
            var bll = new BLL.Category();
            var plain = new DT.Category { Name = "a", DisplayOrder = 2 };
            var rewritten = new DT.Category { Name = "b", Rewrite = "/news", DisplayOrder = 1 };
            bll.Insert(plain);
            bll.Insert(rewritten);
            // A category without a rewrite gets the id-based URL, and one with a rewrite uses the
            // rewrite as its URL.
            Assert.Equal("/Category/" + plain.CategoryID, bll.GetByCategoryID(plain.CategoryID).Url);
            Assert.Equal("/news", bll.GetByCategoryID(rewritten.CategoryID).Url);

            // A rewrite of only whitespace counts as none: after the update the URL falls back to
            // the id form, which the check below confirms.
            rewritten.Rewrite = " ";
            bll.Update(rewritten);
            // This renames the plain category and sets its display order to 0. That puts it before
            // "b" (order 1) in the list, giving the expected order a2, b.
            bll.UpdateList(plain.CategoryID, "a2", 0);
            Assert.Equal(new[] { "a2", "b" }, bll.GetList(0).Select(c => c.Name));
            Assert.Equal("/Category/" + rewritten.CategoryID, bll.GetList(1)[0].Url);
            // Delete returns the number of rows removed, so exactly one is expected.
            Assert.Equal(1, bll.Delete(plain.CategoryID));
            Assert.Null(bll.GetByCategoryID(plain.CategoryID));
        }

        /// <summary>
        /// Post counters live both in the setting row and in the post's category. The test checks
        /// that they go up on insert and back to zero on delete.
        /// </summary>
        [Fact]
        public void PostInsertUpdateDeleteKeepCounters()
        {
            var category = new DT.Category { Name = "c" };
            new BLL.Category().Insert(category);
            var bll = new BLL.Post();
            var post = NewPost(category.CategoryID);
            var stored = bll.GetByPostID(post.PostID);
            // A post with no rewrite is addressed by its id right under the root, for example
            // "/5".
            Assert.Equal("/" + post.PostID, stored.Url);
            Assert.True(stored.IsPic);
            // ExecuteScalar reads the first column of the first row, so these counter checks look
            // at the first setting and category rows.
            Assert.Equal(1, TestDb.Int("SELECT PostCount FROM alrevan_Setting"));
            Assert.Equal(1, TestDb.Int("SELECT PostCount FROM alrevan_Category"));

            stored.Rewrite = "/about";
            stored.Content = "text";
            bll.Update(stored);
            stored = bll.GetByPostID(post.PostID);
            Assert.Equal("/about", stored.Url);
            // Replacing the IMG content with plain text clears IsPic on the stored post.
            Assert.False(stored.IsPic);

            bll.Delete(post.PostID);
            Assert.Null(bll.GetByPostID(post.PostID));
            Assert.Equal(0, TestDb.Int("SELECT PostCount FROM alrevan_Setting"));
            Assert.Equal(0, TestDb.Int("SELECT PostCount FROM alrevan_Category"));
        }

        /// <summary>
        /// Posts 1, 2, 3 and 4 go into categories 1, 2, 1 (disabled) and 1. Seen from the last post
        /// in category 1, the previous item skips the disabled post and the category-2 post and
        /// lands on the first. Nothing comes after the last post. Disabling the first post then
        /// leaves no previous item at all.
        /// </summary>
        [Fact]
        public void PrevNextSkipDisabledPostsAndOtherCategories()
        {
            var bll = new BLL.Post();
            var first = NewPost(1);
            NewPost(2);
            NewPost(1, enabled: false);
            var last = NewPost(1);
            Assert.Equal(first.PostID, bll.GetPrevItem(last.PostID, 1).PostID);
            Assert.Equal(last.PostID, bll.GetNextItem(first.PostID, 1).PostID);
            Assert.Null(bll.GetNextItem(last.PostID, 1));
            bll.EnabledToggle(first.PostID);
            Assert.Null(bll.GetPrevItem(last.PostID, 1));
        }

        [Fact]
        public void GetListPagesWithRecordCount()
        {
            // Five posts, p0 to p4, all match the title filter used below.
            for (int i = 0; i < 5; i++) NewPost(1, "p" + i);
            int recordCount = 0;
            // The assertions fit pages of two posts, newest first: p4 p3 | p2 p1 | p0. Page 3 then
            // holds only p0, while recordCount still reports all five matches.
            var page = new BLL.Post().GetList(ref recordCount, 2, 3, DbBase.GetQuery().Like("Title", "p"))
                .ToList<DT.Post>(DAL.Post.FillItem);
            Assert.Equal(5, recordCount);
            Assert.Equal("p0", page.Single().Title);
        }

        /// <summary>
        /// A comment raises the comment counters on the setting row, on its post's category and on
        /// the post. Deleting it brings all three back to zero, which the summed check below
        /// asserts in one line.
        /// </summary>
        [Fact]
        public void CommentCountersAuditAndDirtyWords()
        {
            var category = new DT.Category { Name = "c" };
            new BLL.Category().Insert(category);
            var post = NewPost(category.CategoryID);
            var bll = new BLL.Comment();
            var comment = new DT.Comment { PostID = post.PostID, Content = "hi", Name = "n" };
            bll.Insert(comment);
            Assert.Equal(1, TestDb.Int("SELECT CommentCount FROM alrevan_Setting"));
            Assert.Equal(1, TestDb.Int("SELECT CommentCount FROM alrevan_Category"));
            Assert.Equal(1, TestDb.Int("SELECT CommentCount FROM alrevan_Post"));

            int recordCount = 0;
            var listed = bll.GetList(ref recordCount, 10).ToList<DT.Comment>(DAL.Comment.FillItem).Single();
            // The comment list carries its post's title and URL along with each comment.
            Assert.Equal(post.Title, listed.PostTitle);
            Assert.Equal(post.Url, listed.PostUrl);
            Assert.False(listed.IsAudit);

            // AuditToggle flips the flag from its default false to true, while Audit sets the
            // given ids to the stated value.
            bll.AuditToggle(comment.CommentID);
            Assert.True(bll.GetByCommentID(comment.CommentID).IsAudit);
            bll.Audit(new[] { comment.CommentID }, false);
            Assert.False(bll.GetByCommentID(comment.CommentID).IsAudit);

            bll.Delete(comment.CommentID);
            Assert.Null(bll.GetByCommentID(comment.CommentID));
            Assert.Equal(0, TestDb.Int("SELECT CommentCount FROM alrevan_Setting") + TestDb.Int("SELECT CommentCount FROM alrevan_Category") + TestDb.Int("SELECT CommentCount FROM alrevan_Post"));

            var setting = new BLL.Setting();
            var item = setting.Get();
            // The dirty-word list is comma separated, with empty entries. The checks below expect
            // a case-insensitive match inside a longer word ("SPAMMY"). They also expect that the
            // empty entries do not match ordinary text.
            item.CommentDirty = ",spam,,";
            setting.Update(item);
            Assert.True(setting.HasDirty("Buy SPAMMY things"));
            Assert.False(setting.HasDirty("fine"));
        }

        /// <summary>
        /// Jobs get "/Job/{id}" URLs. Decimal salaries and end dates round-trip exactly, and an
        /// unset Sex field reads back as null.
        /// </summary>
        [Fact]
        public void JobInsertToggleAndViewCount()
        {
            var bll = new BLL.Job();
            var job = new DT.Job { Name = "dev", Enabled = true, Salary = 1234.5m, EndDate = new DateTime(2030, 1, 2) };
            bll.Insert(job);
            var stored = bll.GetByJobID(job.JobID);
            Assert.Equal("/Job/" + job.JobID, stored.Url);
            Assert.Equal(1234.5m, stored.Salary);
            Assert.Equal(new DateTime(2030, 1, 2), stored.EndDate);
            Assert.Null(stored.Sex);

            bll.EnabledToggle(job.JobID);
            Assert.False(bll.GetByJobID(job.JobID).Enabled);

            // A bare HttpRequest and an HttpResponse that writes to TextWriter.Null give the BLL a
            // request and response without a web server.
            var request = new HttpRequest("", "http://localhost/", "");
            var response = new HttpResponse(TextWriter.Null);
            // IncViewCount returns the new count here: the first counted view makes it 1.
            Assert.Equal(1, bll.IncViewCount(job.JobID, request, response));
            Assert.Equal(1, bll.GetViewCount(job.JobID));

            var setting = new BLL.Setting();
            var item = setting.Get();
            // With TotalType 2 and the request carrying the response's "alrevan.Job.{id}" cookie,
            // the next view returns 0 and leaves the stored count at 1.
            item.TotalType = 2;
            setting.Update(item);
            request.Cookies.Add(response.Cookies["alrevan.Job." + job.JobID]);
            Assert.Equal(0, bll.IncViewCount(job.JobID, request, response));
            Assert.Equal(1, bll.GetViewCount(job.JobID));
        }

        /// <summary>
        /// Sending an application raises the job's TryCount, and deleting it lowers the count
        /// again. The stored application carries its job's name and keeps the birthday exactly.
        /// </summary>
        [Fact]
        public void JobApplicationKeepsTryCount()
        {
            var job = new DT.Job { Name = "dev", Enabled = true };
            new BLL.Job().Insert(job);
            var bll = new BLL.JobTry();
            var application = new DT.JobTry { JobID = job.JobID, RealName = "r", Contact = "c", Bday = new DateTime(1990, 5, 6) };
            bll.Insert(application);
            Assert.Equal(1, new BLL.Job().GetByJobID(job.JobID).TryCount);
            var stored = bll.GetByTryID(application.TryID);
            Assert.Equal("dev", stored.JobName);
            Assert.Equal(new DateTime(1990, 5, 6), stored.Bday);
            int recordCount = 0;
            // The application list comes back as a table, so rows are counted directly.
            Assert.Equal(1, bll.GetList(ref recordCount, 10).Rows.Count);

            bll.Delete(application.TryID);
            Assert.Null(bll.GetByTryID(application.TryID));
            Assert.Equal(0, new BLL.Job().GetByJobID(job.JobID).TryCount);
        }

        [Fact]
        public void LinkCrud()
        {
            var bll = new BLL.Link();
            var link = new DT.Link { Name = "a", Url = "http://a/", DisplayOrder = 1 };
            bll.Insert(link);
            link.Name = "b";
            // Update and Delete both report one affected row.
            Assert.Equal(1, bll.Update(link));
            Assert.Equal("b", bll.GetByLinkID(link.LinkID).Name);
            Assert.Single(bll.GetList());
            Assert.Equal(1, bll.Delete(link.LinkID));
            Assert.Empty(bll.GetList());
        }

        /// <summary>
        /// The schema seeds an admin whose stored password is the MD5 hash of "admin". Lookup
        /// compares the given string as it is, so the plain password finds nothing.
        /// </summary>
        [Fact]
        public void UserLookupByNameAndHashedPassword()
        {
            var bll = new BLL.User();
            var admin = bll.GetByUserNameAndPassWord("admin", Common.Text.HashMD5("admin"));
            Assert.True(admin.IsAdmin);
            Assert.Null(bll.GetByUserNameAndPassWord("admin", "admin"));

            var user = new DT.User { UserName = "u", PassWord = Common.Text.HashMD5("p") };
            bll.Insert(user);
            // The seeded admin plus the new user make a UserCount of 2.
            Assert.Equal(2, TestDb.Int("SELECT UserCount FROM alrevan_Setting"));
            // The padded name " u " still counts as existing, so the check ignores surrounding
            // spaces.
            Assert.True(bll.IsExistUserName(" u "));
            bll.LockToggle(user.UserID);
            Assert.True(bll.GetByUserName("u").IsLock);
            bll.Delete(user.UserID);
            Assert.Null(bll.GetByUserID(user.UserID));
            Assert.Equal(1, TestDb.Int("SELECT UserCount FROM alrevan_Setting"));
        }

        /// <summary>
        /// BLL.Setting.Get hands back the same cached object until Update. After Update it returns
        /// a new object holding the saved values.
        /// </summary>
        [Fact]
        public void SettingsCacheUntilUpdatedAndSumupRecounts()
        {
            var bll = new BLL.Setting();
            var item = bll.Get();
            Assert.Equal("Default", item.Theme);
            Assert.Same(item, bll.Get());
            item.SiteName = "renamed";
            bll.Update(item);
            Assert.NotSame(item, bll.Get());
            Assert.Equal("renamed", bll.Get().SiteName);
            // DAL.Setting.Get reads the row directly. Deleting the row and inserting the modified
            // copy leaves Get showing the new name, so the cache does not outlive Delete and
            // Insert.
            var row = DAL.Setting.Get();
            bll.Delete();
            row.SiteName = "again";
            bll.Insert(row);
            Assert.Equal("again", bll.Get().SiteName);

            // One category, post, comment by user 1, job and application are created. The raw
            // update then sets every counter to 9, so only the Sumup recounts can bring them back
            // to the real values.
            var category = new DT.Category { Name = "c" };
            new BLL.Category().Insert(category);
            var post = NewPost(category.CategoryID);
            new BLL.Comment().Insert(new DT.Comment { PostID = post.PostID, Content = "x", UserID = 1 });
            var job = new DT.Job { Name = "j" };
            new BLL.Job().Insert(job);
            new BLL.JobTry().Insert(new DT.JobTry { JobID = job.JobID, RealName = "r", Contact = "c" });
            using (IDb db = DbBase.GetDb())
                db.ExecuteNonQuery("UPDATE alrevan_Setting SET PostCount = 9, CommentCount = 9, UserCount = 9, JobCount = 9, JobTryCount = 9;UPDATE alrevan_Category SET PostCount = 9, CommentCount = 9;UPDATE alrevan_Post SET CommentCount = 9;UPDATE alrevan_Job SET TryCount = 9;UPDATE alrevan_User SET PostCount = 9, CommentCount = 9");

            bll.Sumup();
            new BLL.Post().Sumup();
            new BLL.Category().Sumup();
            new BLL.Job().Sumup();
            new BLL.User().Sumup();
            var counted = bll.Get();
            // Each setting counter recounts to 1: one post, one comment, one user (the seeded
            // admin), one job and one application.
            Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { counted.PostCount, counted.CommentCount, counted.UserCount, counted.JobCount, counted.JobTryCount });
            // The category holds one post and one comment, so its two counters sum to 2.
            Assert.Equal(2, TestDb.Int("SELECT PostCount + CommentCount FROM alrevan_Category"));
            Assert.Equal(1, TestDb.Int("SELECT CommentCount FROM alrevan_Post"));
            Assert.Equal(1, TestDb.Int("SELECT TryCount FROM alrevan_Job"));
            // The first user row's posts and comments sum to 1: the comment made with UserID 1.
            Assert.Equal(1, TestDb.Int("SELECT PostCount + CommentCount FROM alrevan_User"));
        }
    }
}
