/*
 * Maps rows of the alrevan_Info table to and from Model.Info objects. GetByInfoID selects one row
 * by key and passes it to FillItem. Insert sends one parameter per writable column and stores the
 * generated InfoID back on the item, while Update and Delete each target a single key. Compared
 * with the Ask table, these rows also carry a Type number, an IsPic flag, and QQ, Tel and Pic
 * fields, which FillItem treats as nullable.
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
    /// Static data access for the alrevan_Info table, built the same way as Ask: one SqlDb per
    /// call, disposed when the call ends.
    /// </summary>
    public static class Info
    {
        #region 静态常量

        /// <summary>
        /// Column names that FillItem and Insert use to read values by name; each one must match
        /// the SQL strings below.
        /// </summary>
        public const string INFOID = "InfoID";
        public const string TYPE = "Type";
        public const string USERID = "UserID";
        public const string ISAUDIT = "IsAudit";
        public const string ISCLOSE = "IsClose";
        public const string ISWAP = "IsWap";
        public const string NAME = "Name";
        public const string EMAIL = "Email";
        public const string QQ = "QQ";
        public const string TEL = "Tel";
        public const string PIC = "Pic";
        public const string TITLE = "Title";
        public const string CONTENT = "Content";
        public const string ISPIC = "IsPic";
        public const string VIEWCOUNT = "ViewCount";
        public const string COMMENTCOUNT = "CommentCount";
        public const string IPADDR = "IPAddr";
        public const string LASTDATE = "LastDate";
        public const string POSTDATE = "PostDate";

        // SQL
        public const string SQL_TABLE = "alrevan_Info";

        public const string SQL_FIELD =
            "InfoID,Type,UserID,IsAudit,IsClose,IsWap,Name,Email,QQ,Tel,Pic,Title,Content,IsPic,ViewCount,CommentCount,IPAddr,LastDate,PostDate";

        public const string SQL_SELECT =
            "SELECT InfoID,Type,UserID,IsAudit,IsClose,IsWap,Name,Email,QQ,Tel,Pic,Title,Content,IsPic,ViewCount,CommentCount,IPAddr,LastDate,PostDate FROM alrevan_Info";

        public const string SQL_INSERT =
            "DECLARE @output TABLE(InfoID INT);INSERT INTO alrevan_Info (Type,UserID,IsAudit,IsClose,IsWap,Name,Email,QQ,Tel,Pic,Title,Content,IsPic,ViewCount,CommentCount,IPAddr) OUTPUT INSERTED.InfoID INTO @output VALUES (@Type,@UserID,@IsAudit,@IsClose,@IsWap,@Name,@Email,@QQ,@Tel,@Pic,@Title,@Content,@IsPic,@ViewCount,@CommentCount,@IPAddr);SELECT * FROM @output";

        /// <summary>
        /// There is no WHERE clause here or in SQL_DELETE. Update and Delete append one keyed on
        /// InfoID; without it, every row would change.
        /// </summary>
        public const string SQL_UPDATE =
            "UPDATE alrevan_Info SET Type = @Type,QQ = @QQ,Tel = @Tel,Title = @Title,Content = @Content";

        public const string SQL_DELETE = "DELETE FROM alrevan_Info";

        #endregion

        /// <summary>
        /// Copies the current row into any IInfo by column name. UserID, Name, Email, QQ, Tel and
        /// Pic are checked for DBNull and skipped when null, which leaves the property's existing
        /// value in place. Type, the flags, the counters, the other strings and the dates are read
        /// directly and must not be null.
        /// </summary>
        public static void FillItem(IDataReader reader, IInfo item)
        {
            item.InfoID = Reader.GetInt32(reader, INFOID);
            item.Type = Reader.GetInt32(reader, TYPE);
            if (!Reader.IsDBNull(reader, USERID))
                item.UserID = Reader.GetInt32(reader, USERID);
            item.IsAudit = Reader.GetBoolean(reader, ISAUDIT);
            item.IsClose = Reader.GetBoolean(reader, ISCLOSE);
            item.IsWap = Reader.GetBoolean(reader, ISWAP);
            if (!Reader.IsDBNull(reader, NAME))
                item.Name = Reader.GetString(reader, NAME);
            if (!Reader.IsDBNull(reader, EMAIL))
                item.Email = Reader.GetString(reader, EMAIL);
            if (!Reader.IsDBNull(reader, QQ))
                item.QQ = Reader.GetString(reader, QQ);
            if (!Reader.IsDBNull(reader, TEL))
                item.Tel = Reader.GetString(reader, TEL);
            if (!Reader.IsDBNull(reader, PIC))
                item.Pic = Reader.GetString(reader, PIC);
            item.Title = Reader.GetString(reader, TITLE);
            item.Content = Reader.GetString(reader, CONTENT);
            item.IsPic = Reader.GetBoolean(reader, ISPIC);
            item.ViewCount = Reader.GetInt32(reader, VIEWCOUNT);
            item.CommentCount = Reader.GetInt32(reader, COMMENTCOUNT);
            item.IPAddr = Reader.GetString(reader, IPADDR);
            item.LastDate = Reader.GetDateTime(reader, LASTDATE);
            item.PostDate = Reader.GetDateTime(reader, POSTDATE);
        }

        public static void Insert(Model.Info item)
        {
            using (var db = new SqlDb())
            {
                // Sends one parameter for each of the 16 placeholders in SQL_INSERT. ViewCount and
                // CommentCount come from the item, so a new post starts with whatever counts the
                // item holds.
                using (IDataReader reader = db.ExecuteReader(SQL_INSERT,
                    new SqlParameter("@Type", item.Type),
                    new SqlParameter("@UserID", item.UserID),
                    new SqlParameter("@IsAudit", item.IsAudit),
                    new SqlParameter("@IsClose", item.IsClose),
                    new SqlParameter("@IsWap", item.IsWap),
                    new SqlParameter("@Name", item.Name),
                    new SqlParameter("@Email", item.Email),
                    new SqlParameter("@QQ", item.QQ),
                    new SqlParameter("@Tel", item.Tel),
                    new SqlParameter("@Pic", item.Pic),
                    new SqlParameter("@Title", item.Title),
                    new SqlParameter("@Content", item.Content),
                    new SqlParameter("@IsPic", item.IsPic),
                    new SqlParameter("@ViewCount", item.ViewCount),
                    new SqlParameter("@CommentCount", item.CommentCount),
                    new SqlParameter("@IPAddr", item.IPAddr)))
                {
                    // When the batch returns its row, the new key replaces item.InfoID; otherwise
                    // item.InfoID is left unchanged.
                    if (reader.Read())
                    {
                        item.InfoID = Reader.GetInt32(reader, INFOID);
                    }
                }
            }
        }

        public static Model.Info GetByInfoID(int infoID)
        {
            using (var db = new SqlDb())
            {
                using (IDataReader reader = db.ExecuteReader(
                    SQL_SELECT + " WHERE InfoID = @InfoID",
                    new SqlParameter("@InfoID", infoID)))
                {
                    // No match yields null; with a match, only the first row is mapped.
                    if (!reader.Read()) return null;
                    var item = new Model.Info();
                    FillItem(reader, item);
                    return item;
                }
            }
        }

        /// <summary>
        /// Changes only Type, QQ, Tel, Title and Content for the row matching item.InfoID; the
        /// flags, counters, names and dates on item are not written. Returns SqlDb's
        /// ExecuteNonQuery result.
        /// </summary>
        public static int Update(Model.Info item)
        {
            using (var db = new SqlDb())
            {
                return db.ExecuteNonQuery(SQL_UPDATE + " WHERE InfoID = @InfoID",
                    new SqlParameter("@InfoID", item.InfoID),
                    new SqlParameter("@Type", item.Type),
                    new SqlParameter("@QQ", item.QQ),
                    new SqlParameter("@Tel", item.Tel),
                    new SqlParameter("@Title", item.Title),
                    new SqlParameter("@Content", item.Content));
            }
        }

        /// <summary>
        /// Deletes by InfoID and returns SqlDb's ExecuteNonQuery result.
        /// </summary>
        public static int Delete(int infoID)
        {
            using (var db = new SqlDb())
            {
                return db.ExecuteNonQuery(
                    SQL_DELETE + " WHERE InfoID = @InfoID",
                    new SqlParameter("@InfoID", infoID));
            }
        }
    }
}
