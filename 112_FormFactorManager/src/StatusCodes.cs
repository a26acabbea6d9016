namespace FormFactorManager
{
    /// <summary>
    /// Places in the install matrix of AutoDownloadStatus.dat (ClAutoInstallManager.
    /// UpdateGetAutoInstallStatusfile): 0 the SDK's registration, 4 the terminal's, as the
    /// terminal-side installer (077 MessageBase) writes them; the steps of a reinstallation
    /// take the places between.
    /// </summary>
    public enum StatusCodes
    {
        ADSDK_Installed_And_Registered = 0,
        ADA_INSTALLATION = 1,
        FIRMWARE_INSTALLATION = 2,
        SDKMODE = 3,
        BELTETRA_Installed_And_Registered = 4,
        BELTETRA_REG_INITIATED = 5
    }
}
