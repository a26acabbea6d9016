namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// AESDK_CONFIG.CLIENT_MODE values: 3 is the BELTETRA terminal client, the mode the old
    /// BELTETRA application checks run under.
    /// </summary>
    public static class EnumCLIENT_MODE
    {
        public const int BELTETRA = 3;
    }
}
