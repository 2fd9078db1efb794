using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Data;
using System.Data.SqlClient;

using alrevan.DBUtility;
using alrevan.Model;

namespace alrevan.BLL
{
    /// <summary>
    /// 链接业务逻辑类 Link 的摘要说明
    /// </summary>
    public class Link
    {
        #region 方法

		/// <summary>
		/// 添加链接
		/// </summary>
		/// <param name="item">Link 实体对象</param>
		public void Insert( Model.Link item )
        {
            // Link has no rewrite handling, so the item is inserted exactly as given.
            DAL.Link.Insert( item );
        }

        /// <summary>
        /// 读取一个 链接 实体对象
        /// </summary>
        /// <param name="linkID">链接ID</param>
        /// <returns>alrevan.Model.Link</returns>
        public Model.Link GetByLinkID(int linkID)
        {
            // The lookup is passed straight to the data layer.
            return alrevan.DAL.Link.GetByLinkID(linkID);
        }

        /// <summary>
        /// 更新 链接 信息
        /// </summary>
        /// <param name="item">Link 实体对象</param>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int Update(Model.Link item)
        {
            // The update is passed straight to the data layer with no Url recomputation.
            return DAL.Link.Update(item);
        }


        /// <summary>
        /// 删除 链接
        /// </summary>
        /// <param name="linkID">链接ID</param>
        /// <returns>小于 0 表示失败，大于等于 0 表示成功</returns>
        public int Delete(int linkID)
        {
            // The delete is passed straight to the data layer with no count kept.
            return DAL.Link.Delete(linkID);
        }
        #endregion
        #region 逻辑扩展

        /// <summary>
        /// 读取 链接 列表
        /// </summary>
        /// <param name="orderType">排序方式 0顺序 其它倒序</param>
        /// <returns>List数据集合</returns>
        public List<Model.Link> GetList( int orderType = 0 )
        {
            // Only the fixed words ASC or DESC are appended to the SQL, so orderType never puts
            // caller text into the query. Any nonzero value sorts descending.
            using ( IDb db = DbBase.GetDb() )
                using ( IDataReader reader = db.ExecuteReader( "SELECT LinkID,Name,Url,Logo,DisplayOrder,CreateDate FROM alrevan_Link ORDER BY DisplayOrder" + ( orderType == 0 ? " ASC" : " DESC" ) ) )
                {
                    List<Model.Link> list = new List<Model.Link>();

                    // An empty table gives an empty list, never null.
                    while ( reader.Read() )
                    {
                        Model.Link item = new Model.Link();
                        DAL.Link.FillItem( reader, item );
                        list.Add( item );
                    }

                    return list;
                }
        }
        #endregion
    }
}
