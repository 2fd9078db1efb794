/*
 * Handles articles: it stores, updates and deletes posts while keeping the site and category
 * PostCount and CommentCount columns in step, fills in each post's URL and derives IsPic and
 * IsFace from its content. It also serves the reading side: paged lists, previous and next
 * navigation within a category, view counting limited by a per-post cookie, and the comment switch
 * that Comment.Post checks. Title styling turns a stored color string and a FontStyle bit mask
 * into inline CSS around the HTML-encoded title. Sumup rebuilds each post's comment count from the
 * comment table.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Web;
using alrevan.Common;
using alrevan.DBUtility;
using alrevan.Model;
using DT = alrevan.Model;

namespace alrevan.BLL
{
    /// <summary>
    /// 文章操作类。
    /// </summary>
    public class Post
    {
        // Constants...
        /// <summary>
        /// SQL 排序（降序）。
        /// </summary>
        public const string SQL_ORDER = "ORDER BY PostID DESC";

        // Methods...
        private void SetValue(DT.Post item)
        {
            // IsPic is true when the content contains "<img " in any letter case; both flags are
            // recomputed on every insert and update.
            item.IsPic = Regex.IsMatch(item.Content, "<img ", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            item.IsFace = !Text.IsNullOrWhiteSpace(item.Face);
        }

        /// <summary>
        /// 插入。
        /// </summary>
        public void Insert(DT.Post item)
        {
            // A custom rewrite path becomes the URL directly; without one, the URL is filled in
            // after the insert.
            item.Url = item.Rewrite;
            SetValue(item);
            DAL.Post.Insert(item);

            // The default URL needs the PostID that the data layer has set on item, e.g. post 42
            // with no rewrite gets "/42" in a second update.
            if (Text.IsNullOrWhiteSpace(item.Url))
            {
                item.Url = "/" + item.PostID;

                using (IDb db = DbBase.GetDb())
                    db.ExecuteNonQuery("UPDATE alrevan_Post SET Url = @Url WHERE PostID = @PostID",
                        db.CreateParameter("PostID", item.PostID),
                        db.CreateParameter("Url", item.Url)
                    );
            }

            // The site and category counts each rise by one; the category is taken from the item,
            // not read back from the database.
            using (IDb db = DbBase.GetDb())
                db.ExecuteNonQuery("UPDATE alrevan_Setting SET PostCount = PostCount + 1;UPDATE alrevan_Category SET PostCount = PostCount + 1 WHERE CategoryID = @CategoryID",
                    db.CreateParameter("CategoryID", item.CategoryID)
                );
        }

        /// <summary>
        /// 根据文章编号取得指定的文章。
        /// </summary>
        public DT.Post GetByPostID(int postID)
        {
            return DAL.Post.GetByPostID(postID);
        }

        /// <summary>
        /// 更新。
        /// </summary>
        public int Update(DT.Post item)
        {
            // Here the PostID is already known, so an empty rewrite maps straight to "/" plus the
            // ID. Counters are not changed, so moving a post to another category leaves the
            // category counts as they were.
            item.Url = item.Rewrite.IifNullOrWhiteSpace("/" + item.PostID);
            SetValue(item);
            return DAL.Post.Update(item);
        }

        /// <summary>
        /// 根据文章编号删除指定的文章。
        /// </summary>
        public int Delete(int postID)
        {
            // The category and the comments are found through the post row, so this must run
            // before the post is deleted; the post's comments are removed too.
            using (IDb db = DbBase.GetDb())
                db.ExecuteNonQuery("UPDATE alrevan_Setting SET PostCount = PostCount - (SELECT COUNT(0) FROM alrevan_Post WHERE PostID = @PostID)" +
                    ",CommentCount = CommentCount - (SELECT COUNT(0) FROM alrevan_Comment WHERE PostID = @PostID);" +
                    "UPDATE alrevan_Category SET PostCount = PostCount - 1,CommentCount = CommentCount - (SELECT COUNT(0) FROM alrevan_Comment WHERE PostID = @PostID) WHERE CategoryID IN (SELECT CategoryID FROM alrevan_Post WHERE PostID = @PostID);" +
                    "DELETE FROM alrevan_Comment WHERE PostID = @PostID",
                    db.CreateParameter("PostID", postID)
                );

            // Returns the data layer's result for the post row.
            return DAL.Post.Delete(postID);
        }

        /// <summary>
        /// 取得列表。
        /// </summary>
        public DataTable GetList(ref int recordCount, int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            // Both list overloads select the same explicit column list from the post table, newest
            // post first by default.
            using (IDb db = DbBase.GetDb())
                return db.GetPage(ref recordCount, "alrevan_Post", order, pageSize, pageIndex, query,
                    "PostID,CategoryID,UserID,Url,Rewrite,Theme,Face,Title,TitleStyle,TitleColor,Summary,Content,Source,Author,Tags,Enabled,IsTop,IsHide,IsPic,IsFace,ViewCount,CommentEnabled,CommentCount,LastDate,PostDate");
        }

        /// <summary>
        /// 取得列表。
        /// </summary>
        public DataTable GetList(int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            using (IDb db = DbBase.GetDb())
                return db.GetPage("alrevan_Post", order, pageSize, pageIndex, query,
                    "PostID,CategoryID,UserID,Url,Rewrite,Theme,Face,Title,TitleStyle,TitleColor,Summary,Content,Source,Author,Tags,Enabled,IsTop,IsHide,IsPic,IsFace,ViewCount,CommentEnabled,CommentCount,LastDate,PostDate");
        }

        /// <summary>
        /// 取得评论状态。
        /// </summary>
        public bool GetCommentEnabled(int postID)
        {
            // Convert.ToBoolean turns a null result into false, so a post that cannot be found
            // counts as closed to comments.
            using (IDb db = DbBase.GetDb())
                return Convert.ToBoolean(db.ExecuteScalar("SELECT CommentEnabled FROM alrevan_Post WHERE PostID = @PostID",
                    db.CreateParameter("PostID", postID)));
        }

        /// <summary>
        /// 取得上一条。
        /// </summary>
        public DT.Post GetPrevItem(int postID, int? categoryID)
        {
            // Previous means the nearest lower PostID among enabled posts in the same category;
            // the descending order puts it first, and only that row is read.
            using (IDb db = DbBase.GetDb())
            using (IDataReader reader = db.ExecuteReader(
                "SELECT PostID,CategoryID,UserID,Url,Rewrite,Theme,Face,Title,TitleStyle,TitleColor,Summary,Content,Source,Author,Tags,Enabled,IsTop,IsHide,IsPic,IsFace,ViewCount,CommentEnabled,CommentCount,LastDate,PostDate FROM alrevan_Post WHERE PostID < @PostID AND CategoryID = @CategoryID AND Enabled = 1 ORDER BY PostID DESC",
                db.CreateParameter("PostID", postID),
                db.CreateParameter("CategoryID", categoryID)
            ))
            {
                // No row means there is no earlier enabled post in the category, and null is
                // returned.
                if (!reader.Read())
                    return null;

                DT.Post item = new DT.Post();
                DAL.Post.FillItem(reader, item);
                return item;
            }
        }

        /// <summary>
        /// 取得下一条。
        /// </summary>
        public DT.Post GetNextItem(int postID, int? categoryID)
        {
            // Next means the nearest higher PostID, so the order here is ascending.
            using (IDb db = DbBase.GetDb())
            using (IDataReader reader = db.ExecuteReader(
                "SELECT PostID,CategoryID,UserID,Url,Rewrite,Theme,Face,Title,TitleStyle,TitleColor,Summary,Content,Source,Author,Tags,Enabled,IsTop,IsHide,IsPic,IsFace,ViewCount,CommentEnabled,CommentCount,LastDate,PostDate FROM alrevan_Post WHERE PostID > @PostID AND CategoryID = @CategoryID AND Enabled = 1 ORDER BY PostID ASC",
                db.CreateParameter("PostID", postID),
                db.CreateParameter("CategoryID", categoryID)
            ))
            {
                if (!reader.Read())
                    return null;

                DT.Post item = new DT.Post();
                DAL.Post.FillItem(reader, item);
                return item;
            }
        }

        /// <summary>
        /// 启用/停用。
        /// </summary>
        public int EnabledToggle(int postID)
        {
            // Flips Enabled between 0 and 1; a disabled post drops out of previous and next
            // navigation.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery("UPDATE alrevan_Post SET Enabled = ABS(Enabled - 1) WHERE PostID = @PostID",
                    db.CreateParameter("PostID", postID));
        }

        /// <summary>
        /// 查看人数加 1。
        /// </summary>
        public int IncViewCount(int postID, HttpRequest request, HttpResponse response)
        {
            Setting settingBll = new Setting();
            DT.Setting setting = settingBll.Get();

            // Each post has its own cookie, e.g. "alrevan.Post.42", holding a View flag.
            string cookieName = "alrevan.Post." + postID;
            string cookieKey = "View";

            HttpCookie cookie = request.Cookies[cookieName];
            if (cookie == null)
            {
                cookie = new HttpCookie(cookieName);
                // A new cookie expires at the end of the current day, so once-per-browser counting
                // resets daily.
                cookie.Expires = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd 23:59:59"));
            }
            // With TotalType 2 a browser that already has the flag returns 0 without counting; any
            // other value counts every call, though the cookie is still written.
            if (setting.TotalType == 2 && !Text.IsNullOrEmpty(cookie[cookieKey]))
                return 0;

            // The flag is set and the cookie sent back before the count is raised.
            cookie[cookieKey] = "1";
            response.AppendCookie(cookie);

            // Returns 1 when the post exists and 0 for an unknown ID, so a caller cannot tell a
            // missing post from a skipped repeat view.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery("UPDATE alrevan_Post SET ViewCount = ViewCount + 1 WHERE PostID = @PostID",
                    db.CreateParameter("PostID", postID));
        }

        /// <summary>
        /// 取得查看人数。
        /// </summary>
        public int GetViewCount(int postID)
        {
            // Convert.ToInt32 turns a null result into 0.
            using (IDb db = DbBase.GetDb())
                return Convert.ToInt32(db.ExecuteScalar("SELECT ViewCount FROM alrevan_Post WHERE PostID = @PostID",
                    db.CreateParameter("PostID", postID)));
        }

        /// <summary>
        /// 转换到 CSS 样式。
        /// </summary>
        public string GetCssStyle(Color color, FontStyle style)
        {
            // css stays null when no color and no style bit apply, and GetStyleTitle then outputs
            // the plain encoded title.
            string css = null;
            if (color != Color.Empty)
                css = "color:" + ColorTranslator.ToHtml(color) + ";";

            // style is a bit mask, so several flags can be set at once and each is tested on its
            // own.
            if (style != FontStyle.Regular)
            {
                if ((style & FontStyle.Bold) == FontStyle.Bold)
                    css += "font-weight:bold;";
                if ((style & FontStyle.Italic) == FontStyle.Italic)
                    css += "font-style:italic;";

                // Decorations are gathered with a leading space each and the first space is cut
                // off, e.g. Strikeout plus Underline gives "text-decoration:line-through
                // underline;".
                string textDecoration = null;
                if ((style & FontStyle.Strikeout) == FontStyle.Strikeout)
                    textDecoration = " line-through";

                if ((style & FontStyle.Underline) == FontStyle.Underline)
                    textDecoration += " underline";

                if (textDecoration != null)
                    css += "text-decoration:" + textDecoration.Substring(1) + ";";
            }

            return css;
        }

        /// <summary>
        /// 转换到 CSS 样式。
        /// </summary>
        public string GetCssStyle(string color, int style)
        {
            // A blank color means no color; otherwise the string is parsed as an HTML color, and
            // the integer is cast straight to FontStyle bits.
            if (Text.IsNullOrWhiteSpace(color))
                return GetCssStyle(Color.Empty, (FontStyle)style);
            else
                return GetCssStyle(ColorTranslator.FromHtml(color), (FontStyle)style);
        }

        /// <summary>
        /// 取得样式后的标题（带有 span 标记；推荐在 Render 输出格式化后的标题时使用）。
        /// </summary>
        public string GetStyleTitle(DT.Post item)
        {
            // For example, no color and style 3 (Bold plus Italic) give a span with
            // "font-weight:bold;font-style:italic;".
            string css = GetCssStyle(item.TitleColor, item.TitleStyle);
            if (Text.IsNullOrWhiteSpace(css))
                return Text.HtmlEncode(item.Title);

            return "<span style=\"" + css + "\">" + Text.HtmlEncode(item.Title) + "</span>";
        }

        /// <summary>
        /// 重新计算统计信息。
        /// </summary>
        public int Sumup()
        {
            // Recounts every post's CommentCount from the comment table and returns the number of
            // posts updated. The site and category totals are not touched.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery("UPDATE alrevan_Post SET CommentCount = (SELECT COUNT(0) FROM alrevan_Comment WHERE PostID = alrevan_Post.PostID)");
        }
    }
}
