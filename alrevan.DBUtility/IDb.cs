/*
 * Declares the provider-neutral database contract that DbBase implements and GetDb returns. It
 * covers SQL fragment properties, one connection, parameterized command helpers, paging that takes
 * an IQuery filter, and maintenance members. It extends IDisposable, so a using block around
 * GetDb() releases the connection.
 */
using System;
using System.Data;

namespace alrevan.DBUtility
{
    public interface IDb : IDisposable
    {
        string Identity { get; }
        string IsNull { get; }
        string Now { get; }

        IDbConnection Connection { get; }

        IDataParameter CreateParameter(string name, object value);
        IDbCommand CreateCommand(string commandText, params object[] parameters);

        int ExecuteNonQuery(string commandText, params object[] parameters);
        IDataReader ExecuteReader(string commandText, params object[] parameters);
        DataTable ExecuteTable(string commandText, params object[] parameters);
        object ExecuteScalar(string commandText, params object[] parameters);

        /// <summary>
        /// pageIndex is one-based, and field defaults to all columns.
        /// </summary>
        DataTable GetPage(ref int recordCount, string table, string order, int pageSize, int pageIndex = 1, IQuery query = null, string field = "*");
        DataTable GetPage(string table, string order, int pageSize, int pageIndex = 1, IQuery query = null, string field = "*");

        void Backup(string path);

        string Name { get; }
        string Size { get; }
        string Version { get; }
    }
}
