/*
 * Business logic for product dictionary entries in alrevan_ProductDict, grouped by a numeric Type
 * and ordered by DisplayOrder. Plain create, read, update and delete go to DAL.ProductDict. The
 * name lookup, the list and the name/order edit run their own SQL and fill models with
 * DAL.ProductDict.FillItem.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using alrevan.DAL;
using alrevan.DBUtility;
using alrevan.Model;
namespace alrevan.BLL
{
    public class ProductDict
    {
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="item"></param>
        public void Insert(Model.ProductDict item)
        {
            DAL.ProductDict.Insert(item);
        }

        /// <summary>
        /// 产品字典
        /// </summary>
        /// <param name="dictID"></param>
        /// <returns></returns>
        public Model.ProductDict GetByDictID(int dictID)
        {
            return DAL.ProductDict.GetByDictID(dictID);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int Update(Model.ProductDict item)
        {
            return DAL.ProductDict.Update(item);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="dictID"></param>
        /// <returns></returns>
        public int Delete(int dictID)
        {
            return DAL.ProductDict.Delete(dictID);
        }

        /// <summary>
        /// 产品记录
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public Model.ProductDict GetByNameAndType(string name, int type)
        {
            using (var db = new SqlDb())
            {
                // Both sides are trimmed before comparing, so a stored " Red " matches "Red". Only
                // the first matching row is read, and null means none matched.
                using (var rdr = db.ExecuteReader("SELECT DictID,Type,Name,DisplayOrder,CreateDate FROM alrevan_ProductDict WHERE RTRIM(LTRIM(Name)) = RTRIM(LTRIM(@Name)) AND Type = @Type", new SqlParameter("@Name", name), new SqlParameter("@Type", type)))
                {
                    if (!rdr.Read())
                    {
                        return null;
                    }
                    var item = new Model.ProductDict();
                    DAL.ProductDict.FillItem(rdr, item);
                    return item;
                }
            }
        }

        /// <summary>
        /// 产品列表
        /// </summary>
        /// <param name="type"></param>
        /// <param name="orderType"></param>
        /// <returns></returns>
        public List<Model.ProductDict> GetList(int? type = null, int orderType = 0)
        {
            using (var db = new SqlDb())
            {
                // With no type given there is no WHERE clause and all entries are listed.
                var sql = new SqlQuery();
                sql.Sql("SELECT DictID,Type,Name,DisplayOrder,CreateDate FROM alrevan_ProductDict");
                if (type != null)
                {
                    sql.Sql(" WHERE ");
                    sql.Equal("Type", type.Value);
                }
                // Rows are always sorted by Type ascending first. Within a type, orderType 0 sorts
                // DisplayOrder ascending and any other value sorts it descending.
                using (var rdr = db.ExecuteReader(sql + " ORDER BY Type ASC,DisplayOrder" + ((orderType == 0) ? " ASC" : " DESC")))
                {
                    var list = new List<Model.ProductDict>();
                    while (rdr.Read())
                    {
                        var item = new Model.ProductDict();
                        DAL.ProductDict.FillItem(rdr, item);
                        list.Add(item);
                    }
                    return list;
                }
            }
        }

        /// <summary>
        /// 产品编辑
        /// </summary>
        /// <param name="dictID"></param>
        /// <param name="name"></param>
        /// <param name="displayOrder"></param>
        /// <returns></returns>
        public int UpdateList(int dictID, string name, int displayOrder)
        {
            using (var db = new SqlDb())
            {
                // Changes only Name and DisplayOrder, leaving Type as it is. Returns rows
                // affected, which is 0 for an unknown DictID.
                return db.ExecuteNonQuery("UPDATE alrevan_ProductDict SET Name = @Name,DisplayOrder = @DisplayOrder WHERE DictID = @DictID", new SqlParameter("@DictID", dictID), new SqlParameter("@Name", name), new SqlParameter("@DisplayOrder", displayOrder));
            }
        }
    }
}
