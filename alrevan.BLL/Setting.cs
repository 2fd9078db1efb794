/*
 * Handles the single site settings row. Get serves it from the ASP.NET application cache, and
 * Update, Delete and both Sumup methods remove the cached copy so the next Get reloads it. It also
 * holds constants other classes share: the session captcha key, the allowed upload and picture
 * extension patterns, and the upload folder path read from configuration. HasDirty checks text
 * against the comma-separated dirty word list, and the Sumup methods recount totals from the
 * tables and the upload folder.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Caching;
using alrevan.Common;
using alrevan.DBUtility;
using DT = alrevan.Model;
using IO = System.IO;

namespace alrevan.BLL
{
    /// <summary>
    /// 配置信息操作类。
    /// </summary>
    public class Setting
    {
        // Constants...
        /// <summary>
        /// 验证码会话键。
        /// </summary>
        public const string AUTHCODEKEY = "Authcode";
        /// <summary>
        /// 允许的上传文件格式。
        /// </summary>
        public const string ALLOWEDEXTS = @"\.(7z|aiff|asf|avi|bmp|csv|doc|fla|flv|gif|gz|gzip|jpeg|jpg|mid|mov|mp3|mp4|mpc|mpeg|mpg|ods|odt|pdf|png|ppt|pxd|qt|ram|rar|rm|rmi|rmvb|rtf|sdc|sitd|swf|sxc|sxw|tar|tgz|tif|tiff|txt|vsd|wav|wma|wmv|xls|xml|zip)$";
        /// <summary>
        /// 允许的图片格式。
        /// </summary>
        public const string ALLOWEDPICEXTS = @"\.(bmp|gif|jpeg|jpg|png)$";

        /// <summary>
        /// CACHE 键。
        /// </summary>
        private const string CACHEKEY = "Setting";

        /// <summary>
        /// 上传文件路径。
        /// </summary>
        public static string UPFILEPATH;

        // Constructors...
        static Setting()
        {
            // A blank Upfile setting falls back to "upfile"; "~" characters are trimmed from both
            // ends and the encoded path gets a leading slash. This runs once, when the class is
            // first used.
            UPFILEPATH = "/" + Utils.PathEncode(ConfigurationManager.AppSettings["Upfile"].IifNullOrWhiteSpace("upfile").Trim('~'));
        }

        // Methods...
        /// <summary>
        /// 插入。
        /// </summary>
        public void Insert(DT.Setting item)
        {
            DAL.Setting.Insert(item);
        }

        /// <summary>
        /// 取得配置信息。
        /// </summary>
        public DT.Setting Get()
        {
            // The cached item has no expiry, so it lives until RemoveCache or runtime eviction,
            // and every caller in between gets the same object.
            DT.Setting item = HttpRuntime.Cache.Get(CACHEKEY) as DT.Setting;
            if (item == null)
            {
                item = DAL.Setting.Get();
                HttpRuntime.Cache.Insert(CACHEKEY, item, null, Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration);
            }
            return item;
        }

        /// <summary>
        /// 更新。
        /// </summary>
        public int Update(DT.Setting item)
        {
            // The cache is cleared after the write, so a read in between cannot re-cache the old
            // row.
            int result = DAL.Setting.Update(item);
            RemoveCache();
            return result;
        }

        /// <summary>
        /// 删除。
        /// </summary>
        public int Delete()
        {
            // Clears the cache after the delete, in the same way Update does.
            int result = DAL.Setting.Delete();
            RemoveCache();
            return result;
        }

        /// <summary>
        /// 清理缓存。
        /// </summary>
        public void RemoveCache()
        {
            HttpRuntime.Cache.Remove(CACHEKEY);
        }

        /// <summary>
        /// 是否有脏词。
        /// </summary>
        public bool HasDirty(string s)
        {
            DT.Setting item = Get();

            // The list is split on commas and blank entries are skipped, so "a,,b" checks only a
            // and b. A match anywhere in the text counts, ignoring case, e.g. "bad" matches
            // "Badge".
            return Array.Exists<string>(item.CommentDirty.Split(','), c => {
                if (Text.IsNullOrWhiteSpace(c))
                    return false;

                return s.IndexOf(c, StringComparison.OrdinalIgnoreCase) > -1;
            });
        }

        /// <summary>
        /// 重新计算统计信息。
        /// </summary>
        public int Sumup()
        {
            using (IDb db = DbBase.GetDb())
            {
                // The cache is cleared after the recount, so a concurrent Get cannot re-cache the
                // old counts.
                int result = db.ExecuteNonQuery(
                    "UPDATE alrevan_Setting SET PostCount = (SELECT COUNT(0) FROM alrevan_Post)" +
                        ",CommentCount = (SELECT COUNT(0) FROM alrevan_Comment)" +
                        ",UserCount = (SELECT COUNT(0) FROM alrevan_User)" +
                        ",JobCount = (SELECT COUNT(0) FROM alrevan_Job)" +
                        ",JobTryCount = (SELECT COUNT(0) FROM alrevan_JobTry)"
                );
                RemoveCache();
                return result;
            }
        }

        /// <summary>
        /// 重新计算上传文件统计信息。
        /// </summary>
        public void SumupUpfile()
        {
            // Counts every file under the upload folder and its subfolders; when the folder does
            // not exist the stored values are left as they were.
            IO.DirectoryInfo dir = new IO.DirectoryInfo(HttpContext.Current.Server.MapPath(UPFILEPATH));
            if (!dir.Exists)
                return;

            int fileCount = 0;
            long fileSize = 0;
            foreach (IO.FileInfo file in dir.GetFiles("*", IO.SearchOption.AllDirectories))
            {
                fileCount++;
                fileSize += file.Length;
            }

            using (IDb db = DbBase.GetDb())
                db.ExecuteNonQuery("UPDATE alrevan_Setting SET UpfileCount = @UpfileCount,UpfileSize = @UpfileSize",
                    db.CreateParameter("UpfileCount", fileCount),
                    db.CreateParameter("UpfileSize", fileSize)
                );
            // The cache is cleared so the next Get shows the new file count and size.
            RemoveCache();
        }
    }
}
