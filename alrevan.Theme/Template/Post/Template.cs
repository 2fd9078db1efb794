/*
 * Post-page template base. It exposes the post's category and its previous and next posts, each
 * loaded from the database on first access and cached on the instance, plus a comment list. Clear
 * drops those caches so a reused instance loads fresh values for its next post.
 */
using System.Collections.Generic;
using alrevan.Model;
using alrevan.BLL;
using alrevan.DAL;
using alrevan.DBUtility;
using alrevan.Common;

namespace alrevan.Theme.Template.Post
{
	/// <summary>
    /// 文章页面模板基类
    /// </summary>
    public abstract class Template : TemplateBase<alrevan.Model.Post>, ITemplatePrevNext<alrevan.Model.Post>
	{
        private alrevan.Model.Category category;
        private alrevan.Model.Post prevItem;
        private alrevan.Model.Post nextItem;

        public alrevan.Model.Category Category
        {
            get
            {
                // A post without a CategoryID returns null and never queries.
                if (!this.Model.CategoryID.HasValue)
                    return null;
                // Only a non-null result is cached, so a missing category is queried again on each
                // access.
                if (category == null)
                {
                    alrevan.BLL.Category bll = new alrevan.BLL.Category();
                    category = bll.GetByCategoryID(this.Model.CategoryID.Value);
                }
                return category;
            }
        }

        public alrevan.Model.Post PrevItem
        {
            get
            {
                if (prevItem == null)
                {
                    alrevan.BLL.Post bll = new alrevan.BLL.Post();
                    // Neighbours are looked up from the post's ID and its category ID, which may
                    // be null.
                    prevItem = bll.GetPrevItem(this.Model.PostID, this.Model.CategoryID);
                }
                return prevItem;
            }
        }

        public alrevan.Model.Post NextItem
        {
            get
            {
                if (nextItem == null)
                {
                    alrevan.BLL.Post bll = new alrevan.BLL.Post();
                    nextItem = bll.GetNextItem(this.Model.PostID, this.Model.CategoryID);
                }
                return nextItem;
            }
        }

        /// <summary>
        /// 获取评论列表
        /// </summary>
        /// <param name="count">条数</param>
        /// <param name="order">排序</param>
        public virtual List<alrevan.Model.Comment> GetCommentList(int count, string order = null)
        {
            // Returns the first page of up to count comments, using the same visibility rule as
            // the comment page: marked audited, or posted from the requester's IP. A blank order
            // falls back to the site's sort setting.
            alrevan.BLL.Setting bllSetting = new alrevan.BLL.Setting();
            alrevan.Model.Setting setting = bllSetting.Get();

            alrevan.BLL.Comment bll = new alrevan.BLL.Comment();
            if (Text.IsNullOrWhiteSpace(order))
                order = "ORDER BY alrevan_Comment.CommentID" + (setting.CommentSort == (int)alrevan.Model.CommentSort.NewestFirst ? " DESC" : " ASC");

            return DBUtility.Table.ToList<alrevan.Model.Comment>(bll.GetList(count, 1, DbBase.GetQuery().BracketBegin().Equal("alrevan_Comment.IsAudit", true).Or().Equal("alrevan_Comment.IPAddr", Request.UserHostAddress).BracketEnd().And().Equal("alrevan_Comment.PostID", Model.PostID), order), alrevan.DAL.Comment.FillItem);
        }

        public override void Clear()
        {
            this.category = null;
            this.prevItem = null;
            this.nextItem = null;
            // This class's own fields are reset before the base clears its state.
            base.Clear();
        }
    }
}
