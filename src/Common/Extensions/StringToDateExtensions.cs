/*
 * Parses compact digit strings into DateTime, choosing the format from the string's length.
 */
using System;

namespace ConvenientLib.Common.Extensions
{
    /// <summary>
    /// 문자열 -> DataTime 변환 확장 클래스
    /// </summary>
    public static class StringToDateExtensions
    {
        /// <summary>
        /// 문자열 -> DatTime 변환
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(this string value)
        {
            // value must not be null. Lengths 4 and 6 are times only, so the date part is today's;
            // 8 is a date at midnight; 12 and 14 add a time. Any other length returns
            // DateTime.MinValue, and digits that do not fit the chosen format throw
            // FormatException.
            switch (value.Length)
            {
                case 4:
                    return DateTime.ParseExact(value, "HHmm", null);
                case 6:
                    return DateTime.ParseExact(value, "HHmmss", null);
                case 8:
                    return DateTime.ParseExact(value, "yyyyMMdd", null);
                case 12:
                    return DateTime.ParseExact(value, "yyyyMMddHHmm", null);
                case 14:
                    return DateTime.ParseExact(value, "yyyyMMddHHmmss", null);
                default:
                    return default;
            }
        }
    }
}
