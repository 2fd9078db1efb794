/*
 * Business logic for questions: thin wrappers pass single-row insert, fetch, update and delete to
 * DAL.Ask, while the rest runs SQL directly on alrevan_Ask through a short-lived SqlDb per call.
 * Post turns a web form into a question, after checking the session auth code and the fields. The
 * audit and close toggles, bulk audit, key assignment, view counting and comment recount each
 * change flags or counters on existing rows. GetPrevItem and GetNextItem walk neighbouring
 * questions by AskID and only return ones that are open and audited.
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
	public class Ask {
		/// <summary>
		/// Default paging order: most recently active questions first, with ties broken by the
		/// newer AskID.
		/// </summary>
		public const string SQL_ORDER = "ORDER BY LastDate DESC,AskID DESC";

        public void Insert(alrevan.Model.Ask item)
        {
            DAL.Ask.Insert(item);
        }

        public alrevan.Model.Ask GetByAskID(int askID)
        {
            return DAL.Ask.GetByAskID(askID);
        }

        public int Update(alrevan.Model.Ask item)
        {
            return DAL.Ask.Update(item);
        }

        public int Delete(int askID)
        {
            return DAL.Ask.Delete(askID);
        }

        /// <summary>
        /// GetPage fills recordCount with the total number of matching rows so the caller can build
        /// pager links; the returned table holds only the requested page.
        /// </summary>
        public DataTable GetList(ref int recordCount, int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            using (var db = new SqlDb())
            {
                return db.GetPage(ref recordCount, "alrevan_Ask", order, pageSize, pageIndex, query, "AskID,KeyID,UserID,IsAudit,IsClose,IsWap,Name,Email,Title,Content,ViewCount,CommentCount,IPAddr,LastDate,PostDate");
            }
        }

        /// <summary>
        /// Same page query as the other overload, for callers that do not need the total count.
        /// </summary>
        public DataTable GetList(int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            using (var db = new SqlDb())
            {
                return db.GetPage("alrevan_Ask", order, pageSize, pageIndex, query, "AskID,KeyID,UserID,IsAudit,IsClose,IsWap,Name,Email,Title,Content,ViewCount,CommentCount,IPAddr,LastDate,PostDate");
            }
        }

        public bool GetIsClose(int askID)
        {
            using (var db = new SqlDb())
            {
                // Expects an existing AskID, because the scalar result is cast straight to bool.
                return (bool)db.ExecuteScalar("SELECT IsClose FROM alrevan_Ask WHERE AskID = @AskID",
                    new SqlParameter("@AskID", askID));
            }
        }

        /// <summary>
        /// Returns 0 on success, or a negative code for the first check that fails: -1 for the auth
        /// code, -2 for the email, -3 for the title, -4 for the content.
        /// </summary>
        public Result Post(HttpRequest request, HttpResponse response, HttpSessionState session, System.Security.Principal.IPrincipal principal, bool isWap = false)
        {
            Setting bllSetting = new Setting();
            alrevan.Model.Setting setting = bllSetting.Get();

            object authcode = session["Authcode"];

            // The auth code is checked only when the setting enables it. A missing session code
            // fails, and the comparison is exact and case-sensitive.
            if (setting.AuthcodeEnabled && (authcode == null || !String.Equals(request["Authcode"], authcode.ToString())))
                return new Result(-1, "验证码不正确！");

            alrevan.Model.Ask item = new alrevan.Model.Ask();

            item.Email = request["Email"];
            item.Name = request["Name"];
            item.Title = request["Title"];
            item.Content = request["Content"];
            item.IPAddr = request.UserHostAddress;
            item.IsWap = isWap;

            // These checks run before anything is written, so a rejected post leaves the session
            // code in place for the next try.
            if (!item.Email.IsEmail())
                return new Result(-2, "邮件地址不正确！");

            if (item.Title.IsNullOrWhiteSpace())
                return new Result(-3, "标题不能为空！");

            if (item.Content.IsNullOrWhiteSpace())
                return new Result(-4, "问题内容不能为空！");

            IIdentity identity = principal.Identity;

            // Only forms-authenticated users are linked to the question. An admin's question is
            // marked audited at once.
            if (identity.IsAuthenticated && identity.AuthenticationType == "Forms")
            {
                alrevan.Model.User user = ((Principal)principal).User;
                item.UserID = user.UserID;
                if (user.IsAdmin) item.IsAudit = true;
            }

            // The code is used up by an accepted question.
            session.Remove("Authcode");
            this.Insert(item);

            // The name and email are kept in cookies for five years, URL-encoded, so later forms
            // can be prefilled.
            HttpCookie cookie = new HttpCookie("alrevan.UserName", item.Name.UrlEncode()) { Expires = DateTime.Now.AddYears(5) };
            response.AppendCookie(cookie);

            cookie = new HttpCookie("alrevan.Email", item.Email.UrlEncode()) { Expires = DateTime.Now.AddYears(5) };
            response.AppendCookie(cookie);

            return new Result(0, "发表问题成功！");
        }

        public int AuditToggle(int askID)
        {
            using (var db = new SqlDb())
            {
                // ABS(IsAudit - 1) flips the flag: 1 becomes ABS(0) = 0, and 0 becomes ABS(-1) =
                // 1.
                return db.ExecuteNonQuery("UPDATE alrevan_Ask SET IsAudit = ABS(IsAudit - 1) WHERE AskID = @AskID",
                    new SqlParameter("@AskID", askID));
            }
        }

        public int CloseToggle(int askID)
        {
            using (var db = new SqlDb())
            {
                // Same flip as AuditToggle, applied to IsClose. A closed question refuses new
                // answers in AskComment.Post.
                return db.ExecuteNonQuery("UPDATE alrevan_Ask SET IsClose = ABS(IsClose - 1) WHERE AskID = @AskID",
                    new SqlParameter("@AskID", askID));
            }
        }

        /// <summary>
        /// An empty or null ID list returns 0 without touching the database. Otherwise it returns
        /// the number of rows updated.
        /// </summary>
        public int Audit(int[] askID, bool isAudit)
        {
            if (askID == null || askID.Length == 0) return 0;

            using (var db = new SqlDb())
            {
                // The IDs are ints, so joining them gives a plain number list such as "3,7,9" for
                // the IN clause.
                return db.ExecuteNonQuery("UPDATE alrevan_Ask SET IsAudit = @IsAudit WHERE AskID IN (" + string.Join(",", askID) + ")", new SqlParameter("@IsAudit", isAudit));
            }
        }

        public int Key(int askID, int? keyID)
        {
            using (var db = new SqlDb())
            {
                return db.ExecuteNonQuery("UPDATE alrevan_Ask SET KeyID = @KeyID WHERE AskID = @AskID",
                    new SqlParameter("@AskID", askID),
                    new SqlParameter("@KeyID", keyID));
            }
        }

        public alrevan.Model.Ask GetPrevItem(int askID)
        {
            using (var db = new SqlDb())
            {
                // Sorting descending and reading only the first row gives the nearest smaller
                // AskID among open, audited questions. Returns null when there is none.
                using (var reader = db.ExecuteReader("SELECT AskID,KeyID,UserID,IsAudit,IsClose,IsWap,Name,Email,Title,Content,ViewCount,CommentCount,IPAddr,LastDate,PostDate FROM alrevan_Ask WHERE AskID < @AskID AND IsClose = 0 AND IsAudit = 1 ORDER BY AskID DESC",
                    new SqlParameter("@AskID", askID)))
                {
                    if (!reader.Read()) return null;

                    alrevan.Model.Ask item = new alrevan.Model.Ask();
                    DAL.Ask.FillItem(reader, item);
                    return item;
                }
            }
        }

        public alrevan.Model.Ask GetNextItem(int askID)
        {
            using (var db = new SqlDb())
            {
                // Mirror of GetPrevItem: the ascending sort makes the first row the nearest larger
                // AskID.
                using (var reader = db.ExecuteReader("SELECT AskID,KeyID,UserID,IsAudit,IsClose,IsWap,Name,Email,Title,Content,ViewCount,CommentCount,IPAddr,LastDate,PostDate FROM alrevan_Ask WHERE AskID > @AskID AND IsClose = 0 AND IsAudit = 1 ORDER BY AskID ASC",
                    new SqlParameter("@AskID", askID)))
                {
                    if (!reader.Read()) return null;

                    alrevan.Model.Ask item = new alrevan.Model.Ask();
                    DAL.Ask.FillItem(reader, item);
                    return item;
                }
            }
        }

        /// <summary>
        /// Returns the number of rows updated, or 0 when the view is not counted.
        /// </summary>
        public int IncViewCount(int askID, HttpRequest request, HttpResponse response)
        {
            Setting bllSetting = new Setting();
            alrevan.Model.Setting setting = bllSetting.Get();

            string cookieName = "alrevan.Product." + askID;
            string valueName = "View";

            HttpCookie cookie = request.Cookies[cookieName];
            // A new per-question cookie expires at 23:59:59 of the current day, so it blocks
            // repeat counting only until that day ends.
            if (cookie == null) { cookie = new HttpCookie(cookieName) { Expires = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd 23:59:59")) }; }

            // With TotalType 2, a browser already holding the View value for this question is not
            // counted again. Any other TotalType counts every call.
            if (setting.TotalType == 2 && !cookie[valueName].IsNullOrEmpty())
                return 0;

            // The cookie is marked and sent back before the update runs.
            cookie[valueName] = "1";
            response.AppendCookie(cookie);

            using (var db = new SqlDb())
            {
                return db.ExecuteNonQuery("UPDATE alrevan_Ask SET ViewCount = ViewCount + 1 WHERE AskID = @AskID", new SqlParameter("@AskID", askID));
            }
        }

        public int GetViewCount(int askID)
        {
            using (var db = new SqlDb())
            {
                return (int)db.ExecuteScalar("SELECT ViewCount FROM alrevan_Ask WHERE AskID = @AskID", new SqlParameter("@AskID", askID));
            }
        }

        public int Sumup()
        {
            using (var db = new SqlDb())
            {
                // Rebuilds CommentCount for every question from the comment table with a
                // correlated count. This corrects drift from the +1/-1 updates done in AskComment.
                // Returns the number of questions updated.
                return db.ExecuteNonQuery("UPDATE alrevan_Ask SET CommentCount = (SELECT COUNT(0) FROM alrevan_AskComment WHERE AskID = alrevan_Ask.AskID)");
            }
        }
    }
}
