using System;


namespace alrevan.Model
{
	///<summary>
	/// c#实体类
    /// 问答评论
	/// </summary>
    public interface IAskComment
	{
        #region model
		/// <summary>
		/// 编号
		/// </summary>
		int CommentID { get; set; }
		/// <summary>
		/// 主题编号
		/// </summary>
		int AskID { get; set; }
		/// <summary>
		/// 会员ID
		/// </summary>
		int? UserID { get; set; }
		/// <summary>
		/// 是否审核
		/// </summary>
		bool IsAudit { get; set; }
		/// <summary>
		/// 是否微信显示
		/// </summary>
		bool IsWap { get; set; }
		/// <summary>
		/// 姓名
		/// </summary>
		string Name { get; set; }
		/// <summary>
		/// 邮箱
		/// </summary>
		string Email { get; set; }
		/// <summary>
		/// 内容
		/// </summary>
		string Content { get; set; }
		/// <summary>
		/// 赞同人数
		/// </summary>
		int AgreeCount { get; set; }
		/// <summary>
		/// IP地址
		/// </summary>
		string IPAddr { get; set; }
		/// <summary>
		/// 留言时间
		/// </summary>
		DateTime PostDate { get; set; }
		#endregion
	}
}
