/*
 * Holds a database's name, version and size as text. Code outside this assembly can read them, but
 * only code inside it can set them.
 */
using System;
using System.Data.SqlClient;

namespace alrevan.DBUtility
{
    public class SqlDbInfo
    {
        string dbName;
        string dbVersion;
        string dbSize;

        public SqlDbInfo()
        {
        }

        public string Name
        {
            get { return dbName; }
            internal set { dbName = value; }
        }

        public string Version
        {
            get { return dbVersion; }
            internal set { dbVersion = value; }
        }

        /// <summary>
        /// Size is kept as a string, so any units or formatting come from whoever assigns it.
        /// </summary>
        public string Size
        {
            get { return dbSize; }
            internal set { dbSize = value; }
        }
    }
}
