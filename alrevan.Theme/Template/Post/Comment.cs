/*
 * Paged comment list for a post. It shows comments that are marked audited or were posted from the
 * requester's IP address, so a visitor also sees their own unaudited comments, in the order the
 * site settings choose.
 */
using System.Collections.Generic;
using alrevan.Model;
using alrevan.BLL;
using alrevan.DBUtility;
using alrevan.DAL;


namespace alrevan.Theme.Template.Post
{
    public abstract class Comment : TemplateList<alrevan.Model.Post, alrevan.Model.Comment>
    {
        protected override List<alrevan.Model.Comment> GetList(ref int recordCount)
        {
            alrevan.BLL.Setting bllSetting = new alrevan.BLL.Setting();
            alrevan.Model.Setting setting = bllSetting.Get();

            alrevan.BLL.Comment bll = new alrevan.BLL.Comment();
            // NewestFirst sorts by CommentID descending. Any other value means oldest first.
            string order = "ORDER BY alrevan_Comment.CommentID" + (setting.CommentSort == (int)alrevan.Model.CommentSort.NewestFirst ? " DESC" : " ASC");

            // recordCount is passed by ref so the comment query can fill in the total.
            return DBUtility.Table.ToList<alrevan.Model.Comment>(bll.GetList(ref recordCount, this.PageSize, this.PageIndex, DbBase.GetQuery().BracketBegin().Equal("alrevan_Comment.IsAudit", true).Or().Equal("alrevan_Comment.IPAddr", Request.UserHostAddress).BracketEnd().And().Equal("alrevan_Comment.PostID", Model.PostID), order), alrevan.DAL.Comment.FillItem);
        }
    }
}
