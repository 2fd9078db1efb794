/*
 * Category list-page template base. It pages the category's enabled, not-hidden posts, pinned
 * first and then newest, and adjusts the first and previous links for categories that also have a
 * home page.
 */
using System.Collections.Generic;
using alrevan.BLL;
using alrevan.DAL;
using alrevan.DBUtility;
using alrevan.Model;

namespace alrevan.Theme.Template.Category
{
    public abstract class TemplateList : TemplateList<alrevan.Model.Category, alrevan.Model.Post>
    {
        protected override List<alrevan.Model.Post> GetList(ref int recordCount)
        {
            alrevan.BLL.Post bll = new alrevan.BLL.Post();
            return DBUtility.Table.ToList<alrevan.Model.Post>(bll.GetList(ref recordCount, this.PageSize, this.PageIndex, DbBase.GetQuery().Equal("CategoryID", this.Model.CategoryID).And().Equal("Enabled", true).And().NotEqual("IsHide", true), "ORDER BY IsTop DESC,PostID DESC"), alrevan.DAL.Post.FillItem);
        }

        /// <summary>
        /// 第一页URL
        /// </summary>
        public override string FirstUrl
        {
            get
            {
                // With a home theme, the category's own URL serves the home template, so page 1
                // needs an explicit page URL to reach the list.
                if (Common.Text.IsNullOrWhiteSpace(this.Model.HomeTheme))
                    return base.FirstUrl;
                return Parser.LISTPROVIDER.GetPageUrl(Request.RawUrl, 1);
            }
        }

        /// <summary>
        /// 上一页URL
        /// </summary>
        public override string PrevUrl
        {
            get
            {
                // The provider URL is used only when the previous page is page 1: PageIndex 2
                // links to page 1, while PageIndex 3 keeps the base link.
                if (Common.Text.IsNullOrWhiteSpace(this.Model.HomeTheme) || this.PageIndex > 2)
                    return base.PrevUrl;
                return Parser.LISTPROVIDER.GetPageUrl(Request.RawUrl, 1);
            }
        }
    }
}
