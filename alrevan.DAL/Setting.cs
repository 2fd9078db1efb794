/*
 * Loads and saves the site-wide configuration kept as a single row of alrevan_Setting. The table
 * has no key column, so each statement works on the whole table: Get reads the first row its
 * unfiltered SELECT returns and fills a fresh Model.Setting through FillItem, Update rewrites the
 * editable columns of every row, and Delete empties the table. Insert has to run once to create
 * the row, because Update against an empty table changes nothing and returns 0. Each call opens
 * and disposes its own connection, and the class keeps no state of its own.
 */
#region

using System;
using System.Data;
using alrevan.DBUtility;

#endregion

namespace alrevan.DAL
{
    /// <summary>
    /// Static data access for the alrevan_Setting table (配置信息，只有一行). Each method opens its own connection through
    /// DbBase.GetDb(), so the provider of the connection string decides (SQLite or SQL Server).
    /// </summary>
    public static class Setting
    {
        #region 静态常量

        /// <summary>
        /// Names FillItem passes to the Reader helpers; each must appear in SQL_FIELD. None of them
        /// is an ID column, and rows are never selected by key.
        /// </summary>
        public const string SITENAME = "SiteName";
        public const string SITEURL = "SiteUrl";
        public const string SITEENABLED = "SiteEnabled";
        public const string METAKEYWORD = "MetaKeyWord";
        public const string METADESCR = "MetaDescr";
        public const string THEME = "Theme";
        public const string WAPTHEME = "WapTheme";
        public const string WAPENABLED = "WapEnabled";
        public const string WAPDOMAIN = "WapDomain";
        public const string AUTHCODEENABLED = "AuthcodeEnabled";
        public const string MAPENABLED = "MapEnabled";
        public const string MAPROWCOUNT = "MapRowCount";
        public const string TOTALTYPE = "TotalType";
        public const string CACHEENABLED = "CacheEnabled";
        public const string CACHEEXPIRE = "CacheExpire";
        public const string CACHETYPE = "CacheType";
        public const string OAUTHQZONEENABLED = "OAuthQzoneEnabled";
        public const string OAUTHQZONEAPPID = "OAuthQzoneAppID";
        public const string OAUTHQZONEAPPKEY = "OAuthQzoneAppKey";
        public const string USERCOUNT = "UserCount";
        public const string RSSENABLED = "RssEnabled";
        public const string RSSROWCOUNT = "RssRowCount";
        public const string RSSSHOWTYPE = "RssShowType";
        public const string PAGESIZE = "PageSize";
        public const string POSTCOUNT = "PostCount";
        public const string COMMENTENABLED = "CommentEnabled";
        public const string COMMENTSORT = "CommentSort";
        public const string COMMENTPAGESIZE = "CommentPageSize";
        public const string COMMENTAUDIT = "CommentAudit";
        public const string COMMENTDIRTY = "CommentDirty";
        public const string COMMENTCOUNT = "CommentCount";
        public const string PICMASKENABLED = "PicMaskEnabled";
        public const string PICMASKFILE = "PicMaskFile";
        public const string PICMASKPOS = "PicMaskPos";
        public const string PICQUALITY = "PicQuality";
        public const string UPFILECOUNT = "UpfileCount";
        /// <summary>
        /// UpfileSize is the only setting read and bound as a 64-bit value.
        /// </summary>
        public const string UPFILESIZE = "UpfileSize";
        public const string JOBCOUNT = "JobCount";
        public const string JOBTRYCOUNT = "JobTryCount";
        public const string CODEHEAD = "CodeHead";
        public const string CODEFOOT = "CodeFoot";
        public const string CREATEDATE = "CreateDate";

        // SQL
        public const string SQL_TABLE = "alrevan_Setting";

