/*
 * Reads and writes rows of alrevan_Comment. Each comment is read together with the title and URL
 * of its post through an inner join with alrevan_Post. A read appends a CommentID condition to
 * SQL_SELECT and copies the row into a Model.Comment through FillItem. Insert, update and delete
 * statements touch alrevan_Comment alone. Because of the inner join, a read never returns a
 * comment whose PostID has no row in alrevan_Post, but Update and Delete still reach it.
 */
#region

using System;
using System.Data;
using alrevan.DBUtility;

#endregion

namespace alrevan.DAL
{
    /// <summary>
    /// Static data access for the alrevan_Comment table (评论). Each method opens its own connection through
    /// DbBase.GetDb(), so the provider of the connection string decides (SQLite or SQL Server).
    /// </summary>
    public static class Comment
    {
        #region 静态常量

        /// <summary>
        /// These are the names FillItem hands to Reader. PostTitle and PostUrl are not columns of
        /// alrevan_Comment; they are the aliases SQL_FIELD gives to the post's Title and Url.
        /// </summary>
        public const string COMMENTID = "CommentID";
        public const string POSTID = "PostID";
        public const string USERID = "UserID";
        public const string ISAUDIT = "IsAudit";
        public const string ISWAP = "IsWap";
        public const string NAME = "Name";
        public const string EMAIL = "Email";
        public const string CONTENT = "Content";
        public const string IPADDR = "IPAddr";
        public const string POSTDATE = "PostDate";
        public const string POSTTITLE = "PostTitle";
        public const string POSTURL = "PostUrl";

        // SQL
        public const string SQL_TABLE = "alrevan_Comment INNER JOIN alrevan_Post ON alrevan_Comment.PostID = alrevan_Post.PostID";

        /// <summary>
        /// Every column is prefixed with its table because two tables are joined. The aliases let
        /// the post's Title and Url reach FillItem as PostTitle and PostUrl.
        /// </summary>
        public const string SQL_FIELD =
            "alrevan_Comment.CommentID,alrevan_Comment.PostID,alrevan_Comment.UserID,alrevan_Comment.IsAudit,alrevan_Comment.IsWap,alrevan_Comment.Name,alrevan_Comment.Email,alrevan_Comment.Content,alrevan_Comment.IPAddr,alrevan_Comment.PostDate,alrevan_Post.Title AS PostTitle,alrevan_Post.Url AS PostUrl";

        public const string SQL_SELECT =
            "SELECT " + SQL_FIELD + " FROM " + SQL_TABLE;

        /// <summary>
        /// CommentID and PostDate are not in the column list, so their values for a new row come
        /// from the table itself.
        /// </summary>
        public const string SQL_INSERT =
            "INSERT INTO alrevan_Comment (PostID,UserID,IsAudit,IsWap,Name,Email,Content,IPAddr) VALUES (@PostID,@UserID,@IsAudit,@IsWap,@Name,@Email,@Content,@IPAddr)";

        /// <summary>
        /// Only IsAudit, Name, Email and Content can change; PostID, UserID, IsWap, IPAddr and
        /// PostDate stay as inserted. There is no WHERE clause here; Update appends the CommentID
        /// one.
        /// </summary>
        public const string SQL_UPDATE =
            "UPDATE alrevan_Comment SET IsAudit = @IsAudit,Name = @Name,Email = @Email,Content = @Content";

        /// <summary>
        /// This names only alrevan_Comment, not the join, so deleting a comment leaves its post
        /// untouched. Delete appends the CommentID condition.
        /// </summary>
        public const string SQL_DELETE = "DELETE FROM alrevan_Comment";

        #endregion

