/*
 * Saves and loads job applications in alrevan_JobTry. Each application is read together with the
 * name and URL of its job through an inner join with alrevan_Job. A read appends a TryID condition
 * to SQL_SELECT and copies the row into a Model.JobTry through FillItem. Insert, update and delete
 * statements touch alrevan_JobTry alone. A read therefore never returns a try whose JobID has no
 * row in alrevan_Job, but Update and Delete still reach it.
 */
#region

using System;
using System.Data;
using alrevan.DBUtility;

#endregion

namespace alrevan.DAL
{
    /// <summary>
    /// Static data access for the alrevan_JobTry table (面试应聘). Each method opens its own connection through
    /// DbBase.GetDb(), so the provider of the connection string decides (SQLite or SQL Server).
    /// </summary>
    public static class JobTry
    {
        #region 静态常量

        /// <summary>
        /// These are the names FillItem passes to Reader. JobName and JobUrl are aliases that
        /// SQL_FIELD defines for the job's Name and Url; they are not columns of alrevan_JobTry.
        /// </summary>
        public const string TRYID = "TryID";
        public const string JOBID = "JobID";
        public const string REALNAME = "RealName";
        public const string SEX = "Sex";
        public const string WEDDING = "Wedding";
        public const string BDAY = "Bday";
        public const string SCHOOL = "School";
        public const string CONTACT = "Contact";
        public const string ADDR = "Addr";
        public const string EDUCATIONNOTE = "EducationNote";
        public const string WORKNOTE = "WorkNote";
        public const string REMARK = "Remark";
        public const string FILEURL = "FileUrl";
        public const string IPADDR = "IPAddr";
        public const string POSTDATE = "PostDate";
        public const string JOBNAME = "JobName";
        public const string JOBURL = "JobUrl";

        // SQL
        public const string SQL_TABLE = "alrevan_JobTry INNER JOIN alrevan_Job ON alrevan_JobTry.JobID = alrevan_Job.JobID";

        /// <summary>
        /// Each column carries its table name because two tables are joined. The aliases make the
        /// job's Name and Url reach FillItem as JobName and JobUrl.
        /// </summary>
        public const string SQL_FIELD =
            "alrevan_JobTry.TryID,alrevan_JobTry.JobID,alrevan_JobTry.RealName,alrevan_JobTry.Sex,alrevan_JobTry.Wedding,alrevan_JobTry.Bday,alrevan_JobTry.School,alrevan_JobTry.Contact,alrevan_JobTry.Addr,alrevan_JobTry.EducationNote,alrevan_JobTry.WorkNote,alrevan_JobTry.Remark,alrevan_JobTry.FileUrl,alrevan_JobTry.IPAddr,alrevan_JobTry.PostDate,alrevan_Job.Name AS JobName,alrevan_Job.Url AS JobUrl";

        public const string SQL_SELECT =
            "SELECT " + SQL_FIELD + " FROM " + SQL_TABLE;

        /// <summary>
        /// TryID and PostDate are left out, so the table supplies them for a new row. JobID is
        /// written only here.
        /// </summary>
        public const string SQL_INSERT =
            "INSERT INTO alrevan_JobTry (JobID,RealName,Sex,Wedding,Bday,School,Contact,Addr,EducationNote,WorkNote,Remark,FileUrl,IPAddr) VALUES (@JobID,@RealName,@Sex,@Wedding,@Bday,@School,@Contact,@Addr,@EducationNote,@WorkNote,@Remark,@FileUrl,@IPAddr)";

        /// <summary>
        /// JobID, IPAddr and PostDate are not in the SET list, so an application keeps the job and
        /// address it was inserted with. Update appends the WHERE clause.
        /// </summary>
        public const string SQL_UPDATE =
            "UPDATE alrevan_JobTry SET RealName = @RealName,Sex = @Sex,Wedding = @Wedding,Bday = @Bday,School = @School,Contact = @Contact,Addr = @Addr,EducationNote = @EducationNote,WorkNote = @WorkNote,Remark = @Remark,FileUrl = @FileUrl";

        /// <summary>
        /// This names only alrevan_JobTry, so deleting a try leaves the job row alone. Delete
        /// appends the TryID filter.
        /// </summary>
        public const string SQL_DELETE = "DELETE FROM alrevan_JobTry";

        #endregion

