using System;
using System.Runtime.InteropServices;
using ConvenientLib.Common.Utils;

namespace ConvenientLib.Utils
{
    public class WinVersionHelper
    {
        [DllImport("ntdll.dll", EntryPoint = "RtlGetVersion")]
        private static extern int RtlGetVersion(ref OSVERSIONINFOEX versionInfo);

        private static string GetOsName(OSVERSIONINFOEX versionInfo)
        {
            if (versionInfo.dwMajorVersion == 6)
                switch (versionInfo.dwMinorVersion)
                {
                    case 1:
                        return "Windows 7";
                    case 2:
                        return "Windows 8";
                    case 3:
                        return "Windows 8.1";
                }
            else if (versionInfo.dwMajorVersion == 10)
                if (versionInfo.dwBuildNumber >= 22000)
                    return "Windows 11";
                else return "Windows 10";

            return "Unknown";
        }

        public static WinVersionInfo GetVersionInfo()
        {
            try
            {
                var os = new OSVERSIONINFOEX();
                os.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
                RtlGetVersion(ref os);

                var osName = GetOsName(os);
                return new WinVersionInfo {OsName = osName, MajorVersion = os.dwMajorVersion, MinorVersion = os.dwMinorVersion, BuildNumber = os.dwBuildNumber};
            }
            catch (Exception e)
            {
                LogUtils.Save(e.ToString());
            }

            return null;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct OSVERSIONINFOEX
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
        }
    }

    public class WinVersionInfo
    {
        public string OsName { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public int BuildNumber { get; set; }
    }
}
