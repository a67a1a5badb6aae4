using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ConvenientLib.Win32Api;
using ConvenientLib.Win32Api.Enums;

namespace ConvenientLib.Utils
{
    public class DpiUtils
    {
        public static float GetScaleFactor()
        {
            var graphics = Graphics.FromHwnd(IntPtr.Zero);
            var hdc = graphics.GetHdc();
            var logicalHeight = Win32s.GetDeviceCaps(hdc, (int) DeviceCap.VERTRES);
            var physicalHeight = Win32s.GetDeviceCaps(hdc, (int) DeviceCap.DESKTOPVERTRES);
            graphics.ReleaseHdc(hdc);
            return (float) physicalHeight / logicalHeight;
        }

        public static decimal GetScaleFactor(Screen screen)
        {
            var dm = new DEVMODE {dmSize = (short) Marshal.SizeOf(typeof(DEVMODE))};
            Win32s.EnumDisplaySettings(screen.DeviceName, -1, ref dm);

            return Math.Round(decimal.Divide(dm.dmPelsWidth, screen.Bounds.Width), 2);
        }
    }
}
