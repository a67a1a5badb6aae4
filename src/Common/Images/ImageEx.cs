using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace ConvenientLib.Common.Images
{
    /// <summary>
    /// Image 확장 클래스
    /// </summary>
    public class ImageEx
    {
        /// <summary>
        /// 두 비트맵을 합침
        /// </summary>
        /// <param name="bmp1"></param>
        /// <param name="bmp2"></param>
        /// <returns></returns>
        public static Bitmap OverlabBitmaps(Bitmap bmp1, Bitmap bmp2)
        {
            // The result takes bmp1's size. bmp2 is drawn over it at the origin, clipped to that
            // size and not scaled to fit.
            var bmp = new Bitmap(bmp1.Size.Width, bmp1.Size.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Transparent);
                g.DrawImageUnscaled(bmp1, 0, 0);
                g.DrawImageUnscaled(bmp2, 0, 0);
            }

            return bmp;
        }

        /// <summary>
        /// 바이트 배열을 비트맵으로 변환
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static Bitmap ToBitmap(byte[] bytes)
        {
            Bitmap res;
            // GDI+ needs the stream kept open for a stream-backed bitmap, so copying into a new
            // Bitmap lets the stream be disposed here.
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                using (var bmp = new Bitmap(ms))
                {
                    res = new Bitmap(bmp);
                }
            }

            return res;
        }


        /// <summary>
        /// 비트멥을 바이트 배열로 변환
        /// </summary>
        /// <param name="image"></param>
        /// <param name="imageFormat"></param>
        /// <returns></returns>
        public static byte[] ToBytes(Image image, ImageFormat imageFormat = null)
        {
            // A null format means BMP.
            if (imageFormat == null)
                imageFormat = ImageFormat.Bmp;

            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, imageFormat);
                return ms.ToArray();
            }
        }
    }
}
