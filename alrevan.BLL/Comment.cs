/*
 * Handles blog comments: it wraps data-access calls for single comments and keeps the CommentCount
 * columns on the settings, category and post tables in step with inserts and deletes. Paged lists
 * join each comment with its post, so the post title and URL come back as PostTitle and PostUrl.
 * Post turns a submitted web form into a comment. It checks the session captcha, empty content,
 * the site and post comment switches and the audit mode, then calls Insert. AuditToggle and Audit
 * change only the IsAudit flag and leave the counters alone.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using alrevan.Common;
using alrevan.DBUtility;
using alrevan.Model;
using DT = alrevan.Model;

namespace alrevan.BLL
{
    /// <summary>
    /// 评论操作类。
    /// </summary>
    public class Comment
    {
        // Constants...
        /// <summary>
        /// SQL 表名。
        /// </summary>
        public const string SQL_TABLE = "alrevan_Comment INNER JOIN alrevan_Post ON alrevan_Comment.PostID = alrevan_Post.PostID";
        /// <summary>
        /// SQL 排序（降序）。
        /// </summary>
        public const string SQL_ORDER = "ORDER BY alrevan_Comment.CommentID DESC";

        /// <summary>
        /// SQL 字段。
        /// </summary>
        public static readonly string SQL_FIELD;

        // Constructors...
        static Comment()
        {
            // Prefixes each column with a table name for the join, e.g. "CommentID,PostID" becomes
            // "alrevan_Comment.CommentID,alrevan_Comment.PostID".
            SQL_FIELD = Regex.Replace("CommentID,PostID,UserID,IsAudit,IsWap,Name,Email,Content,IPAddr,PostDate", "(^|,)([^,]+)", "$1alrevan_Comment.$2", RegexOptions.Compiled)
                + ",alrevan_Post.Title AS PostTitle,alrevan_Post.Url AS PostUrl";
        }

        // Methods...
        /// <summary>
        /// 插入。
        /// </summary>
        public void Insert(DT.Comment item)
        {
            // The comment row is stored before the counters are raised, in a separate database
            // call, so if the counter batch fails the comment stays but is not counted.
            DAL.Comment.Insert(item);

            // One batch raises three counters by one: the site total, the category found through
            // the post row, and the post itself. The post's LastDate is also set to the database's
            // current time from db.Now.
            using (IDb db = DbBase.GetDb())
                db.ExecuteNonQuery(
                    "UPDATE alrevan_Setting SET CommentCount = CommentCount + 1;" +
                    "UPDATE alrevan_Category SET CommentCount = CommentCount + 1 WHERE CategoryID IN (SELECT CategoryID FROM alrevan_Post WHERE PostID = @PostID);" +
                    "UPDATE alrevan_Post SET CommentCount = CommentCount + 1,LastDate = " + db.Now + " WHERE PostID = @PostID",
                    db.CreateParameter("PostID", item.PostID)
                );
        }

        /// <summary>
        /// 根据评论编号取得指定的评论。
        /// </summary>
        public DT.Comment GetByCommentID(int commentID)
        {
            return DAL.Comment.GetByCommentID(commentID);
        }

        /// <summary>
        /// 更新。
        /// </summary>
        public int Update(DT.Comment item)
        {
            // Counters are not touched here, so changing a comment's PostID through this call
            // leaves the per-post and per-category counts as they were.
            return DAL.Comment.Update(item);
        }

        /// <summary>
        /// 根据评论编号删除指定的评论。
        /// </summary>
        public int Delete(int commentID)
        {
            // The counters are lowered before the delete because the subqueries find the post and
            // category through the comment row, so an ID that matches no comment lowers nothing.
            using (IDb db = DbBase.GetDb())
                db.ExecuteNonQuery(
                    "UPDATE alrevan_Setting SET CommentCount = CommentCount - (SELECT COUNT(0) FROM alrevan_Comment WHERE CommentID = @CommentID);" +
                    "UPDATE alrevan_Category SET CommentCount = CommentCount - 1 WHERE CategoryID IN (SELECT alrevan_Post.CategoryID FROM alrevan_Comment INNER JOIN alrevan_Post ON alrevan_Comment.PostID = alrevan_Post.PostID WHERE alrevan_Comment.CommentID = @CommentID);" +
                    "UPDATE alrevan_Post SET CommentCount = CommentCount - 1 WHERE PostID IN (SELECT PostID FROM alrevan_Comment WHERE CommentID = @CommentID)",
                    db.CreateParameter("CommentID", commentID)
                );

            // Returns the data layer's result for the row delete; the row count from the counter
            // batch above is discarded.
            return DAL.Comment.Delete(commentID);
        }

        /// <summary>
        /// 取得列表。
        /// </summary>
        public DataTable GetList(ref int recordCount, int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            // Reads one page from the comment-post join with SQL_FIELD; recordCount goes to
            // GetPage by reference, and the default order puts the newest comment first.
            using (IDb db = DbBase.GetDb())
                return db.GetPage(ref recordCount, SQL_TABLE, order, pageSize, pageIndex, query, SQL_FIELD);
        }
        /// <summary>
        /// 取得列表。
        /// </summary>
        public DataTable GetList(int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            // Same page query as the overload above, without the recordCount argument.
            using (IDb db = DbBase.GetDb())
                return db.GetPage(SQL_TABLE, order, pageSize, pageIndex, query, SQL_FIELD);
        }

        /// <summary>
        /// HTTP 发表。
        /// </summary>
        /// <param name="request">HTTP 请求包。</param>
        /// <param name="session">HTTP 会话。</param>
        /// <param name="principal">验证主体接口。</param>
        /// <param name="isWap">是否使用 WAP。</param>
        public Result Post(HttpRequest request, HttpResponse response, HttpSessionState session, System.Security.Principal.IPrincipal principal, bool isWap = false)
        {
            Setting settingBll = new Setting();
            // Settings come from the cache kept by Setting.Get, so a saved change applies to the
            // next post.
            DT.Setting setting = settingBll.Get();

            object authcode = session[Setting.AUTHCODEKEY];
            // When captchas are on, a missing session code or any difference, compared exactly and
            // case-sensitively, rejects the post with -1; when they are off the session value is
            // ignored.
            if (setting.AuthcodeEnabled && (authcode == null || !string.Equals(request["Authcode"], authcode.ToString())))
                return new Result(-1, "验证码不正确！");

            DT.Comment item = new DT.Comment();
            // int.Parse throws on a missing or non-numeric PostID instead of returning a Result.
            item.PostID = int.Parse(request["PostID"]);
            item.Email = request["Email"];
            item.Name = request["Name"];
            item.Content = request["Content"];
            item.IPAddr = request.UserHostAddress;
            item.IsWap = isWap;

            // Rejections use negative codes and success 0; checks run in this order, so empty
            // content on a site with comments off reports -2, not -3.
            if (Text.IsNullOrWhiteSpace(item.Content))
                return new Result(-2, "评论内容不能为空！");

            if (!setting.CommentEnabled)
                return new Result(-3, "系统不允许评论！");

            Post postBll = new Post();
            // Convert.ToBoolean in GetCommentEnabled turns a null result into false, which is
            // rejected here as -4.
            if (!postBll.GetCommentEnabled(item.PostID))
                return new Result(-4, "文章不允许评论！");

            // CommentAudit 1 approves every comment, 2 approves only text with no dirty word, and
            // any other value leaves it pending; with mode 2 and "spam" listed, "Buy SPAM" is held
            // because matching ignores case.
            switch (setting.CommentAudit)
            {
                case 1:
                    item.IsAudit = true;
                    break;
                case 2:
                    item.IsAudit = !settingBll.HasDirty(item.Content);
                    break;
                default:
                    item.IsAudit = false;
                    break;
            }

            System.Security.Principal.IIdentity identity = principal.Identity;
            // Only a Forms-authenticated user is linked to the comment; other identities post
            // without a UserID.
            if (identity.IsAuthenticated && identity.AuthenticationType == "Forms")
            {
                // The cast throws if the principal is not this application's Principal; its User
                // property loads the account by name on first use.
                DT.User user = ((BLL.Principal)principal).User;
                item.UserID = user.UserID;

                // An administrator's comment is approved whatever the audit mode.
                if (user.IsAdmin)
                    item.IsAudit = true;
            }

            // The code is used up by an accepted comment.
            session.Remove(Setting.AUTHCODEKEY);
            // Insert raises the counters for pending comments as well as approved ones.
            Insert(item);
            return new Result(0, "发表评论成功！");
        }

        /// <summary>
        /// 审核/取消审核切换。
        /// </summary>
        public int AuditToggle(int commentID)
        {
            // ABS(IsAudit - 1) turns 1 into 0 and 0 into 1, so two calls restore the flag; the
            // result is the rows changed, 0 for an unknown ID.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery("UPDATE alrevan_Comment SET IsAudit = ABS(IsAudit - 1) WHERE CommentID = @CommentID",
                    db.CreateParameter("CommentID", commentID)
                );
        }

        /// <summary>
        /// 审核或取消审核。
        /// </summary>
        /// <param name="commentID">评论编号。</param>
        /// <param name="isAudit">true 表示审核，false 表示取消审核。</param>
        public int Audit(int[] commentID, bool isAudit)
        {
            // A null or empty list returns 0 without a database call, which also avoids sending an
            // empty IN () clause.
            if (commentID == null || commentID.Length == 0)
                return 0;

            // The integer IDs are joined into the IN list, e.g. {3,7} gives IN (3,7); only the
            // flag is a parameter.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery("UPDATE alrevan_Comment SET IsAudit = @IsAudit WHERE CommentID IN (" + string.Join(",", commentID) + ")",
                    db.CreateParameter("IsAudit", isAudit)
                );
        }
    }
}
