using System.Collections.Generic;
using System.Linq;

namespace ConvenientLib.Common.Extensions
{
    /// <summary>
    /// 배열 확장 클래스
    /// </summary>
    public static class ArrayGetExtensions
    {
        /// <summary>
        /// 배열 데이터 반환
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static T Get<T>(this IEnumerable<T> value, int index)
        {
            if (value == null)
                return default;

            // An index past the end gives default(T) instead of throwing. Count() enumerates the
            // whole sequence first.
            if (value.Count() - 1 >= index)
                return value.ElementAt(index);

            return default;
        }
    }
}
