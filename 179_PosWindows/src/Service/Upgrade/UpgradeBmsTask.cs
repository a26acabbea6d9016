/*
 * Runs only one BMS install at a time. TryExecute claims the _executing flag with a
 * compare-exchange, returns at once if another run holds it, and otherwise does the work on a
 * thread-pool thread. The worker uses the given upgrade record, or asks the update provider for
 * the latest maintenance update after the installed BMS version. It downloads the first
 * maintenance installer to the temp folder and runs msiexec silently, waiting for it to exit.
 * Whatever happens, the finally block reports the outcome and then releases the flag.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Windows.FileSystem;
using Pos.Windows.Processes;
using Syrator.UpgradeService.Client;
using Syrator.UpgradeService.Client.TerminalAndBmsStatus;
using Syrator.UpgradeService.Common.Models;

namespace Pos.Windows.Service.Upgrade
{
    /// <summary>
    /// Installs or upgrades the maintenance service (BMS) from the register: downloads the BMS
    /// installer of the upgrade record, runs it quietly, and reports the terminal's and the BMS's
    /// status to the upgrade service.
    /// </summary>
    public class UpgradeBmsTask : IUpgradeBmsTask
    {
        private readonly IBmsClient _bmsClient;
        private readonly DownloadFileTask _downloadFileTask;
        private readonly IFileSystem _fileSystem;
        private readonly IFileVersionInfo _fileVersionInfo;
        private readonly HttpClient _httpClient;
        private readonly ILogger<UpgradeBmsTask> _logger;
        private readonly IStartProcess _startProcess;
        /// <summary>
        /// 0 when idle and 1 while a run is queued or executing. It changes only through
        /// Interlocked, so two callers cannot both start a run.
        /// </summary>
        private int _executing;

        public UpgradeBmsTask(BmsClient bmsClient, ILogger<UpgradeBmsTask> logger, IFileSystem fileSystem, IFileVersionInfo fileVersionInfo,
            DownloadFileTask downloadFileTask, IStartProcess startProcess, HttpClient httpClient)
        {
            _bmsClient = bmsClient;
            _logger = logger;
            _fileSystem = fileSystem;
            _fileVersionInfo = fileVersionInfo;
            _downloadFileTask = downloadFileTask;
            _startProcess = startProcess;
            _httpClient = httpClient;
        }

        /// <summary>
        /// Turns false only after the run's status report has finished, because the flag is
        /// released after ReportStatus.
        /// </summary>
        public bool IsExecuting => _executing == 1;

        public void TryExecute(Guid locationId, Terminal terminal, IUpdateProvider updateProvider,
            ITerminalAndBmsStatusProvider terminalAndBmsStatusProvider, StatusUpdateResult upgradeAndPatchRecord,
            string additionalMessage, HttpClient clientProxy = null, System.Net.WebProxy webProxy = null)
        {
            // Swaps 0 for 1 atomically; a non-zero previous value means another run owns the flag,
            // so this call only logs.
            if (Interlocked.CompareExchange(ref _executing, 1, 0) != 0)
            {
                _logger.LogInformation("BMS upgrade already running");
                return;
            }

            // The caller returns as soon as the work is queued, and the download and install block
            // this pool thread instead.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                string error = null;
                try
                {
                    var record = upgradeAndPatchRecord ?? updateProvider?.GetLatestUpdateSinceVersionAsync(Guid.NewGuid(), locationId,
                        ProductType.Maintenance, _bmsClient.GetBmsExeVersion() ?? "0.0.0.0").GetAwaiter().GetResult();
                    // Only the first installer of the maintenance client type is used.
                    var packageUrl = record?.UpgradeRecord?.Installers?.FirstOrDefault(i => i.ClientType == ClientType.Maintenance)?.PackageUrl;
                    if (string.IsNullOrEmpty(packageUrl))
                    {
                        _logger.LogInformation($"No BMS installer to run. {additionalMessage}");
                        // Returning here still runs the finally block, so the status is reported
                        // with no error.
                        return;
                    }

                    // The file name includes the record's version, so downloading the same version
                    // again overwrites the earlier file.
                    var installer = Path.Combine(Path.GetTempPath(), $"SyratorMaintenanceService_{record.UpgradeRecord.Version}.msi");
                    // A caller-supplied HttpClient takes precedence over the injected one.
                    var http = clientProxy ?? _httpClient;
                    // The whole package is held in memory before it is written. An HTTP failure
                    // throws and becomes the run's reported error.
                    File.WriteAllBytes(installer, http.GetByteArrayAsync(packageUrl).GetAwaiter().GetResult());

                    _logger.LogInformation($"Installing BMS {record.UpgradeRecord.Version}. {additionalMessage}");
                    // /i installs the package and /qn suppresses all installer UI. The path is
                    // quoted so that spaces in the temp path are kept.
                    using (var process = _startProcess.Start(new ProcessStartInfo("msiexec.exe", $"/i \"{installer}\" /qn") { UseShellExecute = false }))
                    {
                        process?.WaitForExit();
                        // A non-zero exit code becomes the reported error, while a null process is
                        // treated as success.
                        if (process != null && process.ExitCode != 0)
                        {
                            error = $"BMS installer exited with {process.ExitCode}";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is reported; the full exception goes to the log.
                    error = ex.Message;
                    _logger.LogError(ex, "BMS upgrade failed");
                }
                finally
                {
                    // Runs after success, failure or a missing installer alike. Releasing the flag
                    // after reporting keeps IsExecuting true until the report is done.
                    ReportStatus(locationId, terminal, terminalAndBmsStatusProvider, error);
                    Interlocked.Exchange(ref _executing, 0);
                }
            });
        }

        private void ReportStatus(Guid locationId, Terminal terminal, ITerminalAndBmsStatusProvider provider, string error)
        {
            // Without a provider or a terminal nothing is reported, and the run ends silently.
            if (provider == null || terminal == null)
            {
                return;
            }

            try
            {
                var status = new TerminalAndBmsStatus
                {
                    Requestor = ProductType.Pos,
                    TerminalVersion = GetType().Assembly.GetName().Version.ToString(),
                    BmsVersion = _bmsClient.GetBmsExeVersion(),
                    BmsInstalled = _bmsClient.IsBmsInstalled(),
                    BmsInstallationError = error
                };
                // BmsVersion and BmsInstalled are read after the installer has exited, so they
                // describe the state after this run.
                provider.UpsertTerminalAndBmsStatusAsync(Guid.NewGuid(), locationId, terminal.Number, status).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                // Reporting errors are logged as warnings and are caught here, so none escape from
                // the finally block that calls this method.
                _logger.LogWarning(ex, "Unable to report the BMS status");
            }
        }
    }
}