        /// <summary>
        /// All 42 columns that FillItem reads. Lookups go by name, so the order here does not
        /// matter, but every name must be present.
        /// </summary>
        public const string SQL_FIELD =
            "SiteName,SiteUrl,SiteEnabled,MetaKeyWord,MetaDescr,Theme,WapTheme,WapEnabled,WapDomain,AuthcodeEnabled,MapEnabled,MapRowCount,TotalType,CacheEnabled,CacheExpire,CacheType,OAuthQzoneEnabled,OAuthQzoneAppID,OAuthQzoneAppKey,UserCount,RssEnabled,RssRowCount,RssShowType,PageSize,PostCount,CommentEnabled,CommentSort,CommentPageSize,CommentAudit,CommentDirty,CommentCount,PicMaskEnabled,PicMaskFile,PicMaskPos,PicQuality,UpfileCount,UpfileSize,JobCount,JobTryCount,CodeHead,CodeFoot,CreateDate";

        /// <summary>
        /// There is no WHERE clause and no ORDER BY: with more than one row in the table, the
        /// database decides which row Get sees first.
        /// </summary>
        public const string SQL_SELECT =
            "SELECT " + SQL_FIELD + " FROM " + SQL_TABLE;

        /// <summary>
        /// Writes 41 columns, every one except CreateDate, including the counters that Update never
        /// touches, so the values an inserted item carries for UserCount, PostCount, CommentCount,
        /// UpfileCount, UpfileSize, JobCount and JobTryCount become the starting counts.
        /// </summary>
        public const string SQL_INSERT =
            "INSERT INTO alrevan_Setting (SiteName,SiteUrl,SiteEnabled,MetaKeyWord,MetaDescr,Theme,WapTheme,WapEnabled,WapDomain,AuthcodeEnabled,MapEnabled,MapRowCount,TotalType,CacheEnabled,CacheExpire,CacheType,OAuthQzoneEnabled,OAuthQzoneAppID,OAuthQzoneAppKey,UserCount,RssEnabled,RssRowCount,RssShowType,PageSize,PostCount,CommentEnabled,CommentSort,CommentPageSize,CommentAudit,CommentDirty,CommentCount,PicMaskEnabled,PicMaskFile,PicMaskPos,PicQuality,UpfileCount,UpfileSize,JobCount,JobTryCount,CodeHead,CodeFoot) VALUES (@SiteName,@SiteUrl,@SiteEnabled,@MetaKeyWord,@MetaDescr,@Theme,@WapTheme,@WapEnabled,@WapDomain,@AuthcodeEnabled,@MapEnabled,@MapRowCount,@TotalType,@CacheEnabled,@CacheExpire,@CacheType,@OAuthQzoneEnabled,@OAuthQzoneAppID,@OAuthQzoneAppKey,@UserCount,@RssEnabled,@RssRowCount,@RssShowType,@PageSize,@PostCount,@CommentEnabled,@CommentSort,@CommentPageSize,@CommentAudit,@CommentDirty,@CommentCount,@PicMaskEnabled,@PicMaskFile,@PicMaskPos,@PicQuality,@UpfileCount,@UpfileSize,@JobCount,@JobTryCount,@CodeHead,@CodeFoot)";

        /// <summary>
        /// Sets 34 columns and has no WHERE clause, so it applies to every row in the table; Update
        /// runs it as it stands.
        /// </summary>
        public const string SQL_UPDATE =
            "UPDATE alrevan_Setting SET SiteName = @SiteName,SiteUrl = @SiteUrl,SiteEnabled = @SiteEnabled,MetaKeyWord = @MetaKeyWord,MetaDescr = @MetaDescr,Theme = @Theme,WapTheme = @WapTheme,WapEnabled = @WapEnabled,WapDomain = @WapDomain,AuthcodeEnabled = @AuthcodeEnabled,MapEnabled = @MapEnabled,MapRowCount = @MapRowCount,TotalType = @TotalType,CacheEnabled = @CacheEnabled,CacheExpire = @CacheExpire,CacheType = @CacheType,OAuthQzoneEnabled = @OAuthQzoneEnabled,OAuthQzoneAppID = @OAuthQzoneAppID,OAuthQzoneAppKey = @OAuthQzoneAppKey,RssEnabled = @RssEnabled,RssRowCount = @RssRowCount,RssShowType = @RssShowType,PageSize = @PageSize,CommentEnabled = @CommentEnabled,CommentSort = @CommentSort,CommentPageSize = @CommentPageSize,CommentAudit = @CommentAudit,CommentDirty = @CommentDirty,PicMaskEnabled = @PicMaskEnabled,PicMaskFile = @PicMaskFile,PicMaskPos = @PicMaskPos,PicQuality = @PicQuality,CodeHead = @CodeHead,CodeFoot = @CodeFoot";

