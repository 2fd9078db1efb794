/*
 * Builds a SQL condition string by writing values into the text as literals rather than as
 * parameters. Every condition method passes its value through GetValue, which formats it as a SQL
 * literal using the subclass's EncodeString. The result is appended to a single StringBuilder
 * owned by the instance, which nothing clears. And and Or add a connector only after existing
 * text, and brackets are appended exactly as called, so callers control the order themselves.
 */
using System;
using System.Text;

namespace alrevan.DBUtility
{
    public abstract class QueryBase : IQuery
    {
        public abstract string EncodeString(string s);

        public QueryBase()
        {
            query = new StringBuilder();
        }

        StringBuilder query;

        /// <summary>
        /// null and DBNull become NULL, and a QueryText passes its SQL through unquoted. bool
        /// becomes 1 or 0. Char, string, DateTime and Guid values become encoded string literals,
        /// with dates written as yyyy-MM-dd HH:mm:ss in the invariant culture. Other values are
        /// returned unchanged and appended with their own ToString.
        /// </summary>
        protected virtual object GetValue(object value)
        {
            if (value == null || DBNull.Value.Equals(value)) return "NULL";

            if (value is QueryText) return ((QueryText)value).Sql;

            Type type = value.GetType();
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return (bool)value ? 1 : 0;
                case TypeCode.Char:
                case TypeCode.String: return EncodeString(value.ToString());
                case TypeCode.DateTime: return EncodeString(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
                // Guid reports TypeCode.Object, so it is singled out here to be quoted like a
                // string.
                default: return value is Guid ? EncodeString(value.ToString()) : value;
            }
        }

        #region IQuery

        public virtual IQuery BracketBegin()
        {
            query.Append("(");
            return this;
        }

        public virtual IQuery BracketEnd()
        {
            query.Append(")");
            return this;
        }

        public virtual IQuery Lt(string name, object value)
        {
            query.Append(name).Append(" < ").Append(GetValue(value));
            return this;
        }

        public virtual IQuery Gt(string name, object value)
        {
            query.Append(name).Append(" > ").Append(GetValue(value));
            return this;
        }

        public virtual IQuery Equal(string name, object value)
        {
            query.Append(name).Append(" = ").Append(GetValue(value));
            return this;
        }

        public virtual IQuery NotEqual(string name, object value)
        {
            query.Append(name).Append(" != ").Append(GetValue(value));
            return this;
        }

        public virtual IQuery Is(string name, object value)
        {
            query.Append(name).Append(" IS ").Append(GetValue(value));
            return this;
        }

        public virtual IQuery IsNot(string name, object value)
        {
            query.Append(name).Append(" IS NOT ").Append(GetValue(value));
            return this;
        }

        /// <summary>
        /// Each element is formatted by GetValue and the results are joined with commas. For
        /// example, In("Id", new[] { 1, 2, 3 }) appends Id IN (1,2,3).
        /// </summary>
        public virtual IQuery In<T>(string name, T[] values)
        {
            string[] sqlValues = Array.ConvertAll(values, (T obj) =>
            {
                return GetValue(obj).ToString();
            }
            );
            // An empty list becomes IN (NULL), which matches no row.
            query.Append(name).Append(" IN (").Append(sqlValues.Length == 0 ? "NULL" : string.Join(",", sqlValues)).Append(")");
            return this;
        }

        /// <summary>
        /// The single value is placed inside the parentheses as formatted. A QueryText can supply a
        /// subquery or a prebuilt list, for example new QueryText("SELECT Id FROM T").
        /// </summary>
        public virtual IQuery In(string name, object value)
        {
            query.Append(name).Append(" IN (").Append(GetValue(value)).Append(")");
            return this;
        }

        public virtual IQuery NotIn<T>(string name, T[] values)
        {
            string[] sqlValues = Array.ConvertAll(values, (T obj) =>
            {
                return GetValue(obj).ToString();
            }
            );
            query.Append(name).Append(" NOT IN (").Append(string.Join(",", sqlValues)).Append(")");
            return this;
        }

        public virtual IQuery NotIn(string name, object value)
        {
            query.Append(name).Append(" NOT IN (").Append(GetValue(value)).Append(")");
            return this;
        }

        public virtual IQuery Like(string name, string value)
        {
            // Wraps the value in % on both sides using the + concatenation operator, so the match
            // is a contains test. SQLiteQuery overrides this to use || instead.
            query.Append(name).Append(" LIKE N'%' + ").Append(GetValue(value)).Append(" + N'%'");
            return this;
        }

        public virtual IQuery NotLike(string name, string value)
        {
            query.Append(name).Append(" NOT LIKE N'%' + ").Append(GetValue(value)).Append(" + N'%'");
            return this;
        }

        /// <summary>
        /// Adds nothing while the builder is empty, so a loop can call And() before every
        /// condition. For example, And().Equal("A", 1).And().Equal("B", 2) gives A = 1 AND B = 2.
        /// </summary>
        public virtual IQuery And()
        {
            if (query.Length > 0) query.Append(" AND ");
            return this;
        }

        public virtual IQuery Or()
        {
            if (query.Length > 0) query.Append(" OR ");
            return this;
        }

        /// <summary>
        /// Appends raw text without encoding; the SQLite overrides also build their LIKE text
        /// through this method.
        /// </summary>
        public virtual IQuery Sql(string sql)
        {
            query.Append(sql);
            return this;
        }

        #endregion

        /// <summary>
        /// DbBase.GetPage passes this text to the provider as the filter.
        /// </summary>
        public override string ToString()
        {
            return query.ToString();
        }
    }
}
