/*
 * Supplies the product list page with one page of enabled products, newest ProductID first,
 * mapping each row through DAL.Product.FillItem.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using alrevan.Common;
using alrevan.DAL;
using alrevan.DBUtility;
using alrevan.Model;

namespace alrevan.Theme.Template.Product
{
    public abstract class TemplateList : TemplateList<Model.Product>
    {
        protected override List<Model.Product> GetList(ref int recordCount)
        {
            var bll = new BLL.Product();
            return Table.ToList<Model.Product>(
                bll.GetList(ref recordCount, PageSize, PageIndex, new SqlQuery().Equal("Enabled", true), "ORDER BY ProductID DESC"),
                DAL.Product.FillItem
            );
        }
    }
}