        /// <summary>
        /// Removes every row; Delete runs it without a filter, after which Get returns null until
        /// Insert creates a row again.
        /// </summary>
        public const string SQL_DELETE = "DELETE FROM alrevan_Setting";

        #endregion

        /// <summary>
        /// Nullable columns are set only when not DBNull, so a NULL keeps the item's prior value.
        /// </summary>
        public static void FillItem(IDataReader reader, Model.Setting item)
        {
            // String columns take the DBNull guard, while every Boolean and number below is read
            // unguarded and overwrites the item on each call.
            if (!Reader.IsDBNull(reader, SITENAME))
                item.SiteName = Reader.GetString(reader, SITENAME);
            if (!Reader.IsDBNull(reader, SITEURL))
                item.SiteUrl = Reader.GetString(reader, SITEURL);
            item.SiteEnabled = Reader.GetBoolean(reader, SITEENABLED);
            if (!Reader.IsDBNull(reader, METAKEYWORD))
                item.MetaKeyWord = Reader.GetString(reader, METAKEYWORD);
            if (!Reader.IsDBNull(reader, METADESCR))
                item.MetaDescr = Reader.GetString(reader, METADESCR);
            if (!Reader.IsDBNull(reader, THEME))
                item.Theme = Reader.GetString(reader, THEME);
            if (!Reader.IsDBNull(reader, WAPTHEME))
                item.WapTheme = Reader.GetString(reader, WAPTHEME);
            item.WapEnabled = Reader.GetBoolean(reader, WAPENABLED);
            if (!Reader.IsDBNull(reader, WAPDOMAIN))
                item.WapDomain = Reader.GetString(reader, WAPDOMAIN);
            item.AuthcodeEnabled = Reader.GetBoolean(reader, AUTHCODEENABLED);
            item.MapEnabled = Reader.GetBoolean(reader, MAPENABLED);
            item.MapRowCount = Reader.GetInt32(reader, MAPROWCOUNT);
            item.TotalType = Reader.GetInt32(reader, TOTALTYPE);
            item.CacheEnabled = Reader.GetBoolean(reader, CACHEENABLED);
            item.CacheExpire = Reader.GetInt32(reader, CACHEEXPIRE);
            item.CacheType = Reader.GetInt32(reader, CACHETYPE);
            item.OAuthQzoneEnabled = Reader.GetBoolean(reader, OAUTHQZONEENABLED);
            if (!Reader.IsDBNull(reader, OAUTHQZONEAPPID))
                item.OAuthQzoneAppID = Reader.GetString(reader, OAUTHQZONEAPPID);
            if (!Reader.IsDBNull(reader, OAUTHQZONEAPPKEY))
                item.OAuthQzoneAppKey = Reader.GetString(reader, OAUTHQZONEAPPKEY);
            // UserCount, PostCount and the other counters are filled from the row, but Update
            // never writes them back, so changing these properties on the item and calling Update
            // does not store them.
            item.UserCount = Reader.GetInt32(reader, USERCOUNT);
            item.RssEnabled = Reader.GetBoolean(reader, RSSENABLED);
            item.RssRowCount = Reader.GetInt32(reader, RSSROWCOUNT);
            item.RssShowType = Reader.GetInt32(reader, RSSSHOWTYPE);
            item.PageSize = Reader.GetInt32(reader, PAGESIZE);
            item.PostCount = Reader.GetInt32(reader, POSTCOUNT);
            item.CommentEnabled = Reader.GetBoolean(reader, COMMENTENABLED);
            item.CommentSort = Reader.GetInt32(reader, COMMENTSORT);
            item.CommentPageSize = Reader.GetInt32(reader, COMMENTPAGESIZE);
            item.CommentAudit = Reader.GetInt32(reader, COMMENTAUDIT);
            if (!Reader.IsDBNull(reader, COMMENTDIRTY))
                item.CommentDirty = Reader.GetString(reader, COMMENTDIRTY);
            item.CommentCount = Reader.GetInt32(reader, COMMENTCOUNT);
            item.PicMaskEnabled = Reader.GetBoolean(reader, PICMASKENABLED);
            if (!Reader.IsDBNull(reader, PICMASKFILE))
                item.PicMaskFile = Reader.GetString(reader, PICMASKFILE);
            item.PicMaskPos = Reader.GetInt32(reader, PICMASKPOS);
            item.PicQuality = Reader.GetInt32(reader, PICQUALITY);
            item.UpfileCount = Reader.GetInt32(reader, UPFILECOUNT);
            // Read with GetInt64, so Model.Setting.UpfileSize takes a long, and Insert binds it as
            // one.
            item.UpfileSize = Reader.GetInt64(reader, UPFILESIZE);
            item.JobCount = Reader.GetInt32(reader, JOBCOUNT);
            item.JobTryCount = Reader.GetInt32(reader, JOBTRYCOUNT);
            if (!Reader.IsDBNull(reader, CODEHEAD))
                item.CodeHead = Reader.GetString(reader, CODEHEAD);
            if (!Reader.IsDBNull(reader, CODEFOOT))
                item.CodeFoot = Reader.GetString(reader, CODEFOOT);
            // CreateDate is read but written by neither Insert nor Update, so any value it holds
            // is set outside this class.
            item.CreateDate = Reader.GetDateTime(reader, CREATEDATE);
        }

