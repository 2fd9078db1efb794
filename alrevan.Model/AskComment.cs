using System;

namespace alrevan.Model
{
    /// <summary>
    /// Serializable comment belonging to an Ask through AskID; UserID is nullable, so a comment can
    /// exist without a member.
    /// </summary>
    [Serializable]
    public class AskComment : IAskComment
    {
        public int CommentID { get; set; }
        /// <summary>
        /// A non-nullable int, so a comment always carries an AskID value, even if it is only the
        /// default 0.
        /// </summary>
        public int AskID { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        public int? UserID { get; set; }
        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsAudit { get; set; }
        /// <summary>
        /// 是否微信显示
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
        /// 赞同人数
        /// </summary>
        public int AgreeCount { get; set; }
        /// <summary>
        /// IP地址
        /// </summary>
        public string IPAddr { get; set; }
        /// <summary>
        /// 留言时间
        /// </summary>
        public DateTime PostDate { get; set; }
    }
}
