/*
 * Maps rows of alrevan_Category to Model.Category objects and back, working on one row at a time,
 * found by its CategoryID. The SQL text is built from the constants in the first region. The
 * method that runs each statement appends the WHERE condition. Every read copies the row into a
 * fresh item through FillItem. Item values always go in as named parameters, and no state is kept
 * between calls.
 */
#region

using System;
using System.Data;
using alrevan.DBUtility;

#endregion

namespace alrevan.DAL
{
    /// <summary>
    /// Static data access for the alrevan_Category table (分类). Each method opens its own connection through
    /// DbBase.GetDb(), so the provider of the connection string decides (SQLite or SQL Server).
    /// </summary>
    public static class Category
    {
        #region 静态常量

        /// <summary>
        /// These are the column names that FillItem hands to Reader. Each one must stay equal to a
        /// column listed in SQL_FIELD, or a row read through SQL_SELECT will not supply it.
        /// </summary>
        public const string CATEGORYID = "CategoryID";
        public const string URL = "Url";
        public const string NAME = "Name";
        public const string RSSENABLED = "RssEnabled";
        public const string MAPENABLED = "MapEnabled";
        public const string REWRITE = "Rewrite";
        public const string HOMETHEME = "HomeTheme";
        public const string LISTTHEME = "ListTheme";
        public const string POSTTHEME = "PostTheme";
        public const string POSTCOUNT = "PostCount";
        public const string COMMENTCOUNT = "CommentCount";
        public const string DISPLAYORDER = "DisplayOrder";
        public const string CREATEDATE = "CreateDate";

        // SQL
        public const string SQL_TABLE = "alrevan_Category";

        /// <summary>
        /// This lists every column that FillItem reads, including CreateDate, which no insert or
        /// update ever writes.
        /// </summary>
        public const string SQL_FIELD =
            "CategoryID,Url,Name,RssEnabled,MapEnabled,Rewrite,HomeTheme,ListTheme,PostTheme,PostCount,CommentCount,DisplayOrder,CreateDate";

        public const string SQL_SELECT =
            "SELECT " + SQL_FIELD + " FROM " + SQL_TABLE;

        /// <summary>
        /// CategoryID and CreateDate are left out of the column list, so their values on a new row
        /// come from the table itself. PostCount and CommentCount are written only here, from the
        /// values the item holds when Insert runs.
        /// </summary>
        public const string SQL_INSERT =
            "INSERT INTO alrevan_Category (Url,Name,RssEnabled,MapEnabled,Rewrite,HomeTheme,ListTheme,PostTheme,PostCount,CommentCount,DisplayOrder) VALUES (@Url,@Name,@RssEnabled,@MapEnabled,@Rewrite,@HomeTheme,@ListTheme,@PostTheme,@PostCount,@CommentCount,@DisplayOrder)";

        /// <summary>
        /// This ends without a WHERE clause and never sets PostCount, CommentCount or CreateDate.
        /// Update appends the CategoryID condition; any other user of this text must append its
        /// own, or every row is changed.
        /// </summary>
        public const string SQL_UPDATE =
            "UPDATE alrevan_Category SET Url = @Url,Name = @Name,RssEnabled = @RssEnabled,MapEnabled = @MapEnabled,Rewrite = @Rewrite,HomeTheme = @HomeTheme,ListTheme = @ListTheme,PostTheme = @PostTheme,DisplayOrder = @DisplayOrder";

        /// <summary>
        /// Like SQL_UPDATE, this has no condition of its own; Delete adds the CategoryID filter.
        /// </summary>
        public const string SQL_DELETE = "DELETE FROM alrevan_Category";

        #endregion

