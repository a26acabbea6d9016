using Microsoft.Extensions.Logging;
using System;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.Interfaces;
using System.Diagnostics;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    /// <summary>
    /// An instance of a <see cref="IProcess"/> being set up to execute installation of an upgrade package.
    /// <para>If Type is EXE then the process will directly start the installer</para>
    /// <para>If Type is MSI then the process will start msiexec.exe with msi as an argument</para>
    /// </summary>
    public class InstallationTask : IDisposable
    {
        private ILogger _logger;
        private readonly IStartProcess _processStarter;
        public string Arguments { get; }

        public string InstallCmd { get; }

        /// <summary>
        /// The Installation process that executes the Upgrade Installation
        /// </summary>
        public IProcess InstallerProcess { get; private set; }

        /// <summary>
        /// The Location of the MSI/EXE file.
        /// </summary>
        public string PackagePath { get; }

        /// <summary>
        /// The file type of the package being installed.
        /// </summary>
        public InstallationPackageType PackageType { get; }

        /// <summary>
        /// The MSI check is case-insensitive. For ".msi" the resulting command is msiexec " /i
        /// "&lt;path&gt;" &lt;args&gt;"; anything else runs as cmd.exe " /c ""&lt;path&gt;" &lt;args&gt;"",
        /// whose outer quotes cmd strips, so a path containing spaces stays one argument.
        /// </summary>
        public InstallationTask(ILogger logger, IStartProcess processStarter, string packagePath, string arguments)
        {
            Arguments = arguments;
            _logger = logger;
            _processStarter = processStarter;            
            PackagePath = packagePath;
                        
            if (packagePath.ToLowerInvariant().EndsWith(".msi"))
            {
                Arguments = $" /i \"{PackagePath}\" {arguments}";
                PackageType = InstallationPackageType.MSI;
                InstallCmd = "msiexec.exe";
            }
            else
            {
                Arguments = $" /c \"\"{PackagePath}\" {arguments}\"";
                PackageType = InstallationPackageType.EXE;
                InstallCmd = "cmd.exe";
            }
        }

        /// <summary>
        /// InstallerProcess is set only by Execute, so before a successful Execute there is nothing
        /// to dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing) return;
            InstallerProcess?.Dispose();
            InstallerProcess = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            _logger.LogInformation("InstallationTask has been disposed.");
        }

        /// <summary>
        /// Returns true once the process starts and never waits for the installer to finish.
        /// LoadUserProfile has effect only because UseShellExecute is false.
        /// </summary>
        public bool Execute(Guid correlationId)
        {
            var processStartInfo = new ProcessStartInfo(InstallCmd, Arguments)
            {
                UseShellExecute = false, LoadUserProfile = true
            };
            InstallerProcess = _processStarter.Start(processStartInfo);
            if (InstallerProcess == null)
            {
                _logger.LogError("Unable to LAUNCH INSTALLATION - " + PackagePath + ". CorrelationId:{correlationId}", correlationId);
                return false;
            }

            return true;
        }
    }
}
