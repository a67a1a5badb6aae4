using ConvenientLib.Win32Api;

namespace ConvenientLib.Utils
{
    public class MouseUtils
    {
        private const uint MOUSE_LBUTTONDOWN = 0x0002;
        private const uint MOUSE_LBUTTONUP = 0x0004;

        public static void Click()
        {
            Win32s.mouse_event(MOUSE_LBUTTONDOWN, 0, 0, 0, 0);
            Win32s.mouse_event(MOUSE_LBUTTONUP, 0, 0, 0, 0);
        }
    }
}
