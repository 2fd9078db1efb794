/*
 * SQLite back end. SQLiteQuery quotes strings in single quotes and builds contains-matches with
 * SQLite's || concatenation. SQLiteDb supplies a lazily created SQLiteConnection, @-prefixed
 * parameters, LIMIT/OFFSET paging and file-based maintenance. The constructor resolves the
 * |DataDirectory| token in the data source to the application's App_Data folder once. Backup, Name
 * and Size use that file path directly, while queries go through the connection string.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text.RegularExpressions;

namespace alrevan.DBUtility
{
    public class SQLiteQuery : QueryBase
    {
        /// <summary>
        /// Doubles each single quote and wraps the result in single quotes, so it's becomes
        /// 'it''s'. null is returned unchanged.
        /// </summary>
        public override string EncodeString(string s)
        {
            if (s == null) return s;

            return "'" + s.Replace("'", "''") + "'";
        }

        /// <summary>
        /// SQLite concatenates with || rather than +, so the base form is replaced. For example,
        /// Like("Name", "ab") appends Name LIKE '%' || 'ab' || '%'.
        /// </summary>
        public override IQuery Like(string name, string value)
        {
            return Sql(name + " LIKE '%' || " + GetValue(value) + " || '%'");
        }

        public override IQuery NotLike(string name, string value)
        {
            return Sql(name + " NOT LIKE '%' || " + GetValue(value) + " || '%'");
        }
    }

    public class SQLiteDb : DbBase
    {
        public SQLiteDb()
            : this(CONNECTIONSTRING)
        {
        }

        SQLiteConnection connection = null;
        /// <summary>
        /// Only the file path kept in dataSource has |DataDirectory| resolved, matched in any case.
        /// ConnectionString is stored unchanged for the connection.
        /// </summary>
        public SQLiteDb(string connectionString)
        {
            ConnectionString = connectionString;
            dataSource = Regex.Replace(
                new SQLiteConnectionStringBuilder(connectionString).DataSource,
                @"\|DataDirectory\|",
                AppDomain.CurrentDomain.BaseDirectory + "App_Data",
                RegexOptions.IgnoreCase | RegexOptions.Compiled
                );
        }

        /// <summary>
        /// Created on first access and reused for every later command on this instance.
        /// </summary>
        public override IDbConnection Connection
        {
            get
            {
                if (connection == null)
                    connection = new SQLiteConnection(ConnectionString);

                return connection;
            }
        }

        public override string Identity { get { return "SELECT last_insert_rowid()"; } }
        public override string IsNull { get { return "ifnull"; } }
        public override string Now { get { return "(datetime(CURRENT_TIMESTAMP,'localtime'))"; } }

        public string ConnectionString { get; private set; }

        public override IDataParameter CreateParameter(string name, object value)
        {
            return new SQLiteParameter("@" + name, value == null ? DBNull.Value : value);
        }

        /// <summary>
        /// Opens the connection first because both commands here run directly instead of through
        /// the Execute helpers. The count and the page are two separate statements that share the
        /// same WHERE text. order is spliced in raw, so it must carry the ORDER BY keyword itself
        /// or be empty.
        /// </summary>
        protected override DataTable GetPageCore(ref int recordCount, string table, string order, int pageSize, int pageIndex, string query, string field)
        {
            Open();
            if (!string.IsNullOrEmpty(query)) query = " WHERE " + query;
            using (IDbCommand command = CreateCommand("SELECT COUNT(0) FROM " + table + query))
            {
                recordCount = Convert.ToInt32(command.ExecuteScalar());
            }

            // pageIndex is one-based. For example, pageSize 20 with pageIndex 3 gives LIMIT 20
            // OFFSET 40.
            using (IDbCommand command = CreateCommand(@"SELECT " + field + " FROM " + table + query + " " + order + " LIMIT " + pageSize + " OFFSET " + (pageIndex - 1) * pageSize))
            using (IDataReader reader = command.ExecuteReader())
            {
                DataTable result = new DataTable();
                result.Load(reader);
                return result;
            }
        }

        protected override DataTable GetPageCore(string table, string order, int pageSize, int pageIndex, string query, string field)
        {
            if (!string.IsNullOrEmpty(query)) query = " WHERE " + query;
            using (IDbCommand command = CreateCommand(@"SELECT " + field + " FROM " + table + query + " " + order + " LIMIT " + pageSize + " OFFSET " + (pageIndex - 1) * pageSize))
            {
                Open();
                using (IDataReader reader = command.ExecuteReader())
                {
                    DataTable result = new DataTable();
                    result.Load(reader);

                    return result;
                }
            }
        }

        string dataSource;

        /// <summary>
        /// Copies the database file. File.Copy throws if path already exists, because no overwrite
        /// flag is passed.
        /// </summary>
        public override void Backup(string path)
        {
            File.Copy(dataSource, path);
        }

        public override string Name { get { return dataSource; } }
        /// <summary>
        /// The file's length in bytes, returned as text.
        /// </summary>
        public override string Size { get { return new FileInfo(dataSource).Length.ToString(); } }
        /// <summary>
        /// Returns the SQLite library version reported by sqlite_version().
        /// </summary>
        public override string Version
        {
            get
            {
                using (IDbCommand command = CreateCommand("SELECT sqlite_version()"))
                {
                    Open();
                    return command.ExecuteScalar().ToString();
                }
            }
        }
    }
}
