/*
 * Holds one user account record as a serializable object made of private fields behind
 * pass-through properties that store and return values without checks. This is the type returned
 * by the User property of the principal interface, so account flags and counters travel with the
 * signed-in identity. Unset members keep the defaults: 0, false, null, and DateTime.MinValue for
 * RegDate.
 */
using System;

namespace alrevan.Model {
    /// <summary>
    /// 用户表
    /// </summary>
    [Serializable]
    public class User:IUser {

        /// <summary>
        /// Defaults to 0; this class does not check for zero or for duplicate IDs.
        /// </summary>
        private int userID;
        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserID {
            get { return userID;}
            set { userID=value;}
        }
        private string userName;
        /// <summary>
        /// 登录账号
        /// </summary>
        public string UserName {
            get { return userName;}
            set { userName=value;}
        }
        /// <summary>
        /// The setter stores whatever string it receives and the getter returns it unchanged; this
        /// class performs no hashing or comparison.
        /// </summary>
        private string passWord;
        /// <summary>
        /// 登录密码
        /// </summary>
        public string PassWord {
            get { return passWord;}
            set { passWord=value;}
        }
        /// <summary>
        /// Null when no value has been assigned; the class does not tie it to UserName.
        /// </summary>
        private string oAuthQzoneID;
        /// <summary>
        /// 腾讯登录标识
        /// </summary>
        public string OAuthQzoneID {
            get { return oAuthQzoneID;}
            set { oAuthQzoneID=value;}
        }
        private string realName;
        /// <summary>
        /// 用户昵称
        /// </summary>
        public string RealName {
            get { return realName;}
            set { realName=value;}
        }
        private string email;
        /// <summary>
        /// 电邮地址
        /// </summary>
        public string Email {
            get { return email;}
            set { email=value;}
        }
        private string description;
        /// <summary>
        /// 站长寄语
        /// </summary>
        public string Description {
            get { return description;}
            set { description=value;}
        }
        /// <summary>
        /// IsLock and IsAdmin both default to false, so a newly built User is unlocked and not an
        /// administrator until they are set.
        /// </summary>
        private bool isLock;
        /// <summary>
        /// 账户关闭
        /// </summary>
        public bool IsLock {
            get { return isLock;}
            set { isLock=value;}
        }
        private bool isAdmin;
        /// <summary>
        /// 网站管理员
        /// </summary>
        public bool IsAdmin {
            get { return isAdmin;}
            set { isAdmin=value;}
        }
        /// <summary>
        /// These are stored counters, not derived values; they change only when a caller assigns
        /// them, and as ints they also allow negative values.
        /// </summary>
        private int postCount;
        /// <summary>
        /// 文章数量
        /// </summary>
        public int PostCount {
            get { return postCount;}
            set { postCount=value;}
        }
        private int commentCount;
        /// <summary>
        /// 评论数量
        /// </summary>
        public int CommentCount {
            get { return commentCount;}
            set { commentCount=value;}
        }
        private int loginCount;
        /// <summary>
        /// 登录次数
        /// </summary>
        public int LoginCount {
            get { return loginCount;}
            set { loginCount=value;}
        }
        /// <summary>
        /// A plain string with no format check, so any text can be stored here, not only a valid
        /// address.
        /// </summary>
        private string lastIP;
        /// <summary>
        /// 最后登录IP
        /// </summary>
        public string LastIP {
            get { return lastIP;}
            set { lastIP=value;}
        }
        /// <summary>
        /// Nullable, unlike RegDate: null can mark that no access has been recorded, while an unset
        /// RegDate reads as DateTime.MinValue.
        /// </summary>
        private DateTime? lastDate;
        /// <summary>
        /// 最后访问时间
        /// </summary>
        public DateTime? LastDate {
            get { return lastDate;}
            set { lastDate=value;}
        }
        private string regIP;
        /// <summary>
        /// 注册地点
        /// </summary>
        public string RegIP {
            get { return regIP;}
            set { regIP=value;}
        }
        private DateTime regDate;
        /// <summary>
        /// 注册时间
        /// </summary>
        public DateTime RegDate {
            get { return regDate;}
            set { regDate=value;}
        }
	}

}
