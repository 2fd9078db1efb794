/*
 * Wraps a SQL text in an object; the constructor stores it through the public, writable Sql
 * property.
 */
namespace alrevan.DBUtility
{
    public class SqlQueryText
    {
        private string _sql;

        public SqlQueryText(string sql)
        {
            this.Sql = sql;
        }

        public string Sql
        {
            get { return _sql; }
            set { _sql = value; }
        }
    }
}
