namespace ConvenientLib.Win32Api.Enums
{
    /// <summary>
    /// 보낼 수 있는 키
    /// </summary>
    public enum WinKeys
    {
        Enter,
        Up,
        Down
    }
}
