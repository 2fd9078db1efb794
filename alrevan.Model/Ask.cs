using System;


namespace alrevan.Model
{
    /// <summary>
    /// Serializable question record; LastDate and PostDate are non-nullable, so an unset value is
    /// DateTime.MinValue rather than null.
    /// </summary>
    [Serializable]
    public class Ask : IAsk
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int AskID { get; set; }
        /// <summary>
        /// 问答类型
        /// </summary>
        public int? KeyID { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        public int? UserID { get; set; }
        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsAudit { get; set; }
        /// <summary>
        /// 是否关闭
        /// </summary>
        public bool IsClose { get; set; }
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
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 浏览次数
        /// </summary>
        public int ViewCount { get; set; }
        /// <summary>
        /// 评论数量
        /// </summary>
        public int CommentCount { get; set; }
        /// <summary>
        /// IP地址
        /// </summary>
        public string IPAddr { get; set; }
        /// <summary>
        /// 回复时间
        /// </summary>
        public DateTime LastDate { get; set; }
        /// <summary>
        /// 留言时间
        /// </summary>
        public DateTime PostDate { get; set; }
    }
}
