/*
 * Business logic for categories: inserts, reads, updates and deletes go through DAL.Category, and
 * the list, quick-edit and recount queries run as SQL through IDb. A category's Url comes from its
 * Rewrite rule, or becomes "/Category/{id}" when that rule is blank. Insert must write the row
 * before it can build that fallback, because it needs the new id. Each query opens its own IDb
 * from DbBase.GetDb and disposes it when the statement ends.
 */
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
    /// 分类业务逻辑类 Category 的摘要说明
    /// </summary>
    public class Category
    {
        #region 方法

		/// <summary>
		/// 添加分类
		/// </summary>
		/// <param name="item">Category 实体对象</param>
		public void Insert( Model.Category item )
        {
            // A non-blank Rewrite is stored as the Url in the insert itself. A blank one leaves
            // Url blank until the follow-up update below.
            item.Url = item.Rewrite;

            // The fallback below builds the Url from item.CategoryID after this call, so it
            // depends on this insert having set the new id on item.
            DAL.Category.Insert( item );

            // 地址重写
            if ( Text.IsNullOrWhiteSpace( item.Url ) )
            {
                // 如果重写规则为空，将重写规则设置为 /Category/当前Category编号
                item.Url = "/Category/" + item.CategoryID;

                // 更新数据库
                using ( IDb db = DbBase.GetDb() )
                    db.ExecuteNonQuery( "UPDATE alrevan_Category SET Url = @Url WHERE CategoryID = @CategoryID",
                        db.CreateParameter( "CategoryID", item.CategoryID ),
                        db.CreateParameter( "Url", item.Url ) );
            }
        }

        /// <summary>
        /// 读取一个 分类 实体对象
        /// </summary>
        /// <param name="categoryID">分类ID</param>
        /// <returns>alrevan.Model.Category</returns>
        public Model.Category GetByCategoryID(int categoryID)
        {
            return alrevan.DAL.Category.GetByCategoryID(categoryID);
        }

        /// <summary>
        /// 更新 分类 信息
        /// </summary>
        /// <param name="item">Category 实体对象</param>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int Update(Model.Category item)
        {
            // 如果重写规则为空，将重写规则设置为 /Category/当前Category编号
            item.Url = Text.IifNullOrWhiteSpace( item.Rewrite, "/Category/" + item.CategoryID );

            // The id is already known here, so the fallback is applied before the single DAL
            // update, with no second statement as in Insert. For example, CategoryID 7 with a
            // blank Rewrite stores Url "/Category/7".
            return DAL.Category.Update(item);
        }


        /// <summary>
        /// 删除 分类
        /// </summary>
        /// <param name="categoryID">分类ID</param>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int Delete(int categoryID)
        {
            return DAL.Category.Delete(categoryID);
        }
        #endregion
        #region 逻辑扩展

        /// <summary>
        /// 读取 分类 列表
        /// </summary>
        /// <param name="orderType">排序方式 0顺序 其它倒序</param>
        /// <returns>List数据集合</returns>
        public List<Model.Category> GetList( int orderType = 0 )
        {
            // The sort direction is added as fixed text. orderType 0 gives ASC, and any other
            // value, such as 1 or -1, gives DESC. Both the reader and the connection are disposed
            // once the list is returned.
            using ( IDb db = DbBase.GetDb() )
                using ( IDataReader reader = db.ExecuteReader( "SELECT CategoryID,Url,Name,RssEnabled,MapEnabled,Rewrite,HomeTheme,ListTheme,PostTheme,PostCount,CommentCount,DisplayOrder,CreateDate FROM alrevan_Category ORDER BY DisplayOrder" + ( orderType == 0 ? " ASC" : " DESC" ) ) )
                {
                    List<Model.Category> list = new List<Model.Category>();

                    while ( reader.Read() )
                    {
                        Model.Category item = new Model.Category();
                        // Each row's selected columns are handed to DAL.Category.FillItem, which
                        // maps the current row onto a new entity.
                        DAL.Category.FillItem( reader, item );
                        list.Add( item );
                    }

                    // A table with no rows gives an empty list, not null.
                    return list;
                }
        }

        /// <summary>
        /// 快速更新 分类 信息
        /// </summary>
        /// <param name="categoryID">分类编号</param>
        /// <param name="name">分类名称</param>
        /// <param name="displayOrder">排序</param>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int UpdateList( int categoryID, string name, int displayOrder ) 
        {
            // Only Name and DisplayOrder change. Url, Rewrite and the counters are left as they
            // are.
            using ( IDb db = DbBase.GetDb() )
                return db.ExecuteNonQuery( "UPDATE alrevan_Category SET Name = @Name,DisplayOrder = @DisplayOrder WHERE CategoryID = @CategoryID",
                    db.CreateParameter( "CategoryID", categoryID ),
                    db.CreateParameter( "Name", name ),
                    db.CreateParameter( "DisplayOrder", displayOrder ) );
        }

        /// <summary>
        /// 统计分类表里的文章数及评论数
        /// </summary>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int Sumup()
        {
            // Both counters are recomputed for every category in one statement. SUM over a
            // category with no posts yields NULL, so db.IsNull supplies this database's
            // null-replacement function and such a category gets CommentCount 0. COUNT already
            // gives 0 on its own.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery("UPDATE alrevan_Category SET PostCount = (SELECT COUNT(0) FROM alrevan_Post WHERE CategoryID = alrevan_Category.CategoryID), CommentCount = (SELECT " + db.IsNull + "(SUM(CommentCount), 0) FROM alrevan_Post WHERE CategoryID = alrevan_Category.CategoryID)");
        }
        #endregion
    }
}
