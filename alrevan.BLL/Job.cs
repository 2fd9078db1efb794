/*
 * Business logic for job postings: create, read, update and delete go through DAL.Job, using the
 * same Rewrite-or-"/Job/{id}" Url rule as categories. Paged listings are built by IDb.GetPage.
 * Four static tables map stored integer codes for type, sex, degree and experience to display
 * labels. IncViewCount reads the site settings on every call, and when TotalType is 2 it counts a
 * visitor's view of a given job only once per day, using a cookie. The enabled toggle and the
 * TryCount recount are single SQL updates.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Data;
using System.Data.SqlClient;

using alrevan.DBUtility;
using alrevan.Common;
using alrevan.Model;

namespace alrevan.BLL
{
    /// <summary>
    /// 招聘业务逻辑类Job 的摘要说明
    /// </summary>
    public class Job
    {
        /// <summary>
        /// 默认排序规则
        /// </summary>
        public const string SQL_ORDER = "ORDER BY JobID DESC";

        /// <summary>
        /// 招聘类型
        /// </summary>
        public static readonly IDictionary<int, string> TYPES = new Dictionary<int, string>
        {
            { 1, "社会招聘" },
            { 2, "校园招聘" },
            { 3, "高级人才" }
        };

        /// <summary>
        /// 性别
        /// </summary>
        public static readonly IDictionary<int, string> SEXS = new Dictionary<int, string>
        {
            { 1, "男" },
            { 2, "女" }
        };

        /// <summary>
        /// 学历
        /// </summary>
        public static readonly IDictionary<int, string> DEGREES = new Dictionary<int, string>
        {
            { 1, "初中" },
            { 2, "高中" },
            { 3, "中技" },
            { 4, "中专" },
            { 5, "大专" },
            { 6, "本科" },
            { 7, "硕士" },
            { 8, "博士" }
        };

        /// <summary>
        /// 工作经验
        /// </summary>
        public static readonly IDictionary<int, string> EXPERIENCES = new Dictionary<int, string>
        {
            { 1, "在读学生" },
            { 2, "应届毕业生" },
            { 3, "一年以上" },
            { 4, "二年以上" },
            { 5, "三年以上" },
            { 6, "五年以上" },
            { 7, "八年以上" },
            { 8, "十年以上" }
        };

        #region 方法

		/// <summary>
		/// 添加招聘
		/// </summary>
		/// <param name="item">Job 实体对象</param>
		public void Insert( Model.Job item )
        {
            // A non-blank Rewrite becomes the Url at insert time. A blank one is replaced below,
            // once the new JobID is known.
            item.Url = item.Rewrite;

            DAL.Job.Insert( item );

            // 地址重写
            if ( Text.IsNullOrWhiteSpace( item.Url ) )
            {
                // 如果重写规则为空，将重写规则设置为 /Job/当前Job编号
                item.Url = "/Job/" + item.JobID;

                // 更新数据库
                using ( IDb db = DbBase.GetDb() )
                    db.ExecuteNonQuery( "UPDATE alrevan_Job SET Url = @Url WHERE JobID = @JobID",
                        db.CreateParameter( "JobID", item.JobID ),
                        db.CreateParameter( "Url", item.Url ) );
            }
        }

        /// <summary>
        /// 读取一个 招聘 实体对象
        /// </summary>
        /// <param name="jobID">招聘ID</param>
        /// <returns>alrevan.Model.Job</returns>
        public Model.Job GetByJobID(int jobID)
        {
            return alrevan.DAL.Job.GetByJobID(jobID);
        }

        /// <summary>
        /// 更新 招聘 信息
        /// </summary>
        /// <param name="item">Job 实体对象</param>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int Update(Model.Job item)
        {
            // 如果重写规则为空，将重写规则设置为 /Job/当前Job编号
            item.Url = Text.IifNullOrWhiteSpace( item.Rewrite, "/Job/" + item.JobID );

            // For example, JobID 12 with a blank Rewrite is stored with Url "/Job/12".
            return DAL.Job.Update(item);
        }


        /// <summary>
        /// 删除 招聘
        /// </summary>
        /// <param name="jobID">招聘ID</param>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int Delete(int jobID)
        {
            return DAL.Job.Delete(jobID);
        }


        /// <summary>
        /// 读取所有 招聘 并按指定规则分页
        /// </summary>
        /// <param name="recordCount">获取结果记录总数</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="query">Query 查询对象</param>
        /// <param name="order">ORDER BY 排序规则</param>
        /// <returns>List数据集合</returns>
        public DataTable GetList( ref int recordCount, int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER )
        {
            // The order text is passed as is, so callers supply a full clause in the form of
            // SQL_ORDER, which lists the newest jobs first. This overload also writes the total
            // number of matching rows into recordCount.
            using ( IDb db = DbBase.GetDb() )
                return db.GetPage(ref recordCount, "alrevan_Job", order, pageSize, pageIndex, query ,
                    "JobID,Type,Url,Rewrite,Theme,Enabled,ViewCount,TryCount,Name,Area,Count,Salary,Sex,Age,Degree,Experience,Content,EndDate,CreateDate");
        }

        /// <summary>
        /// 读取所有 招聘 并按指定规则分页
        /// </summary>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="query">Query 查询对象</param>
        /// <param name="order">ORDER BY 排序规则</param>
        /// <returns>List数据集合</returns>
        public DataTable GetList( int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER )
        {
            // Same columns, filter and order as the overload above, but without the total count.
            using ( IDb db = DbBase.GetDb() )
                return db.GetPage( "alrevan_Job", order, pageSize, pageIndex, query,
                    "JobID,Type,Url,Rewrite,Theme,Enabled,ViewCount,TryCount,Name,Area,Count,Salary,Sex,Age,Degree,Experience,Content,EndDate,CreateDate" );
        }
        #endregion
        #region 逻辑扩展

        /// <summary>
        /// Returns null when no code is given. A code that is not a key of TYPES, such as 4, makes
        /// the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public string GetType(int? type)
        {
            if (!type.HasValue) return null;
            return TYPES[type.Value].ToString();
        }

        /// <summary>
        /// Same lookup against SEXS: 1 and 2 map to labels, and any other code throws.
        /// </summary>
        public string GetSex(int? sex)
        {
            if (!sex.HasValue) return null;
            return SEXS[sex.Value].ToString();
        }

        /// <summary>
        /// Same lookup against DEGREES, whose keys run from 1 to 8.
        /// </summary>
        public string GetDegree(int? degree)
        {
            if (!degree.HasValue) return null;
            return DEGREES[degree.Value].ToString();
        }

        /// <summary>
        /// Same lookup against EXPERIENCES, whose keys run from 1 to 8.
        /// </summary>
        public string GetExperience(int? experience)
        {
            if (!experience.HasValue) return null;
            return EXPERIENCES[experience.Value].ToString();
        }
        /// <summary>
        /// 增加查看数并返回修改后的值
        /// </summary>
        /// <param name="jobID">招聘ID</param>
        /// <param name="request">HTTP请求</param>
        /// <param name="response">HTTP响应</param>
        /// <returns>修改后的查看数</returns>
        public int IncViewCount(int jobID, HttpRequest request, HttpResponse response)
        {
            Setting bllSetting = new Setting();

            // Settings are loaded on every call, and only TotalType is used here.
            Model.Setting item = bllSetting.Get();

            // 系统未开启"24小时内查看数只增加一次" 或者 当前访客未曾访问过，则增加查看数
            const string cookiePrefix = "alrevan.Job.";
            // The cookie is named per job, such as "alrevan.Job.42", so viewing one job does not
            // suppress counting for another.
            const string key = "View";
            string cookieName = cookiePrefix + jobID;
            // A cookie the browser sent back is reused so its View value can be checked.
            HttpCookie cookie = request.Cookies[cookieName];
            if (cookie == null)
            {
                // A new cookie expires at 23:59:59 local time on the current day, so a repeat view
                // is counted again after midnight, not 24 hours later.
                cookie = new HttpCookie(cookieName) { Expires = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd 23:59:59")) };
            }

            // With TotalType 2 and View already set, the method returns 0 and writes neither a
            // cookie nor the database. With any other TotalType, every call is counted.
            if (item.TotalType == 2 && !Text.IsNullOrEmpty(cookie[key])) return 0;

            // 写入访问Cookie
            cookie[key] = "1";
            // The cookie is written before the update, so the browser is marked as having viewed
            // this job even if the update that follows throws. The value returned below is what
            // ExecuteNonQuery reports for the update; GetViewCount reads the count itself.
            response.AppendCookie(cookie);


            // 执行更新查看数逻辑
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery("UPDATE alrevan_Job SET ViewCount = ViewCount + 1 WHERE JobID = @JobID",
                    db.CreateParameter("JobID", jobID));
        }

        /// <summary>
        /// 获取查看数
        /// </summary>
        /// <param name="jobID">招聘ID</param>
        /// <returns>查看数</returns>
        public int GetViewCount(int jobID)
        {
            // Convert.ToInt32 turns a null scalar into 0, so an unknown jobID reads as 0 views.
            using ( IDb db = DbBase.GetDb() )
                return Convert.ToInt32(db.ExecuteScalar("SELECT ViewCount FROM alrevan_Job WHERE JobID = @JobID",
                    db.CreateParameter("JobID", jobID)));
        }

        /// <summary>
        /// 切换启用状态
        /// </summary>
        /// <param name="jobID">招聘ID</param>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int EnabledToggle(int jobID)
        {
            // ABS(Enabled - 1) turns 1 into 0 and 0 into 1 in one statement, without reading the
            // row first. A stored value outside 0 and 1, such as 3, would become 2.
            using ( IDb db = DbBase.GetDb() )
                return db.ExecuteNonQuery("UPDATE alrevan_Job SET Enabled = ABS(Enabled - 1) WHERE JobID = @JobID",
                    db.CreateParameter("JobID", jobID));
        }

        /// <summary>
        /// 统计招聘表里的应聘次数
        /// </summary>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int Sumup()
        {
            // Recomputes TryCount for every job from its rows in alrevan_JobTry. Jobs with no such
            // rows get 0.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery("UPDATE alrevan_Job SET TryCount = (SELECT COUNT(0) FROM alrevan_JobTry WHERE JobID = alrevan_Job.JobID)");
        }
        #endregion
    }
}
