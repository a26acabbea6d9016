using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Microsoft.Extensions.Logging;
using Pos.Windows.FileSystem;

namespace Pos.Windows.Service.Upgrade
{
    /// <summary>
    /// Answers the register's questions about the maintenance service (BMS) on this machine: its
    /// exe, the version of that exe, whether the Windows service is installed and whether it runs.
    /// </summary>
    public class BmsClient : IBmsClient
    {
        /// <summary>
        /// The maintenance service's assembly (and process) name and its Windows service name.
        /// </summary>
        public const string BmsProcessName = "Syrator.Maintenance.WindowsService";
        public const string BmsServiceName = "TerminalUpgradeService";

        private readonly IFileSystem _fileSystem;
        private readonly IFileVersionInfo _fileVersionInfo;
        private readonly ILogger<BmsClient> _logger;

        public BmsClient(IFileSystem fileSystem, IFileVersionInfo fileVersionInfo, ILogger<BmsClient> logger)
        {
            _fileSystem = fileSystem;
            _fileVersionInfo = fileVersionInfo;
            _logger = logger;
        }

        public bool IsBmsUnableToStart { get; set; }

        /// <summary>
        /// The exe is installed under Program Files (x86)\Syrator\Maintenance.
        /// </summary>
        public static string BmsExePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Syrator", "Maintenance", BmsProcessName + ".exe");

        public bool BmsExeExists() => _fileSystem.FileExists(BmsExePath);

        /// <summary>
        /// Null when the exe is missing or its version can't be read.
        /// </summary>
        public string GetBmsExeVersion()
        {
            if (!BmsExeExists())
            {
                return null;
            }

            try
            {
                return _fileVersionInfo.GetVersionInfo(BmsExePath).FileVersion;
            }
            catch (Exception ex)
            {
                _logger?.LogWarning(ex, "Unable to read the BMS exe version");
                return null;
            }
        }

        public bool IsBmsInstalled()
        {
            try
            {
                return ServiceController.GetServices().Any(s => s.ServiceName == BmsServiceName);
            }
            catch (Exception ex)
            {
                _logger?.LogWarning(ex, "Unable to list the Windows services");
                return false;
            }
        }

        public bool IsBmsRunning() => Process.GetProcessesByName(BmsProcessName).Length > 0;
    }
}
