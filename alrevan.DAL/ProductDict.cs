/*
 * Maps rows of alrevan_ProductDict to and from ProductDict entities through static methods, each
 * of which creates and disposes its own SqlDb. FillItem fills an IProductDict from the reader's
 * current row and is reused by GetByDictID. Insert sends Type, Name and DisplayOrder and writes
 * the generated DictID back on the entity, Update rewrites those same three columns for one
 * DictID, and Delete removes by DictID. In both Insert and Update, a null Name is sent to the
 * database as NULL.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using alrevan.DBUtility;
using alrevan.Model;

namespace alrevan.DAL
{
	/// <summary>
	/// Data access class : ProductDict
	/// </summary>
	public static class ProductDict
	{
		#region  Constants

		/// <summary>
		/// 字段名 : DictID
		/// </summary>
		public const string DICTID = "DictID";
		
		/// <summary>
		/// 字段名 : Type
		/// </summary>
		public const string TYPE = "Type";
		
		/// <summary>
		/// 字段名 : Name
		/// </summary>
		public const string NAME = "Name";
		
		/// <summary>
		/// 字段名 : DisplayOrder
		/// </summary>
		public const string DISPLAYORDER = "DisplayOrder";
		
		/// <summary>
		/// 字段名 : CreateDate
		/// </summary>
		public const string CREATEDATE = "CreateDate";

        /// <summary>
        /// 表名 : alrevan_ProductDict
        /// </summary>
        public const string SQL_TABLE = "alrevan_ProductDict";
        
        /// <summary>
        /// SQL字段列表
        /// <code>DictID,Type,Name,DisplayOrder,CreateDate</code>
        /// </summary>
        public const string SQL_FIELD = "DictID,Type,Name,DisplayOrder,CreateDate";
        
        /// <summary>
        /// 读取实体SQL语句
        /// <code>SELECT DictID,Type,Name,DisplayOrder,CreateDate FROM alrevan_ProductDict</code>
        /// </summary>
        public const string SQL_SELECT = "SELECT DictID,Type,Name,DisplayOrder,CreateDate FROM alrevan_ProductDict";
        
        /// <summary>
        /// 插入实体SQL语句，返回新的DictID
        /// </summary>
        public const string SQL_INSERT = "DECLARE @output TABLE(DictID INT);INSERT INTO alrevan_ProductDict (Type,Name,DisplayOrder) OUTPUT INSERTED.DictID INTO @output VALUES (@Type,@Name,@DisplayOrder);SELECT * FROM @output";
        
        /// <summary>
        /// 更新实体SQL语句
        /// <code>UPDATE alrevan_ProductDict SET Type = @Type,Name = @Name,DisplayOrder = @DisplayOrder</code>
        /// </summary>
        public const string SQL_UPDATE = "UPDATE alrevan_ProductDict SET Type = @Type,Name = @Name,DisplayOrder = @DisplayOrder";
        
        /// <summary>
        /// 删除实体SQL语句
        /// <code>DELETE FROM alrevan_ProductDict</code>
        /// </summary>
        public const string SQL_DELETE = "DELETE FROM alrevan_ProductDict";
		
		#endregion

		#region Basic Method

		/// <summary>
		/// 根据当前位置的DataReader对实体对象赋值
		/// </summary>
		/// <param name="reader">实现IDataReader的任意类型的对象</param>
		/// <param name="item">对象实体</param>
        public static void FillItem(IDataReader reader, IProductDict item)
        {
			// Every column is read without a NULL check, so each one is expected to hold a value,
			// and the reader must already be positioned on a row.
			item.DictID = Reader.GetInt32(reader, DICTID);
			item.Type = Reader.GetInt32(reader, TYPE);
			item.Name = Reader.GetString(reader, NAME);
			item.DisplayOrder = Reader.GetInt32(reader, DISPLAYORDER);
			item.CreateDate = Reader.GetDateTime(reader, CREATEDATE);
        }
		
		/// <summary>
		/// 将实体类的属性值插入数据库
		/// </summary>
		/// <param name="item">实体类对象</param>
        public static void Insert(alrevan.Model.ProductDict item)
        {
            using (SqlDb db = new SqlDb())
            {
                // The batch returns the new DictID as a one-row result through OUTPUT INTO
                // @output, and CreateDate is left out so the database decides its value. For Name,
                // (object)item.Name ?? DBNull.Value turns a null string into DBNull.Value, because
                // a SqlParameter whose Value is null is not sent as SQL NULL; the cast lets the
                // string and DBNull.Value share one expression type.
                using (IDataReader reader = db.ExecuteReader(SQL_INSERT,
            		new SqlParameter("@Type", item.Type),
            		new SqlParameter("@Name", (object)item.Name ?? DBNull.Value),
            		new SqlParameter("@DisplayOrder", item.DisplayOrder)))
            	{
                	// When a row is returned, the new key is copied onto item.DictID; CreateDate
                	// on the entity is not refreshed.
                	if (reader.Read())
					{
				        item.DictID = Reader.GetInt32(reader, DICTID);
					}
            	}
            }
        }
		
		/// <summary>
		/// 根据DictID读取实体
		/// </summary>
		/// <param name="dictID"> DictID.</param>
        public static alrevan.Model.ProductDict GetByDictID(int dictID)
        {
        	// The inner using disposes the reader before this SqlDb, which created it, is
        	// disposed.
        	using (SqlDb db = new SqlDb())
            {
            	alrevan.Model.ProductDict item;
            	using (IDataReader reader = db.ExecuteReader("SELECT DictID,Type,Name,DisplayOrder,CreateDate FROM alrevan_ProductDict WHERE DictID = @DictID",
            			new SqlParameter("@DictID", dictID)))
            	{
                	// Returns null when no row has the given DictID; otherwise only the first row
                	// is used to fill a new entity.
                	if (!reader.Read())
                    {
                        return null;
                    }
                	item = new alrevan.Model.ProductDict();
					FillItem(reader, item);
                }
				return item;
            }
        }
		
		/// <summary>
		/// 将实体类的属性值更新到数据库
		/// </summary>
		/// <param name="item">对象实体.</param>
        public static int Update(alrevan.Model.ProductDict item)
        {
        	using (SqlDb db = new SqlDb())
            {
                // Overwrites Type, Name and DisplayOrder for the rows matching the entity's
                // DictID, storing a null Name as NULL through the same DBNull conversion as
                // Insert. CreateDate is not in the SET list and keeps its stored value, and the
                // result comes straight from ExecuteNonQuery.
                return db.ExecuteNonQuery("UPDATE alrevan_ProductDict SET Type = @Type,Name = @Name,DisplayOrder = @DisplayOrder WHERE DictID = @DictID",
            		new SqlParameter("@DictID", item.DictID),
            		new SqlParameter("@Type", item.Type),
            		new SqlParameter("@Name", (object)item.Name ?? DBNull.Value),
            		new SqlParameter("@DisplayOrder", item.DisplayOrder));
            }
        }

        /// <summary>
        /// 删除 ProductDict
        /// </summary>
        /// <param name="dictID">DictID</param>
        public static int Delete(int dictID)
        {
            using (SqlDb db = new SqlDb())
            {
                // Removes the rows whose DictID equals the argument and passes ExecuteNonQuery's
                // result back unchanged; an id with no matching row removes nothing.
                return db.ExecuteNonQuery("DELETE FROM alrevan_ProductDict WHERE DictID = @DictID",
            		new SqlParameter("@DictID", dictID));
            }
        }
		
		#endregion
    }
}
