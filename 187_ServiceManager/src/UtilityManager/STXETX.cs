namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// Frame characters of the terminal's serial download protocol.
    /// </summary>
    public static class STXETX
    {
        public const string STX = "\u0002";
        public const string ETX = "\u0003";
    }
}
