using System;

namespace alrevan.Model
{
    /// <summary>
    /// 评论
    /// </summary>
    [Serializable]
    public class Comment
    {
        /// <summary>
        /// 评论ID
        /// </summary>
        public int CommentID { get; set; }
        /// <summary>
        /// 文章ID
        /// </summary>
        public int PostID { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        public int? UserID { get; set; }
        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsAudit { get; set; }
        /// <summary>
        /// 是否WAP发表
        /// </summary>
        public bool IsWap { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// IP地址
        /// </summary>
        public string IPAddr { get; set; }
        /// <summary>
        /// 发表时间
        /// </summary>
        public DateTime PostDate { get; set; }
        /// <summary>
        /// 文章标题（联接查询）
        /// </summary>
        public string PostTitle { get; set; }
        /// <summary>
        /// 文章地址（联接查询）
        /// </summary>
        public string PostUrl { get; set; }
    }
}