        /// <summary>
        /// Nullable columns are set only when not DBNull, so a NULL keeps the item's prior value.
        /// </summary>
        public static void FillItem(IDataReader reader, Model.Category item)
        {
            // CategoryID, RssEnabled, MapEnabled, both counts, DisplayOrder and CreateDate are
            // read with no DBNull check, so the row must hold values for all of them.
            item.CategoryID = Reader.GetInt32(reader, CATEGORYID);
            if (!Reader.IsDBNull(reader, URL))
                item.Url = Reader.GetString(reader, URL);
            if (!Reader.IsDBNull(reader, NAME))
                item.Name = Reader.GetString(reader, NAME);
            item.RssEnabled = Reader.GetBoolean(reader, RSSENABLED);
            item.MapEnabled = Reader.GetBoolean(reader, MAPENABLED);
            if (!Reader.IsDBNull(reader, REWRITE))
                item.Rewrite = Reader.GetString(reader, REWRITE);
            if (!Reader.IsDBNull(reader, HOMETHEME))
                item.HomeTheme = Reader.GetString(reader, HOMETHEME);
            if (!Reader.IsDBNull(reader, LISTTHEME))
                item.ListTheme = Reader.GetString(reader, LISTTHEME);
            if (!Reader.IsDBNull(reader, POSTTHEME))
                item.PostTheme = Reader.GetString(reader, POSTTHEME);
            item.PostCount = Reader.GetInt32(reader, POSTCOUNT);
            item.CommentCount = Reader.GetInt32(reader, COMMENTCOUNT);
            item.DisplayOrder = Reader.GetInt32(reader, DISPLAYORDER);
            item.CreateDate = Reader.GetDateTime(reader, CREATEDATE);
        }

        /// <summary>
        /// The new CategoryID is read back on the same connection and set on the item.
        /// </summary>
        public static void Insert(Model.Category item)
        {
            // The insert and db.Identity go as one batch joined by ';'. Convert.ToInt32 accepts
            // whatever numeric type the provider returns, such as a long, and throws
            // OverflowException above Int32.MaxValue.
            using (IDb db = DbBase.GetDb())
                item.CategoryID = Convert.ToInt32(db.ExecuteScalar(SQL_INSERT + ";" + db.Identity,
                    db.CreateParameter("Url", item.Url),
                    db.CreateParameter("Name", item.Name),
                    db.CreateParameter("RssEnabled", item.RssEnabled),
                    db.CreateParameter("MapEnabled", item.MapEnabled),
                    db.CreateParameter("Rewrite", item.Rewrite),
                    db.CreateParameter("HomeTheme", item.HomeTheme),
                    db.CreateParameter("ListTheme", item.ListTheme),
                    db.CreateParameter("PostTheme", item.PostTheme),
                    db.CreateParameter("PostCount", item.PostCount),
                    db.CreateParameter("CommentCount", item.CommentCount),
                    db.CreateParameter("DisplayOrder", item.DisplayOrder)));
        }

        /// <summary>
        /// Returns null when no row has this CategoryID.
        /// </summary>
        public static Model.Category GetByCategoryID(int categoryID)
        {
            // The reader's using is nested inside the connection's, so the reader is disposed
            // first, before the connection it reads from.
            using (IDb db = DbBase.GetDb())
            using (IDataReader reader = db.ExecuteReader(SQL_SELECT + " WHERE alrevan_Category.CategoryID = @CategoryID",
                db.CreateParameter("CategoryID", categoryID)))
            {
                // Only the first matching row is read; any further rows are ignored.
                if (!reader.Read()) return null;
                // Because the item is fresh, NULL columns leave Model.Category's default values in
                // place.
                var item = new Model.Category();
                FillItem(reader, item);
                return item;
            }
        }

        /// <summary>
        /// Returns the affected row count, 0 when CategoryID matches no row.
        /// </summary>
        public static int Update(Model.Category item)
        {
            // Example: an item with CategoryID 7 runs the update with @CategoryID bound to 7 and
            // returns 1 when that row exists. The item's PostCount and CommentCount are not sent.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_UPDATE + " WHERE CategoryID = @CategoryID",
                    db.CreateParameter("CategoryID", item.CategoryID),
                    db.CreateParameter("Url", item.Url),
                    db.CreateParameter("Name", item.Name),
                    db.CreateParameter("RssEnabled", item.RssEnabled),
                    db.CreateParameter("MapEnabled", item.MapEnabled),
                    db.CreateParameter("Rewrite", item.Rewrite),
                    db.CreateParameter("HomeTheme", item.HomeTheme),
                    db.CreateParameter("ListTheme", item.ListTheme),
                    db.CreateParameter("PostTheme", item.PostTheme),
                    db.CreateParameter("DisplayOrder", item.DisplayOrder));
        }

        /// <summary>
        /// Removes only the rows whose CategoryID matches and returns how many were deleted, 0 when
        /// none matched.
        /// </summary>
        public static int Delete(int categoryID)
        {
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_DELETE + " WHERE CategoryID = @CategoryID",
                    db.CreateParameter("CategoryID", categoryID));
        }
    }
}
