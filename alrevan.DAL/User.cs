/*
 * Reads and writes member rows of alrevan_User, looked up either by UserID or by UserName. Both
 * lookups run SQL_SELECT with a filter, read at most one row and pass it to FillItem on a fresh
 * Model.User. Insert stores a new member and sets the generated UserID on the item, while Update
 * and Delete address a row by that ID. Each call opens and disposes its own connection, and the
 * class keeps no state between calls.
 */
#region

using System;
using System.Data;
using alrevan.DBUtility;

#endregion

namespace alrevan.DAL
{
    /// <summary>
    /// Static data access for the alrevan_User table (会员). Each method opens its own connection through
    /// DbBase.GetDb(), so the provider of the connection string decides (SQLite or SQL Server).
    /// </summary>
    public static class User
    {
        #region 静态常量

        public const string USERID = "UserID";
        public const string USERNAME = "UserName";
        /// <summary>
        /// The PassWord value passes between the item and the column unchanged by this class.
        /// </summary>
        public const string PASSWORD = "PassWord";
        public const string OAUTHQZONEID = "OAuthQzoneID";
        public const string REALNAME = "RealName";
        public const string EMAIL = "Email";
        public const string DESCRIPTION = "Description";
        public const string ISLOCK = "IsLock";
        public const string ISADMIN = "IsAdmin";
        public const string POSTCOUNT = "PostCount";
        public const string COMMENTCOUNT = "CommentCount";
        public const string LOGINCOUNT = "LoginCount";
        public const string LASTIP = "LastIP";
        public const string LASTDATE = "LastDate";
        public const string REGIP = "RegIP";
        public const string REGDATE = "RegDate";

        // SQL
        public const string SQL_TABLE = "alrevan_User";

        /// <summary>
        /// 16 columns, each read by FillItem by name.
        /// </summary>
        public const string SQL_FIELD =
            "UserID,UserName,PassWord,OAuthQzoneID,RealName,Email,Description,IsLock,IsAdmin,PostCount,CommentCount,LoginCount,LastIP,LastDate,RegIP,RegDate";

        public const string SQL_SELECT =
            "SELECT " + SQL_FIELD + " FROM " + SQL_TABLE;

        /// <summary>
        /// UserID, LastDate and RegDate are left out, so a new member's registration date is not
        /// taken from the item. LastIP, RegIP and the three counters are all sent from the item.
        /// </summary>
        public const string SQL_INSERT =
            "INSERT INTO alrevan_User (UserName,PassWord,OAuthQzoneID,RealName,Email,Description,IsLock,IsAdmin,PostCount,CommentCount,LoginCount,LastIP,RegIP) VALUES (@UserName,@PassWord,@OAuthQzoneID,@RealName,@Email,@Description,@IsLock,@IsAdmin,@PostCount,@CommentCount,@LoginCount,@LastIP,@RegIP)";

        /// <summary>
        /// Sets only the account fields: PostCount, CommentCount, LoginCount, LastIP, LastDate,
        /// RegIP and RegDate never change through Update. With no WHERE clause of its own, it
        /// depends on Update appending the UserID filter.
        /// </summary>
        public const string SQL_UPDATE =
            "UPDATE alrevan_User SET UserName = @UserName,PassWord = @PassWord,OAuthQzoneID = @OAuthQzoneID,RealName = @RealName,Email = @Email,Description = @Description,IsLock = @IsLock,IsAdmin = @IsAdmin";

        public const string SQL_DELETE = "DELETE FROM alrevan_User";

        #endregion

        /// <summary>
        /// Nullable columns are set only when not DBNull, so a NULL keeps the item's prior value.
        /// </summary>
        public static void FillItem(IDataReader reader, Model.User item)
        {
            // UserID, IsLock, IsAdmin and the three counters are read without a guard and
            // overwrite the item on each call.
            item.UserID = Reader.GetInt32(reader, USERID);
            if (!Reader.IsDBNull(reader, USERNAME))
                item.UserName = Reader.GetString(reader, USERNAME);
            if (!Reader.IsDBNull(reader, PASSWORD))
                item.PassWord = Reader.GetString(reader, PASSWORD);
            if (!Reader.IsDBNull(reader, OAUTHQZONEID))
                item.OAuthQzoneID = Reader.GetString(reader, OAUTHQZONEID);
            if (!Reader.IsDBNull(reader, REALNAME))
                item.RealName = Reader.GetString(reader, REALNAME);
            if (!Reader.IsDBNull(reader, EMAIL))
                item.Email = Reader.GetString(reader, EMAIL);
            if (!Reader.IsDBNull(reader, DESCRIPTION))
                item.Description = Reader.GetString(reader, DESCRIPTION);
            item.IsLock = Reader.GetBoolean(reader, ISLOCK);
            item.IsAdmin = Reader.GetBoolean(reader, ISADMIN);
            item.PostCount = Reader.GetInt32(reader, POSTCOUNT);
            item.CommentCount = Reader.GetInt32(reader, COMMENTCOUNT);
            item.LoginCount = Reader.GetInt32(reader, LOGINCOUNT);
            if (!Reader.IsDBNull(reader, LASTIP))
                item.LastIP = Reader.GetString(reader, LASTIP);
            // LastDate is the only date column with a DBNull guard, so a member with no recorded
            // last visit keeps the model's default; RegDate is read unguarded.
            if (!Reader.IsDBNull(reader, LASTDATE))
                item.LastDate = Reader.GetDateTime(reader, LASTDATE);
            if (!Reader.IsDBNull(reader, REGIP))
                item.RegIP = Reader.GetString(reader, REGIP);
            item.RegDate = Reader.GetDateTime(reader, REGDATE);
        }

