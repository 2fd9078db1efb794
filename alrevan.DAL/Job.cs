/*
 * Stores and loads job postings in the single table alrevan_Job, mapping each row to a Model.Job.
 * Every query text is a constant from the first region. The method that runs it appends a JobID
 * condition, and every read passes the row through FillItem. The two counters are handled
 * differently from the other fields: ViewCount and TryCount are written at insert and left out of
 * Update. CreateDate is never written by this code.
 */
#region

using System;
using System.Data;
using alrevan.DBUtility;

#endregion

namespace alrevan.DAL
{
    /// <summary>
    /// Static data access for the alrevan_Job table (招聘). Each method opens its own connection through
    /// DbBase.GetDb(), so the provider of the connection string decides (SQLite or SQL Server).
    /// </summary>
    public static class Job
    {
        #region 静态常量

        /// <summary>
        /// These are the names passed to Reader in FillItem; each must match a column listed in
        /// SQL_FIELD.
        /// </summary>
        public const string JOBID = "JobID";
        public const string TYPE = "Type";
        public const string URL = "Url";
        public const string REWRITE = "Rewrite";
        public const string THEME = "Theme";
        public const string ENABLED = "Enabled";
        public const string VIEWCOUNT = "ViewCount";
        public const string TRYCOUNT = "TryCount";
        public const string NAME = "Name";
        public const string AREA = "Area";
        public const string COUNT = "Count";
        public const string SALARY = "Salary";
        public const string SEX = "Sex";
        public const string AGE = "Age";
        public const string DEGREE = "Degree";
        public const string EXPERIENCE = "Experience";
        public const string CONTENT = "Content";
        public const string ENDDATE = "EndDate";
        public const string CREATEDATE = "CreateDate";

        // SQL
        public const string SQL_TABLE = "alrevan_Job";

        /// <summary>
        /// This lists every column FillItem reads, including CreateDate, which no insert or update
        /// writes.
        /// </summary>
        public const string SQL_FIELD =
            "JobID,Type,Url,Rewrite,Theme,Enabled,ViewCount,TryCount,Name,Area,Count,Salary,Sex,Age,Degree,Experience,Content,EndDate,CreateDate";

        public const string SQL_SELECT =
            "SELECT " + SQL_FIELD + " FROM " + SQL_TABLE;

        /// <summary>
        /// JobID and CreateDate are left out, so the table supplies them for a new row. ViewCount
        /// and TryCount start from whatever the item holds when Insert runs.
        /// </summary>
        public const string SQL_INSERT =
            "INSERT INTO alrevan_Job (Type,Url,Rewrite,Theme,Enabled,ViewCount,TryCount,Name,Area,Count,Salary,Sex,Age,Degree,Experience,Content,EndDate) VALUES (@Type,@Url,@Rewrite,@Theme,@Enabled,@ViewCount,@TryCount,@Name,@Area,@Count,@Salary,@Sex,@Age,@Degree,@Experience,@Content,@EndDate)";

        /// <summary>
        /// Every editable field is set except ViewCount, TryCount and CreateDate, so Update cannot
        /// reset the counters. Update appends the WHERE clause.
        /// </summary>
        public const string SQL_UPDATE =
            "UPDATE alrevan_Job SET Type = @Type,Url = @Url,Rewrite = @Rewrite,Theme = @Theme,Enabled = @Enabled,Name = @Name,Area = @Area,Count = @Count,Salary = @Salary,Sex = @Sex,Age = @Age,Degree = @Degree,Experience = @Experience,Content = @Content,EndDate = @EndDate";

        /// <summary>
        /// This carries no condition; Delete appends the JobID filter.
        /// </summary>
        public const string SQL_DELETE = "DELETE FROM alrevan_Job";

        #endregion

