/*
 * Reads columns from a data reader by name without failing on missing columns or DBNull. HasColumn
 * scans the field names case-insensitively. Get<T> uses it and falls back to an empty or zero
 * value when the column is absent or null.
 */
using System;
using System.Data;

namespace ConvenientLib.Common.Extensions
{
    /// <summary>
    /// DataReader 확장 클래스
    /// </summary>
    public static class DataReaderExtensions
    {
        /// <summary>
        /// 컬럼 확인
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static bool HasColumn(this IDataRecord dr, string columnName)
        {
            for (int i = 0; i < dr.FieldCount; i++)
            {
                // Invariant, case-insensitive match: "NAME" finds a column named "name". The first
                // matching field wins.
                if (dr.GetName(i).Equals(columnName, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 컬럼 확인 (컬럼번호 반환)
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="columnName"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static bool HasColumn(this IDataRecord dr, string columnName, out int index)
        {
            for (int i = 0; i < dr.FieldCount; i++)
            {
                if (dr.GetName(i).Equals(columnName, StringComparison.InvariantCultureIgnoreCase))
                {
                    index = i;
                    return true;
                }
            }

            // -1 marks that no field matched.
            index = -1;
            return false;
        }

        public static object Get(this IDataReader dr, string columnName)
        {
            object value = dr[columnName];
            // DBNull becomes null. This overload does not check that the column exists.
            return value == DBNull.Value ? null : value;
        }

        /// <summary>
        /// 컬럼 값 반환
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dr"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static T Get<T>(this IDataReader dr, string columnName)
        {
            // The cast is an unbox, so T must match the stored type exactly: an int column read as
            // long throws InvalidCastException.
            if (dr.HasColumn(columnName, out int index))
                if (!dr.IsDBNull(index))
                    return (T)dr[columnName];

            // For a missing or null column, string yields "", the five numeric types yield 0 of
            // that type, and any other type yields default(T), e.g. false for bool or
            // DateTime.MinValue.
            var type = typeof(T);
            if (type == typeof(string))
                return (T)Convert.ChangeType("", type);
            else if (type == typeof(int) || type == typeof(long) ||
                     type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                return (T)Convert.ChangeType(0, type);

            return default;
        }
    }
}