        /// <summary>
        /// Runs the insert with ExecuteNonQuery and discards the row count; there is no key column
        /// to read back. Each call adds another row, and with two rows Update and Delete act on
        /// both while Get returns only one of them.
        /// </summary>
        public static void Insert(Model.Setting item)
        {
            using (IDb db = DbBase.GetDb())
                db.ExecuteNonQuery(SQL_INSERT,
                    db.CreateParameter("SiteName", item.SiteName),
                    db.CreateParameter("SiteUrl", item.SiteUrl),
                    db.CreateParameter("SiteEnabled", item.SiteEnabled),
                    db.CreateParameter("MetaKeyWord", item.MetaKeyWord),
                    db.CreateParameter("MetaDescr", item.MetaDescr),
                    db.CreateParameter("Theme", item.Theme),
                    db.CreateParameter("WapTheme", item.WapTheme),
                    db.CreateParameter("WapEnabled", item.WapEnabled),
                    db.CreateParameter("WapDomain", item.WapDomain),
                    db.CreateParameter("AuthcodeEnabled", item.AuthcodeEnabled),
                    db.CreateParameter("MapEnabled", item.MapEnabled),
                    db.CreateParameter("MapRowCount", item.MapRowCount),
                    db.CreateParameter("TotalType", item.TotalType),
                    db.CreateParameter("CacheEnabled", item.CacheEnabled),
                    db.CreateParameter("CacheExpire", item.CacheExpire),
                    db.CreateParameter("CacheType", item.CacheType),
                    db.CreateParameter("OAuthQzoneEnabled", item.OAuthQzoneEnabled),
                    db.CreateParameter("OAuthQzoneAppID", item.OAuthQzoneAppID),
                    db.CreateParameter("OAuthQzoneAppKey", item.OAuthQzoneAppKey),
                    db.CreateParameter("UserCount", item.UserCount),
                    db.CreateParameter("RssEnabled", item.RssEnabled),
                    db.CreateParameter("RssRowCount", item.RssRowCount),
                    db.CreateParameter("RssShowType", item.RssShowType),
                    db.CreateParameter("PageSize", item.PageSize),
                    db.CreateParameter("PostCount", item.PostCount),
                    db.CreateParameter("CommentEnabled", item.CommentEnabled),
                    db.CreateParameter("CommentSort", item.CommentSort),
                    db.CreateParameter("CommentPageSize", item.CommentPageSize),
                    db.CreateParameter("CommentAudit", item.CommentAudit),
                    db.CreateParameter("CommentDirty", item.CommentDirty),
                    db.CreateParameter("CommentCount", item.CommentCount),
                    db.CreateParameter("PicMaskEnabled", item.PicMaskEnabled),
                    db.CreateParameter("PicMaskFile", item.PicMaskFile),
                    db.CreateParameter("PicMaskPos", item.PicMaskPos),
                    db.CreateParameter("PicQuality", item.PicQuality),
                    db.CreateParameter("UpfileCount", item.UpfileCount),
                    db.CreateParameter("UpfileSize", item.UpfileSize),
                    db.CreateParameter("JobCount", item.JobCount),
                    db.CreateParameter("JobTryCount", item.JobTryCount),
                    db.CreateParameter("CodeHead", item.CodeHead),
                    db.CreateParameter("CodeFoot", item.CodeFoot));
        }

