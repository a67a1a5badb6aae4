using System.Drawing;
using System.Drawing.Imaging;

namespace ConvenientLib.Utils
{
    public class ImageUtils
    {
        public static Image ScreenToImage(Rectangle rectangle)
        {
            return ScreenToImage(rectangle, new Size(rectangle.Width, rectangle.Height));
        }

        public static Image ScreenToImage(Rectangle rectangle, Size size)
        {
            var image = new Bitmap(rectangle.Width, rectangle.Height);
            using (var g = Graphics.FromImage(image))
            {
                g.CopyFromScreen(rectangle.X, rectangle.Y, 0, 0, size, CopyPixelOperation.SourceCopy);
            }

            return image;
        }

        public static Image Resize(Image image, int width, int height, bool isRatio = false, bool isDispose = true)
        {
            if (width > 0 && height > 0)
                {
                var thumbHeight = height;

                if (isRatio)
                {
                    thumbHeight = image.Height * width / image.Width;
                    if (thumbHeight > height)
                    {
                        width = image.Width * height / image.Height;
                        thumbHeight = height;
                    }
                }

                var thumbnail = new Bitmap(image, width, thumbHeight);

                if (isDispose) image.Dispose();

                return thumbnail;
            }

            return image;
        }

        public static void CombineWithWhiteBackground(ref Image image)
        {
            int width = image.Width;
            int height = image.Height;
            Bitmap newImage = new Bitmap(width, height, PixelFormat.Format32bppArgb);

            using (Graphics g = Graphics.FromImage(newImage))
            {
                g.Clear(Color.White);
            }

            using (Graphics g = Graphics.FromImage(newImage))
            {
                g.DrawImage(image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            }

            image.Dispose();
            image = newImage;
        }
    }
}
