/*
 * Holds the site-wide configuration as one serializable object in which each setting is a private
 * field behind a public property. Each getter returns its field, and each setter stores the given
 * value as is. No setter validates, converts or raises a notification, so the ranges and meanings
 * of the integer codes are left to the code that fills and reads the object. Because the class is
 * marked Serializable, the private fields, not the properties, make up the serialized form, so
 * renaming or retyping a field changes what is written and read back. Unset members keep the
 * language defaults: null strings, false flags and zero numbers.
 */
using System;

namespace alrevan.Model {
    /// <summary>
    /// 系统设置表
    /// </summary>
    [Serializable]
    public class Setting:ISetting {

        /// <summary>
        /// Null until assigned; like every string here, empty and null are stored exactly as given.
        /// </summary>
        private string siteName;
        /// <summary>
        /// 网站名称
        /// </summary>
        public string SiteName {
            get { return siteName;}
            set { siteName=value;}
        }
        private string siteUrl;
        /// <summary>
        /// 网站域名
        /// </summary>
        public string SiteUrl {
            get { return siteUrl;}
            set { siteUrl=value;}
        }
        /// <summary>
        /// Defaults to false, so a freshly built Setting reads as disabled until a value is set.
        /// </summary>
        private bool siteEnabled;
        /// <summary>
        /// 站点开启
        /// </summary>
        public bool SiteEnabled {
            get { return siteEnabled;}
            set { siteEnabled=value;}
        }
        private string metaKeyWord;
        /// <summary>
        /// 站点关键字
        /// </summary>
        public string MetaKeyWord {
            get { return metaKeyWord;}
            set { metaKeyWord=value;}
        }
        private string metaDescr;
        /// <summary>
        /// 站点描述
        /// </summary>
        public string MetaDescr {
            get { return metaDescr;}
            set { metaDescr=value;}
        }
        /// <summary>
        /// Theme and WapTheme are independent strings; nothing here ties one to the other or checks
        /// that a named theme exists.
        /// </summary>
        private string theme;
        /// <summary>
        /// 站点风格
        /// </summary>
        public string Theme {
            get { return theme;}
            set { theme=value;}
        }
        private string wapTheme;
        /// <summary>
        /// 手机风格
        /// </summary>
        public string WapTheme {
            get { return wapTheme;}
            set { wapTheme=value;}
        }
        private bool wapEnabled;
        /// <summary>
        /// 手机应用
        /// </summary>
        public bool WapEnabled {
            get { return wapEnabled;}
            set { wapEnabled=value;}
        }
        /// <summary>
        /// Kept alongside WapEnabled but not linked to it: a domain may be set while the flag is
        /// false, and the reverse.
        /// </summary>
        private string wapDomain;
        /// <summary>
        /// 手机域名
        /// </summary>
        public string WapDomain {
            get { return wapDomain;}
            set { wapDomain=value;}
        }
        private bool authcodeEnabled;
        /// <summary>
        /// 验证码启用
        /// </summary>
        public bool AuthcodeEnabled {
            get { return authcodeEnabled;}
            set { authcodeEnabled=value;}
        }
        private bool mapEnabled;
        /// <summary>
        /// 分析图表启用
        /// </summary>
        public bool MapEnabled {
            get { return mapEnabled;}
            set { mapEnabled=value;}
        }
        /// <summary>
        /// Any int is accepted, including zero or negative values; the class applies no lower or
        /// upper bound.
        /// </summary>
        private int mapRowCount;
        /// <summary>
        /// 图表记录条数
        /// </summary>
        public int MapRowCount {
            get { return mapRowCount;}
            set { mapRowCount=value;}
        }
        /// <summary>
        /// Stored as a bare int code; this class gives no names or range for its values, so its
        /// meaning is fixed only by the code that reads it.
        /// </summary>
        private int totalType;
        /// <summary>
        /// 统计类型
        /// </summary>
        public int TotalType {
            get { return totalType;}
            set { totalType=value;}
        }
        private bool cacheEnabled;
        /// <summary>
        /// 缓存启用
        /// </summary>
        public bool CacheEnabled {
            get { return cacheEnabled;}
            set { cacheEnabled=value;}
        }
        /// <summary>
        /// Plain int with no unit attached in this class; zero is what readers get when nothing
        /// assigns it.
        /// </summary>
        private int cacheExpire;
        /// <summary>
        /// 缓存周期
        /// </summary>
        public int CacheExpire {
            get { return cacheExpire;}
            set { cacheExpire=value;}
        }
        /// <summary>
        /// Like TotalType, this is an unnamed int code with a default of 0.
        /// </summary>
        private int cacheType;
        /// <summary>
        /// 缓存类型
        /// </summary>
        public int CacheType {
            get { return cacheType;}
            set { cacheType=value;}
        }
        /// <summary>
        /// The flag and the two credential strings below are separate members; enabling the flag
        /// neither requires nor checks that the ID and key are filled in.
        /// </summary>
        private bool oAuthQzoneEnabled;
        /// <summary>
        /// OAuth登录启用
        /// </summary>
        public bool OAuthQzoneEnabled {
            get { return oAuthQzoneEnabled;}
            set { oAuthQzoneEnabled=value;}
        }
        private string oAuthQzoneAppID;
        /// <summary>
        /// 腾讯AppID
        /// </summary>
        public string OAuthQzoneAppID {
            get { return oAuthQzoneAppID;}
            set { oAuthQzoneAppID=value;}
        }
        /// <summary>
        /// Held as plain text in a private field, so it is included in the serialized state along
        /// with every other field.
        /// </summary>
        private string oAuthQzoneAppKey;
        /// <summary>
        /// 腾讯AppKey
        /// </summary>
        public string OAuthQzoneAppKey {
            get { return oAuthQzoneAppKey;}
            set { oAuthQzoneAppKey=value;}
        }
        /// <summary>
        /// A stored count, not computed from any collection; it changes only when a caller assigns
        /// a new value.
        /// </summary>
        private int userCount;
        /// <summary>
        /// 用户总数
        /// </summary>
        public int UserCount {
            get { return userCount;}
            set { userCount=value;}
        }
        private bool rssEnabled;
        /// <summary>
        /// RSS启用
        /// </summary>
        public bool RssEnabled {
            get { return rssEnabled;}
            set { rssEnabled=value;}
        }
        private int rssRowCount;
        /// <summary>
        /// RSS条数
        /// </summary>
        public int RssRowCount {
            get { return rssRowCount;}
            set { rssRowCount=value;}
        }
        /// <summary>
        /// Another unnamed int code; the default 0 is what readers see if it is never assigned.
        /// </summary>
        private int rssShowType;
        /// <summary>
        /// RSS展现方式
        /// </summary>
        public int RssShowType {
            get { return rssShowType;}
            set { rssShowType=value;}
        }
        /// <summary>
        /// Accepts 0 or negative values unchanged, so any code that divides by it or uses it as a
        /// page length must handle those cases.
        /// </summary>
        private int pageSize;
        /// <summary>
        /// 分页大小
        /// </summary>
        public int PageSize {
            get { return pageSize;}
            set { pageSize=value;}
        }
        private int postCount;
        /// <summary>
        /// 文章总数
        /// </summary>
        public int PostCount {
            get { return postCount;}
            set { postCount=value;}
        }
        private bool commentEnabled;
        /// <summary>
        /// 评论功能开启
        /// </summary>
        public bool CommentEnabled {
            get { return commentEnabled;}
            set { commentEnabled=value;}
        }
        /// <summary>
        /// CommentSort and CommentAudit are int codes rather than enums or bools, so any int can be
        /// stored, including values no reader expects.
        /// </summary>
        private int commentSort;
        /// <summary>
        /// 评论顺序
        /// </summary>
        public int CommentSort {
            get { return commentSort;}
            set { commentSort=value;}
        }
        private int commentPageSize;
        /// <summary>
        /// 评论每页条数
        /// </summary>
        public int CommentPageSize {
            get { return commentPageSize;}
            set { commentPageSize=value;}
        }
        private int commentAudit;
        /// <summary>
        /// 评论审核
        /// </summary>
        public int CommentAudit {
            get { return commentAudit;}
            set { commentAudit=value;}
        }
        /// <summary>
        /// A single string rather than a list; how the words inside it are separated is not decided
        /// by this class.
        /// </summary>
        private string commentDirty;
        /// <summary>
        /// 评论非法词
        /// </summary>
        public string CommentDirty {
            get { return commentDirty;}
            set { commentDirty=value;}
        }
        private int commentCount;
        /// <summary>
        /// 总评论数
        /// </summary>
        public int CommentCount {
            get { return commentCount;}
            set { commentCount=value;}
        }
        private bool picMaskEnabled;
        /// <summary>
        /// 图片水印启用
        /// </summary>
        public bool PicMaskEnabled {
            get { return picMaskEnabled;}
            set { picMaskEnabled=value;}
        }
        private string picMaskFile;
        /// <summary>
        /// 水印文件
        /// </summary>
        public string PicMaskFile {
            get { return picMaskFile;}
            set { picMaskFile=value;}
        }
        /// <summary>
        /// An integer position code with no named values here; PicQuality below is likewise an
        /// unchecked int.
        /// </summary>
        private int picMaskPos;
        /// <summary>
        /// 水印位置
        /// </summary>
        public int PicMaskPos {
            get { return picMaskPos;}
            set { picMaskPos=value;}
        }
        private int picQuality;
        /// <summary>
        /// 质量系数
        /// </summary>
        public int PicQuality {
            get { return picQuality;}
            set { picQuality=value;}
        }
        /// <summary>
        /// UpfileCount is an int while UpfileSize is a long, so the size can exceed int.MaxValue
        /// (2147483647) without overflow.
        /// </summary>
        private int upfileCount;
        /// <summary>
        /// 附件数量
        /// </summary>
        public int UpfileCount {
            get { return upfileCount;}
            set { upfileCount=value;}
        }
        private long upfileSize;
        /// <summary>
        /// 附件容量
        /// </summary>
        public long UpfileSize {
            get { return upfileSize;}
            set { upfileSize=value;}
        }
        /// <summary>
        /// JobCount and JobTryCount default to 0 and accept any int.
        /// </summary>
        private int jobCount;
        /// <summary>
        /// 作业总数
        /// </summary>
        public int JobCount {
            get { return jobCount;}
            set { jobCount=value;}
        }
        private int jobTryCount;
        /// <summary>
        /// 重复次数
        /// </summary>
        public int JobTryCount {
            get { return jobTryCount;}
            set { jobTryCount=value;}
        }
        /// <summary>
        /// CodeHead and CodeFoot hold raw strings that are returned exactly as stored; the
        /// properties do no encoding or trimming.
        /// </summary>
        private string codeHead;
        /// <summary>
        /// 自定义头部
        /// </summary>
        public string CodeHead {
            get { return codeHead;}
            set { codeHead=value;}
        }
        private string codeFoot;
        /// <summary>
        /// 自定义底部
        /// </summary>
        public string CodeFoot {
            get { return codeFoot;}
            set { codeFoot=value;}
        }
        /// <summary>
        /// Non-nullable, so an unassigned value reads as DateTime.MinValue rather than null.
        /// </summary>
        private DateTime createDate;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate {
            get { return createDate;}
            set { createDate=value;}
        }
    }

}