        /// <summary>
        /// Returns null when the table holds no row.
        /// </summary>
        public static Model.Setting Get()
        {
            // The SELECT is unfiltered; the nested usings dispose the reader before its connection
            // even when FillItem throws.
            using (IDb db = DbBase.GetDb())
            using (IDataReader reader = db.ExecuteReader(SQL_SELECT))
            {
                // Only the first row is used; an empty table yields null, which callers must
                // handle before reading any setting.
                if (!reader.Read()) return null;
                // A fresh Model.Setting means that a NULL string column leaves the model's default
                // in place.
                var item = new Model.Setting();
                FillItem(reader, item);
                return item;
            }
        }

        /// <summary>
        /// The counters and CreateDate are left out: they change through the Sumup methods and
        /// the inserts of posts, comments, users, jobs and applications.
        /// </summary>
        public static int Update(Model.Setting item)
        {
            // The result is the number of rows changed: 1 for the usual single row, or 0 when the
            // table is empty, in which case nothing is saved and Insert must run first. Every
            // listed column is overwritten from the item, so the item should come from Get and be
            // changed in place.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_UPDATE,
                    db.CreateParameter("SiteName", item.SiteName),
                    db.CreateParameter("SiteUrl", item.SiteUrl),
                    db.CreateParameter("SiteEnabled", item.SiteEnabled),
                    db.CreateParameter("MetaKeyWord", item.MetaKeyWord),
                    db.CreateParameter("MetaDescr", item.MetaDescr),
                    db.CreateParameter("Theme", item.Theme),
                    db.CreateParameter("WapTheme", item.WapTheme),
                    db.CreateParameter("WapEnabled", item.WapEnabled),
                    db.CreateParameter("WapDomain", item.WapDomain),
                    db.CreateParameter("AuthcodeEnabled", item.AuthcodeEnabled),
                    db.CreateParameter("MapEnabled", item.MapEnabled),
                    db.CreateParameter("MapRowCount", item.MapRowCount),
                    db.CreateParameter("TotalType", item.TotalType),
                    db.CreateParameter("CacheEnabled", item.CacheEnabled),
                    db.CreateParameter("CacheExpire", item.CacheExpire),
                    db.CreateParameter("CacheType", item.CacheType),
                    db.CreateParameter("OAuthQzoneEnabled", item.OAuthQzoneEnabled),
                    db.CreateParameter("OAuthQzoneAppID", item.OAuthQzoneAppID),
                    db.CreateParameter("OAuthQzoneAppKey", item.OAuthQzoneAppKey),
                    db.CreateParameter("RssEnabled", item.RssEnabled),
                    db.CreateParameter("RssRowCount", item.RssRowCount),
                    db.CreateParameter("RssShowType", item.RssShowType),
                    db.CreateParameter("PageSize", item.PageSize),
                    db.CreateParameter("CommentEnabled", item.CommentEnabled),
                    db.CreateParameter("CommentSort", item.CommentSort),
                    db.CreateParameter("CommentPageSize", item.CommentPageSize),
                    db.CreateParameter("CommentAudit", item.CommentAudit),
                    db.CreateParameter("CommentDirty", item.CommentDirty),
                    db.CreateParameter("PicMaskEnabled", item.PicMaskEnabled),
                    db.CreateParameter("PicMaskFile", item.PicMaskFile),
                    db.CreateParameter("PicMaskPos", item.PicMaskPos),
                    db.CreateParameter("PicQuality", item.PicQuality),
                    db.CreateParameter("CodeHead", item.CodeHead),
                    db.CreateParameter("CodeFoot", item.CodeFoot));
        }

        /// <summary>
        /// Takes no key: it empties the whole table and returns how many rows were removed, 0 if
        /// the table was already empty.
        /// </summary>
        public static int Delete()
        {
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_DELETE);
        }
    }
}
