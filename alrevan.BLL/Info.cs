/*
 * Business logic for classified info posts in the alrevan_Info table. Single-row reads and writes
 * go to DAL.Info, paged lists go through SqlDb.GetPage with the DAL's table and field lists, and
 * flags, counters and neighbour lookups run their own SQL. Post turns a submitted web form into a
 * Model.Info: it checks the captcha against the session, validates the fields, links a signed-in
 * user and saves an optional picture, then calls Insert. IncViewCount uses a cookie per post and
 * the site's TotalType setting to decide whether a view is counted. Each database method opens and
 * disposes its own SqlDb, so calls share no connection or transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using alrevan.DAL;
using alrevan.DBUtility;
using alrevan.Model;
using alrevan.Common;
using System.Web;
using System.Security.Principal;
using System.Web.SessionState;
using System.IO;
namespace alrevan.BLL
{
    public class Info
    {
        /// <summary>
        /// Default sort for both GetList overloads. Posts with the latest LastDate come first, and
        /// InfoComment.Insert moves LastDate forward. InfoID breaks ties between equal dates.
        /// </summary>
        public const string SQL_ORDER = "ORDER BY LastDate DESC,InfoID DESC";

        /// <summary>
        /// Maps the numeric Type column to display labels. The static constructor fills it once
        /// with keys 1 and 2, and GetType reads it.
        /// </summary>
        public static readonly IDictionary<int, string> TYPES = new Dictionary<int, string>();

        static Info()
        {
            TYPES.Add(1, "求购");
            TYPES.Add(2, "出售");
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="item"></param>
        public void Insert(Model.Info item)
        {
            DAL.Info.Insert(item);
        }

        /// <summary>
        /// 信息详情
        /// </summary>
        /// <param name="infoID"></param>
        /// <returns></returns>
        public Model.Info GetByInfoID(int infoID)
        {
            return DAL.Info.GetByInfoID(infoID);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int Update(Model.Info item)
        {
            return DAL.Info.Update(item);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="infoID"></param>
        /// <returns></returns>
        public int Delete(int infoID)
        {
            return DAL.Info.Delete(infoID);
        }

        /// <summary>
        /// recordCount is set through GetPage to the total number of matching rows. The overload
        /// below returns the page without that total.
        /// </summary>
        public DataTable GetList(ref int recordCount, int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            using (SqlDb db = new SqlDb())
            {
                return db.GetPage(ref recordCount, DAL.Info.SQL_TABLE, order, pageSize, pageIndex, query, DAL.Info.SQL_FIELD);
            }
        }

        public DataTable GetList(int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            using (SqlDb db = new SqlDb())
            {
                return db.GetPage(DAL.Info.SQL_TABLE, order, pageSize, pageIndex, query, DAL.Info.SQL_FIELD);
            }
        }

        /// <summary>
        /// 信息栏目
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetType(int type)
        {
            // Codes other than 1 and 2 throw KeyNotFoundException from the dictionary indexer.
            return TYPES[type].ToString();
        }

        /// <summary>
        /// 是否关闭
        /// </summary>
        /// <param name="infoID"></param>
        /// <returns></returns>
        public bool GetIsClose(int infoID)
        {
            using (var db = new SqlDb())
            {
                // Callers must pass an existing InfoID. With no row, ExecuteScalar yields null and
                // the unboxing cast throws.
                return (bool)db.ExecuteScalar("SELECT IsClose FROM alrevan_Info WHERE InfoID = @InfoID", new SqlParameter("@InfoID", infoID));
            }
        }

        /// <summary>
        /// 发表
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <param name="session"></param>
        /// <param name="server"></param>
        /// <param name="principal"></param>
        /// <param name="isWap"></param>
        /// <returns></returns>
        public Result Post(HttpRequest request, HttpResponse response, HttpSessionState session, HttpServerUtility server, System.Security.Principal.IPrincipal principal, bool isWap = false)
        {
            // Returns 0 on success. Failures return -1 for the captcha, -2 for the email, -3 for
            // the title, and -4 for empty content or a disallowed picture type. The checks run in
            // that order, so the first one that fails sets the code.
            var bllSetting = new Setting();
            var setting = bllSetting.Get();
            var authcode = session["Authcode"];
            // When AuthcodeEnabled is set, the form value must equal the session value exactly. A
            // session with no stored code always fails.
            if (setting.AuthcodeEnabled && (authcode == null || !string.Equals(request["Authcode"], authcode.ToString())))
            {
                return new Result(-1, "验证码不正确！");
            }
            var item = new Model.Info();
            // int.Parse throws if Type is absent or not numeric. The value is not checked against
            // TYPES.
            item.Type = int.Parse(request["Type"]);
            item.Email = request["Email"];
            item.QQ = request["QQ"];
            item.Tel = request["Tel"];
            item.Name = request["Name"];
            item.Title = request["Title"];
            item.Content = request["Content"];
            item.IPAddr = request.UserHostAddress;
            item.IsWap = isWap;
            if (!item.Email.IsEmail())
            {
                return new Result(-2, "邮件地址不正确！");
            }
            if (item.Title.IsNullOrWhiteSpace())
            {
                return new Result(-3, "标题不能为空！");
            }
            if (item.Content.IsNullOrWhiteSpace())
            {
                return new Result(-4, "信息内容不能为空！");
            }
            // Only a Forms-authenticated principal is cast to the site's Principal type. Its user
            // ID is stored, and posts by admins are marked audited. Other posts keep the model's
            // default IsAudit.
            var identity = principal.Identity;
            if (identity.IsAuthenticated && identity.AuthenticationType == "Forms")
            {
                var user = ((Principal)principal).User;
                item.UserID = user.UserID;
                if (user.IsAdmin)
                {
                    item.IsAudit = true;
                }
            }
            // The picture is optional, and a zero-length upload counts as none.
            var pic = request.Files["Pic"];
            if (pic != null && pic.ContentLength > 0)
            {
                var fileName = pic.FileName;
                // Only the extension of the client-supplied name is tested, ignoring case. For
                // example, "a.PNG" passes but "a.png.txt" fails.
                if (!Regex.IsMatch(fileName, @"\.(bmp|gif|jpeg|jpg|png)$", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                {
                    return new Result(-4, "图片格式不允许上传！");
                }
                // CreateDirectory succeeds when the folder already exists. The saved name is the
                // current tick count in hex plus the original extension, giving a path like
                // UPFILEPATH/Info/<hexticks>.jpg.
                var path = Setting.UPFILEPATH + "/Info/";
                Directory.CreateDirectory(server.MapPath(path));
                path = path + DateTime.Now.Ticks.ToString("X") + Path.GetExtension(fileName);
                pic.SaveAs(server.MapPath(path));
                // Pic holds an absolute URL resolved against the request URL, so it carries the
                // host the request arrived on.
                item.Pic = new Uri(request.Url, path).ToString();
                item.IsPic = true;
            }
            // The row is written only after every check and the upload have passed. Then the
            // poster's name and email are stored in cookies that last five years.
            Insert(item);
            var cookie = new HttpCookie("alrevan.UserName", item.Name.UrlEncode());
            cookie.Expires = DateTime.Now.AddYears(5);
            response.AppendCookie(cookie);
            cookie = new HttpCookie("alrevan.Email", item.Email.UrlEncode());
            cookie.Expires = DateTime.Now.AddYears(5);
            response.AppendCookie(cookie);
            return new Result(0, "发表信息成功！");
        }

        /// <summary>
        /// Clears only the database columns. This method does not remove the saved file.
        /// </summary>
        public int DelPic(int infoID)
        {
            using (var db = new SqlDb())
            {
                return db.ExecuteNonQuery("UPDATE alrevan_Info SET Pic = NULL,IsPic = 0 WHERE InfoID = @InfoID", new SqlParameter("@InfoID", infoID));
            }
        }

        public int AuditToggle(int infoID)
        {
            using (var db = new SqlDb())
            {
                // ABS(IsAudit - 1) flips a 0/1 column, turning 1 into 0 and 0 into 1. The method
                // returns rows affected, which is 0 for an unknown InfoID.
                return db.ExecuteNonQuery("UPDATE alrevan_Info SET IsAudit = ABS(IsAudit - 1) WHERE InfoID = @InfoID", new SqlParameter("@InfoID", infoID));
            }
        }

        public int CloseToggle(int infoID)
        {
            using (var db = new SqlDb())
            {
                // Flips IsClose the same way. InfoComment.Post reads this flag to refuse comments
                // on closed posts.
                return db.ExecuteNonQuery("UPDATE alrevan_Info SET IsClose = ABS(IsClose - 1) WHERE InfoID = @InfoID", new SqlParameter("@InfoID", infoID));
            }
        }

        /// <summary>
        /// Sets every listed post to the same IsAudit value. A null or empty array returns 0
        /// without a database call.
        /// </summary>
        public int Audit(int[] infoID, bool isAudit)
        {
            if (infoID == null || infoID.Length == 0)
            {
                return 0;
            }
            using (var db = new SqlDb())
            {
                // The IDs are joined into the IN list, so {3,5,8} becomes "IN (3,5,8)". Only the
                // flag is passed as a parameter.
                return db.ExecuteNonQuery("UPDATE alrevan_Info SET IsAudit = @IsAudit WHERE InfoID IN (" + string.Join(",", infoID) + ")", new SqlParameter("@IsAudit", isAudit));
            }
        }

        /// <summary>
        /// Finds the nearest lower InfoID among open, audited posts. Only the first row is read,
        /// and null means no such post exists.
        /// </summary>
        public Model.Info GetPrevItem(int infoID)
        {
            using (var db = new SqlDb())
            {
                using (var rdr = db.ExecuteReader("SELECT InfoID,Type,UserID,IsAudit,IsClose,IsWap,Name,Email,QQ,Tel,Pic,Title,Content,IsPic,ViewCount,CommentCount,IPAddr,LastDate,PostDate FROM alrevan_Info WHERE InfoID < @InfoID AND IsClose = 0 AND IsAudit = 1 ORDER BY InfoID DESC", new SqlParameter("@InfoID", infoID)))
                {
                    if (!rdr.Read())
                    {
                        return null;
                    }
                    var item = new Model.Info();
                    DAL.Info.FillItem(rdr, item);
                    return item;
                }
            }
        }

        /// <summary>
        /// Mirror of GetPrevItem, finding the nearest higher InfoID among open, audited posts.
        /// </summary>
        public Model.Info GetNextItem(int infoID)
        {
            using (var db = new SqlDb())
            {
                using (var rdr = db.ExecuteReader("SELECT InfoID,Type,UserID,IsAudit,IsClose,IsWap,Name,Email,QQ,Tel,Pic,Title,Content,IsPic,ViewCount,CommentCount,IPAddr,LastDate,PostDate FROM alrevan_Info WHERE InfoID > @InfoID AND IsClose = 0 AND IsAudit = 1 ORDER BY InfoID ASC", new SqlParameter("@InfoID", infoID)))
                {
                    if (!rdr.Read())
                    {
                        return null;
                    }
                    var item = new Model.Info();
                    DAL.Info.FillItem(rdr, item);
                    return item;
                }
            }
        }

        /// <summary>
        /// 增加查看数
        /// </summary>
        /// <param name="infoID"></param>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public int IncViewCount(int infoID, HttpRequest request, HttpResponse response)
        {
            // With TotalType 2, a browser counts at most once per day for each post. Any other
            // value counts every call.
            var bllSetting = new Setting();
            var viewType = bllSetting.Get().TotalType;
            // The cookie name is per post, for example "alrevan.Info.42". A new cookie expires at
            // 23:59:59 on the day it is made.
            var cookieName = "alrevan.Info." + infoID;
            var key = "View";
            var cookie = request.Cookies[cookieName];
            if (cookie == null)
            {
                cookie = new HttpCookie(cookieName);
                cookie.Expires = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd 23:59:59"));
            }
            if (viewType == 2 && !cookie[key].IsNullOrEmpty())
            {
                return 0;
            }
            // Returns 1 when the row was updated. It returns 0 when the cookie suppressed the
            // count or the InfoID is unknown, and callers cannot tell these cases apart.
            cookie[key] = "1";
            response.AppendCookie(cookie);
            using (var db = new SqlDb())
            {
                return db.ExecuteNonQuery("UPDATE alrevan_Info SET ViewCount = ViewCount + 1 WHERE InfoID = @InfoID", new SqlParameter("@InfoID", infoID));
            }
        }

        public int GetViewCount(int infoID)
        {
            using (var db = new SqlDb())
            {
                // The unboxing cast needs the row to exist, as in GetIsClose.
                return (int)db.ExecuteScalar("SELECT ViewCount FROM alrevan_Info WHERE InfoID = @InfoID", new SqlParameter("@InfoID", infoID));
            }
        }

        /// <summary>
        /// Recomputes CommentCount for every post from alrevan_InfoComment, replacing the values
        /// that InfoComment.Insert and Delete keep step by step. All comments are counted whatever
        /// their IsAudit. The return value is the number of Info rows updated.
        /// </summary>
        public int Sumup()
        {
            using (var db = new SqlDb())
            {
                return db.ExecuteNonQuery("UPDATE alrevan_Info SET CommentCount = (SELECT COUNT(0) FROM alrevan_InfoComment WHERE InfoID = alrevan_Info.InfoID)");
            }
        }
    }
}
