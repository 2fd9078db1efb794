using System;
using System.Text;

namespace alrevan.DBUtility
{
    /// <summary>
    /// 编写动态SQL语句的类
    /// </summary>
    public abstract class QueryBuilder : IQuery
    {
        private StringBuilder query;
        /// <summary>
        /// 将字符串字段加上单引号并返回
        /// </summary>
        public abstract string EncodeString(string s);
        /// <summary>
        /// 初始化编写动态SQL语句的类
        /// </summary>
        public QueryBuilder()
        {
            query = new StringBuilder();
        }
        /// <summary>
        /// 将值转换为SQL语句中使用的形式
        /// </summary>
        protected virtual object GetValue(object value)
        {
            if (value == null || DBNull.Value.Equals(value))
                return "NULL";

            if (value is QueryText)
                return ((QueryText)value).Sql;

            Type type = value.GetType();
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return (bool)value ? 1 : 0;
                case TypeCode.Char:
                case TypeCode.String: return EncodeString(value.ToString());
                case TypeCode.DateTime: return EncodeString(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
                default: return value is Guid ? EncodeString(value.ToString()) : value;
            }
        }
        /// <summary>
        /// 左括号
        /// </summary>
        public virtual IQuery BracketBegin()
        {
            query.Append("(");
            return this;
        }
        /// <summary>
        /// 右括号
        /// </summary>
        public virtual IQuery BracketEnd()
        {
            query.Append(")");
            return this;
        }
        /// <summary>
        /// 小于的判断
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="value">值</param>
        public virtual IQuery Lt(string name, object value)
        {
            query.Append(name).Append(" < ").Append(GetValue(value));
            return this;
        }
        /// <summary>
        /// 大于的判断
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="value">值</param>
        public virtual IQuery Gt(string name, object value)
        {
            query.Append(name).Append(" > ").Append(GetValue(value));
            return this;
        }
        /// <summary>
        /// 等于的判断
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="value">值</param>
        public virtual IQuery Equal(string name, object value)
        {
            query.Append(name).Append(" = ").Append(GetValue(value));
            return this;
        }
        /// <summary>
        /// 不等于的判断
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="value">值</param>
        public virtual IQuery NotEqual(string name, object value)
        {
            query.Append(name).Append(" != ").Append(GetValue(value));
            return this;
        }
        /// <summary>
        /// Is判断
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="value">值</param>
        public virtual IQuery Is(string name, object value)
        {
            query.Append(name).Append(" IS ").Append(GetValue(value));
            return this;
        }
        /// <summary>
        /// IS NOT语句判断
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="value">值</param>
        public virtual IQuery IsNot(string name, object value)
        {
            query.Append(name).Append(" IS NOT ").Append(GetValue(value));
            return this;
        }
        /// <summary>
        /// In语句判断
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="values">值数组</param>
        public virtual IQuery In<T>(string name, T[] values)
        {
            string[] sqlValues = Array.ConvertAll<T, string>(values, delegate(T obj) {
                return GetValue(obj).ToString();
            });
            // An empty list becomes IN (NULL), which matches no row.
            query.Append(name).Append(" IN (").Append(sqlValues.Length == 0 ? "NULL" : string.Join(",", sqlValues)).Append(")");
            return this;
        }
        /// <summary>
        /// In语句判断
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="value">值</param>
        public virtual IQuery In(string name, object value)
        {
            query.Append(name).Append(" IN (").Append(GetValue(value)).Append(")");
            return this;
        }
        /// <summary>
        /// Like语句判断
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="value">值</param>
        public virtual IQuery Like(string name, string value)
        {
            query.Append(name).Append(" LIKE N'%' + ").Append(GetValue(value)).Append(" + N'%'");
            return this;
        }
        /// <summary>
        /// Not In语句判断
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="values">值数组</param>
        public virtual IQuery NotIn<T>(string name, T[] values)
        {
            string[] sqlValues = Array.ConvertAll<T, string>(values, delegate(T obj) {
                return GetValue(obj).ToString();
            });
            query.Append(name).Append(" NOT IN (").Append(string.Join(",", sqlValues)).Append(")");
            return this;
        }
        /// <summary>
        /// Not In语句判断
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="value">值</param>
        public virtual IQuery NotIn(string name, object value)
        {
            query.Append(name).Append(" NOT IN (").Append(GetValue(value)).Append(")");
            return this;
        }
        /// <summary>
        /// Not Like语句判断
        /// </summary>
        /// <param name="name">字段名称</param>
        /// <param name="value">值</param>
        public virtual IQuery NotLike(string name, string value)
        {
            query.Append(name).Append(" NOT LIKE N'%' + ").Append(GetValue(value)).Append(" + N'%'");
            return this;
        }
        /// <summary>
        /// And判断
        /// </summary>
        public virtual IQuery And()
        {
            if (query.Length > 0) query.Append(" AND ");
            return this;
        }
        /// <summary>
        /// Or判断
        /// </summary>
        public virtual IQuery Or()
        {
            if (query.Length > 0) query.Append(" OR ");
            return this;
        }
        /// <summary>
        /// sql语句
        /// </summary>
        public virtual IQuery Sql(string sql)
        {
            query.Append(sql);
            return this;
        }
        /// <summary>
        /// 将语句转换为字符串
        /// </summary>
        /// <returns>SQL语句</returns>
        public override string ToString()
        {
            return query.ToString();
        }
    }
}
