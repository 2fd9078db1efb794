using System;


namespace alrevan.Model
{
	///<summary>
	/// c#实体类
    /// 问答
	/// </summary>
    public interface IAsk
	{
        #region model
		/// <summary>
		/// 编号
		/// </summary>
		int AskID { get; set; }
		/// <summary>
		/// 问答类型
		/// </summary>
		int? KeyID { get; set; }
		/// <summary>
		/// 会员ID
		/// </summary>
		int? UserID { get; set; }
		/// <summary>
		/// 是否审核
		/// </summary>
		bool IsAudit { get; set; }
		/// <summary>
		/// 是否关闭
		/// </summary>
		bool IsClose { get; set; }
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
		/// 标题
		/// </summary>
		string Title { get; set; }
		/// <summary>
		/// 内容
		/// </summary>
		string Content { get; set; }
		/// <summary>
		/// 浏览次数
		/// </summary>
		int ViewCount { get; set; }
		/// <summary>
		/// 评论数量
		/// </summary>
		int CommentCount { get; set; }
		/// <summary>
		/// IP地址
		/// </summary>
		string IPAddr { get; set; }
		/// <summary>
		/// 回复时间
		/// </summary>
		DateTime LastDate { get; set; }
		/// <summary>
		/// 留言时间
		/// </summary>
		DateTime PostDate { get; set; }
		#endregion
	}
}
