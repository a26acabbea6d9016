namespace FormFactorManager.AutoInstall
{
    /// <summary>
    /// How the service last closed, kept as "Service_Status=&lt;number&gt;" in
    /// LocalBackup\ServiceStatus.dat and read back at the next start.
    /// </summary>
    public enum ServiceStatus
    {
        ServiceIsRunning = 1,
        ServiceClosedAfterRegistration = 2,
        ServiceClosedAfterAutInstallConfigReboot = 3,
        ServiceClosedAfterCOMPortActivatedReboot = 4,
        ServiceClosedAfterSessionTimer = 5
    }
}
