/*
 * SQL Server back end. SqlQuery writes strings as N'...' Unicode literals and keeps the base +
 * concatenation for LIKE. SqlDb supplies a lazily created SqlConnection, @-prefixed parameters,
 * and paging through the stored procedure alrevan_GetPage, passing the table, order, filter text
 * and field list as procedure parameters. Maintenance members query the server: Backup runs BACKUP
 * DATABASE for the connection's current database, Size reads SP_SPACEUSED, and Version reads the
 * opened connection's server version.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace alrevan.DBUtility
{
    public class SqlQuery : QueryBase
    {
        /// <summary>
        /// For example, it's becomes N'it''s'. The N prefix makes the literal a Unicode string.
        /// </summary>
        public override string EncodeString(string s)
        {
            if (s == null) return s;

            return "N'" + s.Replace("'", "''") + "'";
        }
    }

    public sealed class SqlDb : DbBase
    {
        public SqlDb() : this(CONNECTIONSTRING) { }

        SqlConnection connection = null;
        public SqlDb(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override IDbConnection Connection
        {
            get
            {
                if (connection == null)
                    connection = new SqlConnection(ConnectionString);

                return connection;
            }
        }

        public override string Identity { get { return "SELECT SCOPE_IDENTITY()"; } }
        public override string IsNull { get { return "ISNULL"; } }
        public override string Now { get { return "GETDATE()"; } }

        public string ConnectionString { get; private set; }

        public override IDataParameter CreateParameter(string name, object value)
        {
            return new SqlParameter("@" + name, value == null ? DBNull.Value : value);
        }

        protected override DataTable GetPageCore(ref int recordCount, string table, string order, int pageSize, int pageIndex, string query, string field)
        {
            // InputOutput sends the caller's current recordCount in and carries the procedure's
            // value back. That value is read only after the result set has been loaded.
            SqlParameter recordCountParameter = new SqlParameter("@RecordCount", recordCount) { Direction = ParameterDirection.InputOutput };
            // Every argument is already a SqlParameter, so CreateCommand creates no placeholders
            // and uses the procedure name as the command text unchanged.
            using (IDbCommand command = CreateCommand(
                "alrevan_GetPage",
                new SqlParameter("@Table", table),
                new SqlParameter("@Order", order),
                new SqlParameter("@PageSize", pageSize),
                new SqlParameter("@PageIndex", pageIndex),
                recordCountParameter,
                new SqlParameter("@Query", query),
                new SqlParameter("@Field", field)
                ))
            {
                command.CommandType = CommandType.StoredProcedure;
                Open();
                using (IDataReader reader = command.ExecuteReader())
                {
                    DataTable result = new DataTable();
                    result.Load(reader);
                    recordCount = Convert.ToInt32(recordCountParameter.Value);

                    return result;
                }
            }
        }

        protected override DataTable GetPageCore(string table, string order, int pageSize, int pageIndex, string query, string field)
        {
            using (IDbCommand command = CreateCommand(
                "alrevan_GetPage",
                new SqlParameter("@Table", table),
                new SqlParameter("@Order", order),
                new SqlParameter("@PageSize", pageSize),
                new SqlParameter("@PageIndex", pageIndex),
                new SqlParameter("@Query", query),
                new SqlParameter("@Field", field)
                ))
            {
                command.CommandType = CommandType.StoredProcedure;
                Open();
                using (IDataReader reader = command.ExecuteReader())
                {
                    DataTable result = new DataTable();
                    result.Load(reader);

                    return result;
                }
            }
        }

        public override void Backup(string path)
        {
            const string CommandText = "DECLARE @Name NVARCHAR(128);SELECT @Name = DB_NAME();BACKUP DATABASE @Name TO DISK = {0};";

            ExecuteNonQuery(CommandText, path);
        }

        public override string Name { get { return Connection.Database; } }

        public override string Size
        {
            get
            {
                using (IDbCommand command = CreateCommand("SP_SPACEUSED"))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    Open();
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        // Returns null if the procedure returns no row. database_size is returned
                        // as the procedure's text, unit included.
                        if (!reader.Read()) return null;

                        return reader.GetString("database_size");
                    }
                }
            }
        }

        public override string Version
        {
            get
            {
                // ServerVersion can only be read on an open connection, which is why Open is
                // called first.
                Open();
                return ((SqlConnection)Connection).ServerVersion;
            }
        }
    }
}
