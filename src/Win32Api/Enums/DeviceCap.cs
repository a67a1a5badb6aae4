namespace ConvenientLib.Win32Api.Enums
{
    /// <summary>
    /// GetDeviceCaps 항목
    /// </summary>
    public enum DeviceCap
    {
        /// <summary>
        /// 논리 세로 해상도
        /// </summary>
        VERTRES = 10,

        /// <summary>
        /// 물리 세로 해상도
        /// </summary>
        DESKTOPVERTRES = 117
    }
}
