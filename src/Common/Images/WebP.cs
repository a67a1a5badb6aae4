using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ConvenientLib.Common.Images
{
    /// <summary>
    /// WebP 포맷으로 받은 이미지 데이터를 디코딩 및 인코딩 하는 클래스
    /// </summary>
    public class WebP
    {
        /// <summary>
        /// BGR의 픽셀 형식을 웹피로 인코딩
        /// </summary>
        /// <param name="ptrIn">이미지 데이터 포인터</param>
        /// <param name="width">넓이</param>
        /// <param name="height">높이</param>
        /// <param name="stride">스테이드</param>
        /// <param name="quality">품질</param>
        /// <param name="ptrOut">결과 이미지 데이터 포인터</param>
        /// <returns></returns>
        [DllImport("libwebp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int WebPEncodeBGR(IntPtr ptrIn, Int32 width, Int32 height, Int32 stride, float quality, out IntPtr ptrOut);
        /// <summary>
        /// BGRA의 픽셀 형식을 웹피로 인코딩
        /// </summary>
        /// <param name="ptrIn">이미지 데이터 포인터</param>
        /// <param name="width">넓이</param>
        /// <param name="height">높이</param>
        /// <param name="stride">스테이드</param>
        /// <param name="quality">품질</param>
        /// <param name="ptrOut">결과 이미지 데이터 포인터</param>
        /// <returns></returns>
        [DllImport("libwebp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int WebPEncodeBGRA(IntPtr ptrIn, Int32 width, Int32 height, Int32 stride, float quality, out IntPtr ptrOut);

        /// <summary>
        /// BGR의 픽셀 형식을 웹피로 손실 압축 없이 인코딩
        /// </summary>
        /// <param name="ptrIn">이미지 데이터 포인터</param>
        /// <param name="width">넓이</param>
        /// <param name="height">높이</param>
        /// <param name="stride">스테이드</param>
        /// <param name="ptrOut">결과 이미지 데이터 포인터</param>
        /// <returns></returns>
        [DllImport("libwebp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int WebPEncodeLosslessBGR(IntPtr ptrIn, Int32 width, Int32 height, Int32 stride, out IntPtr ptrOut);

        /// <summary>
        /// 포인터 반환
        /// </summary>
        /// <param name="ptr"></param>
        /// <returns></returns>
        [DllImport("libwebp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int WebPFree(IntPtr ptr);


        /// <summary>
        /// 이미지 데이터를 디코딩 (BGR)
        /// </summary>
        /// <param name="data">이미지 데이터</param>
        /// <param name="data_size">이미지 데이터 크기</param>
        /// <param name="width">넓이</param>
        /// <param name="height">높이</param>
        /// <returns></returns>
        [DllImport("libwebp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr WebPDecodeBGR(IntPtr data, UIntPtr data_size, out int width, out int height);

        /// <summary>
        /// 이미지 정보 반환
        /// </summary>
        /// <param name="data"></param>
        /// <param name="data_size"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        [DllImport("libwebp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int WebPGetInfo(IntPtr data, uint data_size, out int width, out int height);

        /// <summary>
        /// 이미지 데이터를 바이트 단위로 읽어옴 (BGR)
        /// </summary>
        /// <param name="data">이미지 데이터</param>
        /// <param name="data_size">이미지 데이터 크기</param>
        /// <param name="output_buffer">출력 포인터</param>
        /// <param name="output_buffer_size">출력 포인터 크기</param>
        /// <param name="output_stride">출력 스테이드</param>
        /// <returns></returns>
        [DllImport("libwebp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr WebPDecodeBGRInto(IntPtr data, UInt32 data_size, IntPtr output_buffer, Int32 output_buffer_size, Int32 output_stride);

        /// <summary>
        /// 이미지 데이터를 바이트 단위로 읽어옴 (RGBA)
        /// </summary>
        /// <param name="data">이미지 데이터</param>
        /// <param name="data_size">이미지 데이터 크기</param>
        /// <param name="output_buffer">출력 포인터</param>
        /// <param name="output_buffer_size">출력 포인터 크기</param>
        /// <param name="output_stride">출력 스테이드</param>
        /// <returns></returns>
        [DllImport("libwebp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr WebPDecodeRGBAInto(IntPtr data, UInt32 data_size, IntPtr output_buffer, Int32 output_buffer_size, Int32 output_stride);



        // Provides access to WebP info
        [DllImport("libwebp", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WebPGetInfo(IntPtr data, uint dataSize, out int width, out int height, out int hasAlpha);

        // Decodes WebP images pointed to by `data` and returns BGRA samples into a pre-allocated buffer
        [DllImport("libwebp", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr WebPDecodeBGRAInto(IntPtr data, uint dataSize, IntPtr outputBuffer, int outputBufferSize, int stride);

        // Lossless encoding of images pointed to by `bgra` using BGRA format
        [DllImport("libwebp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WebPEncodeLosslessBGRA(IntPtr bgra, int width, int height, int stride, out IntPtr output);

        /// <summary>
        /// 비트맵을 손실 압축 없이 인코딩
        /// </summary>
        /// <param name="bmp">이미지</param>
        /// <returns></returns>
        public static byte[] Encode(Bitmap bmp)
        {
            // Quality 100 selects the lossless path in the overload.
            return Encode(bmp, 100);
        }

        /// <summary>
        /// 비트맵 인코딩
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        public static byte[] Encode(Bitmap bmp, int quality)
        {
            var unmanagedData = new IntPtr();
            BitmapData bmpData = null;

            try
            {
                // Locked as 32bppArgb, whose byte order in memory is B, G, R, A; this is why the
                // BGRA encoders are used.
                bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

                // Returns the encoded byte count. The output buffer belongs to libwebp.
                int size = quality == 100 ?
                    WebPEncodeLosslessBGRA(bmpData.Scan0, bmp.Width, bmp.Height, bmpData.Stride, out unmanagedData) :
                    WebPEncodeBGRA(bmpData.Scan0, bmp.Width, bmp.Height, bmpData.Stride, quality, out unmanagedData);
                byte[] managedData = new byte[size];
                // Copied into managed memory so that the native buffer can be released in finally.
                Marshal.Copy(unmanagedData, managedData, 0, size);

                return managedData;
            }
            finally
            {
                // Runs on success and on throw. The native output must be released through
                // WebPFree, not Marshal.
                if (bmpData != null)
                    bmp.UnlockBits(bmpData);

                if (unmanagedData != IntPtr.Zero)
                    WebPFree(unmanagedData);
            }
        }

        /// <summary>
        /// 바이트 배열 데이터 디코딩
        /// </summary>
        /// <param name="webpData"></param>
        /// <returns></returns>
        public static Bitmap Decode(byte[] webpData)
        {
            var pinnedWebP = new GCHandle();
            var ptrData = new IntPtr();
            Bitmap bmp = null;
            BitmapData bmpData = null;

            try
            {
                int width, height;

                // Pinned so that native code reads from a fixed address for the whole decode.
                pinnedWebP = GCHandle.Alloc(webpData, GCHandleType.Pinned);
                IntPtr ptrWebP = pinnedWebP.AddrOfPinnedObject();
                uint sizeWebP = (uint)webpData.Length;

                // Resolves to the four-argument overload. A result of 1 means a valid header;
                // anything else returns null.
                int result = WebPGetInfo(ptrWebP, sizeWebP, out width, out height);
                if (result != 1)
                {
                    return null;
                }

                bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);
                // Stride times height. Example: 100x50 at 4 bytes per pixel gives a stride of 400
                // and 20000 bytes.
                int imgSize = bmpData.Stride * height;
                ptrData = Marshal.AllocHGlobal(imgSize);

                // Decodes with the bitmap's own stride, so the rows line up when copied into
                // Scan0.
                if (WebPDecodeBGRAInto(ptrWebP, sizeWebP, ptrData, imgSize, bmpData.Stride) == IntPtr.Zero)
                    throw new FormatException("WebP 디코딩 실패");

                byte[] bgraData = new byte[imgSize];
                Marshal.Copy(ptrData, bgraData, 0, imgSize);
                Marshal.Copy(bgraData, 0, bmpData.Scan0, imgSize);
                // Unlocked before returning, so the caller gets a usable bitmap.
                bmp.UnlockBits(bmpData);

                return bmp;
            }
            catch (Exception)
            {
                // Any failure, including the FormatException above, releases the bitmap and
                // returns null, so callers never see the exception.
                if (bmpData != null)
                    bmp.UnlockBits(bmpData);
                bmp?.Dispose();

                return null;
            }
            finally
            {
                // Frees the pin and the native buffer on every path, including the early null
                // return.
                if (pinnedWebP.IsAllocated)
                    pinnedWebP.Free();

                if (ptrData != IntPtr.Zero)
                    Marshal.FreeHGlobal(ptrData);
            }
        }
    }
}
