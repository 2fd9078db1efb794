/*
 * Business logic for answers (comments) on questions, kept in alrevan_AskComment. Writes keep the
 * parent question's CommentCount in step: Insert adds one and refreshes LastDate, and Delete
 * subtracts one before removing the row. Post validates a web form, refuses answers to closed
 * questions, and decides the audit flag from settings before it calls Insert. Agree votes are
 * limited per browser by a daily cookie, the same way question views are.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Security.Principal;
using System.Web.SessionState;

using alrevan.Common;
using alrevan.DBUtility;
using alrevan.Model;

namespace alrevan.BLL
{
	public class AskComment {
		public const string SQL_ORDER = "ORDER BY CommentID DESC";
        /// <summary>
        /// Bumping LastDate moves the question to the top of Ask.SQL_ORDER, so questions with new
        /// answers are listed first.
        /// </summary>
        public void Insert(alrevan.Model.AskComment item)
        {
            DAL.AskComment.Insert(item);
            using (var db = new SqlDb())
            {
                db.ExecuteNonQuery("UPDATE alrevan_Ask SET CommentCount = CommentCount + 1,LastDate = GETDATE() WHERE AskID = @AskID",
                    new SqlParameter("@AskID", item.AskID));
            }
        }

        public alrevan.Model.AskComment GetByCommentID(int commentID)
        {
            return DAL.AskComment.GetByCommentID(commentID);
        }

        public int Update(alrevan.Model.AskComment item)
        {
            return DAL.AskComment.Update(item);
        }

        public int Delete(int commentID)
        {
            using (var db = new SqlDb())
            {
                // This must run before the DAL delete, because the subquery finds the question
                // through the comment row. If the delete ran first, no count would be lowered.
                db.ExecuteNonQuery("UPDATE alrevan_Ask SET CommentCount = CommentCount - 1 WHERE AskID IN (SELECT AskID FROM alrevan_AskComment WHERE CommentID = @CommentID)",
                    new SqlParameter("@CommentID", commentID));
            }
            return DAL.AskComment.Delete(commentID);
        }

        /// <summary>
        /// Newest answers first by default. recordCount receives the total number of matches from
        /// GetPage.
        /// </summary>
        public DataTable GetList(ref int recordCount, int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            using (var db = new SqlDb())
            {
                return db.GetPage(ref recordCount, "alrevan_AskComment", order, pageSize, pageIndex, query, "CommentID,AskID,UserID,IsAudit,IsWap,Name,Email,Content,AgreeCount,IPAddr,PostDate");
            }
        }

        public DataTable GetList(int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            using (var db = new SqlDb())
            {
                return db.GetPage("alrevan_AskComment", order, pageSize, pageIndex, query, "CommentID,AskID,UserID,IsAudit,IsWap,Name,Email,Content,AgreeCount,IPAddr,PostDate");
            }
        }

        /// <summary>
        /// Returns 0 on success, or -1 for the auth code, -2 for the email, -3 for empty content,
        /// -4 when the question is closed. The checks run in that order.
        /// </summary>
        public Result Post(HttpRequest request, HttpResponse response, HttpSessionState session, System.Security.Principal.IPrincipal principal, bool isWap = false)
        {
            Setting bllSetting = new Setting();
            alrevan.Model.Setting setting = bllSetting.Get();

            object authcode = session["Authcode"];

            if (setting.AuthcodeEnabled && (authcode == null || !String.Equals(request["Authcode"], authcode.ToString())))
                return new Result(-1, "验证码不正确！");

            alrevan.Model.AskComment item = new alrevan.Model.AskComment();

            // int.Parse throws if AskID is missing or not numeric. No Result code is returned in
            // that case.
            item.AskID = int.Parse(request["AskID"]);
            item.Email = request["Email"];
            item.Name = request["Name"];
            item.Content = request["Content"];
            item.IPAddr = request.UserHostAddress;
            item.IsWap = isWap;

            if (!item.Email.IsEmail())
                return new Result(-2, "邮件地址不正确！");

            if (item.Content.IsNullOrWhiteSpace())
                return new Result(-3, "回答内容不能为空！");

            BLL.Ask bllAsk = new BLL.Ask();
            // Checked after the field checks, so a closed question costs one extra query only for
            // otherwise valid posts.
            if (bllAsk.GetIsClose(item.AskID))
                return new Result(-4, "问题已关闭！");

            // CommentAudit 1 approves every answer. 2 approves unless HasDirty flags the content.
            // Any other value leaves the answer waiting for audit.
            switch (setting.CommentAudit)
            {
                case 1:
                    item.IsAudit = true;
                    break;
                case 2:
                    item.IsAudit = !bllSetting.HasDirty(item.Content);
                    break;
                default:
                    item.IsAudit = false;
                    break;
            }

            IIdentity identity = principal.Identity;

            if (identity.IsAuthenticated && identity.AuthenticationType == "Forms")
            {
                alrevan.Model.User user = ((Principal)principal).User;
                item.UserID = user.UserID;
                // The admin override runs after the switch, so an admin's answer is audited even
                // when the content is flagged.
                if (user.IsAdmin) item.IsAudit = true;
            }

            // The code is used up by an accepted answer.
            session.Remove("Authcode");
            this.Insert(item);

            HttpCookie cookie = new HttpCookie("alrevan.UserName", item.Name.UrlEncode()) { Expires = DateTime.Now.AddYears(5) };
            response.AppendCookie(cookie);

            cookie = new HttpCookie("alrevan.Email", item.Email.UrlEncode()) { Expires = DateTime.Now.AddYears(5) };
            response.AppendCookie(cookie);

            return new Result(0, "发表回答成功！");
        }
        
        public int AuditToggle(int commentID)
        {
            using (var db = new SqlDb())
            {
                // Flips the flag with the same ABS trick as Ask.AuditToggle: 1 becomes 0, and 0
                // becomes 1.
                return db.ExecuteNonQuery("UPDATE alrevan_AskComment SET IsAudit = ABS(IsAudit - 1) WHERE CommentID = @CommentID",
                    new SqlParameter("@CommentID", commentID));
            }
        }

        /// <summary>
        /// Returns 0 for a null or empty list. The int IDs are joined into the IN clause.
        /// </summary>
        public int Audit(int[] commentID, bool isAudit)
        {
            if (commentID == null || commentID.Length == 0) return 0;

            using (var db = new SqlDb())
            {
                return db.ExecuteNonQuery("UPDATE alrevan_AskComment SET IsAudit = @IsAudit WHERE CommentID IN (" + string.Join(",", commentID) + ")", new SqlParameter("@IsAudit", isAudit));
            }
        }

        public Result IncAgreeCount(int commentID, HttpRequest request, HttpResponse response)
        {
            Setting bllSetting = new Setting();
            alrevan.Model.Setting setting = bllSetting.Get();

            // One cookie per answer, which expires at the end of the current day.
            string cookieName = "alrevan.Ask.Comment." + commentID;
            string valueName = "Agree";

            HttpCookie cookie = request.Cookies[cookieName];
            if (cookie == null) { cookie = new HttpCookie(cookieName) { Expires = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd 23:59:59")) }; }

            // With TotalType 2, a repeat vote from the same browser that day returns -1 and does
            // not change AgreeCount. With any other TotalType, every vote counts.
            if (setting.TotalType == 2 && !cookie[valueName].IsNullOrEmpty())
                return new Result(-1, "投票认同失败!(重复投票)");

            cookie[valueName] = "1";
            response.AppendCookie(cookie);

            using (var db = new SqlDb())
            {
                db.ExecuteNonQuery("UPDATE alrevan_AskComment SET AgreeCount = AgreeCount + 1 WHERE CommentID = @CommentID", new SqlParameter("@CommentID", commentID));
            }

            return new Result(0, "投票认同成功!");
        }
    }
}