        /// <summary>
        /// Nullable columns are set only when not DBNull, so a NULL keeps the item's prior value.
        /// </summary>
        public static void FillItem(IDataReader reader, Model.Job item)
        {
            // JobID, Enabled, ViewCount, TryCount and CreateDate have no DBNull check, so they
            // must be non-NULL in every row read.
            item.JobID = Reader.GetInt32(reader, JOBID);
            // Type, Sex, Age, Degree and Experience are read as Int32. A NULL in any of them
            // leaves that property of the item as it was.
            if (!Reader.IsDBNull(reader, TYPE))
                item.Type = Reader.GetInt32(reader, TYPE);
            if (!Reader.IsDBNull(reader, URL))
                item.Url = Reader.GetString(reader, URL);
            if (!Reader.IsDBNull(reader, REWRITE))
                item.Rewrite = Reader.GetString(reader, REWRITE);
            if (!Reader.IsDBNull(reader, THEME))
                item.Theme = Reader.GetString(reader, THEME);
            item.Enabled = Reader.GetBoolean(reader, ENABLED);
            item.ViewCount = Reader.GetInt32(reader, VIEWCOUNT);
            item.TryCount = Reader.GetInt32(reader, TRYCOUNT);
            if (!Reader.IsDBNull(reader, NAME))
                item.Name = Reader.GetString(reader, NAME);
            if (!Reader.IsDBNull(reader, AREA))
                item.Area = Reader.GetString(reader, AREA);
            if (!Reader.IsDBNull(reader, COUNT))
                item.Count = Reader.GetInt32(reader, COUNT);
            // Salary is read as a decimal, the only non-integer number in the row.
            if (!Reader.IsDBNull(reader, SALARY))
                item.Salary = Reader.GetDecimal(reader, SALARY);
            if (!Reader.IsDBNull(reader, SEX))
                item.Sex = Reader.GetInt32(reader, SEX);
            if (!Reader.IsDBNull(reader, AGE))
                item.Age = Reader.GetInt32(reader, AGE);
            if (!Reader.IsDBNull(reader, DEGREE))
                item.Degree = Reader.GetInt32(reader, DEGREE);
            if (!Reader.IsDBNull(reader, EXPERIENCE))
                item.Experience = Reader.GetInt32(reader, EXPERIENCE);
            if (!Reader.IsDBNull(reader, CONTENT))
                item.Content = Reader.GetString(reader, CONTENT);
            // A NULL EndDate keeps the item's previous EndDate, which for a new item is the
            // property's default.
            if (!Reader.IsDBNull(reader, ENDDATE))
                item.EndDate = Reader.GetDateTime(reader, ENDDATE);
            item.CreateDate = Reader.GetDateTime(reader, CREATEDATE);
        }

        /// <summary>
        /// The new JobID is read back on the same connection and set on the item.
        /// </summary>
        public static void Insert(Model.Job item)
        {
            // Example: inserting a posting sends 17 parameters, one for each column in SQL_INSERT,
            // in the same batch as db.Identity. The scalar result, converted with Convert.ToInt32,
            // becomes item.JobID.
            using (IDb db = DbBase.GetDb())
                item.JobID = Convert.ToInt32(db.ExecuteScalar(SQL_INSERT + ";" + db.Identity,
                    db.CreateParameter("Type", item.Type),
                    db.CreateParameter("Url", item.Url),
                    db.CreateParameter("Rewrite", item.Rewrite),
                    db.CreateParameter("Theme", item.Theme),
                    db.CreateParameter("Enabled", item.Enabled),
                    db.CreateParameter("ViewCount", item.ViewCount),
                    db.CreateParameter("TryCount", item.TryCount),
                    db.CreateParameter("Name", item.Name),
                    db.CreateParameter("Area", item.Area),
                    db.CreateParameter("Count", item.Count),
                    db.CreateParameter("Salary", item.Salary),
                    db.CreateParameter("Sex", item.Sex),
                    db.CreateParameter("Age", item.Age),
                    db.CreateParameter("Degree", item.Degree),
                    db.CreateParameter("Experience", item.Experience),
                    db.CreateParameter("Content", item.Content),
                    db.CreateParameter("EndDate", item.EndDate)));
        }

        /// <summary>
        /// Returns null when no row has this JobID.
        /// </summary>
        public static Model.Job GetByJobID(int jobID)
        {
            // Only the first row is read. The reader is disposed before the connection, since its
            // using is nested inside.
            using (IDb db = DbBase.GetDb())
            using (IDataReader reader = db.ExecuteReader(SQL_SELECT + " WHERE alrevan_Job.JobID = @JobID",
                db.CreateParameter("JobID", jobID)))
            {
                // This returns before any item is created, so callers must test for null rather
                // than for an empty item.
                if (!reader.Read()) return null;
                var item = new Model.Job();
                FillItem(reader, item);
                return item;
            }
        }

        /// <summary>
        /// Returns the affected row count, 0 when JobID matches no row.
        /// </summary>
        public static int Update(Model.Job item)
        {
            // Binds JobID for the WHERE clause plus the 15 columns SQL_UPDATE sets. The item's
            // ViewCount, TryCount and CreateDate are not sent.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_UPDATE + " WHERE JobID = @JobID",
                    db.CreateParameter("JobID", item.JobID),
                    db.CreateParameter("Type", item.Type),
                    db.CreateParameter("Url", item.Url),
                    db.CreateParameter("Rewrite", item.Rewrite),
                    db.CreateParameter("Theme", item.Theme),
                    db.CreateParameter("Enabled", item.Enabled),
                    db.CreateParameter("Name", item.Name),
                    db.CreateParameter("Area", item.Area),
                    db.CreateParameter("Count", item.Count),
                    db.CreateParameter("Salary", item.Salary),
                    db.CreateParameter("Sex", item.Sex),
                    db.CreateParameter("Age", item.Age),
                    db.CreateParameter("Degree", item.Degree),
                    db.CreateParameter("Experience", item.Experience),
                    db.CreateParameter("Content", item.Content),
                    db.CreateParameter("EndDate", item.EndDate));
        }

        /// <summary>
        /// Removes only alrevan_Job rows with this JobID and returns how many were removed. Rows in
        /// other tables that refer to the job are not touched by this statement.
        /// </summary>
        public static int Delete(int jobID)
        {
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_DELETE + " WHERE JobID = @JobID",
                    db.CreateParameter("JobID", jobID));
        }
    }
}
