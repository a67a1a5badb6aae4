/*
 * Helpers that format a byte count as a readable size and copy a struct to and from its marshaled
 * byte layout.
 */
using System;
using System.Runtime.InteropServices;

namespace ConvenientLib.Common.Converts
{
    /// <summary>
    /// 변환 확장 클래스
    /// </summary>
    public class ConvertEx
    {
        /// <summary>
        /// 바이트 -> 파일사이즈로 변환
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string BytesToSize(long bytes)
        {
            // Tries units from largest to smallest, dividing the divisor by 1024 each step:
            // 1024^3, 1024^2, 1024, 1. Example: 1536 fails the GB and MB checks, passes 1024, and
            // gives 1536/1024 = 1.5, shown as "1.5 KB". Sizes beyond 1024 GB stay in GB.
            var sizeData = new string[4] { "GB", "MB", "KB", "Bytes" };
            long denominator = (long)Math.Pow(1024, sizeData.Length - 1);
            foreach (var data in sizeData)
            {
                if (bytes >= denominator)
                    return string.Format("{0:##.##} {1}", decimal.Divide(bytes, denominator), data);

                denominator /= 1024;
            }

            // Reached only for zero or negative input, since any positive value passes the final
            // divisor of 1.
            return "0 Bytes";
        }


        /// <summary>
        /// 구조체 -> 바이트 배열로 변환
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] ConvertToByteArray<T>(T value)
            where T : struct
        {
            // Marshal.SizeOf gives the unmanaged layout size, which can differ from the managed
            // size.
            var structSize = Marshal.SizeOf(value);
            var byteArray = new byte[structSize];

            var unmanagedArray = Marshal.AllocHGlobal(structSize);

            try
            {
                Marshal.StructureToPtr(value, unmanagedArray, false);
                Marshal.Copy(unmanagedArray, byteArray, 0, structSize);
            }
            finally
            {
                // Freed in finally, so the unmanaged buffer is released even if StructureToPtr or
                // Copy throws.
                Marshal.FreeHGlobal(unmanagedArray);
            }

            return byteArray;
        }

        /// <summary>
        /// 바이트 배열 -> 구조체로 변환
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static T ConvertToObject<T>(byte[] bytes)
            where T : struct
        {
            // Pinning keeps the array from moving while PtrToStructure reads SizeOf(T) bytes from
            // its address, so bytes must be at least that long.
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
