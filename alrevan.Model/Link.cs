using System;

namespace alrevan.Model
{
    /// <summary>
    /// 友情链接
    /// </summary>
    [Serializable]
    public class Link
    {
        /// <summary>
        /// 链接ID
        /// </summary>
        public int LinkID { get; set; }
        /// <summary>
        /// 网站名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 网站地址
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 网站标志
        /// </summary>
        public string Logo { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int DisplayOrder { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
