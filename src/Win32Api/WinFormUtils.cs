using System;

namespace ConvenientLib.Win32Api
{
    public static class WinFormUtils
    {
        private const int SW_SHOWNOACTIVATE = 4;
        private const int HWND_TOPMOST = -1;
        private const int HWND_NOTOPMOST = -2;
        private const uint SWP_NOACTIVATE = 0x0010u;
        private const uint SWP_NOMOVE = 0x0002u;
        private const uint SWP_NOSIZE = 0x0001u;
        private const int SWP_SHOWWINDOW = 0x0040;

        public static void TopMost(IntPtr handle, bool topMost)
        {
            Win32s.ShowWindow(handle, SW_SHOWNOACTIVATE);

            if (topMost)
                Win32s.SetWindowPos(handle, new IntPtr(HWND_TOPMOST), 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);
            else Win32s.SetWindowPos(handle, new IntPtr(HWND_NOTOPMOST), 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);
        }

        public static void BringToFront(IntPtr handle)
        {
            Win32s.SetWindowPos(handle, IntPtr.Zero, 0, 0, 0, 0, SWP_NOACTIVATE | SWP_SHOWWINDOW | SWP_NOMOVE | SWP_NOSIZE);
        }
    }
}
