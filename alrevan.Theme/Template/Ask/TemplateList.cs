/*
 * Base for Ask list templates. The query is fixed to audited asks that are not closed, newest
 * AskID first, and paged by the base class's PageSize and PageIndex.
 */
using System.Collections.Generic;
using System.Linq;
using alrevan.DBUtility;
using alrevan.BLL;
using alrevan.Model;
using alrevan.DAL;

namespace alrevan.Theme.Template.Ask
{
    /// <summary>
    /// 自定义模型模版
    /// </summary>
    public abstract class TemplateList : alrevan.Theme.Template.TemplateList<alrevan.Model.Ask>
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="recordCount">总记录数</param>
        /// <returns></returns>
        protected override List<Model.Ask> GetList(ref int recordCount)
        {
            alrevan.BLL.Ask bll = new alrevan.BLL.Ask();
            // Both filters are joined with AND, so unaudited asks and closed asks never reach this
            // list.
            return bll.GetList(ref recordCount, PageSize, PageIndex, new SqlQuery().Equal("IsAudit", true).And().Equal("IsClose",false), "ORDER BY AskID DESC").ToList<Model.Ask>(alrevan.DAL.Ask.FillItem);
        }
    }
}
