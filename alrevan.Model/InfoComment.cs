using System;

namespace alrevan.Model
{
    /// <summary>
    /// Serializable comment linked to an Info by InfoID; it has no AgreeCount, unlike AskComment.
    /// </summary>
    [Serializable]
    public class InfoComment : IInfoComment
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int CommentID { get; set; }
        /// <summary>
        /// 信息编号
        /// </summary>
        public int InfoID { get; set; }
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
        /// IP地址
        /// </summary>
        public string IPAddr { get; set; }
        /// <summary>
        /// 留言时间
        /// </summary>
        public DateTime PostDate { get; set; }
    }
}
