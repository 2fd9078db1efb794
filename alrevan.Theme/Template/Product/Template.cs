/*
 * Template base for a single Product page that adds the previous and next products, each looked up
 * on first read by the current ProductID and then cached until Clear.
 */
using alrevan.Model;
using alrevan.BLL;
using alrevan.DBUtility;
using alrevan.DAL;

namespace alrevan.Theme.Template.Product
{
    /// <summary>
    /// 产品模型模版
    /// </summary>
    public abstract class Template : alrevan.Theme.Template.TemplateBase<alrevan.Model.Product>, ITemplatePrevNext<alrevan.Model.Product>
    {
        /// <summary>
        /// 上一条记录
        /// </summary>
        private Model.Product prevItem;

        /// <summary>
        /// 下一条记录
        /// </summary>
        private Model.Product nextItem;

        /// <summary>
        /// 获取上一条记录
        /// </summary>
        public Model.Product PrevItem
        {
            get
            {
                // Only a non-null result is kept, so when there is no previous product the lookup
                // runs again on every read.
                if (prevItem == null)
                {
                    alrevan.BLL.Product bll = new alrevan.BLL.Product();
                    prevItem = bll.GetPrevItem(this.Model.ProductID);
                }
                return prevItem;
            }
        }

        /// <summary>
        /// 获取下一条记录
        /// </summary>
        public Model.Product NextItem
        {
            get
            {
                // Same caching as PrevItem: a missing next product is looked up again on every
                // read.
                if (nextItem == null)
                {
                    alrevan.BLL.Product bll = new alrevan.BLL.Product();
                    nextItem = bll.GetNextItem(this.Model.ProductID);
                }
                return nextItem;
            }
        }

        /// <summary>
        /// 销毁资源
        /// </summary>
        public override void Clear()
        {
            // The neighbours are tied to the current Model, so they are dropped before the base
            // reset to stop a reused template from showing the previous product's links.
            this.prevItem = null;
            this.nextItem = null;
            base.Clear();
        }
    }
}
