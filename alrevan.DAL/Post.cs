/*
 * Maps rows of the alrevan_Post table to Model.Post objects and back through parameterized SQL
 * built from the constants below. GetByPostID runs SQL_SELECT with a key filter and hands the
 * current reader row to FillItem, which looks up each column by the name constants. Insert and
 * Update bind item properties to the @ placeholders of SQL_INSERT and SQL_UPDATE and append the
 * identity query or the key filter at call time. The class holds nothing but constants, so calls
 * share no state and need no set order.
 */
#region

using System;
using System.Data;
using alrevan.DBUtility;

#endregion

namespace alrevan.DAL
{
    /// <summary>
    /// Static data access for the alrevan_Post table (文章). Each method opens its own connection through
    /// DbBase.GetDb(), so the provider of the connection string decides (SQLite or SQL Server).
    /// </summary>
    public static class Post
    {
        #region 静态常量

        /// <summary>
        /// Names FillItem passes to the Reader helpers for each lookup; each must match a column
        /// that SQL_SELECT returns, because columns are found by name rather than by position.
        /// </summary>
        public const string POSTID = "PostID";
        public const string CATEGORYID = "CategoryID";
        public const string USERID = "UserID";
        public const string URL = "Url";
        public const string REWRITE = "Rewrite";
        public const string THEME = "Theme";
        public const string FACE = "Face";
        public const string TITLE = "Title";
        public const string TITLESTYLE = "TitleStyle";
        public const string TITLECOLOR = "TitleColor";
        public const string SUMMARY = "Summary";
        public const string CONTENT = "Content";
        public const string SOURCE = "Source";
        public const string AUTHOR = "Author";
        public const string TAGS = "Tags";
        public const string ENABLED = "Enabled";
        public const string ISTOP = "IsTop";
        public const string ISHIDE = "IsHide";
        public const string ISPIC = "IsPic";
        public const string ISFACE = "IsFace";
        public const string VIEWCOUNT = "ViewCount";
        public const string COMMENTENABLED = "CommentEnabled";
        public const string COMMENTCOUNT = "CommentCount";
        public const string LASTDATE = "LastDate";
        public const string POSTDATE = "PostDate";

        // SQL
        public const string SQL_TABLE = "alrevan_Post";

        /// <summary>
        /// All 25 columns that FillItem reads; dropping one here leaves FillItem asking the reader
        /// for a column the query no longer returns.
        /// </summary>
        public const string SQL_FIELD =
            "PostID,CategoryID,UserID,Url,Rewrite,Theme,Face,Title,TitleStyle,TitleColor,Summary,Content,Source,Author,Tags,Enabled,IsTop,IsHide,IsPic,IsFace,ViewCount,CommentEnabled,CommentCount,LastDate,PostDate";

        /// <summary>
        /// Carries no WHERE clause of its own; callers append one, and GetByPostID qualifies the
        /// key with the table name.
        /// </summary>
        public const string SQL_SELECT =
            "SELECT " + SQL_FIELD + " FROM " + SQL_TABLE;

        /// <summary>
        /// PostID, LastDate and PostDate are not in the column list, so the item's values for them
        /// are never sent; PostID comes back from the identity query that Insert appends after this
        /// statement.
        /// </summary>
        public const string SQL_INSERT =
            "INSERT INTO alrevan_Post (CategoryID,UserID,Url,Rewrite,Theme,Face,Title,TitleStyle,TitleColor,Summary,Content,Source,Author,Tags,Enabled,IsTop,IsHide,IsPic,IsFace,ViewCount,CommentEnabled,CommentCount) VALUES (@CategoryID,@UserID,@Url,@Rewrite,@Theme,@Face,@Title,@TitleStyle,@TitleColor,@Summary,@Content,@Source,@Author,@Tags,@Enabled,@IsTop,@IsHide,@IsPic,@IsFace,@ViewCount,@CommentEnabled,@CommentCount)";