        /// <summary>
        /// Nullable columns are set only when not DBNull, so a NULL keeps the item's prior value.
        /// </summary>
        public static void FillItem(IDataReader reader, Model.JobTry item)
        {
            // TryID, JobID and PostDate are read without a DBNull check, so those columns must
            // hold values.
            item.TryID = Reader.GetInt32(reader, TRYID);
            item.JobID = Reader.GetInt32(reader, JOBID);
            if (!Reader.IsDBNull(reader, REALNAME))
                item.RealName = Reader.GetString(reader, REALNAME);
            // Sex and Wedding are read as Int32 and Bday as a DateTime. A NULL in any of them
            // leaves that property as it was.
            if (!Reader.IsDBNull(reader, SEX))
                item.Sex = Reader.GetInt32(reader, SEX);
            if (!Reader.IsDBNull(reader, WEDDING))
                item.Wedding = Reader.GetInt32(reader, WEDDING);
            if (!Reader.IsDBNull(reader, BDAY))
                item.Bday = Reader.GetDateTime(reader, BDAY);
            if (!Reader.IsDBNull(reader, SCHOOL))
                item.School = Reader.GetString(reader, SCHOOL);
            if (!Reader.IsDBNull(reader, CONTACT))
                item.Contact = Reader.GetString(reader, CONTACT);
            if (!Reader.IsDBNull(reader, ADDR))
                item.Addr = Reader.GetString(reader, ADDR);
            if (!Reader.IsDBNull(reader, EDUCATIONNOTE))
                item.EducationNote = Reader.GetString(reader, EDUCATIONNOTE);
            if (!Reader.IsDBNull(reader, WORKNOTE))
                item.WorkNote = Reader.GetString(reader, WORKNOTE);
            if (!Reader.IsDBNull(reader, REMARK))
                item.Remark = Reader.GetString(reader, REMARK);
            if (!Reader.IsDBNull(reader, FILEURL))
                item.FileUrl = Reader.GetString(reader, FILEURL);
            if (!Reader.IsDBNull(reader, IPADDR))
                item.IPAddr = Reader.GetString(reader, IPADDR);
            item.PostDate = Reader.GetDateTime(reader, POSTDATE);
            // JobName and JobUrl come from the joined alrevan_Job row through the aliases in
            // SQL_FIELD.
            if (!Reader.IsDBNull(reader, JOBNAME))
                item.JobName = Reader.GetString(reader, JOBNAME);
            if (!Reader.IsDBNull(reader, JOBURL))
                item.JobUrl = Reader.GetString(reader, JOBURL);
        }

        /// <summary>
        /// The new TryID is read back on the same connection and set on the item.
        /// </summary>
        public static void Insert(Model.JobTry item)
        {
            // Example: an application for job 3 binds @JobID to 3 along with the other 12 columns
            // and runs the insert and db.Identity as one ';'-joined batch. The converted scalar is
            // stored as item.TryID.
            using (IDb db = DbBase.GetDb())
                item.TryID = Convert.ToInt32(db.ExecuteScalar(SQL_INSERT + ";" + db.Identity,
                    db.CreateParameter("JobID", item.JobID),
                    db.CreateParameter("RealName", item.RealName),
                    db.CreateParameter("Sex", item.Sex),
                    db.CreateParameter("Wedding", item.Wedding),
                    db.CreateParameter("Bday", item.Bday),
                    db.CreateParameter("School", item.School),
                    db.CreateParameter("Contact", item.Contact),
                    db.CreateParameter("Addr", item.Addr),
                    db.CreateParameter("EducationNote", item.EducationNote),
                    db.CreateParameter("WorkNote", item.WorkNote),
                    db.CreateParameter("Remark", item.Remark),
                    db.CreateParameter("FileUrl", item.FileUrl),
                    db.CreateParameter("IPAddr", item.IPAddr)));
        }

        /// <summary>
        /// Returns null when no row has this TryID.
        /// </summary>
        public static Model.JobTry GetByTryID(int tryID)
        {
            // The TryID condition is qualified because the select spans two tables. The inner
            // using disposes the reader before the connection.
            using (IDb db = DbBase.GetDb())
            using (IDataReader reader = db.ExecuteReader(SQL_SELECT + " WHERE alrevan_JobTry.TryID = @TryID",
                db.CreateParameter("TryID", tryID)))
            {
                // This returns null both when the TryID does not exist and when its JobID has no
                // row in alrevan_Job.
                if (!reader.Read()) return null;
                var item = new Model.JobTry();
                FillItem(reader, item);
                return item;
            }
        }

        /// <summary>
        /// Returns the affected row count, 0 when TryID matches no row.
        /// </summary>
        public static int Update(Model.JobTry item)
        {
            // Binds TryID for the WHERE clause and the 11 columns SQL_UPDATE sets. The item's
            // JobID and IPAddr are not sent.
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_UPDATE + " WHERE TryID = @TryID",
                    db.CreateParameter("TryID", item.TryID),
                    db.CreateParameter("RealName", item.RealName),
                    db.CreateParameter("Sex", item.Sex),
                    db.CreateParameter("Wedding", item.Wedding),
                    db.CreateParameter("Bday", item.Bday),
                    db.CreateParameter("School", item.School),
                    db.CreateParameter("Contact", item.Contact),
                    db.CreateParameter("Addr", item.Addr),
                    db.CreateParameter("EducationNote", item.EducationNote),
                    db.CreateParameter("WorkNote", item.WorkNote),
                    db.CreateParameter("Remark", item.Remark),
                    db.CreateParameter("FileUrl", item.FileUrl));
        }

        /// <summary>
        /// Returns the number of deleted rows, 0 when no try has this TryID. The job the try
        /// belonged to is not changed.
        /// </summary>
        public static int Delete(int tryID)
        {
            using (IDb db = DbBase.GetDb())
                return db.ExecuteNonQuery(SQL_DELETE + " WHERE TryID = @TryID",
                    db.CreateParameter("TryID", tryID));
        }
    }
}
