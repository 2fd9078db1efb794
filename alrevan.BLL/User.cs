/*
 * Business logic for members: create, read, update and delete go through DAL.User, and Insert and
 * Delete also adjust the site-wide UserCount in alrevan_Setting. Users can be looked up by id, by
 * name, by name and password, or by Qzone OpenID; the lookups with SQL shown here return null when
 * no row matches. Login issues a forms-authentication cookie carrying the user's role and records
 * the login on the user row. Other methods page the member list, toggle the lock flag and recount
 * each user's posts and comments.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Data;
using System.Data.SqlClient;

using alrevan.DBUtility;
using alrevan.Model;

namespace alrevan.BLL
{
    /// <summary>
    /// 会员业务逻辑类 User 的摘要说明
    /// </summary>
    public class User
    {
        /// <summary>
        /// 默认排序规则
        /// </summary>
        public const string SQL_ORDER = "ORDER BY UserID DESC";

        #region 方法

		/// <summary>
		/// 添加会员
		/// </summary>
		/// <param name="item">User 实体对象</param>
		public void Insert( Model.User item )
        {
            // UserCount goes up by one after every insert, in a separate statement on its own
            // connection.
            DAL.User.Insert( item );

            // 更新会员总数
            using (IDb db = DbBase.GetDb())
                db.ExecuteNonQuery("UPDATE alrevan_Setting SET UserCount = UserCount + 1");
        }

        /// <summary>
        /// 读取一个 会员 实体对象
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <returns>alrevan.Model.User</returns>
        public Model.User GetByUserID(int userID)
        {
            return alrevan.DAL.User.GetByUserID(userID);
        }

        /// <summary>
        /// 更新 会员 信息
        /// </summary>
        /// <param name="item">User 实体对象</param>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int Update(Model.User item)
        {
            return DAL.User.Update(item);
        }


        /// <summary>
        /// 删除 会员
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int Delete(int userID)
        {
            // 更新会员总人数
            using ( IDb db = DbBase.GetDb() )
                db.ExecuteNonQuery("UPDATE alrevan_Setting SET UserCount = UserCount - (SELECT COUNT(0) FROM alrevan_User WHERE UserID = @UserID)",
                    db.CreateParameter("UserID", userID));

            // UserCount is lowered before the delete, by the rows it will remove, so deleting an
            // id that does not exist leaves the count alone.
            return DAL.User.Delete(userID);
        }


        /// <summary>
        /// 根据 用户名 获取实体对象
        /// </summary>
        /// <returns>alrevan.Model.User</returns>
        public Model.User GetByUserName(string userName)
        {
            return DAL.User.GetByUserName( userName );
        }

        /// <summary>
        /// 根据OAuth.Qzone编号获取实体对象
        /// </summary>
        /// <param name="qzoneID">Qzone.OpenID</param>
        /// <returns>alrevan.Model.User</returns>
        public Model.User GetByOAuthQzoneID( string qzoneID )
        {
            // Only the first matching row is read, and null is returned when there is none. The
            // column list matches the ones in GetByUserNameAndPassWord and GetList, which feed the
            // same FillItem.
            using ( IDb db = DbBase.GetDb() )
                using ( IDataReader reader = db.ExecuteReader( "SELECT UserID,UserName,PassWord,OAuthQzoneID,RealName,Email,Description,IsLock,IsAdmin,PostCount,CommentCount,LoginCount,LastIP,LastDate,RegIP,RegDate FROM alrevan_User WHERE OAuthQzoneID = @OAuthQzoneID",
                    db.CreateParameter( "OAuthQzoneID", qzoneID ) ) )
                {
                    if ( !reader.Read() ) return null;
                    Model.User item = new Model.User();
                    DAL.User.FillItem( reader, item );
                    return item;
                }
        }

        /// <summary>
        /// 读取所有 会员 并按指定规则分页
        /// </summary>
        /// <param name="recordCount">获取结果记录总数</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="query">Query 查询对象</param>
        /// <param name="order">ORDER BY 排序规则</param>
        /// <returns>List数据集合</returns>
        public DataTable GetList( ref int recordCount, int pageSize, int pageIndex, IQuery query = null, string order = SQL_ORDER )
        {
            // Same paging pattern as the other lists. The order text goes through as is, and the
            // total count of matching rows is written into recordCount.
            using ( IDb db = DbBase.GetDb() )
                return db.GetPage(ref recordCount, "alrevan_User", order, pageSize, pageIndex, query ,
                    "UserID,UserName,PassWord,OAuthQzoneID,RealName,Email,Description,IsLock,IsAdmin,PostCount,CommentCount,LoginCount,LastIP,LastDate,RegIP,RegDate");
        }
        #endregion
        #region 逻辑扩展

        /// <summary>
        /// 是否已存在用户名
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <returns>bool</returns>
        public bool IsExistUserName( string userName )
        {
            // The name is trimmed before matching, so " abc " counts as taken when "abc" exists. A
            // null userName makes Trim throw before any query runs.
            using ( IDb db = DbBase.GetDb() )
                return Convert.ToInt32(db.ExecuteScalar("SELECT COUNT(0) FROM alrevan_User WHERE UserName = @UserName",
                    db.CreateParameter( "UserName", userName.Trim() )) ) > 0;
        }

        /// <summary>
        /// 切换锁定状态
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int LockToggle(int userID)
        {
            // Flips IsLock between 0 and 1 in one statement, with the same ABS pattern as the
            // enabled toggles.
            using ( IDb db = DbBase.GetDb() )
                return db.ExecuteNonQuery("UPDATE alrevan_User SET IsLock = ABS(IsLock - 1) WHERE UserID = @UserID",
                    db.CreateParameter("UserID", userID));
        }

        /// <summary>
        /// 根据 用户名 和 密码 获取实体对象
        /// </summary>
        /// <returns>alrevan.Model.User</returns>
        public Model.User GetByUserNameAndPassWord(string userName, string passWord)
        {
            // Both values are compared exactly as given. Unlike IsExistUserName, nothing is
            // trimmed here.
            using (IDb db = DbBase.GetDb())
                using (IDataReader reader = db.ExecuteReader("SELECT UserID,UserName,PassWord,OAuthQzoneID,RealName,Email,Description,IsLock,IsAdmin,PostCount,CommentCount,LoginCount,LastIP,LastDate,RegIP,RegDate FROM alrevan_User WHERE UserName = @UserName AND PassWord = @PassWord",
                    db.CreateParameter("UserName", userName),
                    db.CreateParameter("PassWord", passWord)))
                {
                    if (!reader.Read()) return null;
                    Model.User item = new Model.User();
                    DAL.User.FillItem(reader, item);
                    return item;
                }
        }

        /// <summary>
        /// Login itself checks neither the password nor IsLock. It issues the cookie and records
        /// the login for whatever item it receives, so the lookup must already have been done.
        /// </summary>
        public int Login(Model.User item, HttpRequest request, HttpResponse response)
        {
            // 准备祖册角色
            string roles = "";
            // An admin ends up with ",Admin", which Trim(',') below reduces to "Admin". Any other
            // user gets an empty role string.
            if (item.IsAdmin) roles += ",Admin";

            // 悬加验证Cookie
            HttpCookie authCookie = FormsAuthentication.GetAuthCookie(item.UserName, false);

            //降Cookie有效期调整到24小时
            authCookie.Value = FormsAuthentication.Encrypt(new FormsAuthenticationTicket(
                1,
                item.UserName,
                DateTime.Now,
                DateTime.Now.AddHours(24),
                false,
                roles.Trim(',')
                ));

            // The cookie from GetAuthCookie keeps its configured name and path but carries a
            // custom ticket: version 1, issued now, expiring in 24 hours, not persistent, with the
            // role string as its user data.
            response.AppendCookie(authCookie);

            // 登录成功则更新最后登录IP和最后登录时间 及累加登录次数
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery("UPDATE alrevan_User SET LoginCount = LoginCount + 1, LastIP = @LastIP, LastDate = " + db.Now + " WHERE UserID = @UserID",
                   db.CreateParameter("UserID", item.UserID),
                   db.CreateParameter("LastIP", request.UserHostAddress));
        }

        /// <summary>
        /// 统计会员表里的发表信息数及评论数
        /// </summary>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int Sumup()
        {
            // Recomputes both counters for every user: PostCount from alrevan_Post and
            // CommentCount from alrevan_Comment. A user with no rows gets 0 for each.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery("UPDATE alrevan_User SET PostCount = (SELECT COUNT(0) FROM alrevan_Post WHERE UserID = alrevan_User.UserID), CommentCount = (SELECT COUNT(0) FROM alrevan_Comment WHERE UserID = alrevan_User.UserID)");
        }
        #endregion
    }
}
