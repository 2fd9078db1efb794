/*
 * Supplies the job list template with one page of enabled jobs. It uses the page size and index
 * from TemplateList and maps rows with the job data layer's FillItem.
 */
using System.Collections.Generic;
using alrevan.DBUtility;

namespace alrevan.Theme.Template.Job
{
    /// <summary>
    /// 招聘列表模板基类
    /// </summary>
    public abstract class TemplateList : TemplateList<alrevan.Model.Job>
    {
        /// <summary>
        /// Lists only enabled jobs, newest first.
        /// </summary>
        protected override List<alrevan.Model.Job> GetList(ref int recordCount)
        {
            alrevan.BLL.Job bll = new alrevan.BLL.Job();
            // recordCount comes back by ref as the total of matching jobs, which TemplateList uses
            // for PageCount.
            return bll.GetList(ref recordCount, this.PageSize, this.PageIndex, DbBase.GetQuery().Equal("Enabled", true)).ToList<alrevan.Model.Job>(alrevan.DAL.Job.FillItem);
        }
    }
}
