/*
 * Maps rows of the alrevan_Ask table to and from Model.Ask objects through fixed SQL strings.
 * GetByAskID runs SQL_SELECT with a key filter and passes the first row to FillItem, which copies
 * it into an IAsk. Insert, Update and Delete build parameter lists from the item or key and run
 * the matching statement. Insert writes the generated AskID back into the item it was given, so
 * the caller can use that key right after the call.
 */
#region

using System.Data;
using System.Data.SqlClient;
using alrevan.DBUtility;
using alrevan.Model;

#endregion

namespace alrevan.DAL
{
    /// <summary>
    /// Static data access for the alrevan_Ask table. Each public method opens its own SqlDb and
    /// disposes it before returning, so no connection or transaction spans two calls.
    /// </summary>
    public static class Ask
    {
        #region 静态常量

        /// <summary>
        /// Column names that FillItem and Insert use to read values by name; each one must match a
        /// column in the SQL strings below.
        /// </summary>
        public const string ASKID = "AskID";
        public const string KEYID = "KeyID";
        public const string USERID = "UserID";
        public const string ISAUDIT = "IsAudit";
        public const string ISCLOSE = "IsClose";
        public const string ISWAP = "IsWap";
        public const string NAME = "Name";
        public const string EMAIL = "Email";
        public const string TITLE = "Title";
        public const string CONTENT = "Content";
        public const string VIEWCOUNT = "ViewCount";
        public const string COMMENTCOUNT = "CommentCount";
        public const string IPADDR = "IPAddr";
        public const string LASTDATE = "LastDate";
        public const string POSTDATE = "PostDate";

        // SQL
        public const string SQL_TABLE = "alrevan_Ask";

        public const string SQL_FIELD =
            "AskID,KeyID,UserID,IsAudit,IsClose,IsWap,Name,Email,Title,Content,ViewCount,CommentCount,IPAddr,LastDate,PostDate";

        public const string SQL_SELECT =
            "SELECT AskID,KeyID,UserID,IsAudit,IsClose,IsWap,Name,Email,Title,Content,ViewCount,CommentCount,IPAddr,LastDate,PostDate FROM alrevan_Ask";

        /// <summary>
        /// The new AskID is captured by OUTPUT into a table variable and then selected, so it comes
        /// back as an ordinary one-row result set. SQL Server requires OUTPUT INTO rather than a
        /// bare OUTPUT on a table with enabled triggers. LastDate and PostDate are not in the
        /// column list, so the table itself supplies their stored values.
        /// </summary>
        public const string SQL_INSERT =
            "DECLARE @output TABLE(AskID INT);INSERT INTO alrevan_Ask (KeyID,UserID,IsAudit,IsClose,IsWap,Name,Email,Title,Content,ViewCount,CommentCount,IPAddr) OUTPUT INSERTED.AskID INTO @output VALUES (@KeyID,@UserID,@IsAudit,@IsClose,@IsWap,@Name,@Email,@Title,@Content,@ViewCount,@CommentCount,@IPAddr);SELECT * FROM @output";

        /// <summary>
        /// SQL_UPDATE and SQL_DELETE carry no WHERE clause, so every caller must append one;
        /// without it the statement reaches every row of the table.
        /// </summary>
        public const string SQL_UPDATE = "UPDATE alrevan_Ask SET IsClose = @IsClose,Title = @Title,Content = @Content";
        public const string SQL_DELETE = "DELETE FROM alrevan_Ask";

        #endregion

