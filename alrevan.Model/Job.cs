using System;

namespace alrevan.Model
{
    /// <summary>
    /// 招聘
    /// </summary>
    [Serializable]
    public class Job
    {
        /// <summary>
        /// 招聘ID
        /// </summary>
        public int JobID { get; set; }
        /// <summary>
        /// 招聘类型
        /// </summary>
        public int? Type { get; set; }
        /// <summary>
        /// 访问地址
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// URL重写
        /// </summary>
        public string Rewrite { get; set; }
        /// <summary>
        /// 模板文件
        /// </summary>
        public string Theme { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// 浏览次数
        /// </summary>
        public int ViewCount { get; set; }
        /// <summary>
        /// 应聘次数
        /// </summary>
        public int TryCount { get; set; }
        /// <summary>
        /// 职位名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 工作地区
        /// </summary>
        public string Area { get; set; }
        /// <summary>
        /// 招聘人数
        /// </summary>
        public int? Count { get; set; }
        /// <summary>
        /// 月薪
        /// </summary>
        public decimal? Salary { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public int? Sex { get; set; }
        /// <summary>
        /// 年龄
        /// </summary>
        public int? Age { get; set; }
        /// <summary>
        /// 学历
        /// </summary>
        public int? Degree { get; set; }
        /// <summary>
        /// 工作经验
        /// </summary>
        public int? Experience { get; set; }
        /// <summary>
        /// 职位描述
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 有效日期
        /// </summary>
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
