using System;


namespace alrevan.Model
{
	///<summary>
	/// c#实体类
    /// 前台留言
	/// </summary>
    public interface IInfo
	{
        #region model
		/// <summary>
		/// 编号
		/// </summary>
		int InfoID { get; set; }
		/// <summary>
		/// 类型（1留言 2反馈 3纠错 4提问）
		/// </summary>
		int Type { get; set; }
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
		/// QQ
		/// </summary>
		string QQ { get; set; }
		/// <summary>
		/// 电话
		/// </summary>
		string Tel { get; set; }
		/// <summary>
		/// 缩图
		/// </summary>
		string Pic { get; set; }
		/// <summary>
		/// 标题
		/// </summary>
		string Title { get; set; }
		/// <summary>
		/// 内容
		/// </summary>
		string Content { get; set; }
		/// <summary>
		/// 是否图片
		/// </summary>
		bool IsPic { get; set; }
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
