/*
 * Selects a database back end once from the application's configured connection string and
 * provides a shared command layer over it. The static constructor reads the connection entry named
 * by DBKey and records the provider. GetDb and GetQuery then return the matching
 * SQLiteDb/SQLiteQuery or SqlDb/SqlQuery pair, so a query built by one should go to the Db of the
 * same provider. Each instance runs all its commands on one lazily created connection, which is
 * opened on demand and is not closed until Dispose. The paging methods pass a built query as plain
 * text to the provider's GetPageCore.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections.Generic;
using System.Data.Common;

namespace alrevan.DBUtility
{
    public abstract class DbBase : IDb
    {
        #region base

        public const string DBKey = "alrevan.Database";
        /// <summary>
        /// Read once per process; the parameterless constructors of both providers use this value.
        /// </summary>
        internal readonly static string CONNECTIONSTRING;
        static readonly Provider PROVIDER;

        /// <summary>
        /// Runs on first use of any DbBase member. If there is no entry under DBKey, setting is
        /// null and the type cannot initialize. The provider match is case-insensitive because of
        /// ToUpper, and any name other than System.Data.SQLite selects SQL Server.
        /// </summary>
        static DbBase()
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[DBKey];

            CONNECTIONSTRING = setting.ConnectionString;

            switch (setting.ProviderName.ToUpper())
            {
                case "SYSTEM.DATA.SQLITE":
                    PROVIDER = Provider.SQLite;
                    break;
                default:
                    PROVIDER = Provider.SqlServer;
                    break;
            }
        }

        public static IDb GetDb()
        {
            if (PROVIDER == Provider.SQLite) return new SQLiteDb();
            else return new SqlDb();
        }

        public static IQuery GetQuery()
        {
            if (PROVIDER == Provider.SQLite) return new SQLiteQuery();
            else return new SqlQuery();
        }

        enum Provider
        {
            SqlServer,
            SQLite
        }

        #endregion

        #region IDb

        /// <summary>
        /// Provider-specific SQL fragments for callers to splice into command text: a statement
        /// that returns the last inserted id, the name of the null-coalescing function, and an
        /// expression for the current time.
        /// </summary>
        public abstract string Identity { get; }
        public abstract string IsNull { get; }
        public abstract string Now { get; }

        public abstract IDbConnection Connection { get; }
        public abstract IDataParameter CreateParameter(string name, object value);

        protected abstract DataTable GetPageCore(ref int recordCount, string table, string order, int pageSize, int pageIndex, string query, string field);
        protected abstract DataTable GetPageCore(string table, string order, int pageSize, int pageIndex, string query, string field);

        #region database

        /// <summary>
        /// Opens only when the state is Closed, so repeated calls across commands reuse the one
        /// connection. Any other state is left as it is.
        /// </summary>
        protected virtual void Open()
        {
            if (Connection.State == ConnectionState.Closed)
                Connection.Open();
        }

        #endregion

        #region command

        /// <summary>
        /// An argument that is already an IDataParameter is added as is and gets no placeholder.
        /// Every other value becomes a parameter named after its position among those values ("0",
        /// "1", ...), and the provider's CreateParameter adds the "@" prefix to that name.
        /// </summary>
        public virtual IDbCommand CreateCommand(string commandText, params object[] parameters)
        {
            IDbCommand command = Connection.CreateCommand();
            List<string> names = new List<string>();
            if (parameters != null)
            {
                foreach (var value in parameters)
                {
                    IDataParameter parameter = value as IDataParameter;
                    if (parameter == null)
                    {
                        parameter = CreateParameter(names.Count.ToString(), value);
                        names.Add(parameter.ParameterName);
                    }

                    command.Parameters.Add(parameter);
                }
            }

            // The parameter names fill {0}, {1}, ... through string.Format. For example, ("...
            // WHERE Id = {0} AND Name = {1}", 5, "x") becomes "... WHERE Id = @0 AND Name = @1".
            // When no plain value is given, the text is used unformatted, so any braces in it stay
            // literal.
            command.CommandText = names.Count > 0
                    ? string.Format(commandText, names.ToArray())
                    : commandText;

            return command;
        }

        /// <summary>
        /// Disposes the command but leaves the connection open for later calls on this instance.
        /// </summary>
        public int ExecuteNonQuery(string commandText, params object[] parameters)
        {
            using (IDbCommand command = CreateCommand(commandText, parameters))
            {
                Open();
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The returned reader is bound to the shared connection and the command stays live with
        /// it. The caller owns the reader and should dispose it.
        /// </summary>
        public IDataReader ExecuteReader(string commandText, params object[] parameters)
        {
            IDbCommand command = CreateCommand(commandText, parameters);
            Open();
            return command.ExecuteReader();
        }

        /// <summary>
        /// Loads the whole result into memory and then disposes the reader, so the connection has
        /// no open reader afterwards.
        /// </summary>
        public DataTable ExecuteTable(string commandText, params object[] parameters)
        {
            using (IDataReader reader = ExecuteReader(commandText, parameters))
            {
                DataTable table = new DataTable();
                table.Load(reader);

                return table;
            }
        }

        public object ExecuteScalar(string commandText, params object[] parameters)
        {
            using (IDbCommand command = CreateCommand(commandText, parameters))
            {
                Open();
                return command.ExecuteScalar();
            }
        }

        #endregion

        #region GetPage

        /// <summary>
        /// The IQuery's text is passed on as the raw filter body, and null means no filter.
        /// recordCount receives the total from the provider, not the number of rows on this page.
        /// </summary>
        public DataTable GetPage(ref int recordCount, string table, string order, int pageSize, int pageIndex = 1, IQuery query = null, string field = "*")
        {
            return GetPageCore(ref recordCount, table, order, pageSize, pageIndex, query == null ? null : query.ToString(), field);
        }

        /// <summary>
        /// Same as the overload above but without a total count, for callers that need only the
        /// page rows.
        /// </summary>
        public DataTable GetPage(string table, string order, int pageSize, int pageIndex = 1, IQuery query = null, string field = "*")
        {
            return GetPageCore(table, order, pageSize, pageIndex, query == null ? null : query.ToString(), field);
        }

        #endregion

        #region dispose

        /// <summary>
        /// This is an explicit implementation, so it is reached only through an IDb or IDisposable
        /// reference, such as a using block on GetDb()'s result. It disposes the single shared
        /// connection, so the instance should not be used afterwards.
        /// </summary>
        void IDisposable.Dispose()
        {
            Connection.Dispose();
        }

        #endregion

        #endregion

        /// <summary>
        /// Maintenance members that each provider implements in its own way: a file copy for
        /// SQLite, and server commands for SQL Server.
        /// </summary>
        public abstract void Backup(string path);

        public abstract string Name { get; }
        public abstract string Size { get; }
        public abstract string Version { get; }
    }
}