        /// <summary>
        /// The new UserID is read back on the same connection and set on the item.
        /// </summary>
        public static void Insert(Model.User item)
        {
            // Convert.ToInt32 turns the scalar from the appended identity query into the new
            // UserID; a null scalar gives 0.
            using (IDb db = DbBase.GetDb())
                item.UserID = Convert.ToInt32(db.ExecuteScalar(SQL_INSERT + ";" + db.Identity,
                    db.CreateParameter("UserName", item.UserName),
                    db.CreateParameter("PassWord", item.PassWord),
                    db.CreateParameter("OAuthQzoneID", item.OAuthQzoneID),
                    db.CreateParameter("RealName", item.RealName),
                    db.CreateParameter("Email", item.Email),
                    db.CreateParameter("Description", item.Description),
                    db.CreateParameter("IsLock", item.IsLock),
                    db.CreateParameter("IsAdmin", item.IsAdmin),
                    db.CreateParameter("PostCount", item.PostCount),
                    db.CreateParameter("CommentCount", item.CommentCount),
                    db.CreateParameter("LoginCount", item.LoginCount),
                    db.CreateParameter("LastIP", item.LastIP),
                    db.CreateParameter("RegIP", item.RegIP)));
        }

        /// <summary>
        /// Returns null when no row has this UserID.
        /// </summary>
        public static Model.User GetByUserID(int userID)
        {
            using (IDb db = DbBase.GetDb())
            using (IDataReader reader = db.ExecuteReader(SQL_SELECT + " WHERE alrevan_User.UserID = @UserID",
                db.CreateParameter("UserID", userID)))
            {
                // Only the first matching row is read.
                if (!reader.Read()) return null;
                var item = new Model.User();
                FillItem(reader, item);
                return item;
            }
        }

        /// <summary>
        /// Returns the affected row count, 0 when UserID matches no row.
        /// </summary>
        public static int Update(Model.User item)
        {
            // Every listed column is overwritten from the item, PassWord included, so an item not
            // first loaded through GetByUserID or GetByUserName writes whatever it holds, such as
            // an unset PassWord, over the stored values.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_UPDATE + " WHERE UserID = @UserID",
                    db.CreateParameter("UserID", item.UserID),
                    db.CreateParameter("UserName", item.UserName),
                    db.CreateParameter("PassWord", item.PassWord),
                    db.CreateParameter("OAuthQzoneID", item.OAuthQzoneID),
                    db.CreateParameter("RealName", item.RealName),
                    db.CreateParameter("Email", item.Email),
                    db.CreateParameter("Description", item.Description),
                    db.CreateParameter("IsLock", item.IsLock),
                    db.CreateParameter("IsAdmin", item.IsAdmin));
        }

        /// <summary>
        /// Returns the rows removed, 0 when the UserID matches nothing.
        /// </summary>
        public static int Delete(int userID)
        {
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_DELETE + " WHERE UserID = @UserID",
                    db.CreateParameter("UserID", userID));
        }

        /// <summary>
        /// Returns null when no user has this name; the name is compared as given.
        /// </summary>
        public static Model.User GetByUserName(string userName)
        {
            // The filter is unqualified and there is no ORDER BY: if several rows share a name,
            // the database decides which comes first, and whether case or accents must match
            // follows the column's collation.
            using (IDb db = DbBase.GetDb())
            using (IDataReader reader = db.ExecuteReader(SQL_SELECT + " WHERE UserName = @UserName",
                db.CreateParameter("UserName", userName)))
            {
                if (!reader.Read()) return null;
                // A fresh item, so guarded NULL columns keep the Model.User defaults.
                var item = new Model.User();
                FillItem(reader, item);
                return item;
            }
        }
    }
}
