/*
 * Handles job applications: it stores them, keeps each job's TryCount in step on insert and
 * delete, and lists applications joined with their job, so the job name and URL come back as
 * JobName and JobUrl. Post builds an application from a submitted form. It requires a matching
 * session captcha, a name and a contact, optionally saves an uploaded attachment under the upload
 * folder, and then calls Insert. WEDDINGS maps the stored marital-status code to its display text,
 * which GetWedding looks up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using alrevan.Common;
using alrevan.DBUtility;
using alrevan.Model;
using DT = alrevan.Model;
using IO = System.IO;

namespace alrevan.BLL
{
    /// <summary>
    /// 面试应聘操作类。
    /// </summary>
    public class JobTry
    {
        // Constants...
        /// <summary>
        /// SQL 表名。
        /// </summary>
        public const string SQL_TABLE = "alrevan_JobTry INNER JOIN alrevan_Job ON alrevan_JobTry.JobID = alrevan_Job.JobID";
        /// <summary>
        /// SQL 排序（降序）。
        /// </summary>
        public const string SQL_ORDER = "ORDER BY alrevan_JobTry.TryID DESC";

        /// <summary>
        /// SQL 字段。
        /// </summary>
        public static readonly string SQL_FIELD;

        // Fields & Properties...
        /// <summary>
        /// 婚姻状况。
        /// </summary>
        public static readonly IDictionary<int, string> WEDDINGS;

        // Constructors...
        static JobTry()
        {
            // Prefixes each column with a table name so the joined query is unambiguous, e.g.
            // "TryID,JobID" becomes "alrevan_JobTry.TryID,alrevan_JobTry.JobID".
            SQL_FIELD = Regex.Replace("TryID,JobID,RealName,Sex,Wedding,Bday,School,Contact,Addr,EducationNote,WorkNote,Remark,FileUrl,IPAddr,PostDate", "(^|,)([^,]+)", "$1alrevan_JobTry.$2", RegexOptions.Compiled)
                + ",alrevan_Job.Name AS JobName,alrevan_Job.Url AS JobUrl";

            // Codes 1 and 2 are the only keys, so GetWedding throws KeyNotFoundException for any
            // other non-null value.
            WEDDINGS = new Dictionary<int, string>();
            WEDDINGS.Add(1, "未婚");
            WEDDINGS.Add(2, "已婚");
        }

        // Methods...
        /// <summary>
        /// 插入。
        /// </summary>
        public void Insert(DT.JobTry item)
        {
            // The application is stored first; the job's counter is raised afterwards in a
            // separate call.
            DAL.JobTry.Insert(item);

            using (IDb db = DbBase.GetDb())
                db.ExecuteNonQuery("UPDATE alrevan_Job SET TryCount = TryCount + 1 WHERE JobID = @JobID",
                    db.CreateParameter("JobID", item.JobID));
        }

        /// <summary>
        /// 根据面试应聘编号取得指定的面试应聘。
        /// </summary>
        public DT.JobTry GetByTryID(int tryID)
        {
            return DAL.JobTry.GetByTryID(tryID);
        }

        /// <summary>
        /// 更新。
        /// </summary>
        public int Update(DT.JobTry item)
        {
            return DAL.JobTry.Update(item);
        }

        /// <summary>
        /// 根据面试应聘编号删除指定的面试应聘。
        /// </summary>
        public int Delete(int tryID)
        {
            // The counter is lowered before the delete because the job is found through the
            // application row; a TryID that matches nothing lowers no counter.
            using (IDb db = DbBase.GetDb())
                db.ExecuteNonQuery("UPDATE alrevan_Job SET TryCount = TryCount - 1 WHERE JobID IN (SELECT JobID FROM alrevan_JobTry WHERE TryID = @TryID)",
                    db.CreateParameter("TryID", tryID));

            // Returns the data layer's result for the row delete; the counter update's row count
            // is discarded.
            return DAL.JobTry.Delete(tryID);
        }

        /// <summary>
        /// 取得列表。
        /// </summary>
        public DataTable GetList(ref int recordCount, int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            // Reads one page from the application-job join with SQL_FIELD, newest application
            // first by default.
            using (IDb db = DbBase.GetDb())
                return db.GetPage(ref recordCount, SQL_TABLE, order, pageSize, pageIndex, query, SQL_FIELD);
        }

        /// <summary>
        /// 取得婚姻状况。
        /// </summary>
        public string GetWedding(int? wedding)
        {
            // A null code returns null instead of text.
            if (wedding == null)
                return null;

            return WEDDINGS[wedding.Value].ToString();
        }

        /// <summary>
        /// HTTP 投递。
        /// </summary>
        /// <param name="request">HTTP 请求包。</param>
        /// <param name="session">HTTP 会话。</param>
        /// <param name="server">HTTP 服务器。</param>
        public Result Post(HttpRequest request, HttpResponse response, HttpSessionState session, HttpServerUtility server)
        {
            // Unlike comments, this captcha check applies whatever the settings say; a missing
            // session code or any exact, case-sensitive mismatch gives -1.
            object authcode = session[Setting.AUTHCODEKEY];
            if (authcode == null || !string.Equals(request["Authcode"], authcode.ToString()))
                return new Result(-1, "验证码不正确！");

            DT.JobTry item = new DT.JobTry();
            // int.Parse throws on a missing or non-numeric JobID instead of returning a Result.
            item.JobID = int.Parse(request["JobID"]);
            item.RealName = request["RealName"];
            item.Sex = Utils.TryGet<int>(request["Sex"], int.Parse);
            item.Wedding = Utils.TryGet<int>(request["Wedding"], int.Parse);
            item.Bday = Utils.TryGet<DateTime>(request["Bday"], DateTime.Parse);
            item.School = request["School"];
            item.Contact = request["Contact"];
            item.Addr = request["Addr"];
            item.EducationNote = request["EducationNote"];
            item.WorkNote = request["WorkNote"];
            item.Remark = request["Remark"];
            item.IPAddr = request.UserHostAddress;
            
            // Only the name and the contact are checked; the other text fields may be empty.
            if (Text.IsNullOrWhiteSpace(item.RealName))
                return new Result(-2, "姓名不能为空！");

            if (Text.IsNullOrWhiteSpace(item.Contact))
                return new Result(-3, "联系方式不能为空！");

            HttpPostedFile upfile = request.Files["File"];
            // A missing file or a zero-byte upload skips saving, and FileUrl stays unset.
            if (upfile != null && upfile.ContentLength > 0)
            {
                string filename = upfile.FileName;

                // The file name must end in an extension from Setting.ALLOWEDEXTS, ignoring case,
                // e.g. cv.PDF passes while cv.exe returns -4 before anything is written.
                if (!Regex.IsMatch(filename, Setting.ALLOWEDEXTS, RegexOptions.IgnoreCase | RegexOptions.Compiled))
                    return new Result(-4, "附件格式不允许上传！");

                string path = Setting.UPFILEPATH + "/JobTry/";
                // CreateDirectory does nothing when the folder already exists.
                IO.Directory.CreateDirectory(server.MapPath(path));

                // The name on disk is the current tick count in hexadecimal plus the original
                // extension, so the client's file name is never used as a path.
                path += DateTime.Now.Ticks.ToString("X") + IO.Path.GetExtension(filename);
                upfile.SaveAs(server.MapPath(path));
                // The URL is made absolute against the request URL, so it carries the scheme and
                // host the applicant used.
                item.FileUrl = new Uri(request.Url, path).ToString();
            }

            // The code is used up by an accepted application.
            session.Remove(Setting.AUTHCODEKEY);
            // Insert stores the row and raises the job's TryCount.
            Insert(item);
            return new Result(0, "投递简历成功！");
        }
    }
}
