/*
 * Category home-page template base. GetList returns the latest visible posts of the model's
 * category, and ListUrl links to page 1 of its list view.
 */
using System.Collections.Generic;
using alrevan.Model;

namespace alrevan.Theme.Template.Category
{
    public abstract class TemplateHome: TemplateBase<alrevan.Model.Category>
    {
        public List<alrevan.Model.Post> GetList(int count)
        {
            alrevan.BLL.Post bll = new alrevan.BLL.Post();
            // Returns enabled, not-hidden posts of this category, pinned first and then by
            // descending PostID. Here count and 1 sit where the list template passes PageSize and
            // PageIndex.
            return DBUtility.Table.ToList<alrevan.Model.Post>(bll.GetList(count, 1, DBUtility.DbBase.GetQuery().Equal("CategoryID", this.Model.CategoryID).And().Equal("Enabled", true).And().NotEqual("IsHide", true), "ORDER BY IsTop DESC,PostID DESC"), DAL.Post.FillItem);
        }

        /// <summary>
        /// 列表页URL
        /// </summary>
        public string ListUrl
        {
            get
            {
                return Parser.LISTPROVIDER.GetPageUrl(Request.RawUrl, 1);
            }
        }
    }
}
