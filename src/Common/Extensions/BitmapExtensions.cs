using ConvenientLib.Common.Images;
using System.Drawing;
using System.Drawing.Imaging;

namespace ConvenientLib.Common.Extensions
{
    /// <summary>
    /// Bitmap 확장 클래스
    /// </summary>
    public static class BitmapExtensions
    {
        /// <summary>
        /// 바이트 배열을 비트맵으로 변환
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static Bitmap ToBitmap(this byte[] bytes)
        {
            // Returns a copy that no longer depends on the bytes. The caller owns it and must
            // dispose it.
            return ImageEx.ToBitmap(bytes);
        }

        /// <summary>
        /// 비트멥을 바이트 배열로 변환
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="imageFormat"></param>
        /// <returns></returns>
        public static byte[] ToBytes(this Bitmap bitmap, ImageFormat imageFormat = null)
        {
            // A null format saves as BMP.
            return ImageEx.ToBytes(bitmap, imageFormat);
        }
    }
}
