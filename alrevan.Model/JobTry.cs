using System;

namespace alrevan.Model
{
    /// <summary>
    /// 面试应聘
    /// </summary>
    [Serializable]
    public class JobTry
    {
        /// <summary>
        /// 应聘ID
        /// </summary>
        public int TryID { get; set; }
        /// <summary>
        /// 招聘ID
        /// </summary>
        public int JobID { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string RealName { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public int? Sex { get; set; }
        /// <summary>
        /// 婚姻状况
        /// </summary>
        public int? Wedding { get; set; }
        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime? Bday { get; set; }
        /// <summary>
        /// 毕业学校
        /// </summary>
        public string School { get; set; }
        /// <summary>
        /// 联系方式
        /// </summary>
        public string Contact { get; set; }
        /// <summary>
        /// 联系地址
        /// </summary>
        public string Addr { get; set; }
        /// <summary>
        /// 教育经历
        /// </summary>
        public string EducationNote { get; set; }
        /// <summary>
        /// 工作经历
        /// </summary>
        public string WorkNote { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 附件地址
        /// </summary>
        public string FileUrl { get; set; }
        /// <summary>
        /// IP地址
        /// </summary>
        public string IPAddr { get; set; }
        /// <summary>
        /// 投递时间
        /// </summary>
        public DateTime PostDate { get; set; }
        /// <summary>
        /// 职位名称（联接查询）
        /// </summary>
        public string JobName { get; set; }
        /// <summary>
        /// 职位地址（联接查询）
        /// </summary>
        public string JobUrl { get; set; }
    }
}