        /// <summary>
        /// Nullable columns are set only when not DBNull, so a NULL keeps the item's prior value.
        /// </summary>
        public static void FillItem(IDataReader reader, Model.Comment item)
        {
            // CommentID, PostID, IsAudit, IsWap and PostDate are read with no DBNull check, so
            // these columns must hold values.
            item.CommentID = Reader.GetInt32(reader, COMMENTID);
            item.PostID = Reader.GetInt32(reader, POSTID);
            // A NULL UserID leaves item.UserID at its current value, which for a new item is its
            // default.
            if (!Reader.IsDBNull(reader, USERID))
                item.UserID = Reader.GetInt32(reader, USERID);
            item.IsAudit = Reader.GetBoolean(reader, ISAUDIT);
            item.IsWap = Reader.GetBoolean(reader, ISWAP);
            if (!Reader.IsDBNull(reader, NAME))
                item.Name = Reader.GetString(reader, NAME);
            if (!Reader.IsDBNull(reader, EMAIL))
                item.Email = Reader.GetString(reader, EMAIL);
            if (!Reader.IsDBNull(reader, CONTENT))
                item.Content = Reader.GetString(reader, CONTENT);
            if (!Reader.IsDBNull(reader, IPADDR))
                item.IPAddr = Reader.GetString(reader, IPADDR);
            item.PostDate = Reader.GetDateTime(reader, POSTDATE);
            if (!Reader.IsDBNull(reader, POSTTITLE))
                item.PostTitle = Reader.GetString(reader, POSTTITLE);
            if (!Reader.IsDBNull(reader, POSTURL))
                item.PostUrl = Reader.GetString(reader, POSTURL);
        }

        /// <summary>
        /// The new CommentID is read back on the same connection and set on the item.
        /// </summary>
        public static void Insert(Model.Comment item)
        {
            // Example: a comment on post 12 binds @PostID to 12 and runs the insert and
            // db.Identity as one ';'-joined batch. The converted scalar result is stored as the
            // item's CommentID.
            using (IDb db = DbBase.GetDb())
                item.CommentID = Convert.ToInt32(db.ExecuteScalar(SQL_INSERT + ";" + db.Identity,
                    db.CreateParameter("PostID", item.PostID),
                    db.CreateParameter("UserID", item.UserID),
                    db.CreateParameter("IsAudit", item.IsAudit),
                    db.CreateParameter("IsWap", item.IsWap),
                    db.CreateParameter("Name", item.Name),
                    db.CreateParameter("Email", item.Email),
                    db.CreateParameter("Content", item.Content),
                    db.CreateParameter("IPAddr", item.IPAddr)));
        }

        /// <summary>
        /// Returns null when no row has this CommentID.
        /// </summary>
        public static Model.Comment GetByCommentID(int commentID)
        {
            // The condition is qualified with alrevan_Comment because the select spans two tables.
            // The nested using disposes the reader before the connection.
            using (IDb db = DbBase.GetDb())
            using (IDataReader reader = db.ExecuteReader(SQL_SELECT + " WHERE alrevan_Comment.CommentID = @CommentID",
                db.CreateParameter("CommentID", commentID)))
            {
                // This returns null both when the CommentID does not exist and when its post row
                // is missing from the join.
                if (!reader.Read()) return null;
                var item = new Model.Comment();
                FillItem(reader, item);
                return item;
            }
        }

        /// <summary>
        /// Returns the affected row count, 0 when CommentID matches no row.
        /// </summary>
        public static int Update(Model.Comment item)
        {
            // Only the four columns SQL_UPDATE sets are bound, plus CommentID for the WHERE
            // clause; the item's other properties are ignored.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_UPDATE + " WHERE CommentID = @CommentID",
                    db.CreateParameter("CommentID", item.CommentID),
                    db.CreateParameter("IsAudit", item.IsAudit),
                    db.CreateParameter("Name", item.Name),
                    db.CreateParameter("Email", item.Email),
                    db.CreateParameter("Content", item.Content));
        }

        /// <summary>
        /// Returns the number of deleted rows, 0 when no comment has this CommentID.
        /// </summary>
        public static int Delete(int commentID)
        {
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_DELETE + " WHERE CommentID = @CommentID",
                    db.CreateParameter("CommentID", commentID));
        }
    }
}
