using System;

namespace alrevan.Model
{
    /// <summary>
    /// Serializable; all Par and Price members are nullable, so a missing value stays null rather
    /// than becoming zero.
    /// </summary>
    [Serializable]
    public class Product : IProduct
    {
        /// <summary>
        /// Implements every IProduct member; a member added to IProduct must also be added here or
        /// the class no longer compiles.
        /// </summary>
        public int ProductID { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string Rewrite { get; set; }
        public string Theme { get; set; }
        public string Face { get; set; }
        /// <summary>
        /// 属性1
        /// </summary>
        public int? Par1 { get; set; }
        /// <summary>
        /// 属性2
        /// </summary>
        public int? Par2 { get; set; }
        /// <summary>
        /// 属性3
        /// </summary>
        public int? Par3 { get; set; }
        /// <summary>
        /// 属性4
        /// </summary>
        public int? Par4 { get; set; }
        /// <summary>
        /// 属性5
        /// </summary>
        public int? Par5 { get; set; }
        /// <summary>
        /// 属性6
        /// </summary>
        public int? Par6 { get; set; }
        /// <summary>
        /// 属性7
        /// </summary>
        public int? Par7 { get; set; }
        /// <summary>
        /// 属性8
        /// </summary>
        public int? Par8 { get; set; }
        /// <summary>
        /// 属性9
        /// </summary>
        public int? Par9 { get; set; }
        /// <summary>
        /// 属性10
        /// </summary>
        public int? Par10 { get; set; }
        /// <summary>
        /// 基础价格
        /// </summary>
        public decimal? Price1 { get; set; }
        /// <summary>
        /// 市场价格
        /// </summary>
        public decimal? Price2 { get; set; }
        /// <summary>
        /// 会员价格
        /// </summary>
        public decimal? Price3 { get; set; }
        /// <summary>
        /// 库存数量
        /// </summary>
        public int? Amount { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// 是否推荐
        /// </summary>
        public bool IsTop { get; set; }
        /// <summary>
        /// 浏览次数
        /// </summary>
        public int ViewCount { get; set; }
        /// <summary>
        /// Unlike the other text members, Content has no summary comment in this class or in
        /// IProduct.
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 发表时间
        /// </summary>
        public DateTime PostDate { get; set; }
    }
}
