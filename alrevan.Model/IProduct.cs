using System;

namespace alrevan.Model
{
	///<summary>
	/// c#实体类
    /// 产品
	/// </summary>
    public interface IProduct
	{
        #region model
		/// <summary>
		/// Each member here must be implemented by Product; renaming one breaks every implementing
		/// class.
		/// </summary>
		int ProductID { get; set; }
		string Name { get; set; }
		string Url { get; set; }
		string Rewrite { get; set; }
		string Theme { get; set; }
		string Face { get; set; }
		/// <summary>
		/// 属性1
		/// </summary>
		int? Par1 { get; set; }
		/// <summary>
		/// 属性2
		/// </summary>
		int? Par2 { get; set; }
		/// <summary>
		/// 属性3
		/// </summary>
		int? Par3 { get; set; }
		/// <summary>
		/// 属性4
		/// </summary>
		int? Par4 { get; set; }
		/// <summary>
		/// 属性5
		/// </summary>
		int? Par5 { get; set; }
		/// <summary>
		/// 属性6
		/// </summary>
		int? Par6 { get; set; }
		/// <summary>
		/// 属性7
		/// </summary>
		int? Par7 { get; set; }
		/// <summary>
		/// 属性8
		/// </summary>
		int? Par8 { get; set; }
		/// <summary>
		/// 属性9
		/// </summary>
		int? Par9 { get; set; }
		/// <summary>
		/// 属性10
		/// </summary>
		int? Par10 { get; set; }
		/// <summary>
		/// 基础价格
		/// </summary>
		decimal? Price1 { get; set; }
		/// <summary>
		/// 市场价格
		/// </summary>
		decimal? Price2 { get; set; }
		/// <summary>
		/// 会员价格
		/// </summary>
		decimal? Price3 { get; set; }
		/// <summary>
		/// 库存数量
		/// </summary>
		int? Amount { get; set; }
		/// <summary>
		/// 是否启用
		/// </summary>
		bool Enabled { get; set; }
		/// <summary>
		/// 是否推荐
		/// </summary>
		bool IsTop { get; set; }
		/// <summary>
		/// 浏览次数
		/// </summary>
		int ViewCount { get; set; }
		/// <summary>
		/// Content has no summary comment here, unlike the members around it.
		/// </summary>
		string Content { get; set; }
		/// <summary>
		/// 发表时间
		/// </summary>
		DateTime PostDate { get; set; }
		#endregion
	}
}