        /// <summary>
        /// Leaves out PostID, UserID, ViewCount, CommentCount, LastDate and PostDate, so Update
        /// never changes a post's owner, counters or dates even when the item holds new values. It
        /// has no WHERE clause, so run bare it would set every row; Update appends the PostID
        /// filter.
        /// </summary>
        public const string SQL_UPDATE =
            "UPDATE alrevan_Post SET CategoryID = @CategoryID,Url = @Url,Rewrite = @Rewrite,Theme = @Theme,Face = @Face,Title = @Title,TitleStyle = @TitleStyle,TitleColor = @TitleColor,Summary = @Summary,Content = @Content,Source = @Source,Author = @Author,Tags = @Tags,Enabled = @Enabled,IsTop = @IsTop,IsHide = @IsHide,IsPic = @IsPic,IsFace = @IsFace,CommentEnabled = @CommentEnabled";

        /// <summary>
        /// Without a WHERE clause this deletes every post; Delete adds the PostID filter before
        /// running it.
        /// </summary>
        public const string SQL_DELETE = "DELETE FROM alrevan_Post";

        #endregion

        /// <summary>
        /// Nullable columns are set only when not DBNull, so a NULL keeps the item's prior value.
        /// </summary>
        public static void FillItem(IDataReader reader, Model.Post item)
        {
            // PostID, TitleStyle, the six Boolean flags, ViewCount, CommentCount and both dates
            // are assigned with no DBNull check, so every call overwrites them on the item.
            item.PostID = Reader.GetInt32(reader, POSTID);
            // CategoryID and UserID are guarded like the strings, so a NULL category or owner
            // leaves the item's current ID in place; on the fresh item from GetByPostID that is
            // the model's default.
            if (!Reader.IsDBNull(reader, CATEGORYID))
                item.CategoryID = Reader.GetInt32(reader, CATEGORYID);
            if (!Reader.IsDBNull(reader, USERID))
                item.UserID = Reader.GetInt32(reader, USERID);
            if (!Reader.IsDBNull(reader, URL))
                item.Url = Reader.GetString(reader, URL);
            if (!Reader.IsDBNull(reader, REWRITE))
                item.Rewrite = Reader.GetString(reader, REWRITE);
            if (!Reader.IsDBNull(reader, THEME))
                item.Theme = Reader.GetString(reader, THEME);
            if (!Reader.IsDBNull(reader, FACE))
                item.Face = Reader.GetString(reader, FACE);
            if (!Reader.IsDBNull(reader, TITLE))
                item.Title = Reader.GetString(reader, TITLE);
            item.TitleStyle = Reader.GetInt32(reader, TITLESTYLE);
            if (!Reader.IsDBNull(reader, TITLECOLOR))
                item.TitleColor = Reader.GetString(reader, TITLECOLOR);
            if (!Reader.IsDBNull(reader, SUMMARY))
                item.Summary = Reader.GetString(reader, SUMMARY);
            if (!Reader.IsDBNull(reader, CONTENT))
                item.Content = Reader.GetString(reader, CONTENT);
            if (!Reader.IsDBNull(reader, SOURCE))
                item.Source = Reader.GetString(reader, SOURCE);
            if (!Reader.IsDBNull(reader, AUTHOR))
                item.Author = Reader.GetString(reader, AUTHOR);
            if (!Reader.IsDBNull(reader, TAGS))
                item.Tags = Reader.GetString(reader, TAGS);
            item.Enabled = Reader.GetBoolean(reader, ENABLED);
            item.IsTop = Reader.GetBoolean(reader, ISTOP);
            item.IsHide = Reader.GetBoolean(reader, ISHIDE);
            item.IsPic = Reader.GetBoolean(reader, ISPIC);
            item.IsFace = Reader.GetBoolean(reader, ISFACE);
            item.ViewCount = Reader.GetInt32(reader, VIEWCOUNT);
            item.CommentEnabled = Reader.GetBoolean(reader, COMMENTENABLED);
            item.CommentCount = Reader.GetInt32(reader, COMMENTCOUNT);
            item.LastDate = Reader.GetDateTime(reader, LASTDATE);
            item.PostDate = Reader.GetDateTime(reader, POSTDATE);
        }

