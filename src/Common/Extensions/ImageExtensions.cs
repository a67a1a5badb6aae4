using ConvenientLib.Common.Images;
using System.Drawing;
using System.Drawing.Imaging;

namespace ConvenientLib.Common.Extensions
{
    /// <summary>
    /// Image 확장 클래스
    /// </summary>
    public static class ImageExtensions
    {
        /// <summary>
        /// 비트멥을 바이트 배열로 변환
        /// </summary>
        /// <param name="image"></param>
        /// <param name="imageFormat"></param>
        /// <returns></returns>
        public static byte[] ToBytes(this Image image, ImageFormat imageFormat = null)
        {
            // A null format means BMP. The image is not disposed here.
            return ImageEx.ToBytes(image, imageFormat);
        }
    }
}
