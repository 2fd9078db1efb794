using System;

namespace alrevan.Model
{
    /// <summary>
    /// 文章
    /// </summary>
    [Serializable]
    public class Post
    {
        /// <summary>
        /// 文章ID
        /// </summary>
        public int PostID { get; set; }
        /// <summary>
        /// 分类ID
        /// </summary>
        public int? CategoryID { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        public int? UserID { get; set; }
        /// <summary>
        /// 访问地址
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// URL重写
        /// </summary>
        public string Rewrite { get; set; }
        /// <summary>
        /// 模板文件
        /// </summary>
        public string Theme { get; set; }
        /// <summary>
        /// 封面图片
        /// </summary>
        public string Face { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 标题样式
        /// </summary>
        public int TitleStyle { get; set; }
        /// <summary>
        /// 标题颜色
        /// </summary>
        public string TitleColor { get; set; }
        /// <summary>
        /// 摘要
        /// </summary>
        public string Summary { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 来源
        /// </summary>
        public string Source { get; set; }
        /// <summary>
        /// 作者
        /// </summary>
        public string Author { get; set; }
        /// <summary>
        /// 标签
        /// </summary>
        public string Tags { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// 是否置顶
        /// </summary>
        public bool IsTop { get; set; }
        /// <summary>
        /// 是否隐藏
        /// </summary>
        public bool IsHide { get; set; }
        /// <summary>
        /// 是否含图片
        /// </summary>
        public bool IsPic { get; set; }
        /// <summary>
        /// 是否有封面
        /// </summary>
        public bool IsFace { get; set; }
        /// <summary>
        /// 浏览次数
        /// </summary>
        public int ViewCount { get; set; }
        /// <summary>
        /// 是否允许评论
        /// </summary>
        public bool CommentEnabled { get; set; }
        /// <summary>
        /// 评论数量
        /// </summary>
        public int CommentCount { get; set; }
        /// <summary>
        /// 最后评论时间
        /// </summary>
        public DateTime LastDate { get; set; }
        /// <summary>
        /// 发表时间
        /// </summary>
        public DateTime PostDate { get; set; }
    }
}
