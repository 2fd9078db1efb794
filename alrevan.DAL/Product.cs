/*
 * Maps rows of alrevan_Product to and from Product entities with static methods, each of which
 * creates and disposes its own SqlDb. FillItem copies the reader's current row into an IProduct,
 * and GetByProductID runs it after a successful Read. Insert writes every column except ProductID
 * and PostDate and stores the generated ProductID back on the entity. Update overwrites every
 * column except ProductID, ViewCount and PostDate for one ProductID, and Delete removes by
 * ProductID. The column-name constants are the names FillItem reads by, so they must stay in step
 * with the SELECT list.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using alrevan.DBUtility;
using alrevan.Model;

namespace alrevan.DAL
{
	/// <summary>
	/// Data access class : Product
	/// </summary>
	public static class Product
	{
		#region  Constants

		/// <summary>
		/// 字段名 : ProductID
		/// </summary>
		public const string PRODUCTID = "ProductID";
		
		/// <summary>
		/// 字段名 : Name
		/// </summary>
		public const string NAME = "Name";
		
		/// <summary>
		/// 字段名 : Url
		/// </summary>
		public const string URL = "Url";
		
		/// <summary>
		/// 字段名 : Rewrite
		/// </summary>
		public const string REWRITE = "Rewrite";
		
		/// <summary>
		/// 字段名 : Theme
		/// </summary>
		public const string THEME = "Theme";
		
		/// <summary>
		/// 字段名 : Face
		/// </summary>
		public const string FACE = "Face";
		
		/// <summary>
		/// 字段名 : Par1
		/// </summary>
		public const string PAR1 = "Par1";
		
		/// <summary>
		/// 字段名 : Par2
		/// </summary>
		public const string PAR2 = "Par2";
		
		/// <summary>
		/// 字段名 : Par3
		/// </summary>
		public const string PAR3 = "Par3";
		
		/// <summary>
		/// 字段名 : Par4
		/// </summary>
		public const string PAR4 = "Par4";
		
		/// <summary>
		/// 字段名 : Par5
		/// </summary>
		public const string PAR5 = "Par5";
		
		/// <summary>
		/// 字段名 : Par6
		/// </summary>
		public const string PAR6 = "Par6";
		
		/// <summary>
		/// 字段名 : Par7
		/// </summary>
		public const string PAR7 = "Par7";
		
		/// <summary>
		/// 字段名 : Par8
		/// </summary>
		public const string PAR8 = "Par8";
		
		/// <summary>
		/// 字段名 : Par9
		/// </summary>
		public const string PAR9 = "Par9";
		
		/// <summary>
		/// 字段名 : Par10
		/// </summary>
		public const string PAR10 = "Par10";
		
		/// <summary>
		/// 字段名 : Price1
		/// </summary>
		public const string PRICE1 = "Price1";
		
		/// <summary>
		/// 字段名 : Price2
		/// </summary>
		public const string PRICE2 = "Price2";
		
		/// <summary>
		/// 字段名 : Price3
		/// </summary>
		public const string PRICE3 = "Price3";
		
		/// <summary>
		/// 字段名 : Amount
		/// </summary>
		public const string AMOUNT = "Amount";
		
		/// <summary>
		/// 字段名 : Enabled
		/// </summary>
		public const string ENABLED = "Enabled";
		
		/// <summary>
		/// 字段名 : IsTop
		/// </summary>
		public const string ISTOP = "IsTop";
		
		/// <summary>
		/// 字段名 : ViewCount
		/// </summary>
		public const string VIEWCOUNT = "ViewCount";
		
		/// <summary>
		/// 字段名 : Content
		/// </summary>
		public const string CONTENT = "Content";
		
		/// <summary>
		/// 字段名 : PostDate
		/// </summary>
		public const string POSTDATE = "PostDate";

        /// <summary>
        /// 表名 : alrevan_Product
        /// </summary>
        public const string SQL_TABLE = "alrevan_Product";
        
        /// <summary>
        /// SQL字段列表
        /// <code>ProductID,Name,Url,Rewrite,Theme,Face,Par1,Par2,Par3,Par4,Par5,Par6,Par7,Par8,Par9,Par10,Price1,Price2,Price3,Amount,Enabled,IsTop,ViewCount,Content,PostDate</code>
        /// </summary>
        public const string SQL_FIELD = "ProductID,Name,Url,Rewrite,Theme,Face,Par1,Par2,Par3,Par4,Par5,Par6,Par7,Par8,Par9,Par10,Price1,Price2,Price3,Amount,Enabled,IsTop,ViewCount,Content,PostDate";
        
        /// <summary>
        /// 读取实体SQL语句
        /// <code>SELECT ProductID,Name,Url,Rewrite,Theme,Face,Par1,Par2,Par3,Par4,Par5,Par6,Par7,Par8,Par9,Par10,Price1,Price2,Price3,Amount,Enabled,IsTop,ViewCount,Content,PostDate FROM alrevan_Product</code>
        /// </summary>
        public const string SQL_SELECT = "SELECT ProductID,Name,Url,Rewrite,Theme,Face,Par1,Par2,Par3,Par4,Par5,Par6,Par7,Par8,Par9,Par10,Price1,Price2,Price3,Amount,Enabled,IsTop,ViewCount,Content,PostDate FROM alrevan_Product";
        
        /// <summary>
        /// 插入实体SQL语句，返回新的ProductID
        /// </summary>
        public const string SQL_INSERT = "DECLARE @output TABLE(ProductID INT);INSERT INTO alrevan_Product (Name,Url,Rewrite,Theme,Face,Par1,Par2,Par3,Par4,Par5,Par6,Par7,Par8,Par9,Par10,Price1,Price2,Price3,Amount,Enabled,IsTop,ViewCount,Content) OUTPUT INSERTED.ProductID INTO @output VALUES (@Name,@Url,@Rewrite,@Theme,@Face,@Par1,@Par2,@Par3,@Par4,@Par5,@Par6,@Par7,@Par8,@Par9,@Par10,@Price1,@Price2,@Price3,@Amount,@Enabled,@IsTop,@ViewCount,@Content);SELECT * FROM @output";
        
        /// <summary>
        /// 更新实体SQL语句
        /// <code>UPDATE alrevan_Product SET Name = @Name,Url = @Url,Rewrite = @Rewrite,Theme = @Theme,Face = @Face,Par1 = @Par1,Par2 = @Par2,Par3 = @Par3,Par4 = @Par4,Par5 = @Par5,Par6 = @Par6,Par7 = @Par7,Par8 = @Par8,Par9 = @Par9,Par10 = @Par10,Price1 = @Price1,Price2 = @Price2,Price3 = @Price3,Amount = @Amount,Enabled = @Enabled,IsTop = @IsTop,Content = @Content</code>
        /// </summary>
        public const string SQL_UPDATE = "UPDATE alrevan_Product SET Name = @Name,Url = @Url,Rewrite = @Rewrite,Theme = @Theme,Face = @Face,Par1 = @Par1,Par2 = @Par2,Par3 = @Par3,Par4 = @Par4,Par5 = @Par5,Par6 = @Par6,Par7 = @Par7,Par8 = @Par8,Par9 = @Par9,Par10 = @Par10,Price1 = @Price1,Price2 = @Price2,Price3 = @Price3,Amount = @Amount,Enabled = @Enabled,IsTop = @IsTop,Content = @Content";
        
        /// <summary>
        /// 删除实体SQL语句
        /// <code>DELETE FROM alrevan_Product</code>
        /// </summary>
        public const string SQL_DELETE = "DELETE FROM alrevan_Product";
		
		#endregion

		#region Basic Method

		/// <summary>
		/// 根据当前位置的DataReader对实体对象赋值
		/// </summary>
		/// <param name="reader">实现IDataReader的任意类型的对象</param>
		/// <param name="item">对象实体</param>
        public static void FillItem(IDataReader reader, IProduct item)
        {
			// Reads by column name from the row the reader is on, so Read must already have
			// returned true. ProductID, Name, Url, Enabled, IsTop, ViewCount and PostDate are read
			// without a NULL check and are expected to hold values. Every other column is guarded,
			// and a NULL leaves its property untouched; for example, a NULL Par3 on a fresh
			// Product leaves Par3 at its default.
			item.ProductID = Reader.GetInt32(reader, PRODUCTID);
			item.Name = Reader.GetString(reader, NAME);
			item.Url = Reader.GetString(reader, URL);
			if(!Reader.IsDBNull(reader, REWRITE)) item.Rewrite = Reader.GetString(reader, REWRITE);
			if(!Reader.IsDBNull(reader, THEME)) item.Theme = Reader.GetString(reader, THEME);
			if(!Reader.IsDBNull(reader, FACE)) item.Face = Reader.GetString(reader, FACE);
			// Par1 to Par10 and Amount are read with GetInt32, while Price1 to Price3 use
			// GetDecimal; if a column's type changes in the table, the matching getter here must
			// change with it.
			if(!Reader.IsDBNull(reader, PAR1)) item.Par1 = Reader.GetInt32(reader, PAR1);
			if(!Reader.IsDBNull(reader, PAR2)) item.Par2 = Reader.GetInt32(reader, PAR2);
			if(!Reader.IsDBNull(reader, PAR3)) item.Par3 = Reader.GetInt32(reader, PAR3);
			if(!Reader.IsDBNull(reader, PAR4)) item.Par4 = Reader.GetInt32(reader, PAR4);
			if(!Reader.IsDBNull(reader, PAR5)) item.Par5 = Reader.GetInt32(reader, PAR5);
			if(!Reader.IsDBNull(reader, PAR6)) item.Par6 = Reader.GetInt32(reader, PAR6);
			if(!Reader.IsDBNull(reader, PAR7)) item.Par7 = Reader.GetInt32(reader, PAR7);
			if(!Reader.IsDBNull(reader, PAR8)) item.Par8 = Reader.GetInt32(reader, PAR8);
			if(!Reader.IsDBNull(reader, PAR9)) item.Par9 = Reader.GetInt32(reader, PAR9);
			if(!Reader.IsDBNull(reader, PAR10)) item.Par10 = Reader.GetInt32(reader, PAR10);
			if(!Reader.IsDBNull(reader, PRICE1)) item.Price1 = Reader.GetDecimal(reader, PRICE1);
			if(!Reader.IsDBNull(reader, PRICE2)) item.Price2 = Reader.GetDecimal(reader, PRICE2);
			if(!Reader.IsDBNull(reader, PRICE3)) item.Price3 = Reader.GetDecimal(reader, PRICE3);
			if(!Reader.IsDBNull(reader, AMOUNT)) item.Amount = Reader.GetInt32(reader, AMOUNT);
		    item.Enabled = Reader.GetBoolean(reader, ENABLED);
		    item.IsTop = Reader.GetBoolean(reader, ISTOP);
			// ViewCount is filled here even though Update never writes it, so the entity shows
			// whatever count the database currently holds.
			item.ViewCount = Reader.GetInt32(reader, VIEWCOUNT);
			if(!Reader.IsDBNull(reader, CONTENT)) item.Content = Reader.GetString(reader, CONTENT);
			item.PostDate = Reader.GetDateTime(reader, POSTDATE);
        }
		
		/// <summary>
		/// 将实体类的属性值插入数据库
		/// </summary>
		/// <param name="item">实体类对象</param>
        public static void Insert(alrevan.Model.Product item)
        {
            // The inner using disposes the reader before this SqlDb, which produced it, is
            // disposed.
            using (SqlDb db = new SqlDb())
            {
                // The batch inserts one row, routes INSERTED.ProductID into the @output table
                // variable and selects it, leaving a one-row result whose only column is
                // ProductID. ViewCount is taken from the entity on insert, while PostDate is left
                // out, so the database decides its stored value.
                using (IDataReader reader = db.ExecuteReader(SQL_INSERT,
            		new SqlParameter("@Name", item.Name),
            		new SqlParameter("@Url", item.Url),
            		new SqlParameter("@Rewrite", item.Rewrite),
            		new SqlParameter("@Theme", item.Theme),
            		new SqlParameter("@Face", item.Face),
            		new SqlParameter("@Par1", item.Par1),
            		new SqlParameter("@Par2", item.Par2),
            		new SqlParameter("@Par3", item.Par3),
            		new SqlParameter("@Par4", item.Par4),
            		new SqlParameter("@Par5", item.Par5),
            		new SqlParameter("@Par6", item.Par6),
            		new SqlParameter("@Par7", item.Par7),
            		new SqlParameter("@Par8", item.Par8),
            		new SqlParameter("@Par9", item.Par9),
            		new SqlParameter("@Par10", item.Par10),
            		new SqlParameter("@Price1", item.Price1),
            		new SqlParameter("@Price2", item.Price2),
            		new SqlParameter("@Price3", item.Price3),
            		new SqlParameter("@Amount", item.Amount),
            		new SqlParameter("@Enabled", item.Enabled),
            		new SqlParameter("@IsTop", item.IsTop),
            		new SqlParameter("@ViewCount", item.ViewCount),
            		new SqlParameter("@Content", item.Content)))
            	{
                	// When a row comes back, the new key, for example 57, is copied onto
                	// item.ProductID so the same object can then be passed to Update or Delete.
                	// With no row, ProductID is left unchanged. PostDate on the entity is not
                	// refreshed either way.
                	if (reader.Read())
					{
				        item.ProductID = Reader.GetInt32(reader, PRODUCTID);
					}
            	}
            }
        }
		
		/// <summary>
		/// 根据ProductID读取实体
		/// </summary>
		/// <param name="productID"> ProductID.</param>
        public static alrevan.Model.Product GetByProductID(int productID)
        {
        	using (SqlDb db = new SqlDb())
            {
            	alrevan.Model.Product item;
            	// Uses the same column list as SQL_SELECT with a ProductID filter, so every name
            	// FillItem asks for is present in the result.
            	using (IDataReader reader = db.ExecuteReader("SELECT ProductID,Name,Url,Rewrite,Theme,Face,Par1,Par2,Par3,Par4,Par5,Par6,Par7,Par8,Par9,Par10,Price1,Price2,Price3,Amount,Enabled,IsTop,ViewCount,Content,PostDate FROM alrevan_Product WHERE ProductID = @ProductID",
            			new SqlParameter("@ProductID", productID)))
            	{
                	// Only the first row is read. If nothing matches, for example
                	// GetByProductID(-1) when no such key exists, the caller gets null and must
                	// check for it before use.
                	if (!reader.Read())
                    {
                        return null;
                    }
                	// A fresh entity is filled, so any guarded column that is NULL leaves its
                	// property at the type's default.
                	item = new alrevan.Model.Product();
					FillItem(reader, item);
                }
				return item;
            }
        }
		
		/// <summary>
		/// 将实体类的属性值更新到数据库
		/// </summary>
		/// <param name="item">对象实体.</param>
        public static int Update(alrevan.Model.Product item)
        {
        	using (SqlDb db = new SqlDb())
            {
                // Writes all editable columns from the entity in one statement, so any property
                // the caller did not load or set overwrites the stored value with whatever the
                // entity holds. ViewCount and PostDate are not in the SET list and keep their
                // stored values, and ProductID appears only in the WHERE clause. The result is
                // passed through from ExecuteNonQuery. Parameters are bound by name, so their
                // order in the call does not matter.
                return db.ExecuteNonQuery("UPDATE alrevan_Product SET Name = @Name,Url = @Url,Rewrite = @Rewrite,Theme = @Theme,Face = @Face,Par1 = @Par1,Par2 = @Par2,Par3 = @Par3,Par4 = @Par4,Par5 = @Par5,Par6 = @Par6,Par7 = @Par7,Par8 = @Par8,Par9 = @Par9,Par10 = @Par10,Price1 = @Price1,Price2 = @Price2,Price3 = @Price3,Amount = @Amount,Enabled = @Enabled,IsTop = @IsTop,Content = @Content WHERE ProductID = @ProductID",
            		new SqlParameter("@ProductID", item.ProductID),
            		new SqlParameter("@Name", item.Name),
            		new SqlParameter("@Url", item.Url),
            		new SqlParameter("@Rewrite", item.Rewrite),
            		new SqlParameter("@Theme", item.Theme),
            		new SqlParameter("@Face", item.Face),
            		new SqlParameter("@Par1", item.Par1),
            		new SqlParameter("@Par2", item.Par2),
            		new SqlParameter("@Par3", item.Par3),
            		new SqlParameter("@Par4", item.Par4),
            		new SqlParameter("@Par5", item.Par5),
            		new SqlParameter("@Par6", item.Par6),
            		new SqlParameter("@Par7", item.Par7),
            		new SqlParameter("@Par8", item.Par8),
            		new SqlParameter("@Par9", item.Par9),
            		new SqlParameter("@Par10", item.Par10),
            		new SqlParameter("@Price1", item.Price1),
            		new SqlParameter("@Price2", item.Price2),
            		new SqlParameter("@Price3", item.Price3),
            		new SqlParameter("@Amount", item.Amount),
            		new SqlParameter("@Enabled", item.Enabled),
            		new SqlParameter("@IsTop", item.IsTop),
            		new SqlParameter("@Content", item.Content));
            }
        }

        /// <summary>
        /// 删除 Product
        /// </summary>
        /// <param name="productID">ProductID</param>
        public static int Delete(int productID)
        {
            using (SqlDb db = new SqlDb())
            {
                // Removes the rows whose ProductID matches the argument and returns
                // ExecuteNonQuery's result unchanged; an id with no matching row removes nothing.
                return db.ExecuteNonQuery("DELETE FROM alrevan_Product WHERE ProductID = @ProductID",
            		new SqlParameter("@ProductID", productID));
            }
        }

        #endregion
    }
}
