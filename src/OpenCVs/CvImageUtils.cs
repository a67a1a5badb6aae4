using System.Drawing;
using ConvenientLib.Common.Extensions;
using OpenCvSharp;

namespace ConvenientLib.OpenCVs
{
    public class CvImageUtils
    {
        public static Rectangle FindImageToRect(Image src, Image findImage)
        {
            try
            {
                var mainImage = src.ToBytes();
                var findImg = findImage.ToBytes();

                using (var mainImgMat = Mat.FromImageData(mainImage, ImreadModes.Color))
                using (var findImgMat = Mat.FromImageData(findImg, ImreadModes.Color))
                using (var matTemplate = mainImgMat.MatchTemplate(findImgMat, TemplateMatchModes.CCoeffNormed))
                {
                    double minVal;
                    double maxVal = 0;
                    OpenCvSharp.Point minLoc, maxLoc;
                    Cv2.MinMaxLoc(matTemplate, out minVal, out maxVal, out minLoc, out maxLoc);

                    return new Rectangle(maxLoc.X, maxLoc.Y, findImgMat.Width, findImgMat.Height);
                }
            }
            catch
            {
                return new Rectangle(-1, -1, -1, -1);
            }
        }
    }
}
