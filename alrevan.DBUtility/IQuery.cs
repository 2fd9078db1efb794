/*
 * Contract for a fluent WHERE-clause builder. Each condition or connector method appends text and
 * returns the same builder, so calls can be chained, and ToString yields the accumulated clause.
 * EncodeString produces the provider's quoted string literal.
 */
using System;

namespace alrevan.DBUtility
{
    public interface IQuery
    {
        string EncodeString(string s);

        IQuery BracketBegin();
        IQuery BracketEnd();

        IQuery Lt(string name, object value);
        IQuery Gt(string name, object value);

        IQuery Equal(string name, object value);
        IQuery NotEqual(string name, object value);

        IQuery Is(string name, object value);
        IQuery IsNot(string name, object value);

        IQuery In<T>(string name, T[] values);
        IQuery In(string name, object value);
        IQuery NotIn<T>(string name, T[] values);
        IQuery NotIn(string name, object value);

        IQuery Like(string name, string value);
        IQuery NotLike(string name, string value);

        IQuery And();
        IQuery Or();

        IQuery Sql(string sql);

        String ToString();
    }
}
