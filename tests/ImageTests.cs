using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ConvenientLib.Common.Extensions;
using ConvenientLib.Common.Images;
using ConvenientLib.OpenCVs;
using ConvenientLib.Utils;
using Xunit;

namespace ConvenientLib.Tests
{
    /// <summary>
    /// 작업 16-22: 이미지, WebP, 화면, 그리기, 글꼴, 리치 텍스트, 템플릿 매칭
    /// </summary>
    public class ImageTests
    {
        /// <summary>
        /// OpenCvSharp 의 네이티브 패키지는 linux-x64 뿐이라 다른 기계에서는 건너뜀
        /// </summary>
        private sealed class X64FactAttribute : FactAttribute
        {
            public X64FactAttribute()
            {
                if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                    Skip = "OpenCvSharp4.official.runtime.linux-x64 has no native library for this machine";
            }
        }

        private static Bitmap Pattern(int width, int height)
        {
            var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            for (var x = 0; x < width; x++)
                for (var y = 0; y < height; y++)
                    bmp.SetPixel(x, y, Color.FromArgb(255, x * 7 % 256, y * 13 % 256, (x * y) % 256));
            return bmp;
        }

        private static void AssertSamePixels(Bitmap expected, Bitmap actual)
        {
            Assert.Equal(expected.Size, actual.Size);
            for (var x = 0; x < expected.Width; x++)
                for (var y = 0; y < expected.Height; y++)
                    Assert.Equal(expected.GetPixel(x, y).ToArgb(), actual.GetPixel(x, y).ToArgb());
        }

        [Fact]
        public void Bitmaps_OverlayAndBytes()
        {
            var bottom = new Bitmap(4, 4);
            using (var g = Graphics.FromImage(bottom))
                g.Clear(Color.Red);
            var top = new Bitmap(4, 4);
            top.SetPixel(1, 2, Color.Blue);

            var overlay = ImageEx.OverlabBitmaps(bottom, top);
            Assert.Equal(Color.Blue.ToArgb(), overlay.GetPixel(1, 2).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), overlay.GetPixel(0, 0).ToArgb());

            var pattern = Pattern(9, 5);
            AssertSamePixels(pattern, pattern.ToBytes(ImageFormat.Png).ToBitmap());
            Image image = pattern;
            AssertSamePixels(pattern, image.ToBytes().ToBitmap());
        }

        [Fact]
        public void WebP_EncodeAndDecode()
        {
            var pattern = Pattern(16, 12);

            AssertSamePixels(pattern, WebP.Decode(WebP.Encode(pattern)));

            var lossy = WebP.Decode(WebP.Encode(pattern, 80));
            Assert.Equal(pattern.Size, lossy.Size);

            Assert.Null(WebP.Decode(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }));
            var encoded = WebP.Encode(pattern);
            Assert.Null(WebP.Decode(encoded.Take(encoded.Length - 8).ToArray()));
        }

        [Fact]
        public void ImageUtils_CaptureResizeAndWhiteBackground()
        {
            var capture = ImageUtils.ScreenToImage(new Rectangle(0, 0, 40, 30));
            Assert.Equal(new Size(40, 30), capture.Size);

            Assert.Equal(new Size(50, 25), ImageUtils.Resize(new Bitmap(100, 50), 50, 50, true).Size);
            Assert.Equal(new Size(40, 20), ImageUtils.Resize(new Bitmap(100, 50), 60, 20, true).Size);
            Assert.Equal(new Size(50, 50), ImageUtils.Resize(new Bitmap(100, 50), 50, 50).Size);

            var transparent = new Bitmap(3, 3, PixelFormat.Format32bppArgb);
            transparent.SetPixel(2, 2, Color.Blue);
            Image image = transparent;
            ImageUtils.CombineWithWhiteBackground(ref image);
            var combined = (Bitmap)image;
            Assert.Equal(Color.White.ToArgb(), combined.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), combined.GetPixel(2, 2).ToArgb());
        }

        [Fact]
        public void GraphicsUtils_DrawsRoundedEdges()
        {
            var bmp = new Bitmap(50, 50);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                GraphicsUtils.DrawRoundedRectangle(g, Pens.Black, 5, 5, 40, 40, 16);
            }

            Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(25, 5).ToArgb());
            Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(5, 25).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(5, 5).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(25, 25).ToArgb());
        }

        [Fact]
        public void StringUtils_TruncatesToWidth()
        {
            const string text = "ConvenientLib helpers for Windows desktop programs";

            var font = new Font(FontFamily.GenericSansSerif, 10);
            var cut = text.TruncateString(60, font);
            Assert.True(cut.Length > 0 && cut.Length < text.Length);
            Assert.StartsWith(cut, text);
            Assert.Equal(cut, text.TruncateString(60, font));

            Assert.Equal("Lib", "Lib".TruncateString(60, new Font(FontFamily.GenericSansSerif, 10)));
        }

        [Fact]
        public void RichTextBox_StylesFontsAndRtf()
        {
            using (var box = new RichTextBox { Font = new Font(FontFamily.GenericSansSerif, 10), Text = "Hello world" })
            {
                box.Select(0, 5);
                box.SetSelectionFontStyle(FontStyle.Bold);
                box.SetSelectionFontStyle(FontStyle.Italic);
                box.SetSelectionFontStyle(FontStyle.Bold);
                Assert.Equal(FontStyle.Italic, box.GetSelectionFontStyle());

                box.SetSelectionFontStyle(FontStyle.Underline);
                box.SetSelectionFontStyle(FontStyle.Strikeout);
                Assert.Equal(FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout, box.GetSelectionFontStyle());

                box.SetSelectionFontSize(14f);
                Assert.Equal(14f, box.SelectionFont.Size);
                box.SetSelectionFontFamily(FontFamily.GenericSerif.Name);
                Assert.Equal(FontFamily.GenericSerif.Name, box.SelectionFont.FontFamily.Name);
                Assert.Equal(14f, box.SelectionFont.Size);
                Assert.Equal(FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout, box.GetSelectionFontStyle());

                box.SetRtf(@"{\rtf1\ansi Hello {\b RTF}}", "fallback");
                Assert.Equal("Hello RTF", box.Text.TrimEnd());
                box.SetRtf("", "fallback");
                Assert.Equal("fallback", box.Text);
            }
        }

        [X64Fact]
        public void CvImageUtils_FindsTemplate()
        {
            var source = Pattern(120, 90);
            var part = source.Clone(new Rectangle(70, 40, 30, 20), source.PixelFormat);

            Assert.Equal(new Rectangle(70, 40, 30, 20), CvImageUtils.FindImageToRect(source, part));
            Assert.Equal(new Rectangle(-1, -1, -1, -1), CvImageUtils.FindImageToRect(source, new Bitmap(150, 10)));
        }
    }
}
