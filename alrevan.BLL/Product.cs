/*
 * Business logic for products in alrevan_Product. Insert and Update derive the public Url from
 * Rewrite, falling back to "/Product/{ProductID}". Insert and Delete also adjust the ProductCount
 * column in alrevan_Setting. Other members pass through to DAL.Product, page through
 * SqlDb.GetPage, toggle Enabled, find neighbouring enabled products and count views with a daily
 * cookie, as Info does.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using alrevan.DAL;
using alrevan.DBUtility;
using alrevan.Model;
using alrevan.Common;
using System.Web;
using System.Security.Principal;
namespace alrevan.BLL
{
    public class Product
    {
        public const string SQL_ORDER = "ORDER BY ProductID DESC";

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="item"></param>
        public void Insert(Model.Product item)
        {
            // Url starts as Rewrite. The fallback below uses item.ProductID after
            // DAL.Product.Insert, so it relies on that call filling in the new ID.
            item.Url = item.Rewrite;
            DAL.Product.Insert(item);
            // When Rewrite is blank, a second UPDATE stores the ID-based path. For a new ID of 57,
            // Url becomes "/Product/57".
            if (Text.IsNullOrWhiteSpace(item.Url))
            {
                item.Url = "/Product/" + item.ProductID;
                using (var db = new SqlDb())
                {
                    db.ExecuteNonQuery("UPDATE alrevan_Product SET Url = @Url WHERE ProductID = @ProductID", new SqlParameter("@ProductID", item.ProductID), new SqlParameter("@Url", item.Url));
                }
            }
            using (var db = new SqlDb())
            {
                // Raised once per Insert call. With no WHERE clause, it applies to every Setting
                // row.
                db.ExecuteNonQuery("UPDATE alrevan_Setting SET ProductCount = ProductCount + 1");
            }
        }

        /// <summary>
        /// 产品详情
        /// </summary>
        /// <param name="productID"></param>
        /// <returns></returns>
        public Model.Product GetByProductID(int productID)
        {
            return DAL.Product.GetByProductID(productID);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int Update(Model.Product item)
        {
            // Url is recomputed from Rewrite and ProductID on every edit, whatever Url the
            // incoming item carried.
            item.Url = Text.IifNullOrWhiteSpace(item.Rewrite, "/Product/" + item.ProductID);
            return DAL.Product.Update(item);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="productID"></param>
        /// <returns></returns>
        public int Delete(int productID)
        {
            // The counter is lowered before the row is deleted, by the number of rows the delete
            // will remove, so a missing productID subtracts nothing.
            using (var db = new SqlDb())
            {
                db.ExecuteNonQuery("UPDATE alrevan_Setting SET ProductCount = ProductCount - (SELECT COUNT(0) FROM alrevan_Product WHERE ProductID = @ProductID)", new SqlParameter("@ProductID", productID));
            }
            return DAL.Product.Delete(productID);
        }

        /// <summary>
        /// recordCount receives the total matching rows from GetPage. The overload below skips that
        /// total.
        /// </summary>
        public DataTable GetList(ref int recordCount, int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            using (SqlDb db = new SqlDb())
            {
                return db.GetPage(ref recordCount, DAL.Product.SQL_TABLE, order, pageSize, pageIndex, query, DAL.Product.SQL_FIELD);
            }
        }

        public DataTable GetList(int pageSize, int pageIndex = 1, IQuery query = null, string order = SQL_ORDER)
        {
            using (SqlDb db = new SqlDb())
            {
                return db.GetPage(DAL.Product.SQL_TABLE, order, pageSize, pageIndex, query, DAL.Product.SQL_FIELD);
            }
        }

        /// <summary>
        /// 启用产品
        /// </summary>
        /// <param name="productID"></param>
        /// <returns></returns>
        public int EnabledToggle(int productID)
        {
            using (SqlDb db = new SqlDb())
            {
                // Flips Enabled between 0 and 1. Disabled products are skipped by GetPrevItem and
                // GetNextItem.
                return db.ExecuteNonQuery("UPDATE alrevan_Product SET Enabled = ABS(Enabled - 1) WHERE ProductID = @ProductID", new SqlParameter("@ProductID", productID));
            }
        }

        /// <summary>
        /// 前一产品
        /// </summary>
        /// <param name="productID"></param>
        /// <returns></returns>
        public Model.Product GetPrevItem(int productID)
        {
            using (var db = new SqlDb())
            {
                // Finds the nearest lower ProductID among enabled products, ignoring IsTop. Only
                // the first row is read, and null means there is none.
                using (var rdr = db.ExecuteReader("SELECT ProductID,Name,Url,Rewrite,Theme,Face,Par1,Par2,Par3,Par4,Par5,Par6,Par7,Par8,Par9,Par10,Price1,Price2,Price3,Amount,Enabled,IsTop,ViewCount,Content,PostDate FROM alrevan_Product WHERE ProductID < @ProductID AND Enabled = 1 ORDER BY ProductID DESC", new SqlParameter("@ProductID", productID)))
                {
                    if (!rdr.Read())
                    {
                        return null;
                    }
                    var item = new Model.Product();
                    DAL.Product.FillItem(rdr, item);
                    return item;
                }
            }
        }

        /// <summary>
        /// 后一产品
        /// </summary>
        /// <param name="productID"></param>
        /// <returns></returns>
        public Model.Product GetNextItem(int productID)
        {
            using (var db = new SqlDb())
            {
                // Mirror of GetPrevItem, finding the nearest higher ProductID among enabled
                // products.
                using (var rdr = db.ExecuteReader("SELECT ProductID,Name,Url,Rewrite,Theme,Face,Par1,Par2,Par3,Par4,Par5,Par6,Par7,Par8,Par9,Par10,Price1,Price2,Price3,Amount,Enabled,IsTop,ViewCount,Content,PostDate FROM alrevan_Product WHERE ProductID > @ProductID AND Enabled = 1 ORDER BY ProductID ASC", new SqlParameter("@ProductID", productID)))
                {
                    if (!rdr.Read())
                    {
                        return null;
                    }
                    var item = new Model.Product();
                    DAL.Product.FillItem(rdr, item);
                    return item;
                }
            }
        }

        /// <summary>
        /// 增加查看数
        /// </summary>
        /// <param name="productID"></param>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public int IncViewCount(int productID, HttpRequest request, HttpResponse response)
        {
            // Same rule as Info.IncViewCount: with TotalType 2, a browser counts a product once
            // per day, and any other value counts every call. The cookie is named per product, for
            // example "alrevan.Product.7".
            var bllSetting = new Setting();
            var viewType = bllSetting.Get().TotalType;
            var cookieName = "alrevan.Product." + productID;
            var key = "View";
            var cookie = request.Cookies[cookieName];
            if (cookie == null)
            {
                cookie = new HttpCookie(cookieName);
                cookie.Expires = DateTime.Parse(DateTime.Now.ToString("yyy-MM-dd 23:59:59"));
            }
            if (viewType == 2 && !cookie[key].IsNullOrEmpty())
            {
                return 0;
            }
            cookie[key] = "1";
            response.AppendCookie(cookie);
            using (var db = new SqlDb())
            {
                // Returns 1 when counted. It returns 0 when the cookie suppressed the count or the
                // ProductID is unknown.
                return db.ExecuteNonQuery("UPDATE alrevan_Product SET ViewCount = ViewCount + 1 WHERE ProductID = @ProductID", new SqlParameter("@ProductID", productID));
            }
        }

        public int GetViewCount(int productID)
        {
            using (var db = new SqlDb())
            {
                // A product that does not exist counts 0, since ExecuteScalar then returns null.
                return Convert.ToInt32(db.ExecuteScalar("SELECT ViewCount FROM alrevan_Product WHERE ProductID = @ProductID", new SqlParameter("@ProductID", productID)));
            }
        }
    }
}
