/*
 * Pages through the comments of the Info bound to the owning template, ordered by comment ID in
 * the direction given by the site setting.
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
    /// 评论列表
    /// </summary>
    public class CommentList : TemplateListComment<TemplateBase<alrevan.Model.Info>,alrevan.Model.InfoComment>
    {
        /// <summary>
        /// 初始化一个Comments类的实例
        /// </summary>
        /// <param name="template">模型实例</param>
        public CommentList(alrevan.Theme.Template.TemplateBase<alrevan.Model.Info> template)
            : base(template)
        {

        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="recordCount">总记录数</param>
        /// <returns></returns>
        protected override List<alrevan.Model.InfoComment> GetList(ref int recordCount)
        {
            Model.Setting setting = new alrevan.BLL.Setting().Get();
            alrevan.BLL.InfoComment bll = new alrevan.BLL.InfoComment();
            // NewestFirst gives "ORDER BY alrevan_InfoComment.CommentID DESC"; any other
            // CommentSort value sorts ascending.
            string sort = "ORDER BY alrevan_InfoComment.CommentID" + (setting.CommentSort == (int)alrevan.Model.CommentSort.NewestFirst ? " DESC" : " ASC");
            // The bracketed OR shows audited comments together with comments from the requesting
            // IP, even if they are unaudited. The AND limits the rows to this Info, and paging
            // uses the base class's PageSize and PageIndex.
            return bll.GetList(ref recordCount, this.PageSize,this.PageIndex, new SqlQuery().BracketBegin().Equal("alrevan_InfoComment.IsAudit", true).Or().Equal("alrevan_InfoComment.IPAddr", this.Template.Request.UserHostAddress).BracketEnd().And().Equal("alrevan_InfoComment.InfoID", this.Template.Model.InfoID),sort).ToList<alrevan.Model.InfoComment>(alrevan.DAL.InfoComment.FillItem);
        }
    }
}
