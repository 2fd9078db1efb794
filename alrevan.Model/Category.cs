using System;

namespace alrevan.Model
{
    /// <summary>
    /// 分类
    /// </summary>
    [Serializable]
    public class Category
    {
        /// <summary>
        /// 分类ID
        /// </summary>
        public int CategoryID { get; set; }
        /// <summary>
        /// 访问地址
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 分类名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 是否输出RSS
        /// </summary>
        public bool RssEnabled { get; set; }
        /// <summary>
        /// 是否输出网站地图
        /// </summary>
        public bool MapEnabled { get; set; }
        /// <summary>
        /// URL重写
        /// </summary>
        public string Rewrite { get; set; }
        /// <summary>
        /// 首页模板
        /// </summary>
        public string HomeTheme { get; set; }
        /// <summary>
        /// 列表模板
        /// </summary>
        public string ListTheme { get; set; }
        /// <summary>
        /// 文章模板
        /// </summary>
        public string PostTheme { get; set; }
        /// <summary>
        /// 文章数量
        /// </summary>
        public int PostCount { get; set; }
        /// <summary>
        /// 评论数量
        /// </summary>
        public int CommentCount { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int DisplayOrder { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
