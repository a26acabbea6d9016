namespace Syrator.Maintenance.WindowsService.Constants
{
    /// <summary>
    /// Type of installation package.
    /// </summary>
    public enum InstallationPackageType
    {
        /// <summary>
        /// Installer format, which decides how the package is run.
        /// </summary>
        EXE,
        MSI
    }
}
