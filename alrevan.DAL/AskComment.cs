/*
 * Maps rows of the alrevan_AskComment table to and from AskComment entities through static
 * methods, each of which creates its own SqlDb and disposes it before returning. FillItem copies
 * the reader's current row into any IAskComment, and GetByCommentID calls it once the reader is on
 * a row. Insert sends every column except CommentID and PostDate and writes the generated
 * CommentID back onto the entity it was given. Update rewrites only Content for one CommentID,
 * Delete removes by CommentID, and both return what ExecuteNonQuery gives back.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using alrevan.DBUtility;
using alrevan.Model;

namespace alrevan.DAL
{
	/// <summary>
	/// Data access class : AskComment
	/// </summary>
	public static class AskComment
	{
		#region  Constants

		/// <summary>
		/// 字段名 : CommentID
		/// </summary>
		public const string COMMENTID = "CommentID";
		
		/// <summary>
		/// 字段名 : AskID
		/// </summary>
		public const string ASKID = "AskID";
		
		/// <summary>
		/// 字段名 : UserID
		/// </summary>
		public const string USERID = "UserID";
		
		/// <summary>
		/// 字段名 : IsAudit
		/// </summary>
		public const string ISAUDIT = "IsAudit";
		
		/// <summary>
		/// 字段名 : IsWap
		/// </summary>
		public const string ISWAP = "IsWap";
		
		/// <summary>
		/// 字段名 : Name
		/// </summary>
		public const string NAME = "Name";
		
		/// <summary>
		/// 字段名 : Email
		/// </summary>
		public const string EMAIL = "Email";
		
		/// <summary>
		/// 字段名 : Content
		/// </summary>
		public const string CONTENT = "Content";
		
		/// <summary>
		/// 字段名 : AgreeCount
		/// </summary>
		public const string AGREECOUNT = "AgreeCount";
		
		/// <summary>
		/// 字段名 : IPAddr
		/// </summary>
		public const string IPADDR = "IPAddr";
		
		/// <summary>
		/// 字段名 : PostDate
		/// </summary>
		public const string POSTDATE = "PostDate";

        /// <summary>
        /// 表名 : alrevan_AskComment
        /// </summary>
        public const string SQL_TABLE = "alrevan_AskComment";
        
        /// <summary>
        /// SQL字段列表
        /// <code>CommentID,AskID,UserID,IsAudit,IsWap,Name,Email,Content,AgreeCount,IPAddr,PostDate</code>
        /// </summary>
        public const string SQL_FIELD = "CommentID,AskID,UserID,IsAudit,IsWap,Name,Email,Content,AgreeCount,IPAddr,PostDate";
        
        /// <summary>
        /// 读取实体SQL语句
        /// <code>SELECT CommentID,AskID,UserID,IsAudit,IsWap,Name,Email,Content,AgreeCount,IPAddr,PostDate FROM alrevan_AskComment</code>
        /// </summary>
        public const string SQL_SELECT = "SELECT CommentID,AskID,UserID,IsAudit,IsWap,Name,Email,Content,AgreeCount,IPAddr,PostDate FROM alrevan_AskComment";
        
        /// <summary>
        /// 插入实体SQL语句，返回新的CommentID
        /// </summary>
        public const string SQL_INSERT = "DECLARE @output TABLE(CommentID INT);INSERT INTO alrevan_AskComment (AskID,UserID,IsAudit,IsWap,Name,Email,Content,AgreeCount,IPAddr) OUTPUT INSERTED.CommentID INTO @output VALUES (@AskID,@UserID,@IsAudit,@IsWap,@Name,@Email,@Content,@AgreeCount,@IPAddr);SELECT * FROM @output";
        
        /// <summary>
        /// 更新实体SQL语句
        /// <code>UPDATE alrevan_AskComment SET Content = @Content</code>
        /// </summary>
        public const string SQL_UPDATE = "UPDATE alrevan_AskComment SET Content = @Content";
        
        /// <summary>
        /// 删除实体SQL语句
        /// <code>DELETE FROM alrevan_AskComment</code>
        /// </summary>
        public const string SQL_DELETE = "DELETE FROM alrevan_AskComment";
		
		#endregion

		#region Basic Method

		/// <summary>
		/// 根据当前位置的DataReader对实体对象赋值
		/// </summary>
		/// <param name="reader">实现IDataReader的任意类型的对象</param>
		/// <param name="item">对象实体</param>
        public static void FillItem(IDataReader reader, IAskComment item)
        {
			// Reads by column name from the row the reader is already on, so the caller must have
			// called Read and got true first. Only UserID, Name and Email are checked for NULL;
			// when one is NULL its property keeps its prior value, which for a fresh entity is the
			// type's default. The other columns are read without a check and are expected to hold
			// values.
			item.CommentID = Reader.GetInt32(reader, COMMENTID);
			item.AskID = Reader.GetInt32(reader, ASKID);
			if(!Reader.IsDBNull(reader, USERID)) item.UserID = Reader.GetInt32(reader, USERID);
		    item.IsAudit = Reader.GetBoolean(reader, ISAUDIT);
		    item.IsWap = Reader.GetBoolean(reader, ISWAP);
			if(!Reader.IsDBNull(reader, NAME)) item.Name = Reader.GetString(reader, NAME);
			if(!Reader.IsDBNull(reader, EMAIL)) item.Email = Reader.GetString(reader, EMAIL);
			item.Content = Reader.GetString(reader, CONTENT);
			item.AgreeCount = Reader.GetInt32(reader, AGREECOUNT);
			item.IPAddr = Reader.GetString(reader, IPADDR);
			item.PostDate = Reader.GetDateTime(reader, POSTDATE);
        }
		
		/// <summary>
		/// 将实体类的属性值插入数据库
		/// </summary>
		/// <param name="item">实体类对象</param>
        public static void Insert(alrevan.Model.AskComment item)
        {
            // The inner using disposes the reader before this SqlDb, which created it, is
            // disposed.
            using (SqlDb db = new SqlDb())
            {
                // The batch inserts one row, sends INSERTED.CommentID into the @output table
                // variable and then selects it, so the reader sees a one-row result whose only
                // column is CommentID. PostDate is not in the column list, so the database decides
                // its stored value.
                using (IDataReader reader = db.ExecuteReader(SQL_INSERT,
            		new SqlParameter("@AskID", item.AskID),
            		new SqlParameter("@UserID", item.UserID),
            		new SqlParameter("@IsAudit", item.IsAudit),
            		new SqlParameter("@IsWap", item.IsWap),
            		new SqlParameter("@Name", item.Name),
            		new SqlParameter("@Email", item.Email),
            		new SqlParameter("@Content", item.Content),
            		new SqlParameter("@AgreeCount", item.AgreeCount),
            		new SqlParameter("@IPAddr", item.IPAddr)))
            	{
                	// If the batch yields no row, item.CommentID keeps its previous value. After a
                	// successful insert it holds the new key, for example 57, but item.PostDate is
                	// not refreshed; read the row back with GetByCommentID to see the stored
                	// value.
                	if (reader.Read())
					{
				        item.CommentID = Reader.GetInt32(reader, COMMENTID);
					}
            	}
            }
        }
		
		/// <summary>
		/// 根据CommentID读取实体
		/// </summary>
		/// <param name="commentID"> CommentID.</param>
        public static alrevan.Model.AskComment GetByCommentID(int commentID)
        {
        	using (SqlDb db = new SqlDb())
            {
            	// Declared outside the reader block so that the filled entity can still be
            	// returned after the reader is disposed.
            	alrevan.Model.AskComment item;
            	// Selects the same columns as SQL_SELECT with a CommentID filter, so every name
            	// that FillItem reads is present in the result.
            	using (IDataReader reader = db.ExecuteReader("SELECT CommentID,AskID,UserID,IsAudit,IsWap,Name,Email,Content,AgreeCount,IPAddr,PostDate FROM alrevan_AskComment WHERE CommentID = @CommentID",
            			new SqlParameter("@CommentID", commentID)))
            	{
                	// Only the first row is used. With no match, for example GetByCommentID(0)
                	// when no row has that key, the method returns null rather than an empty
                	// entity, so callers must check for null.
                	if (!reader.Read())
                    {
                        return null;
                    }
                	item = new alrevan.Model.AskComment();
					FillItem(reader, item);
                }
				return item;
            }
        }
		
		/// <summary>
		/// 将实体类的属性值更新到数据库
		/// </summary>
		/// <param name="item">对象实体.</param>
        public static int Update(alrevan.Model.AskComment item)
        {
        	using (SqlDb db = new SqlDb())
            {
                // Only Content changes; AskID, UserID, the audit flags, AgreeCount and the other
                // columns keep their stored values whatever the entity holds. The WHERE clause
                // limits the change to rows with the entity's CommentID, and the number returned
                // comes straight from ExecuteNonQuery.
                return db.ExecuteNonQuery("UPDATE alrevan_AskComment SET Content = @Content WHERE CommentID = @CommentID",
            		new SqlParameter("@CommentID", item.CommentID),
            		new SqlParameter("@Content", item.Content));
            }
        }

        /// <summary>
        /// 删除 AskComment
        /// </summary>
        /// <param name="commentID">CommentID</param>
        public static int Delete(int commentID)
        {
            using (SqlDb db = new SqlDb())
            {
                // Deletes the rows whose CommentID equals the argument and returns
                // ExecuteNonQuery's result unchanged; an id with no matching row removes nothing.
                return db.ExecuteNonQuery("DELETE FROM alrevan_AskComment WHERE CommentID = @CommentID",
            		new SqlParameter("@CommentID", commentID));
            }
        }
		
		#endregion
    }
}
