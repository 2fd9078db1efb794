/*
 * Base for Info list templates. The query is fixed to audited Info records that are not closed,
 * newest InfoID first, and paged by the base class's PageSize and PageIndex.
 */
using System.Collections.Generic;
using System.Linq;
using alrevan.DBUtility;
using alrevan.BLL;
using alrevan.Model;
using alrevan.DAL;

namespace alrevan.Theme.Template.Info
{
    /// <summary>
    /// 自定义模型模版
    /// </summary>
    public abstract class TemplateList : alrevan.Theme.Template.TemplateList<alrevan.Model.Info>
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="recordCount">总记录数</param>
        /// <returns></returns>
        protected override List<Model.Info> GetList(ref int recordCount)
        {
            alrevan.BLL.Info bll = new alrevan.BLL.Info();
            // Both filters are joined with AND, so unaudited records and closed records never
            // reach this list.
            return bll.GetList(ref recordCount, PageSize, PageIndex, new SqlQuery().Equal("IsAudit", true).And().Equal("IsClose", false), "ORDER BY InfoID DESC").ToList<Model.Info>(alrevan.DAL.Info.FillItem);
        }
    }
}