        /// <summary>
        /// The new PostID is read back on the same connection and set on the item.
        /// </summary>
        public static void Insert(Model.Post item)
        {
            // Convert.ToInt32 accepts whatever numeric type the identity scalar arrives as, such
            // as a long or a decimal; a value beyond int range throws OverflowException. ViewCount
            // and CommentCount are written from the item, so a new post starts with whatever
            // counts the caller set on it.
            using (IDb db = DbBase.GetDb())
                item.PostID = Convert.ToInt32(db.ExecuteScalar(SQL_INSERT + ";" + db.Identity,
                    db.CreateParameter("CategoryID", item.CategoryID),
                    db.CreateParameter("UserID", item.UserID),
                    db.CreateParameter("Url", item.Url),
                    db.CreateParameter("Rewrite", item.Rewrite),
                    db.CreateParameter("Theme", item.Theme),
                    db.CreateParameter("Face", item.Face),
                    db.CreateParameter("Title", item.Title),
                    db.CreateParameter("TitleStyle", item.TitleStyle),
                    db.CreateParameter("TitleColor", item.TitleColor),
                    db.CreateParameter("Summary", item.Summary),
                    db.CreateParameter("Content", item.Content),
                    db.CreateParameter("Source", item.Source),
                    db.CreateParameter("Author", item.Author),
                    db.CreateParameter("Tags", item.Tags),
                    db.CreateParameter("Enabled", item.Enabled),
                    db.CreateParameter("IsTop", item.IsTop),
                    db.CreateParameter("IsHide", item.IsHide),
                    db.CreateParameter("IsPic", item.IsPic),
                    db.CreateParameter("IsFace", item.IsFace),
                    db.CreateParameter("ViewCount", item.ViewCount),
                    db.CreateParameter("CommentEnabled", item.CommentEnabled),
                    db.CreateParameter("CommentCount", item.CommentCount)));
        }

        /// <summary>
        /// Returns null when no row has this PostID.
        /// </summary>
        public static Model.Post GetByPostID(int postID)
        {
            // The reader is opened inside the connection's using block, so it is disposed first
            // and the connection afterwards, also when FillItem throws.
            using (IDb db = DbBase.GetDb())
            using (IDataReader reader = db.ExecuteReader(SQL_SELECT + " WHERE alrevan_Post.PostID = @PostID",
                db.CreateParameter("PostID", postID)))
            {
                // Only the first row is read, so at most one post comes back for the key.
                if (!reader.Read()) return null;
                // A new item is filled, so guarded NULL columns keep the Model.Post defaults
                // rather than values left over from another object.
                var item = new Model.Post();
                FillItem(reader, item);
                return item;
            }
        }

        /// <summary>
        /// Returns the affected row count, 0 when PostID matches no row.
        /// </summary>
        public static int Update(Model.Post item)
        {
            // The PostID parameter feeds only the appended WHERE clause; the others match
            // SQL_UPDATE's placeholders one for one. Every listed column is overwritten from the
            // item, so the item should be loaded in full, for example through GetByPostID, before
            // it is changed and saved.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_UPDATE + " WHERE PostID = @PostID",
                    db.CreateParameter("PostID", item.PostID),
                    db.CreateParameter("CategoryID", item.CategoryID),
                    db.CreateParameter("Url", item.Url),
                    db.CreateParameter("Rewrite", item.Rewrite),
                    db.CreateParameter("Theme", item.Theme),
                    db.CreateParameter("Face", item.Face),
                    db.CreateParameter("Title", item.Title),
                    db.CreateParameter("TitleStyle", item.TitleStyle),
                    db.CreateParameter("TitleColor", item.TitleColor),
                    db.CreateParameter("Summary", item.Summary),
                    db.CreateParameter("Content", item.Content),
                    db.CreateParameter("Source", item.Source),
                    db.CreateParameter("Author", item.Author),
                    db.CreateParameter("Tags", item.Tags),
                    db.CreateParameter("Enabled", item.Enabled),
                    db.CreateParameter("IsTop", item.IsTop),
                    db.CreateParameter("IsHide", item.IsHide),
                    db.CreateParameter("IsPic", item.IsPic),
                    db.CreateParameter("IsFace", item.IsFace),
                    db.CreateParameter("CommentEnabled", item.CommentEnabled));
        }

        /// <summary>
        /// Returns the number of rows removed, 0 when the PostID matches nothing.
        /// </summary>
        public static int Delete(int postID)
        {
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_DELETE + " WHERE PostID = @PostID",
                    db.CreateParameter("PostID", postID));
        }
    }
}
