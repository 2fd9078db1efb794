/*
 * Template base for a single Info page. It adds lazily fetched neighbouring records and a comment
 * list bound to this template. Clear resets both caches so a reused instance queries again for its
 * next Model.
 */
using alrevan.Model;
using alrevan.BLL;
using alrevan.DBUtility;
using alrevan.DAL;

namespace alrevan.Theme.Template.Info
{
    /// <summary>
    /// 自定义模型模型模版
    /// </summary>
    public abstract class Template : alrevan.Theme.Template.TemplateBase<alrevan.Model.Info>, ITemplatePrevNext<alrevan.Model.Info>
    {
        /// <summary>
        /// 上一条记录
        /// </summary>
        private Model.Info prevItem;

        /// <summary>
        /// 下一条记录
        /// </summary>
        private Model.Info nextItem;

        /// <summary>
        /// 评论列表
        /// </summary>
        private CommentList _Comments;

        /// <summary>
        /// 初始化一个Template类的实例
        /// </summary>
        public Template()
        {
            // The comment list holds this template and reads Model and Request from it when its
            // List is first read, not here, so building it before Model is set is fine.
            this.Comments = new CommentList(this);
        }

        /// <summary>
        /// 获取上一条记录
        /// </summary>
        public Model.Info PrevItem
        {
            get
            {
                // Cached after the first read, but a null result (no previous record) is not
                // cached, so each read then queries again.
                if (prevItem == null)
                {
                    alrevan.BLL.Info bll = new alrevan.BLL.Info();                 
                    prevItem = bll.GetPrevItem(this.Model.InfoID);
                }
                return prevItem;
            }
        }

        /// <summary>
        /// 获取下一条记录
        /// </summary>
        public Model.Info NextItem
        {
            get
            {
                // Same caching as PrevItem: a missing next record is looked up again on every
                // read.
                if (nextItem == null)
                {
                    alrevan.BLL.Info bll = new alrevan.BLL.Info();                 
                    nextItem = bll.GetNextItem(this.Model.InfoID);
                }
                return nextItem;
            }
        }

        /// <summary>
        /// 获取评论列表
        /// </summary>
        public CommentList Comments
        {
            get { return _Comments; }
            private set { _Comments = value; }
        }

        /// <summary>
        /// 销毁资源
        /// </summary>
        public override void Clear()
        {
            // Both neighbour caches and the comment rows must be dropped, or a reused template
            // would show data from the previous Info.
            this.prevItem = null;
            this.nextItem = null;
            this.Comments.Clear();
            base.Clear();
        }
    }
}
