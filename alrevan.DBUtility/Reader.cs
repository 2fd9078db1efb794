/*
 * Extension methods that read an IDataReader column by name: each looks up the ordinal with
 * GetOrdinal and then reads that column. Most typed getters read the raw value and convert it with
 * Convert, so any convertible stored type is accepted; for example, an integer column can be read
 * with GetBoolean. GetBytes, GetChars and GetGuid instead call the reader's own typed method. A
 * DBNull value fails conversion in the numeric, bool, char and date getters, so check IsDBNull
 * first; GetString returns an empty string for it.
 */
using System;
using System.Data;

namespace alrevan.DBUtility
{
    public static class Reader
    {
        /// <summary>
        /// IDataReader's own members take an int ordinal, so these overloads are chosen only when a
        /// string column name is passed.
        /// </summary>
        public static bool IsDBNull(this IDataReader reader, string name)
        {
            return reader.IsDBNull(reader.GetOrdinal(name));
        }

        public static object GetValue(this IDataReader reader, string name)
        {
            return reader.GetValue(reader.GetOrdinal(name));
        }

        public static bool GetBoolean(this IDataReader reader, string name)
        {
            return Convert.ToBoolean(GetValue(reader, name));
        }

        public static byte GetByte(this IDataReader reader, string name)
        {
            return Convert.ToByte(GetValue(reader, name));
        }

        public static long GetBytes(this IDataReader reader, string name, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            return reader.GetBytes(reader.GetOrdinal(name), fieldOffset, buffer, bufferoffset, length);
        }

        public static char GetChar(this IDataReader reader, string name)
        {
            return Convert.ToChar(GetValue(reader, name));
        }

        public static long GetChars(this IDataReader reader, string name, long fieldOffset, char[] buffer, int bufferoffset, int length)
        {
            return reader.GetChars(reader.GetOrdinal(name), fieldOffset, buffer, bufferoffset, length);
        }

        /// <summary>
        /// Going through Convert lets a date stored as text be parsed with the current culture,
        /// instead of requiring a DateTime column.
        /// </summary>
        public static DateTime GetDateTime(this IDataReader reader, string name)
        {
            return Convert.ToDateTime(GetValue(reader, name));
        }

        public static decimal GetDecimal(this IDataReader reader, string name)
        {
            return Convert.ToDecimal(GetValue(reader, name));
        }

        public static double GetDouble(this IDataReader reader, string name)
        {
            return Convert.ToDouble(GetValue(reader, name));
        }

        public static float GetFloat(this IDataReader reader, string name)
        {
            return Convert.ToSingle(GetValue(reader, name));
        }

        /// <summary>
        /// Unlike most getters here, this calls the reader's typed method, so the column must
        /// already hold a Guid.
        /// </summary>
        public static Guid GetGuid(this IDataReader reader, string name)
        {
            return reader.GetGuid(reader.GetOrdinal(name));
        }

        public static Int16 GetInt16(this IDataReader reader, string name)
        {
            return Convert.ToInt16(GetValue(reader, name));
        }

        public static Int32 GetInt32(this IDataReader reader, string name)
        {
            return Convert.ToInt32(GetValue(reader, name));
        }

        public static Int64 GetInt64(this IDataReader reader, string name)
        {
            return Convert.ToInt64(GetValue(reader, name));
        }

        public static string GetString(this IDataReader reader, string name)
        {
            return Convert.ToString(GetValue(reader, name));
        }
    }
}
