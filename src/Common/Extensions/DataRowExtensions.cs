/*
 * Reads a DataRow column by name, returning an empty string or zero instead of failing when the
 * column is missing or null.
 */
using System;
using System.Data;

namespace ConvenientLib.Common.Extensions
{
    /// <summary>
    /// DataRow 확장 클래스
    /// </summary>
    public static class DataRowExtensions
    {
        /// <summary>
        /// 컬럼 값 반환
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dr"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static T Get<T>(this DataRow dr, string columnName)
        {
            // As in the reader version, the cast is an unbox, so T must match the column's stored
            // type.
            if (dr.Table.Columns.Contains(columnName))
                if (!dr.IsNull(columnName))
                    return (T)dr[columnName];

            // The fallback is "" for string and 0 for the five numeric types; other types fall
            // back to default(T).
            var type = typeof(T);
            if (type == typeof(string))
                return (T)Convert.ChangeType("", type);
            else if (type == typeof(int) || type == typeof(long) ||
                     type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                return (T)Convert.ChangeType(0,type);

            return default;
        }
    }
}
