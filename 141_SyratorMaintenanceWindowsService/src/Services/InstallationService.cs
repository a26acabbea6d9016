/*
 * Installs upgrades and patches for the local terminal applications and for the maintenance
 * service itself. Work arrives as interprocess messages (terminal install, patch install) and as
 * download events passed to Handle. Each install path first takes a shared AutoResetEvent, so only
 * one installation attempt proceeds at a time. It then validates the installer, closes running
 * terminal processes, launches the MSI through an InstallationTask and hooks the process's output
 * and exit events. When a terminal install cannot be completed, the terminal is killed and
 * relaunched with /UpgradeSelf so it performs the upgrade itself. StartInstallationService must
 * run before any event handlers are attached.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.CustomEvents;
using Syrator.Maintenance.WindowsService.CustomExceptions;
using Syrator.Maintenance.WindowsService.Extensions;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.Utilities;
using Syrator.UpgradeService.Common.Models;
using Microsoft.Extensions.Logging;
using Pos.InStore.Maintenance.WindowsService.CustomEvents;
using Pos.InStore.Maintenance.WindowsService.Persistence;
using Pos.InStore.Maintenance.WindowsService.Utilities;
using Pos.InterprocessCommunication.Messages;
using DownloadStatus = Syrator.Maintenance.WindowsService.Constants.DownloadStatus;
#endregion

namespace Syrator.Maintenance.WindowsService.Services
{
	/// <summary>
	/// Class the performs installations of Updates for Syrator software.
	/// </summary>
	public class InstallationService : IInstallationService, IDisposable, IHandle<DownloadEventArgs>
	{
		/// <summary>
		/// Starts signaled. Each attempt takes it with WaitOne(0), which returns false at once if
		/// another attempt holds it, and releases it with Set. Because it auto-resets after a
		/// successful wait, a concurrent caller is turned away rather than queued.
		/// </summary>
		private readonly AutoResetEvent _installationNotInProgress;
		private readonly string _defaultInstallDirectory;
		private readonly IDownloadOrchestrator _downloadOrchestrator;
		/// <summary>
		/// Guards only subscribing and unsubscribing in Start/StopInstallationService; the install
		/// paths are serialized by _installationNotInProgress instead.
		/// </summary>
		private readonly Object _installationServiceLock = new Object();
		private readonly IFileUtility _fileUtility;
		private readonly IFileValidator _fileValidator;
		private readonly IPatchRepository _patchRepository;
		private InstallationTask _installationTask;
		private IInterprocessMessageRouter _interprocessMessageRouter;
		private readonly ILogger _logger;
		private readonly IMessageValidator _messageValidator;
		/// <summary>
		/// Version and terminal description last counted by VerifyVersionAndDescription; both start
		/// empty, so the first terminal request always opens a new retry window.
		/// </summary>
		private string _versionToInstall = string.Empty;
		private string _versionDescriptionToInstall = string.Empty;
		private readonly ILaunchAsCurrentUser _terminalLauncher;
		private readonly IStartProcess _processStarter;
		private readonly IGetProcess _processGetter;
		private readonly IKillProcesses _processKiller;
		private readonly IUpgradeWebServiceClient _upgradeWebServiceClient;
		/// <summary>
		/// Limit on terminal install requests for the same version and description within one
		/// window; reaching it triggers a self-upgrade restart, and exceeding it only logs.
		/// </summary>
		private int _maxAbsoluteRetries = 3;
		/// <summary>
		/// Number of requests counted in the current window; set to 1 when a new window opens and
		/// incremented for each repeat inside it.
		/// </summary>
		private int _absoluteRetries;
		/// <summary>
		/// Measures the age of the current retry window; it is not running until the first terminal
		/// request restarts it.
		/// </summary>
		private readonly Stopwatch _stopwatch;
		/// <summary>
		/// Window length; compared against milliseconds as 10 * 60000 = 600000.
		/// </summary>
		private int _stopwatchMaxMinutes = 10;
		/// <summary>
		/// Base wait after each kill attempt; TryKillTerminalApplication adds this again after
		/// every attempt, so waits grow 250, 500, 750 ms and so on.
		/// </summary>
		private const int _defaultTerminalKillTimeInMilliseconds = 250;
		/// <summary>
		/// Added to the check time below to give 20000 ms, the time an immediate patch allows the
		/// terminal to exit before it is killed.
		/// </summary>
		private const int _defaultImmediatePatchTerminalKillTimeInMilliseconds = 15000;
		/// <summary>
		/// Also used as the pause after each terminal launch attempt before checking whether the
		/// process appeared.
		/// </summary>
		private const int _defaultImmediatePatchTerminalCheckTimeInMilliseconds = 5000;
		
		/// <summary>
		/// Latest terminal install request. It is set on receipt and cleared on a successful launch
		/// or when the retry limit is reached. Download events are matched against it.
		/// </summary>
		public TerminalInstallMessage PendingInstallRequest { get; private set; }
		private IServiceStatusMonitor _serviceStatusMonitor;
		/// <summary>
		/// Set from the request's TerminalDescription in TryInstallUpgrade. It is reused as the
		/// fallback type for patch messages and for restarts triggered by installer error output.
		/// </summary>
		private TerminalSoftwareType _terminalSoftwareType;

		/// <summary>
		/// Only stores dependencies; no events are subscribed until StartInstallationService runs.
		/// </summary>
		public InstallationService(
			ILogger<InstallationService> logger,
			IServiceStatusMonitor serviceStatusMonitor,
			IFileValidator fileValidator,
			IMessageValidator messageValidator,
			IAppConfig appConfig,
			IDownloadOrchestrator downloadOrchestrator,
			IFileUtility fileUtility,
			IInterprocessMessageRouter interprocessMessageRouter,
			ILaunchAsCurrentUser terminalLauncher, IStartProcess processStarter, IGetProcess processGetter, IKillProcesses processKiller, 
			IPatchRepository patchRepository, IUpgradeWebServiceClient upgradeWebServiceClient)
		{
			_logger = logger;
			_fileUtility = fileUtility;
			_serviceStatusMonitor = serviceStatusMonitor;
			_fileValidator = fileValidator;
			_fileUtility = fileUtility;
			_messageValidator = messageValidator;
			_downloadOrchestrator = downloadOrchestrator;
			_interprocessMessageRouter = interprocessMessageRouter;
			_terminalLauncher = terminalLauncher;
			_processStarter = processStarter;
			_processGetter = processGetter;
			_processKiller = processKiller;
			_patchRepository = patchRepository;
			_defaultInstallDirectory = appConfig.DefaultInstallDirectory;
			_upgradeWebServiceClient = upgradeWebServiceClient;
			// Created signaled so the first install attempt can take it immediately.
			_installationNotInProgress = new AutoResetEvent(true);
			_stopwatch = new Stopwatch();
		}

		#region Events

		/// <summary>
		/// Wired to the status monitor's handlers in StartInstallationService and raised through
		/// OnInstallationBegun, OnInstallationComplete and OnInstallationError.
		/// </summary>
		private event EventHandler InstallationBegun;
		private event EventHandler InstallationComplete;
		private event EventHandler InstallationError;

		#endregion

		#region Message Handlers

		/// <summary>
		/// Applies patches for a POS version after ensuring the terminal is closed. It reports each
		/// patch id's outcome to the upgrade web service and always tries to restart the terminal
		/// before releasing the gate. If another attempt holds the gate it returns at once, without
		/// restarting anything.
		/// </summary>
		private void AttemptPatchInstallation(string posVersion, TerminalSoftwareType terminalType, bool isImmediate = false)
		{
			if (!_installationNotInProgress.WaitOne(0))
			{
				_logger.LogDebug("Aborting patch installation, another installation process is already in progress.");
				return;
			}

			try
			{
				var preKilled = false;

				// OnPatchInstallMessageReceived has already written the PatchRequest_ACK file, and
				// the terminal is now given up to 20000 ms to disappear from the process list on
				// its own.
				if (isImmediate)
				{
					var terminalKillWaitTime = _defaultImmediatePatchTerminalKillTimeInMilliseconds + _defaultImmediatePatchTerminalCheckTimeInMilliseconds;

					_logger.LogInformation($"Waiting up to {terminalKillWaitTime} ms for Terminal shutdown process.");

					preKilled = CheckTerminalKillStatus(TimeSpan.FromMilliseconds(terminalKillWaitTime), terminalType);
				}

				// Processes are killed if the request was not immediate or the terminal did not
				// exit in time. A failed kill aborts patching, but the finally block still starts
				// the terminal and releases the gate.
				if (!preKilled)
				{
					if (!TryKillTerminalApplicationInstances(TimeSpan.FromMilliseconds(_defaultTerminalKillTimeInMilliseconds), 
															  maxRetryAttempts: 5, 
															  terminalType))
					{
						_logger.LogCritical("Unable to close {TerminalType}, aborting patching process.", terminalType);

						return;
					}
				}
				// Cleanup old patch files.
				_patchRepository.TryDeletePatchingNeededFiles();

				// One Guid groups every status report of this attempt.
				var queueGuid = Guid.NewGuid();

				// On success, applied ids are reported as PatchApplied and reverted ids as
				// PatchReverted. For example, applied 12 and 15 with reverted 9 gives the
				// description "Patches Applied (Reverted): 12, 15, (9)".
				if (_patchRepository.TryApplyPatches(posVersion, out var appliedPatchIds, out var appliedRevertPatchIds, out var errorMessage))
				{
					_logger.LogInformation("{TerminalType} {Version} Patch(es) applied successfully.", terminalType, posVersion);

					var appliedPatchIdStrings = appliedPatchIds.Select(id => id.ToString()).ToList();
					var appliedRevertIdStrings = appliedRevertPatchIds.Select(id => $"({id})").ToList();
					var appliedPatchIdsAndRevertIds = appliedPatchIdStrings.Concat(appliedRevertIdStrings).ToList();
					string description;

					if (appliedRevertIdStrings.Any())
					{
						description =  $"Patches Applied (Reverted): {string.Join(", ", appliedPatchIdsAndRevertIds)}";
						foreach (var appliedPatchId in appliedPatchIds)
						{
							// Each async report is waited on synchronously, so all reports finish
							// before the terminal is restarted in the finally block.
							_upgradeWebServiceClient.TryReportPatchStatusAsync(queueGuid, appliedPatchId, PatchStatusType.PatchApplied, description)
													.GetAwaiter()
													.GetResult();
						}
						if (appliedRevertPatchIds.Length > 0)
						{
							foreach (var revertPatchId in appliedRevertPatchIds)
							{
								_upgradeWebServiceClient.TryReportPatchStatusAsync(queueGuid, revertPatchId, PatchStatusType.PatchReverted, description).GetAwaiter().GetResult();
							}
						}
					}
					else
					{
						description =  $"Patches Applied: {string.Join(", ", appliedPatchIdStrings)}";
						foreach (var appliedPatchId in appliedPatchIds)
						{
							_upgradeWebServiceClient.TryReportPatchStatusAsync(queueGuid, appliedPatchId, PatchStatusType.PatchApplied, description)
													.GetAwaiter()
													.GetResult();
						}
					}
				}
				else
				{
					// On failure, every applied and revert id the repository returned is reported
					// as PatchInstallFailed, with the repository's error message.
					foreach (var appliedPatchId in appliedPatchIds)
					{
						_upgradeWebServiceClient.TryReportPatchStatusAsync(queueGuid, appliedPatchId, PatchStatusType.PatchInstallFailed, errorMessage)
												.GetAwaiter()
												.GetResult();
					}
						foreach (var appliedPatchId in appliedRevertPatchIds)
					{
						_upgradeWebServiceClient.TryReportPatchStatusAsync(queueGuid, appliedPatchId, PatchStatusType.PatchInstallFailed, errorMessage)
												.GetAwaiter()
												.GetResult();
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions from killing, applying patches or reporting are logged here so that
				// the finally block still runs.
				_logger.LogError(ex, "Unknown error occured, aborting patching process.");
			}
			finally
			{
				// Always attempt to restart the terminal.
				try
				{
					// StartTerminal can block for up to three launch attempts, each followed by
					// 5000 ms, and the gate stays held until it returns.
					StartTerminal(terminalType);
				}
				catch (Exception ex)
				{
					_logger.LogError(ex, "Failed to start {TerminalType}.", terminalType);
				}
				_installationNotInProgress.Set();
			}
			return;
		}
		
		/// <summary>
		/// Runs TryInstallUpgrade for PendingInstallRequest while holding the gate. Only
		/// InvalidUpgradeDetailsException is caught; other exceptions reach the caller after the
		/// finally block has released the gate.
		/// </summary>
		private void AttemptTerminalInstallation(Guid correlationId)
		{
			if (!_installationNotInProgress.WaitOne(0))
			{
				_logger.LogDebug("Aborting installation attempt, installation process is already in progress. CorrelationId:{correlationId}", correlationId);
				return;
			}

			try
			{
				if (PendingInstallRequest == null)
				{
					_logger.LogWarning("Aborting installation attempt, there is no pending install request from a terminal. CorrelationId:{correlationId}", correlationId);					
					return;
				}

				if (TryInstallUpgrade(correlationId, PendingInstallRequest))
				{
					_logger.LogInformation("Upgrade request successfully processed. CorrelationId:{correlationId}", correlationId);
				}
			}
			catch (InvalidUpgradeDetailsException e)
			{
				_logger.LogError(e,"Aborting installation attempt, upgrade details were invalid. CorrelationId:{correlationId}", correlationId);
			}
			finally
			{
				_installationNotInProgress.Set();
			}
		}

		/// <summary>
		/// Installs a maintenance-service package and returns true only if the installer validated
		/// and launched. The gate is released as soon as the process has been launched, not when it
		/// exits.
		/// </summary>
		public bool AttemptBmsInstallation(Guid correlationId, string executableName, string arguments, string version)
		{
			if (!_installationNotInProgress.WaitOne(0))
			{
				_logger.LogInformation("Installation process is already in progress.");
				return false;
			}

			if (TryInstallBmsUpgrade(correlationId, executableName, arguments, version))
			{
				_logger.LogInformation("Installation request successfully processed");
				_installationNotInProgress.Set();
				return true;
			}

			_logger.LogInformation("Installation request received");
			_installationNotInProgress.Set();
			return false;
		}

		/// <summary>
		/// Runs before each new installer launch. It detaches this service's handlers and disposes
		/// the stored task, and does nothing when no task or process is stored.
		/// </summary>
		private void CleanUpInstallerProcessMemory()
		{
			if (_installationTask?.InstallerProcess != null)
			{
				_installationTask.InstallerProcess.ErrorDataReceived -= InstallerProcess_OnErrorDataReceived;
				_installationTask.InstallerProcess.OutputDataReceived -= InstallerProcess_OnOutputDataReceived;
				_installationTask.InstallerProcess.Exited -= InstallerProcess_OnExited;

				_installationTask.Dispose();
				_installationTask = null;				
			}
		}
		
		/// <summary>
		/// Removes an installer that failed validation so a later attempt cannot reuse it. An
		/// IOException is logged and swallowed; other exceptions propagate.
		/// </summary>
		private void DeleteInvalidInstaller(Guid correlationId, string expectedFilePath)
		{
            try
            {
                _fileUtility.DeleteFile(expectedFilePath);
            }
            catch (IOException)
            {
                _logger.LogError("Aborting install attempt, INSTALLER PATH: " + expectedFilePath + " FAILED VALIDATION CHECK: File cannot be deleted. CorrelationId:{correlationId}", correlationId);
            }
		}

		/// <summary>
		/// Unsubscribes router and status-monitor handlers and nulls both references, so a later
		/// StartInstallationService cannot resubscribe them. A call with false releases nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
			{
				return;
			}

			if (_interprocessMessageRouter != null)
			{
				_interprocessMessageRouter.TerminalInstallMessageReceived -= OnTerminalInstallMessageReceived;
				_interprocessMessageRouter.PatchInstallMessageReceived -= OnPatchInstallMessageReceived;
				_interprocessMessageRouter = null;
			}

			if (_serviceStatusMonitor != null)
			{
				InstallationBegun -= _serviceStatusMonitor.InstallationBegun;
				InstallationComplete -= _serviceStatusMonitor.InstallationCompleted;
				InstallationError -= _serviceStatusMonitor.InstallationError;
				_serviceStatusMonitor = null;
			}

		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			_logger.LogInformation("InstallationService has been disposed.");
		}

		/// <summary>
		/// Chooses among three outcomes. A download matching the pending terminal request is
		/// installed if the version string is identical; otherwise the terminal is told to upgrade
		/// itself. A maintenance download flagged InstallImmediatelyAfterDownload is installed at
		/// once. Any other download is only logged.
		/// </summary>
		private void OnDownloadCompleted(DownloadEventArgs downloadCompletedEventArgs)
		{
			var isPatch = downloadCompletedEventArgs.UpgradeDetails.IsPatch();

			_logger.LogInformation("Download completed received by InstallationService for " +
									$"Terminal Type: {downloadCompletedEventArgs.UpgradeDetails.TerminalType}, " +
									(isPatch ? $"Patch: {downloadCompletedEventArgs.UpgradeDetails.PatchFileName}" : $"Version: {downloadCompletedEventArgs.UpgradeDetails.Version}") +
									". " +
									$"CorrelationId:{downloadCompletedEventArgs.CorrelationId}");

			if (IsDownloadForTerminalRequestedInstall(downloadCompletedEventArgs))
			{
				_logger.LogInformation("Handling download in response to a pending install request by terminal. CorrelationId:{correlationId}", downloadCompletedEventArgs.CorrelationId);
				if (downloadCompletedEventArgs.UpgradeDetails.Version == this.PendingInstallRequest.VersionToInstall)
				{
					AttemptTerminalInstallation(downloadCompletedEventArgs.CorrelationId);
				}
				else
				{
					_logger.LogError("Latest installer downloaded (" + downloadCompletedEventArgs.UpgradeDetails.Version + ") does not match version requested to be installed (" + this.PendingInstallRequest.VersionToInstall + ")CorrelationId:{correlationId}", downloadCompletedEventArgs.CorrelationId);
					RestartProcessAndUpgradeSelf(downloadCompletedEventArgs.CorrelationId, downloadCompletedEventArgs.UpgradeDetails.TerminalType);
				}
			}
			else if (IsDownloadForMaintenanceInstall(downloadCompletedEventArgs) && downloadCompletedEventArgs.UpgradeDetails.InstallImmediatelyAfterDownload)
			{
				// The downloaded file is run directly with /qn (no UI) and a verbose log written
				// to Install.log.
				if (!AttemptBmsInstallation(downloadCompletedEventArgs.CorrelationId, downloadCompletedEventArgs.UpgradeDetails.DestinationPath, "/qn /l*vx \"Install.log\"", downloadCompletedEventArgs.UpgradeDetails.Version))
				{
					_logger.LogError(downloadCompletedEventArgs.UpgradeDetails.DestinationPath + " failed to be installed");
				}
			}
			else
			{
				_logger.LogInformation("Download completed for " + (isPatch ? "patch" : "terminal upgrade") + " but install was not requested by a terminal, " +
									   $"no further action will occur. CorrelationId:{downloadCompletedEventArgs.CorrelationId}");
			}
		}

		/// <summary>
		/// Handles failed, canceled and hash-mismatched downloads. If the download belonged to the
		/// pending terminal request or to the maintenance service, the upgrade is handed to the
		/// terminal through RestartProcessAndUpgradeSelf.
		/// </summary>
		private void OnDownloadFailed(DownloadEventArgs downloadFailedEventArgs)
		{
			_logger.LogWarning("InstallationService is handling a Download failed event. CorrelationId:{correlationId}", downloadFailedEventArgs.CorrelationId);
			if (IsDownloadForTerminalRequestedInstall(downloadFailedEventArgs) || IsDownloadForMaintenanceInstall(downloadFailedEventArgs))
			{
				_logger.LogWarning("InstallationService is forcing a terminal restart because it has a pending install request from the terminal it cannot complete. CorrelationId:{correlationId}", downloadFailedEventArgs.CorrelationId);
				RestartProcessAndUpgradeSelf(downloadFailedEventArgs.CorrelationId, downloadFailedEventArgs.UpgradeDetails.TerminalType);
			}
			else
			{
				_logger.LogWarning("Download was not requested by a terminal and not for maintenance service, no further action will occur. CorrelationId:{correlationId}", downloadFailedEventArgs.CorrelationId);
			}
		}

		private static string GetTerminalProcessName(TerminalSoftwareType terminalSoftwareType)
		{
			// Every type other than Register, Maintenance included, maps to the Kitchen process
			// name.
			return terminalSoftwareType == TerminalSoftwareType.Register ? "Register" : "Kitchen";
		}

		/// <summary>
		/// Dispatches on the runtime type of the event; any other DownloadEventArgs subtype is
		/// ignored.
		/// </summary>
		public void Handle(DownloadEventArgs eventArgs)
		{
			if (eventArgs is DownloadCompletedEventArgs)
			{
				OnDownloadCompleted(eventArgs);
			}
			else if (eventArgs is DownloadCanceledEventArgs || eventArgs is DownloadFailedEventArgs || eventArgs is DownloadHashMismatchEventArgs)
			{
				OnDownloadFailed(eventArgs);
			}
		}

		/// <summary>
		/// Runs for each line the installer writes to standard error. It raises InstallationError
		/// and relaunches the terminal in self-upgrade mode, using a fresh correlation id and the
		/// type from the last terminal request.
		/// </summary>
		private void InstallerProcess_OnErrorDataReceived(object sender, DataReceivedEventArgs dataReceivedEventArgs)
		{
			OnInstallationError();

			_logger.LogError("ERROR OCCURRED during INSTALLATION - ERROR DATA : " + dataReceivedEventArgs.Data);

			RestartProcessAndUpgradeSelf(Guid.NewGuid(), _terminalSoftwareType);
		}

		/// <summary>
		/// Exit handler for maintenance installs, which also logs completion.
		/// </summary>
		private void InstallerProcess_OnExited(object sender, EventArgs eventArgs)
		{
			OnInstallationComplete();

			_logger.LogInformation("INSTALLER PROCESS COMPLETED");
		}

		/// <summary>
		/// Exit handler for terminal installs. TryInstallUpgrade attaches a second Exited handler
		/// that restarts the terminal.
		/// </summary>
		private void TerminalInstallerProcess_OnExited(object sender, EventArgs eventArgs)
		{
			OnInstallationComplete();
		}

		private void InstallerProcess_OnOutputDataReceived(object sender, DataReceivedEventArgs dataReceivedEventArgs)
		{
			_logger.LogInformation("OUTPUT received during INSTALLATION - OUTPUT DATA : " + dataReceivedEventArgs.Data);
		}

		private void OnInstallationBegun()
		{
			// Invokes nothing unless StartInstallationService subscribed a non-null status
			// monitor.
			InstallationBegun?.Invoke(this, EventArgs.Empty);
		}

		private void OnInstallationComplete()
		{
			InstallationComplete?.Invoke(this, EventArgs.Empty);
		}

		private void OnInstallationError()
		{
			InstallationError?.Invoke(this, EventArgs.Empty);
		}
		
		private void OnPatchVerificationFailed(object sender, PatchVerificationFailedEventArgs e)
		{
			// Forwards a repository verification failure to the web service as PatchInstallFailed,
			// using the event's correlation id and message.
			_upgradeWebServiceClient.TryReportPatchStatusAsync(e.CorrelationId, e.PatchId, PatchStatusType.PatchInstallFailed, e.Message);
		}

		/// <summary>
		/// Records the request, then VerifyVersionAndDescription updates the count. Trace for the
		/// same version and type within 10 minutes: the 1st and 2nd requests attempt an install;
		/// the 3rd drops the request, raises InstallationError and relaunches the terminal with
		/// /UpgradeSelf; the 4th and later requests are dropped and only logged.
		/// </summary>
		private void OnTerminalInstallMessageReceived(object sender, TerminalInstallMessageEventArgs terminalInstallMessageEventArgs)
		{
			_logger.LogInformation("Processing TerminalInstallMessage. CorrelationId:{correlationId}", terminalInstallMessageEventArgs.CorrelationId);
			PendingInstallRequest = terminalInstallMessageEventArgs.Message;

			VerifyVersionAndDescription(terminalInstallMessageEventArgs.Message.VersionToInstall, terminalInstallMessageEventArgs.Message.TerminalDescription, terminalInstallMessageEventArgs.CorrelationId);

			if (_absoluteRetries >= _maxAbsoluteRetries)
			{
				PendingInstallRequest = null;
				OnInstallationError();
				if (_absoluteRetries == _maxAbsoluteRetries)
				{
					RestartProcessAndUpgradeSelf(Guid.NewGuid(), _terminalSoftwareType);
				}
				else
				{
					_logger.LogInformation("Max attempts for " + terminalInstallMessageEventArgs.Message.VersionToInstall + "/" + terminalInstallMessageEventArgs.Message.TerminalDescription + " have already been met. " +
					                       $"CorrelationId:{terminalInstallMessageEventArgs.CorrelationId}");
				}
			}
			else
			{
				AttemptTerminalInstallation(terminalInstallMessageEventArgs.CorrelationId);
			}
		}

		private void OnPatchInstallMessageReceived(object sender, PatchInstallMessageEventArgs patchInstallMessageEventArgs)
		{
			_logger.LogInformation("Checking for immediate patching.");

			// The presence of a PatchingNeededImmediately marker file makes this an immediate
			// patch, and the ACK file is written before any validation below.
			var isImmediate = _patchRepository.VerifyPatchingNeededFile(PatchMessageType.PatchingNeededImmediately);

			if (isImmediate)
			{
				_logger.LogInformation("Immediate patching requested, creating PatchRequest ACK.");
				_patchRepository.CreatePatchingNeededFile(PatchMessageType.PatchRequest_ACK);
			}


			var message = patchInstallMessageEventArgs.Message;

			_logger.LogInformation("Processing PatchInstallMessage from {TerminalType}. POS Version: {Version}.", message.TerminalType, message.Version);


			// The return value is ignored. The membership test below decides whether the parsed
			// value is usable, and the parse ignores case.
			Enum.TryParse(message.TerminalType, true, out TerminalSoftwareType terminalType);

			if (!new[] { TerminalSoftwareType.Kitchen, TerminalSoftwareType.Register }.Contains(terminalType))
			{
				_logger.LogWarning("Unrecognized terminal type {TerminalType}", message.TerminalType);

				// Falls back to the type from the last terminal install request. If that is also
				// neither Kitchen nor Register, patching is abandoned.
				if (!new[] { TerminalSoftwareType.Kitchen, TerminalSoftwareType.Register }.Contains(_terminalSoftwareType))
				{
					_logger.LogError("Unable to Determine terminal type, aborting patching process.");
					return;
				}

				terminalType = _terminalSoftwareType;
			}

			var version = patchInstallMessageEventArgs.Message.Version;

			// Version.TryParse needs two to four numeric parts, so "1.2" passes and "1" or "1.2.x"
			// fails.
			if(!Version.TryParse(version, out var _))
			{
				_logger.LogError("Invalid version {Version}, aborting patching process", version);
				return;
			}			

			AttemptPatchInstallation(version, terminalType, isImmediate);
		}

		/// <summary>
		/// Kills only the first running instance, then launches the terminal from the default
		/// install directory with " /UpgradeSelf" as the current user. Every type other than
		/// Kitchen, Maintenance included, selects Register.exe. The launch result is only logged.
		/// </summary>
		private void RestartProcessAndUpgradeSelf(Guid correlationId, TerminalSoftwareType terminalType)
		{
			_logger.LogCritical("Syrator Maintenance Service Failed to install upgrade and is requesting the terminal software to perform the upgrade. CorrelationId:{correlationId}", correlationId);

			var processName = terminalType == TerminalSoftwareType.Kitchen
				? "Kitchen.exe"
				: "Register.exe";

			var processDescriptionToStart = processName.Replace(".exe", "");

			var processToKill = Process.GetProcessesByName(processDescriptionToStart);
			if (processToKill.Any())
			{
				TryKillTerminalApplication(processToKill.First(), TimeSpan.FromMilliseconds(_defaultTerminalKillTimeInMilliseconds), maxRetryAttempts: 5);
			}

			var executablePath = Path.Combine(_defaultInstallDirectory, processName);

			if (_terminalLauncher.LaunchProcess(executablePath, _defaultInstallDirectory,  " /UpgradeSelf"))
			{
				_logger.LogInformation(processDescriptionToStart + " application started successfully");
			}
			else
			{
				_logger.LogWarning(processDescriptionToStart + " application failed to start.");
			}
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Subscribes to the repository, the router and, through the private events, the status
		/// monitor. A second call without Stop in between adds every handler twice, so each message
		/// would be handled twice.
		/// </summary>
		public void StartInstallationService()
		{
			lock (_installationServiceLock)
			{
				if(_patchRepository != null)
				{
					_patchRepository.PatchVerificationFailed += OnPatchVerificationFailed;
				}

				if (_interprocessMessageRouter != null)
				{
					_interprocessMessageRouter.TerminalInstallMessageReceived += OnTerminalInstallMessageReceived;
					_interprocessMessageRouter.PatchInstallMessageReceived += OnPatchInstallMessageReceived;
				}

				if (_serviceStatusMonitor != null)
				{
					InstallationBegun += _serviceStatusMonitor.InstallationBegun;
					InstallationComplete += _serviceStatusMonitor.InstallationCompleted;
					InstallationError += _serviceStatusMonitor.InstallationError;
				}
			}
		}

		/// <summary>
		/// Removes the same subscriptions. The gate is untouched, so an attempt that is already
		/// running continues to completion.
		/// </summary>
		public void StopInstallationService()
		{
			lock (_installationServiceLock)
			{
				if (_patchRepository != null)
				{
					_patchRepository.PatchVerificationFailed -= OnPatchVerificationFailed;
				}

				if (_interprocessMessageRouter != null)
				{
					_interprocessMessageRouter.TerminalInstallMessageReceived -= OnTerminalInstallMessageReceived;
					_interprocessMessageRouter.PatchInstallMessageReceived -= OnPatchInstallMessageReceived;
				}

				if (_serviceStatusMonitor != null)
				{
					InstallationBegun -= _serviceStatusMonitor.InstallationBegun;
					InstallationComplete -= _serviceStatusMonitor.InstallationCompleted;
					InstallationError -= _serviceStatusMonitor.InstallationError;
				}
			}
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Validates with checkVersionAndType false, so only existence, lock and signature are
		/// checked. A missing or locked file is kept and an unsigned one is deleted. Returns true
		/// once the installer process has launched and its handlers are attached.
		/// </summary>
		private bool TryInstallBmsUpgrade(Guid correlationId, string executableName, string arguments, string version)
		{
			var validationResult = ValidateUpgradeInstaller(executableName, TerminalSoftwareType.Maintenance, version, false);
			if (validationResult != FileValidationResult.Success)
			{
				_logger.LogError("INSTALLER PATH: " + executableName + " FAILED VALIDATION CHECK");
				if (validationResult == FileValidationResult.FileDoesNotExist)
				{
					_logger.LogError("INSTALLER PATH: " + executableName + " FAILED VALIDATION CHECK: Installer does not exist and needs to be downloaded");
				}
				
				if (validationResult == FileValidationResult.FileIsNotCodeSigned)
				{
					_logger.LogError("INSTALLER PATH: " + executableName + " FAILED VALIDATION CHECK: Need to delete the installer");
					DeleteInvalidInstaller(correlationId, executableName);
				}
				return false;
			}

			try
			{
				CleanUpInstallerProcessMemory();

				var installationTask = new InstallationTask(_logger, _processStarter, executableName, arguments);

				var launched = installationTask.Execute(correlationId);

				if (!launched)
				{
					_logger.LogError("Unable to LAUNCH INSTALLATION - " + executableName);
					return false;
				}
				
				// Process.Exited fires only when EnableRaisingEvents is true.
				installationTask.InstallerProcess.EnableRaisingEvents = true;

				OnInstallationBegun();

				installationTask.InstallerProcess.ErrorDataReceived += InstallerProcess_OnErrorDataReceived;
				installationTask.InstallerProcess.OutputDataReceived += InstallerProcess_OnOutputDataReceived;
				installationTask.InstallerProcess.Exited += InstallerProcess_OnExited;
			}
			catch (Exception e)
			{
				_logger.LogError(e, "INSTALLATION FAILED - " + executableName + " DUE TO EXCEPTION");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Validates a terminal install request, checks the MSI on disk, closes the terminal,
		/// launches the installer silently and arranges for the terminal to restart on exit. Most
		/// failures after validation hand the upgrade to the terminal through
		/// RestartProcessAndUpgradeSelf.
		/// </summary>
		private bool TryInstallUpgrade(Guid correlationId, TerminalInstallMessage message)
		{
			// Refused only when all three hold: the monitor is neither Idle nor InstallCompleted,
			// and the download has not completed. A completed download lets the request through
			// whatever the monitor's status is.
			if (_serviceStatusMonitor.UpgradeStatus != UpgradeStatus.Idle && _serviceStatusMonitor.UpgradeStatus != UpgradeStatus.InstallCompleted && _downloadOrchestrator.DownloadStatus != DownloadStatus.DownloadCompleted)
			{
				_logger.LogWarning("Aborting install attempt, multiple requests for installing the latest update. CorrelationId:{correlationId}", correlationId);
				return false;
			}

			if (!_messageValidator.IsValidTerminalInstallMessage(message))
			{
				_logger.LogError($"Aborting install attempt, UPGRADE INSTALL MESSAGE: {message} is invalid." + " CorrelationId:{correlationId}", correlationId);
				return false;
			}

			// Parsing ignores case. On failure the out field still receives the enum's default
			// value, replacing the previous type.
			if (!Enum.TryParse(message.TerminalDescription, true, out _terminalSoftwareType))
			{
				_logger.LogError($"Aborting install attempt, UPGRADE INSTALL MESSAGE: {message} unable to determine terminal type." + " CorrelationId:{correlationId}", correlationId);
				return false;
			}
			
			var installerFilePath = _fileUtility.GetLocalUpgradeMsiPath(_terminalSoftwareType, message.VersionToInstall);

			var validationResult = ValidateUpgradeInstaller(installerFilePath, _terminalSoftwareType, message.VersionToInstall);
			if (validationResult != FileValidationResult.Success)
			{
				_logger.LogError("Aborting install attempt, INSTALLER PATH: " + installerFilePath + " FAILED VALIDATION CHECK. CorrelationId:{correlationId}", correlationId);
				if (validationResult == FileValidationResult.FileDoesNotExist)
				{
					_logger.LogError("Aborting install attempt, INSTALLER PATH: " + installerFilePath + " FAILED VALIDATION CHECK: Installer does not exist and needs to be downloaded. CorrelationId:{correlationId}", correlationId);
				}

				// An unsigned installer, or one whose type or version does not match, is deleted.
				// A missing or locked file is left in place. Every failure ends with a
				// self-upgrade restart.
				switch (validationResult)
				{
					case FileValidationResult.FileIsNotCodeSigned:
					case FileValidationResult.NotMatchingTerminalType:
					case FileValidationResult.NotMatchingVersion:
						_logger.LogError("Aborting install attempt, INSTALLER PATH: " + installerFilePath + " FAILED VALIDATION CHECK: Need to delete the installer. CorrelationId:{correlationId}", correlationId);
						DeleteInvalidInstaller(correlationId, installerFilePath);
						break;
				}

				RestartProcessAndUpgradeSelf(correlationId, _terminalSoftwareType);
				return false;
			}

			try
			{
				// If the terminal cannot be closed, the method returns false without calling
				// RestartProcessAndUpgradeSelf.
				if (!TryKillTerminalApplicationInstances(TimeSpan.FromMilliseconds(_defaultTerminalKillTimeInMilliseconds), maxRetryAttempts:5, _terminalSoftwareType))
				{
					_logger.LogError("Unable to close terminal applications");

					return false;
				}

				CleanUpInstallerProcessMemory();
				
				// STARTTERMINAL=0 is passed as an installer property, and the terminal is started
				// by the Exited handler attached below.
				var installationTask = new InstallationTask(_logger, _processStarter, installerFilePath, "/qn STARTTERMINAL=0 /l*vx \"Install.log\"");

				var launched = installationTask.Execute(correlationId);

				if (!launched)
				{
					_logger.LogError("Unable to LAUNCH INSTALLATION - " + installerFilePath);
					RestartProcessAndUpgradeSelf(correlationId, _terminalSoftwareType);
					return false;
				}
				
				installationTask.InstallerProcess.EnableRaisingEvents = true;

				OnInstallationBegun();

				installationTask.InstallerProcess.ErrorDataReceived += InstallerProcess_OnErrorDataReceived;
				installationTask.InstallerProcess.OutputDataReceived += InstallerProcess_OnOutputDataReceived;
				installationTask.InstallerProcess.Exited += TerminalInstallerProcess_OnExited;

				// Copied into locals because PendingInstallRequest is cleared below, before the
				// installer exits, and the lambda must keep this request's values.
				var terminalDescription = PendingInstallRequest.TerminalDescription;
				var terminalVersion = PendingInstallRequest.VersionToInstall;
				installationTask.InstallerProcess.Exited += (s, e) => StartTerminalIfNotRunning(null, new TerminalInstallationCompletedEventArgs()
				{
					CorrelationId = correlationId,
					TerminalDescription = terminalDescription,
					TerminalVersion = terminalVersion
				});
			}
			catch (Exception e)
			{
				_logger.LogError(e, $"INSTALLATION FAILED - {installerFilePath} DUE TO EXCEPTION. CorrelationId:{correlationId}");
				RestartProcessAndUpgradeSelf(correlationId, _terminalSoftwareType);
				return false;
			}

			// Cleared only when the installer has launched. On any failure the request stays, so a
			// later matching download can try again.
			PendingInstallRequest = null;
			return true;
		}

		/// <summary>
		/// Returns true when no process has the name. Because of the &amp;&amp; short-circuit, once
		/// one process fails to die, the remaining processes are not attempted and the result is
		/// false.
		/// </summary>
		private bool TryKillTerminalApplicationInstances(TimeSpan timespan, int maxRetryAttempts, TerminalSoftwareType terminalSoftwareType)
		{
			var processName = GetTerminalProcessName(terminalSoftwareType);
			var processToKill = Process.GetProcessesByName(processName);

			if (!processToKill.Any())
			{
				return true;
			}

			if (processToKill.Length > 1)
			{
				_logger.LogWarning($"Total of [{processToKill.Length}] process found for [{processName}]");
			}

			var success = true;
			foreach (var process in processToKill)
			{
				success = success && TryKillTerminalApplication(process, timespan, maxRetryAttempts);
			}

			return success;
		}

		/// <summary>
		/// Errors such as the process having already exited are logged and swallowed so the
		/// caller's retry loop continues.
		/// </summary>
		private void SafeKillProcess(Process process, int NumRetry)
		{
			try
			{
				_logger.LogInformation($"Attempting to kill the terminal. Process ID: {process.Id}, Retry Count: {NumRetry}");
				process.Kill();
			}
			catch (Exception ex)
			{
				_logger.LogWarning(ex, $"Error killing process {process.ProcessName}, Process ID: {process.Id}");
			}
		}

		private void StartTerminal(TerminalSoftwareType terminalSoftwareType)
		{
			// The enum name is used as both the process name and the file name. For example,
			// Register gives C:\Syrator\Pos\Register.exe.
			var processName = Enum.GetName(typeof(TerminalSoftwareType), terminalSoftwareType);
			var processNameExe = processName + ".exe";
			var processFullName = Path.Combine(@"C:\Syrator\Pos", processNameExe);

			// Any running instance means nothing is launched. Otherwise up to three launches
			// follow, each with a 5000 ms pause, so the worst case is about 15 s. The launcher's
			// return value is ignored, and only the process list decides success.
			if (_processGetter.GetProcessesByName(processName).Any())
			{
				_logger.LogWarning("A new instance will not be started because one or more instances is already running.");
				return;
			}

			var attemptsToLaunchTerminal = 0;
			var maxAttemptsToLaunchTerminal = 3;
			do
			{
				attemptsToLaunchTerminal++;
				_logger.LogInformation($"Terminal Launch Retry Count: {attemptsToLaunchTerminal}/{maxAttemptsToLaunchTerminal}");

				// Await synchronous startup to continue checks below.
				_terminalLauncher.LaunchProcess(processFullName, @"C:\Syrator\Pos", string.Empty);

				Thread.Sleep(_defaultImmediatePatchTerminalCheckTimeInMilliseconds);

				if (_processGetter.GetProcessesByName(processName).Any())
				{
					_logger.LogInformation($"{processName} started.");
					return;
				}
			}
			while (attemptsToLaunchTerminal < maxAttemptsToLaunchTerminal);
			_logger.LogWarning($"{processName} failed to start. " +
							   $"Pos.Launcher.exe launched " +
							   $"but {processName} could not be found in the running processes after {maxAttemptsToLaunchTerminal} attempts.");
		}

		/// <summary>
		/// Runs on the thread raising the installer's Exited event. It checks for the terminal
		/// after 10 s and again after 20 s, then makes up to three launches with 5 s pauses, for
		/// about 35 s at worst. Whenever the terminal is found, RemoveInactiveInstallersFromDisk is
		/// called with the installed version.
		/// </summary>
		private void StartTerminalIfNotRunning(object sender, TerminalInstallationCompletedEventArgs e)
		{
			var processNameExe = e.TerminalDescription + ".exe";
			var processFullName = Path.Combine(@"C:\Syrator\Pos", processNameExe);
			
			Thread.Sleep(10000);

			if (_processGetter.GetProcessesByName(e.TerminalDescription).Any())
			{
				_logger.LogWarning("Installation of " + processNameExe + " has completed. A new instance will not be started because one or more instances is already running. CorrelationId:{correlationId}", e.CorrelationId);
				_fileUtility.RemoveInactiveInstallersFromDisk(e.TerminalVersion);
				
				return;
			}
			
			_logger.LogInformation(e.TerminalDescription + " could not be found in the running processes after waiting for 10s");

			Thread.Sleep(10000);

			if (_processGetter.GetProcessesByName(e.TerminalDescription).Any())
			{
				_logger.LogWarning("Installation of " + processNameExe + " has completed. A new instance will not be started because one or more instances is already running. CorrelationId:{correlationId}", e.CorrelationId);
				_fileUtility.RemoveInactiveInstallersFromDisk(e.TerminalVersion);
				
				return;
			}

			_logger.LogInformation(e.TerminalDescription + " could not be found in the running processes after waiting for 20s");

			int attemptsToLaunchTerminal = 0;
			var maxAttemptsToLaunchTerminal = 3;
			bool processLaunched = false;

			do
			{
				attemptsToLaunchTerminal++;
				_logger.LogInformation($"Terminal Launch Retry Count: {attemptsToLaunchTerminal}/{maxAttemptsToLaunchTerminal}");

				// Await synchronous startup to continue checks below.
				processLaunched = _terminalLauncher.LaunchProcess(processFullName, @"C:\Syrator\Pos", string.Empty);

				Thread.Sleep(_defaultImmediatePatchTerminalCheckTimeInMilliseconds);

				if (_processGetter.GetProcessesByName(e.TerminalDescription).Any())
				{
					_logger.LogInformation(e.TerminalDescription + " Installation completed and application started.");
					_fileUtility.RemoveInactiveInstallersFromDisk(e.TerminalVersion);
					return;
				}
			}
			while (attemptsToLaunchTerminal < maxAttemptsToLaunchTerminal);
			// processLaunched holds only the result of the last launch attempt.
			_logger.LogWarning($"{e.TerminalDescription} Installation completed but application failed to start. " +
								   $"Pos.Launcher.exe launched {processLaunched}, " +
								   $"but {processNameExe} could not be found in the running processes after {maxAttemptsToLaunchTerminal} attempts.");
		}

		/// <summary>
		/// Polls once per second, with the first check made immediately, until no process has the
		/// name or waitTime passes. With 20000 ms that is about 20 polls. Returns false if the
		/// process is still present at the timeout.
		/// </summary>
		private bool CheckTerminalKillStatus(TimeSpan waitTime, TerminalSoftwareType terminalType)
		{
			// Give maximum to waitTime to see if key processes are closed (quit early if they are closed.)
			
			// Track how long execution takes
			var stopwatch = System.Diagnostics.Stopwatch.StartNew();
			bool closedKeyProcesses = false;

			while (stopwatch.Elapsed < waitTime && !closedKeyProcesses)
			{
				var processes = Process.GetProcessesByName(GetTerminalProcessName(terminalType));

				if (!processes.Any())
				{
					_logger.LogInformation($"Terminal was successfully not found in active processes list in {stopwatch.ElapsedMilliseconds} ms.");
					closedKeyProcesses = true;
				}
				else
				{
					Thread.Sleep(1000);
				}
			}

			// Ensure we stop tracking the time.
			stopwatch.Stop();

			return closedKeyProcesses;
		}

		/// <summary>
		/// Each pass kills, sleeps, then lengthens the next sleep by 250 ms. With a 250 ms start
		/// and 5 attempts the sleeps are 250, 500, 750, 1000 and 1250 ms, 3750 ms in all. The
		/// process object is disposed only on success.
		/// </summary>
		private bool TryKillTerminalApplication(Process process, TimeSpan timespan, int maxRetryAttempts)
		{
			var numRetry = 0;
            var processName = process.ProcessName;
			var terminalStopwatch = Stopwatch.StartNew();

			do
			{
				// Checked at the top so that after the last attempt, a process that is still alive
				// leaves the loop instead of being killed again.
				if (numRetry == maxRetryAttempts)
					break;

				SafeKillProcess(process, numRetry);

				Thread.Sleep(timespan);

				//Extend the time by 0.250 seconds for each retry
				numRetry++;
				timespan += TimeSpan.FromMilliseconds(_defaultTerminalKillTimeInMilliseconds);

			} while (!process.HasExited);
			
			if (process.HasExited)
			{
				_logger.LogInformation($"Successfully killed Process ID {process.Id}");
				process.Dispose();
				return true;
			}

            _logger.LogWarning($"Failed to kill terminal process {processName} after {numRetry} attempts in {terminalStopwatch.ElapsedMilliseconds} ms");

            return false;
		}

		/// <summary>
		/// Checks run in a fixed order and the first failure is returned. For example, a file that
		/// is both locked and unsigned yields FileIsLocked, so it is never deleted by the callers.
		/// </summary>
		private FileValidationResult ValidateUpgradeInstaller(string installerPath, TerminalSoftwareType terminalType, string version, bool checkVersionAndType = true)
		{
			if (!_fileValidator.FileExists(installerPath))
			{
				return FileValidationResult.FileDoesNotExist;
			}

			if (_fileValidator.IsFileLocked(installerPath))
			{
				return FileValidationResult.FileIsLocked;
			}

			if (!_fileValidator.IsFileCodeSigned(installerPath))
			{
				return FileValidationResult.FileIsNotCodeSigned;
			}

			if (checkVersionAndType)
			{
				if (!_fileValidator.IsMatchingTerminalType(installerPath, terminalType))
				{
					return FileValidationResult.NotMatchingTerminalType;
				}

				if (!_fileValidator.IsMatchingVersion(installerPath, version))
				{
					return FileValidationResult.NotMatchingVersion;
				}
			}

			return FileValidationResult.Success;
		}

		/// <summary>
		/// A download matches the pending request when it is not a patch, its major, minor and
		/// build equal the requested version, and TerminalDescription parses, case-sensitively with
		/// this overload, to the download's terminal type.
		/// </summary>
		private bool IsDownloadForTerminalRequestedInstall(DownloadEventArgs downloadEventArgs)
		{
			if (this.PendingInstallRequest != null)
			{
				var versionMatches = Pos.InStore.Maintenance.WindowsService.Utilities.VersionExtension.AreMajorMinorAndBuildEqual(new Version(downloadEventArgs.UpgradeDetails.Version), new Version(this.PendingInstallRequest.VersionToInstall));
				var terminalMatches = Enum.TryParse(this.PendingInstallRequest.TerminalDescription, out TerminalSoftwareType terminalType) && terminalType == downloadEventArgs.UpgradeDetails.TerminalType;

				if (downloadEventArgs.UpgradeDetails.IsPatch() || !versionMatches || !terminalMatches)
				{
					_logger.LogInformation(downloadEventArgs.UpgradeDetails.DestinationPath + " is not for the pending " + this.PendingInstallRequest.TerminalDescription + " " + this.PendingInstallRequest.VersionToInstall + " install request. ");
					return false;
				}

				return true;
			}

			return false;
		}

		private bool IsDownloadForMaintenanceInstall(DownloadEventArgs downloadEventArgs)
		{
			// True for any maintenance-service download, whether or not an install was requested.
			return downloadEventArgs.UpgradeDetails.TerminalType == TerminalSoftwareType.Maintenance;
		}

		/// <summary>
		/// Opens a new window with the count at 1 when nothing is stored, when version or
		/// description differs (case-insensitive), when 600000 ms have passed, or before the first
		/// run. Otherwise the count goes up by one. Example: Register 3.1.0 at 0, 4 and 7 minutes
		/// gives counts 1, 2 and 3, and at 11 minutes the count resets to 1.
		/// </summary>
		private void VerifyVersionAndDescription(string versionToInstall, string versionDescription, Guid correlationId)
		{
			_logger.LogInformation($"Verifying version:{versionToInstall}/ terminal type:{versionDescription} download attempts in the past {_stopwatchMaxMinutes} minutes. CorrelationId:{correlationId}");

			if ((string.IsNullOrEmpty(_versionToInstall) && string.IsNullOrEmpty(_versionDescriptionToInstall)) ||
				(!string.Equals(_versionToInstall, versionToInstall, StringComparison.OrdinalIgnoreCase) || !string.Equals(_versionDescriptionToInstall, versionDescription, StringComparison.OrdinalIgnoreCase)) ||
				_stopwatch.ElapsedMilliseconds >= _stopwatchMaxMinutes * 60000 ||
				!_stopwatch.IsRunning)
			{
				_versionToInstall = versionToInstall;
				_versionDescriptionToInstall = versionDescription;
				_absoluteRetries = 1;
				_stopwatch.Restart();
			}
			else if (string.Equals(_versionToInstall, versionToInstall, StringComparison.OrdinalIgnoreCase) && string.Equals(_versionDescriptionToInstall, versionDescription, StringComparison.OrdinalIgnoreCase) && _stopwatch.ElapsedMilliseconds < _stopwatchMaxMinutes * 60000)
			{
				_absoluteRetries++;
			}

			// Logs only on the exact hit, so later requests within the same window do not repeat
			// the critical message.
			if (_absoluteRetries == _maxAbsoluteRetries)
			{
				_logger.LogCritical($"Critical: Max attempts at upgrading to: {versionToInstall} for {versionDescription} has been met in a {_stopwatchMaxMinutes} minute timespan. CorrelationId:{correlationId}");
			}
		}

		#endregion
	}
}
