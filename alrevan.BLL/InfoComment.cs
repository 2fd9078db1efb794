/*
 * Business logic for comments on info posts, stored in alrevan_InfoComment. Most members pass
 * through to DAL.InfoComment. Insert and Delete also adjust the parent post's CommentCount in
 * alrevan_Info with a separate UPDATE, and Info.Sumup can rebuild that column. Post builds a
 * comment from a web form: it checks the captcha, the fields and whether the post is closed
 * through Info.GetIsClose, then sets IsAudit from the CommentAudit setting and the poster's role.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using alrevan.DAL;
using alrevan.DBUtility;
using alrevan.Model;
using alrevan.Common;
using System.Web;
using System.Security.Principal;
using System.Web.SessionState;
namespace alrevan.BLL
{
    public class InfoComment
    {
        /// <summary>
        /// Newest comments first by ID, the default for both GetList overloads.
        /// </summary>
        public const string SQL_ORDER = "ORDER BY CommentID DESC";

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="item"></param>
        public void Insert(Model.InfoComment item)
        {
            // The comment row is written first. The parent's count then rises by one and its
            // LastDate moves to now, which lifts the post in Info's default sort.
            DAL.InfoComment.Insert(item);
            using (SqlDb db = new SqlDb())
            {
                db.ExecuteNonQuery("UPDATE alrevan_Info SET CommentCount = CommentCount + 1,LastDate = GETDATE() WHERE InfoID = @InfoID", new SqlParameter("@InfoID", item.InfoID));
            }
        }

        /// <summary>
        /// 评论详情
        /// </summary>
        /// <param name="commentID"></param>
        /// <returns></returns>
        public Model.InfoComment GetByCommentID(int commentID)
        {
            return DAL.InfoComment.GetByCommentID(commentID);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int Update(Model.InfoComment item)
        {
            return DAL.InfoComment.Update(item);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="commentID"></param>
        /// <returns></returns>
        public int Delete(int commentID)
        {
            using (var db = new SqlDb())
            {
                // Runs before the DAL delete because the subquery finds the parent through the
                // comment row, which must still exist. An unknown CommentID changes no post.
                db.ExecuteNonQuery("UPDATE alrevan_Info SET CommentCount = CommentCount - 1 WHERE InfoID IN (SELECT InfoID FROM alrevan_InfoComment WHERE CommentID = @CommentID)", new SqlParameter("@CommentID", commentID));
            }
            return DAL.InfoComment.Delete(commentID);
        }

        public DataTable GetList(ref int recordCount, int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            using (SqlDb db = new SqlDb())
            {
                return db.GetPage(ref recordCount, DAL.InfoComment.SQL_TABLE, order, pageSize, pageIndex, query, DAL.InfoComment.SQL_FIELD);
            }
        }

        public DataTable GetList(int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            using (SqlDb db = new SqlDb())
            {
                return db.GetPage(DAL.InfoComment.SQL_TABLE, order, pageSize, pageIndex, query, DAL.InfoComment.SQL_FIELD);
            }
        }

        /// <summary>
        /// 发表
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <param name="session"></param>
        /// <param name="principal"></param>
        /// <param name="isWap"></param>
        /// <returns></returns>
        public Result Post(HttpRequest request, HttpResponse response, HttpSessionState session, System.Security.Principal.IPrincipal principal, bool isWap = false)
        {
            var bllSetting = new Setting();
            var setting = bllSetting.Get();
            var authcode = session["Authcode"];
            if (setting.AuthcodeEnabled && (authcode == null || !string.Equals(request["Authcode"], authcode.ToString())))
            {
                return new Result(-1, "验证码不正确！");
            }
            var item = new Model.InfoComment();
            // int.Parse throws if InfoID is absent or not numeric.
            item.InfoID = int.Parse(request["InfoID"]);
            item.Email = request["Email"];
            item.Name = request["Name"];
            item.Content = request["Content"];
            item.IPAddr = request.UserHostAddress;
            item.IsWap = isWap;
            if (!item.Email.IsEmail())
            {
                return new Result(-2, "邮件地址不正确！");
            }
            if (item.Content.IsNullOrWhiteSpace())
            {
                return new Result(-3, "评论内容不能为空！");
            }
            var bllInfo = new Info();
            // The closed check comes after field validation. It needs an existing InfoID, because
            // GetIsClose casts the scalar result.
            if (bllInfo.GetIsClose(item.InfoID))
            {
                return new Result(-4, "信息已关闭！");
            }
            // CommentAudit 1 approves every comment. With 2, a comment is approved only if
            // HasDirty finds nothing, so flagged content stays unapproved. Any other value holds
            // all comments for review.
            switch (setting.CommentAudit)
            {
                case 1:
                    {
                        item.IsAudit = true;
                    }
                    break;
                case 2:
                    {
                        item.IsAudit = !bllSetting.HasDirty(item.Content);
                    }
                    break;
                default:
                    item.IsAudit = false;
                    break;
            }
            var identity = principal.Identity;
            // Runs after the switch, so an admin's comment is approved whatever the setting
            // decided.
            if (identity.IsAuthenticated && identity.AuthenticationType == "Forms")
            {
                var user = ((Principal)principal).User;
                item.UserID = user.UserID;
                if (user.IsAdmin)
                {
                    item.IsAudit = true;
                }
            }
            // The code is used up by an accepted comment.
            session.Remove("Authcode");
            Insert(item);
            var cookie = new HttpCookie("alrevan.UserName", item.Name.UrlEncode());
            cookie.Expires = DateTime.Now.AddYears(5);
            response.AppendCookie(cookie);
            cookie = new HttpCookie("alrevan.Email", item.Email.UrlEncode());
            cookie.Expires = DateTime.Now.AddYears(5);
            response.AppendCookie(cookie);
            return new Result(0, "发表评论成功！");
        }

        public int AuditToggle(int commentID)
        {
            using (SqlDb db = new SqlDb())
            {
                // Flips the 0/1 IsAudit column. This does not change the parent's CommentCount.
                return db.ExecuteNonQuery("UPDATE alrevan_InfoComment SET IsAudit = ABS(IsAudit - 1) WHERE CommentID = @CommentID", new SqlParameter("@CommentID", commentID));
            }
        }

        /// <summary>
        /// Same contract as Info.Audit: a null or empty array returns 0 without a query, and the
        /// IDs are joined into the IN list.
        /// </summary>
        public int Audit(int[] commentID, bool isAudit)
        {
            if (commentID == null || commentID.Length == 0)
            {
                return 0;
            }
            using (SqlDb db = new SqlDb())
            {
                return db.ExecuteNonQuery("UPDATE alrevan_InfoComment SET IsAudit = @IsAudit WHERE CommentID IN (" + string.Join(",", commentID) + ")", new SqlParameter("@IsAudit", isAudit));
            }
        }
    }
}