        /// <summary>
        /// Reads the current row by column name. Only KeyID, UserID, Name and Email are checked for
        /// DBNull, and a null one leaves its property as it was, so a fresh item keeps its initial
        /// value there. Every other column is read directly and is expected to hold a value.
        /// </summary>
        public static void FillItem(IDataReader reader, IAsk item)
        {
            item.AskID = Reader.GetInt32(reader, ASKID);
            if (!Reader.IsDBNull(reader, KEYID))
                item.KeyID = Reader.GetInt32(reader, KEYID);
            if (!Reader.IsDBNull(reader, USERID))
                item.UserID = Reader.GetInt32(reader, USERID);
            item.IsAudit = Reader.GetBoolean(reader, ISAUDIT);
            item.IsClose = Reader.GetBoolean(reader, ISCLOSE);
            item.IsWap = Reader.GetBoolean(reader, ISWAP);
            if (!Reader.IsDBNull(reader, NAME))
                item.Name = Reader.GetString(reader, NAME);
            if (!Reader.IsDBNull(reader, EMAIL))
                item.Email = Reader.GetString(reader, EMAIL);
            item.Title = Reader.GetString(reader, TITLE);
            item.Content = Reader.GetString(reader, CONTENT);
            item.ViewCount = Reader.GetInt32(reader, VIEWCOUNT);
            item.CommentCount = Reader.GetInt32(reader, COMMENTCOUNT);
            item.IPAddr = Reader.GetString(reader, IPADDR);
            item.LastDate = Reader.GetDateTime(reader, LASTDATE);
            item.PostDate = Reader.GetDateTime(reader, POSTDATE);
        }

        public static void Insert(Model.Ask item)
        {
            using (var db = new SqlDb())
            {
                using (IDataReader reader = db.ExecuteReader(SQL_INSERT,
                    new SqlParameter("@KeyID", item.KeyID),
                    new SqlParameter("@UserID", item.UserID),
                    new SqlParameter("@IsAudit", item.IsAudit),
                    new SqlParameter("@IsClose", item.IsClose),
                    new SqlParameter("@IsWap", item.IsWap),
                    new SqlParameter("@Name", item.Name),
                    new SqlParameter("@Email", item.Email),
                    new SqlParameter("@Title", item.Title),
                    new SqlParameter("@Content", item.Content),
                    new SqlParameter("@ViewCount", item.ViewCount),
                    new SqlParameter("@CommentCount", item.CommentCount),
                    new SqlParameter("@IPAddr", item.IPAddr)))
                {
                    // The batch yields one row holding the new key; if no row comes back,
                    // item.AskID keeps the value it had.
                    if (reader.Read())
                    {
                        item.AskID = Reader.GetInt32(reader, ASKID);
                    }
                }
            }
        }

        public static Model.Ask GetByAskID(int askID)
        {
            using (var db = new SqlDb())
            {
                using (IDataReader reader = db.ExecuteReader(
                    SQL_SELECT + " WHERE AskID = @AskID",
                    new SqlParameter("@AskID", askID)))
                {
                    // Returns null when no row has this AskID; otherwise only the first row is
                    // mapped.
                    if (!reader.Read()) return null;
                    var item = new Model.Ask();
                    FillItem(reader, item);
                    return item;
                }
            }
        }

        /// <summary>
        /// Writes back only IsClose, Title and Content, matched by item.AskID, and ignores every
        /// other property of item. Returns SqlDb's ExecuteNonQuery result.
        /// </summary>
        public static int Update(Model.Ask item)
        {
            using (var db = new SqlDb())
            {
                return db.ExecuteNonQuery(SQL_UPDATE + " WHERE AskID = @AskID",
                    new SqlParameter("@AskID", item.AskID),
                    new SqlParameter("@IsClose", item.IsClose),
                    new SqlParameter("@Title", item.Title),
                    new SqlParameter("@Content", item.Content));
            }
        }

        /// <summary>
        /// Removes rows whose AskID equals askID and returns SqlDb's ExecuteNonQuery result.
        /// </summary>
        public static int Delete(int askID)
        {
            using (var db = new SqlDb())
            {
                return db.ExecuteNonQuery(
                    SQL_DELETE + " WHERE AskID = @AskID",
                    new SqlParameter("@AskID", askID));
            }
        }
    }
}
