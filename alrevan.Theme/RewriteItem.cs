using System.Data;
using alrevan.DBUtility;

namespace alrevan.Theme
{
    /// <summary>
    /// 伪静态地址：Type 1 栏目，2 文章，3 招聘；KeyID 为其编号
    /// </summary>
    public class RewriteItem
    {
        public int Type { get; set; }
        public int KeyID { get; set; }

        /// <summary>
        /// Finds the category, post or job whose Url is the requested path, or that path with one
        /// trailing '/', in that order; null when none has it.
        /// </summary>
        public static RewriteItem GetRewrite(string url)
        {
            using (IDb db = DbBase.GetDb())
            using (IDataReader reader = db.ExecuteReader(
                "SELECT 1 AS Type,CategoryID AS KeyID FROM alrevan_Category WHERE Url IN (@Url,@UrlSlash) " +
                "UNION ALL SELECT 2,PostID FROM alrevan_Post WHERE Url IN (@Url,@UrlSlash) " +
                "UNION ALL SELECT 3,JobID FROM alrevan_Job WHERE Url IN (@Url,@UrlSlash)",
                db.CreateParameter("Url", url), db.CreateParameter("UrlSlash", url + "/")))
            {
                if (!reader.Read()) return null;
                return new RewriteItem { Type = Reader.GetInt32(reader, "Type"), KeyID = Reader.GetInt32(reader, "KeyID") };
            }
        }
    }
}
