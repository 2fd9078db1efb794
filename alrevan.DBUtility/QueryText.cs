/*
 * Wraps raw SQL so that QueryBase.GetValue inserts it unquoted instead of as a string literal.
 */
namespace alrevan.DBUtility
{
    public class QueryText
    {
        public QueryText(string sql)
        {
            Sql = sql;
        }

        public string Sql { get; set; }
    }
}
