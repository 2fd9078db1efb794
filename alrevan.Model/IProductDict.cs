/*
 * Contract for a named entry with an integer type, a display order and a creation timestamp.
 */
using System;

namespace alrevan.Model
{
	///<summary>
	/// c#实体类
    /// 商品参数
	/// </summary>
    public interface IProductDict
	{
        #region model
		int DictID { get; set; }
		int Type { get; set; }
		string Name { get; set; }
		int DisplayOrder { get; set; }
		DateTime CreateDate { get; set; }
		#endregion
	}
}
