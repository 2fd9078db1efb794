#region

using System;
using System.Data;
using alrevan.DBUtility;

#endregion

namespace alrevan.DAL
{
    /// <summary>
    /// Static data access for the alrevan_Link table (友情链接). Each method opens its own connection through
    /// DbBase.GetDb(), so the provider of the connection string decides (SQLite or SQL Server).
    /// </summary>
    public static class Link
    {
        #region 静态常量

        public const string LINKID = "LinkID";
        public const string NAME = "Name";
        public const string URL = "Url";
        public const string LOGO = "Logo";
        public const string DISPLAYORDER = "DisplayOrder";
        public const string CREATEDATE = "CreateDate";

        // SQL
        public const string SQL_TABLE = "alrevan_Link";

        public const string SQL_FIELD =
            "LinkID,Name,Url,Logo,DisplayOrder,CreateDate";

        public const string SQL_SELECT =
            "SELECT " + SQL_FIELD + " FROM " + SQL_TABLE;

        public const string SQL_INSERT =
            "INSERT INTO alrevan_Link (Name,Url,Logo,DisplayOrder) VALUES (@Name,@Url,@Logo,@DisplayOrder)";

        public const string SQL_UPDATE =
            "UPDATE alrevan_Link SET Name = @Name,Url = @Url,Logo = @Logo,DisplayOrder = @DisplayOrder";

        public const string SQL_DELETE = "DELETE FROM alrevan_Link";

        #endregion

        /// <summary>
        /// Nullable columns are set only when not DBNull, so a NULL keeps the item's prior value.
        /// </summary>
        public static void FillItem(IDataReader reader, Model.Link item)
        {
            item.LinkID = Reader.GetInt32(reader, LINKID);
            if (!Reader.IsDBNull(reader, NAME))
                item.Name = Reader.GetString(reader, NAME);
            if (!Reader.IsDBNull(reader, URL))
                item.Url = Reader.GetString(reader, URL);
            if (!Reader.IsDBNull(reader, LOGO))
                item.Logo = Reader.GetString(reader, LOGO);
            item.DisplayOrder = Reader.GetInt32(reader, DISPLAYORDER);
            item.CreateDate = Reader.GetDateTime(reader, CREATEDATE);
        }

        /// <summary>
        /// The new LinkID is read back on the same connection and set on the item.
        /// </summary>
        public static void Insert(Model.Link item)
        {
            using (IDb db = DbBase.GetDb())
                item.LinkID = Convert.ToInt32(db.ExecuteScalar(SQL_INSERT + ";" + db.Identity,
                    db.CreateParameter("Name", item.Name),
                    db.CreateParameter("Url", item.Url),
                    db.CreateParameter("Logo", item.Logo),
                    db.CreateParameter("DisplayOrder", item.DisplayOrder)));
        }

        /// <summary>
        /// Returns null when no row has this LinkID.
        /// </summary>
        public static Model.Link GetByLinkID(int linkID)
        {
            using (IDb db = DbBase.GetDb())
            using (IDataReader reader = db.ExecuteReader(SQL_SELECT + " WHERE alrevan_Link.LinkID = @LinkID",
                db.CreateParameter("LinkID", linkID)))
            {
                if (!reader.Read()) return null;
                var item = new Model.Link();
                FillItem(reader, item);
                return item;
            }
        }

        /// <summary>
        /// Returns the affected row count, 0 when LinkID matches no row.
        /// </summary>
        public static int Update(Model.Link item)
        {
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_UPDATE + " WHERE LinkID = @LinkID",
                    db.CreateParameter("LinkID", item.LinkID),
                    db.CreateParameter("Name", item.Name),
                    db.CreateParameter("Url", item.Url),
                    db.CreateParameter("Logo", item.Logo),
                    db.CreateParameter("DisplayOrder", item.DisplayOrder));
        }

        /// <summary>
        /// Returns how many rows were removed; 0 means the id was not found.
        /// </summary>
        public static int Delete(int linkID)
        {
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_DELETE + " WHERE LinkID = @LinkID",
                    db.CreateParameter("LinkID", linkID));
        }
    }
}
