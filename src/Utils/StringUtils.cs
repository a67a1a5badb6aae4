using System.Drawing;

namespace ConvenientLib.Utils
{
    public static class StringUtils
    {
        public static string TruncateString(this string text, int maxWidth, Font font)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;

            using (var image = new Bitmap(1, 1))
            {
                using (var g = Graphics.FromImage(image))
                {
                    var measuredSize = g.MeasureString(text, font);
                    if (measuredSize.Width <= maxWidth) return text;

                    var length = text.Length;
                    while (length > 0 && measuredSize.Width > maxWidth)
                    {
                        length--;
                        text = text.Substring(0, length);
                        measuredSize = g.MeasureString(text, font);
                    }
                }
            }

            return text;
        }
    }
}
