/*
 * Stores and loads comments in alrevan_InfoComment, each one tied to a post by its InfoID.
 * GetByCommentID passes a single keyed row to FillItem, which maps it onto an IInfoComment. Insert
 * reports the generated CommentID by writing it onto the item. Unlike posts, a comment has no
 * title, close flag, counters or LastDate, and only its Content can be changed afterwards.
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
    /// Static data access for alrevan_InfoComment, one SqlDb per call. Each row links to a post
    /// through InfoID.
    /// </summary>
    public static class InfoComment
    {
        #region 静态常量

        /// <summary>
        /// Column names that FillItem and Insert use to read values by name; each one must match
        /// the SQL strings below.
        /// </summary>
        public const string COMMENTID = "CommentID";
        public const string INFOID = "InfoID";
        public const string USERID = "UserID";
        public const string ISAUDIT = "IsAudit";
        public const string ISWAP = "IsWap";
        public const string NAME = "Name";
        public const string EMAIL = "Email";
        public const string CONTENT = "Content";
        public const string IPADDR = "IPAddr";
        public const string POSTDATE = "PostDate";

        // SQL
        public const string SQL_TABLE = "alrevan_InfoComment";
        public const string SQL_FIELD = "CommentID,InfoID,UserID,IsAudit,IsWap,Name,Email,Content,IPAddr,PostDate";

        public const string SQL_SELECT =
            "SELECT CommentID,InfoID,UserID,IsAudit,IsWap,Name,Email,Content,IPAddr,PostDate FROM alrevan_InfoComment";

        public const string SQL_INSERT =
            "DECLARE @output TABLE(CommentID INT);INSERT INTO alrevan_InfoComment (InfoID,UserID,IsAudit,IsWap,Name,Email,Content,IPAddr) OUTPUT INSERTED.CommentID INTO @output VALUES (@InfoID,@UserID,@IsAudit,@IsWap,@Name,@Email,@Content,@IPAddr);SELECT * FROM @output";

        /// <summary>
        /// There is no WHERE clause here or in SQL_DELETE. Callers append one keyed on CommentID;
        /// without it, every comment row would be affected.
        /// </summary>
        public const string SQL_UPDATE = "UPDATE alrevan_InfoComment SET Content = @Content";
        public const string SQL_DELETE = "DELETE FROM alrevan_InfoComment";

        #endregion

        /// <summary>
        /// InfoID is read without a DBNull check, so each row must name a post. UserID, Name and
        /// Email may be null, and a null one leaves the matching property unchanged.
        /// </summary>
        public static void FillItem(IDataReader reader, IInfoComment item)
        {
            item.CommentID = Reader.GetInt32(reader, COMMENTID);
            item.InfoID = Reader.GetInt32(reader, INFOID);
            if (!Reader.IsDBNull(reader, USERID))
                item.UserID = Reader.GetInt32(reader, USERID);
            item.IsAudit = Reader.GetBoolean(reader, ISAUDIT);
            item.IsWap = Reader.GetBoolean(reader, ISWAP);
            if (!Reader.IsDBNull(reader, NAME))
                item.Name = Reader.GetString(reader, NAME);
            if (!Reader.IsDBNull(reader, EMAIL))
                item.Email = Reader.GetString(reader, EMAIL);
            item.Content = Reader.GetString(reader, CONTENT);
            item.IPAddr = Reader.GetString(reader, IPADDR);
            item.PostDate = Reader.GetDateTime(reader, POSTDATE);
        }

        public static void Insert(Model.InfoComment item)
        {
            using (var db = new SqlDb())
            {
                using (IDataReader reader = db.ExecuteReader(SQL_INSERT,
                    new SqlParameter("@InfoID", item.InfoID),
                    new SqlParameter("@UserID", item.UserID),
                    new SqlParameter("@IsAudit", item.IsAudit),
                    new SqlParameter("@IsWap", item.IsWap),
                    new SqlParameter("@Name", item.Name),
                    new SqlParameter("@Email", item.Email),
                    new SqlParameter("@Content", item.Content),
                    new SqlParameter("@IPAddr", item.IPAddr)))
                {
                    // If the insert batch returns no row, item.CommentID keeps its prior value.
                    if (reader.Read())
                    {
                        item.CommentID = Reader.GetInt32(reader, COMMENTID);
                    }
                }
            }
        }

        public static Model.InfoComment GetByCommentID(int commentID)
        {
            using (var db = new SqlDb())
            {
                using (IDataReader reader = db.ExecuteReader(
                    SQL_SELECT + " WHERE CommentID = @CommentID",
                    new SqlParameter("@CommentID", commentID)))
                {
                    // Returns null for an unknown CommentID; otherwise only the first row is
                    // mapped.
                    if (!reader.Read()) return null;
                    var item = new Model.InfoComment();
                    FillItem(reader, item);
                    return item;
                }
            }
        }

        /// <summary>
        /// Rewrites only Content for the row matching item.CommentID and returns SqlDb's
        /// ExecuteNonQuery result.
        /// </summary>
        public static int Update(Model.InfoComment item)
        {
            using (var db = new SqlDb())
            {
                return db.ExecuteNonQuery(SQL_UPDATE + " WHERE CommentID = @CommentID",
                    new SqlParameter("@CommentID", item.CommentID),
                    new SqlParameter("@Content", item.Content));
            }
        }

        /// <summary>
        /// Deletes the rows with this CommentID and returns SqlDb's ExecuteNonQuery result.
        /// </summary>
        public static int Delete(int commentID)
        {
            using (var db = new SqlDb())
            {
                return db.ExecuteNonQuery(
                    SQL_DELETE + " WHERE CommentID = @CommentID",
                    new SqlParameter("@CommentID", commentID));
            }
        }
    }
}
