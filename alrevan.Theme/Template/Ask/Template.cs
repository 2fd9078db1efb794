/*
 * Template base for an Ask page that exposes the neighbouring asks and the comments. PrevItem and
 * NextItem are each fetched by AskID on their first read and then reused. Clear resets them along
 * with the comments, so a reused instance drops the earlier ask's neighbours.
 */
using alrevan.Common;
using alrevan.Model;
using alrevan.BLL;

namespace alrevan.Theme.Template.Ask
{
    public abstract class Template : TemplateBase<Model.Ask>, ITemplatePrevNext<Model.Ask>
    {
        #region Constructors

        public Template()
        {
            // CommentList is built once per instance around this template and is only emptied by
            // Clear, never replaced.
            Comments = new CommentList(this);
        }

        #endregion

        #region Properties
        Model.Ask prevItem;
        Model.Ask nextItem;
        CommentList _comments;

        public Model.Ask PrevItem
        {
            get
            {
                // A null result is not remembered, so an ask with no previous item queries again
                // on every read.
                if (prevItem == null)
                {
                    var bll = new BLL.Ask();
                    prevItem = bll.GetPrevItem(this.Model.AskID);
                }
                return prevItem;
            }
        }

        public Model.Ask NextItem
        {
            get
            {
                if (nextItem == null)
                {
                    var bll = new BLL.Ask();
                    nextItem = bll.GetNextItem(this.Model.AskID);
                }
                return nextItem;
            }
        }

        public CommentList Comments
        {
            get { return _comments; }
            private set { _comments = value; }
        }
        #endregion

        public override void Clear()
        {
            prevItem = null;
            nextItem = null;
            Comments.Clear();
            base.Clear();
        }
    }
}
