/*
 * Asks the upgrade web service for BMS and POS upgrades and patches newer than the running
 * assembly's version. It filters them for this terminal, queues the eligible ones with the
 * download orchestrator, keeps the local patch state in step through the patch repository, and
 * raises a download-requested notification. A one-shot timer drives all of this: the constructor
 * creates it disarmed, Start arms it, and each callback re-arms it with a new delay unless Stop
 * has set the stopped flag or Dispose has nulled the timer. The transform and queue helpers take
 * the same lock object, so those steps are serialized between overlapping callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.CustomEvents;
using Syrator.Maintenance.WindowsService.CustomExceptions;
using Syrator.Maintenance.WindowsService.Extensions;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.Models;
using Syrator.UpgradeService.Common.Models;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Logging;
using Pos.InStore.Maintenance.WindowsService.Persistence;
using System.Threading;
using System.Threading.Tasks;

namespace Syrator.Maintenance.WindowsService.Services
{
    /// <inheritdoc cref="Syrator.Maintenance.WindowsService.Interfaces.IDownloadCheckService"/>
    public class DownloadCheckService : IDownloadCheckService
    {

        private readonly IDownloadOrchestrator _downloadOrchestrator;
        private readonly IFileUtility _fileUtility;
        private readonly ILogger _logger;
        private readonly INotifier<DownloadRequestedEventArgs> _notifier;
        /// <summary>
        /// Not readonly because Dispose sets it to null, and the timer callback checks for that
        /// before re-arming.
        /// </summary>
        private Timer _upgradeCheckTimer;
        private readonly IPatchRepository _patchRepository;
        private readonly Random _random;
        private const int BaseStartupDelaySeconds = 31;
        /// <summary>
        /// A period of -1 ms disables periodic signalling, so every Change fires the callback only
        /// once and the callback must schedule the next run itself.
        /// </summary>
        private readonly TimeSpan _runOnce = TimeSpan.FromMilliseconds(-1);
        /// <summary>
        /// Shared by TransformToUpgradeDetails, TransformPatchToUpgradeDetails and
        /// TryingQueueingUpgradesForDownload, so conversions and queueing from concurrent timer
        /// callbacks do not interleave.
        /// </summary>
        private readonly object _statusReportLockObject = new object();
        /// <summary>
        /// Volatile because Start and Stop write it on the caller's thread while the timer callback
        /// reads it on a thread-pool thread.
        /// </summary>
        private volatile bool _isStopped;
        /// <summary>
        /// Read once from the executing assembly's file version; it is sent to the web service as
        /// the baseline and later parsed with new Version, which throws if the string is not a
        /// valid version.
        /// </summary>
        private readonly string _currentBmsVersion;

        /// <param name="logger">Used for logging.</param>
        /// <param name="appConfig">Used to get configuration for Upgrade Windows Service.</param>
        /// <param name="upgradeWebServiceClient">Used to communicate with the Upgrade Web Service.</param>
        /// <param name="fileUtility">Utility for performing file operations.</param>
        /// <param name="downloadOrchestrator">Used to orchestrate downloads.</param>
        /// <param name="notifier">The upgrade available notifier.</param>
        /// <param name="systemClock">The system clock.</param>
        /// <param name="patchRepository">The patch repository.</param>
        public DownloadCheckService(
            ILogger<DownloadCheckService> logger,
            IAppConfig appConfig,
            IUpgradeWebServiceClient upgradeWebServiceClient,
            IFileUtility fileUtility,
            IDownloadOrchestrator downloadOrchestrator,
            INotifier<DownloadRequestedEventArgs> notifier,
            ISystemClock systemClock,
            IPatchRepository patchRepository)
        {
            _downloadOrchestrator = downloadOrchestrator;
            _fileUtility = fileUtility;
            _logger = logger;
            _notifier = notifier;
            _patchRepository = patchRepository;
            SystemClock = systemClock;
            _upgradeCheckTimer = new Timer(UpgradeCheckTimerOnElapsed);
            // Infinite due time leaves the timer disarmed until Start is called.
            _upgradeCheckTimer.Change(Timeout.InfiniteTimeSpan,_runOnce);
            _random = new Random();
            AppConfig = appConfig;
            UpgradeWebServiceClient = upgradeWebServiceClient;
            _currentBmsVersion = fileUtility.GetFileProductVersion(Assembly.GetExecutingAssembly().Location);
        }

        protected ISystemClock SystemClock { get; }

        protected IAppConfig AppConfig { get; }

        /// <summary>
        /// Drives the rescheduling in the timer callback, where the next delay is drawn at random
        /// up to twice this value.
        /// </summary>
        public int CheckFrequencyInSeconds => AppConfig.VersionCheckFrequencyInSeconds;

        public bool? ShouldRunUpgradeCheck
        {
            get
            {
                // Any terminal type other than Maintenance always runs the check.
                if (TerminalSoftwareType != TerminalSoftwareType.Maintenance)
                    return true;

                // For Maintenance the self-upgrade flag decides; a null TerminalInformation gives
                // null, which makes the callback skip the run without checking.
                return AppConfig.TerminalInformation?.BmsPerformSelfUpgrade;
            }
        }

        /// <inheritdoc />
        public TerminalSoftwareType TerminalSoftwareType => GetSoftwareTerminalType();

        /// <summary>
        ///     A client used to communicate with the Upgrade Web Service.
        /// </summary>
        protected IUpgradeWebServiceClient UpgradeWebServiceClient { get; }

        /// <inheritdoc cref="IDownloadCheckService.Dispose(bool)" />
        protected virtual void Dispose(bool disposing)
        {
            // Only the managed timer is released, so a call from a finalizer path with disposing
            // false does nothing.
            if (!disposing) return;

            _upgradeCheckTimer?.Dispose();
            // Nulling the field is what stops the callback from re-arming, because the callback
            // takes a local copy and skips Change when it is null.
            _upgradeCheckTimer = null;
        }

        /// <summary>
        /// Releases all resources used by this service.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

            _logger.LogInformation("DownloadCheckService has been disposed.");
        }

        /// <summary>
        ///     Gets the latest upgrade record.
        /// </summary>
        protected async Task<LatestUpgradesAndActivePatches> GetLatestAllUpdatesSinceVersionAsync(Guid correlationId)
        {
            // The current version is passed so the service can answer with updates relative to
            // this installation.
            return await UpgradeWebServiceClient.GetAllAvailableUpdatesAndPatches(correlationId, _currentBmsVersion)
                                                .ConfigureAwait(false);
        }

        /// <summary>
        /// Decides for a whole list by its first element only. A patch is eligible when its
        /// terminal type is Both or equals this terminal's type, so a Kitchen patch on a Register
        /// terminal gives false. A Maintenance upgrade is always eligible. Anything else defers to
        /// the detail's own time-based check at the current UTC time, and an empty list gives
        /// false.
        /// </summary>
        protected bool IsEligibleForDownload(List<UpgradeDetails> upgradeDetails)
        {
            if (upgradeDetails.FirstOrDefault().IsPatch())
            {
                return upgradeDetails.FirstOrDefault().TerminalType == TerminalSoftwareType.Both ||
                       upgradeDetails.FirstOrDefault().TerminalType == TerminalSoftwareType;
            }

            if (upgradeDetails.FirstOrDefault()?.TerminalType == TerminalSoftwareType.Maintenance)
            {
                return true;
            }

            return upgradeDetails.FirstOrDefault()?.IsEligibleForDownload(SystemClock.UtcNow) ?? false;
        }

        private async Task ExecuteAsync()
        {
            // A fresh id for each run ties together all log lines of one check.
            var correlationId = Guid.NewGuid();
            // Sits outside the try block, so a service failure propagates to the timer callback,
            // which logs it as critical.
            var latestUpgradesAndPatches = await GetLatestAllUpdatesSinceVersionAsync(correlationId).ConfigureAwait(false);
            var upgradeDetails = new List<UpgradeDetails>();
            // The three flags start true and are cleared only by the checks below; the later
            // processing steps depend on them.
            var bmsUpgradeExists = true;
            var posUpgradeExists = true;
            var patchesExist = true;

            try
            {
                // Wraps the record so the public HasUpdatesToProcess check can be reused; a null
                // record or one with no installers counts as no update.
                if (!HasUpdatesToProcess(
                        new StatusUpdateResult { UpgradeRecord = latestUpgradesAndPatches?.BmsUpgrade }))
                {
                    bmsUpgradeExists = false;
                    _logger.LogInformation("No BMS updates to process. CorrelationId:{correlationId}", correlationId);
                }

                if (!HasUpdatesToProcess(
                        new StatusUpdateResult { UpgradeRecord = latestUpgradesAndPatches?.PosUpgrade }))
                {
                    posUpgradeExists = false;
                    _logger.LogInformation("No POS updates to process. CorrelationId:{correlationId}", correlationId);
                }

                if (latestUpgradesAndPatches?.PatchRecords?.Any() != true)
                {
                    patchesExist = false;
                    _logger.LogInformation("No patches to process. CorrelationId:{correlationId}", correlationId);
                }

                // With nothing at all to process, the local patch state is cleared using empty
                // lists. Each call has its own try so a failure in one does not skip the other,
                // and the method returns without sending a notification.
                if (!bmsUpgradeExists && !posUpgradeExists && !patchesExist)
                {
                    try
                    {
                        _patchRepository.RemoveInactivePatches(new List<UpgradeDetails>());
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Error removing inactive patches.");
                    }
                    try
                    {
                        _patchRepository.RegenerateNetFinal(new List<UpgradeDetails>());
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, "Error clearing netFinal folder.");
                    }

                    return;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex,
                    "Failed to determine if there are updates and/or patches to process. CorrelationId:{correlationId}",
                    correlationId);
                return;
            }

            if (bmsUpgradeExists)
            {
                // Only an explicit true allows BMS processing; false or null just logs and skips
                // it.
                if (AppConfig.TerminalInformation?.BmsPerformSelfUpgrade != true)
                    _logger.LogInformation(
                        $"BMS is not configured to perform self upgrade, skipping download. CorrelationId:{correlationId}",correlationId);
                else
                {
                    // Throws if the assembly version string cannot be parsed, which escapes to the
                    // timer callback.
                    var currentBmsVersion = new Version(_currentBmsVersion);
                    var processedBmsUpgrade = ProcessUpgrade(latestUpgradesAndPatches.BmsUpgrade, correlationId);
                    foreach (var upgradeDetail in processedBmsUpgrade)
                    {
                        var latestBmsVersion = new Version(upgradeDetail.Version);

                        if (upgradeDetail.TerminalType == TerminalSoftwareType.Maintenance
                            && currentBmsVersion < latestBmsVersion
                            && _fileUtility.FileExists(upgradeDetail.DestinationPath))
                        {
                            _logger.LogInformation(
                                $"Newer version of BMS upgrade already exists,it will be deleted to trigger the installation on download completed event. CorrelationId:{correlationId}",
                                correlationId);
                            _fileUtility.DeleteFile(upgradeDetail.DestinationPath);
                        }
                    }

                    // The list is added even when it was judged ineligible, because ProcessUpgrade
                    // returns the transformed list either way.
                    upgradeDetails.AddRange(processedBmsUpgrade);
                }
            }
            
            // POS upgrades do not depend on the self-upgrade flag.
            if (posUpgradeExists)
            {
                upgradeDetails.AddRange(ProcessUpgrade(latestUpgradesAndPatches.PosUpgrade, correlationId));
            }

            if (patchesExist)
            {
                upgradeDetails.AddRange(ProcessPatches(latestUpgradesAndPatches.PatchRecords, correlationId));

                // Kept only so the error log below can name the patches involved.
                var patchDetails = upgradeDetails.Where(i => i.IsPatch()).ToList();

                try
                {
                    var previousPatches = _patchRepository.GetPatchDetailsFromDisk();
                    // Both sequences are deferred and are evaluated by the Any call. The new ids
                    // also come from non-patch entries in upgradeDetails.
                    var previousPatchesIds = previousPatches.Select(i => i.PatchId);
                    var newPatchesIds = upgradeDetails.Select(i => i.PatchId);
                    // Example: disk holds patches 5 and 7 and the server now lists only 5, so 7 is
                    // missing; inactive patches are removed, the disk is re-read, and net final is
                    // rebuilt from the signed patches that remain.
                    if (previousPatchesIds.Any(i => !newPatchesIds.Contains(i)))
                    {
                        // We should remove and recreate all if there are patches missing.
                        _patchRepository.RemoveInactivePatches(upgradeDetails);
                        previousPatches = _patchRepository.GetPatchDetailsFromDisk();
                        var orderedSignedPatches = _patchRepository.GetSignedPatches(previousPatches);
                        _patchRepository.RegenerateNetFinal(orderedSignedPatches);
                    }

                    // We should check if there are reverted patches. 
                    var revertedPatchRecord = latestUpgradesAndPatches.PatchRecords.Where(x => x.IsReverted)
                                                                      .ToList();
                    if (revertedPatchRecord.Any())
                    {
                        foreach (var patchRecord in revertedPatchRecord)
                        {
                            var filePath = _patchRepository.GetLocalPatchFilePath(patchRecord.PatchUrl,
                                patchRecord.PatchId, patchRecord.LatestPOSVersion, out var patchName);
                            // The extension is stripped because the reverted-marker check works on
                            // the base path.
                            filePath = Path.ChangeExtension(filePath, null);
                            var patchDetail = TransformPatchToUpgradeDetails(patchRecord);
                            // A reversion is treated as future when the patch is not eligible for
                            // this terminal, or when the reverted file for it already exists.
                            var isFutureReversion = !IsEligibleForDownload(patchDetail) || _patchRepository.DoesPatchingRevertedFileExist(filePath);
                            // A missing immediacy flag counts as not immediate.
                            var immediateReversion = patchRecord.IsReversionImmediate ?? false;
                            _patchRepository.AddRevertedPatchId(patchRecord.PatchId, immediateReversion, isFutureReversion);
                        }
                        if (_patchRepository.IsAnyPatchPendingToReversion())
                        {
                            // Immediate takes priority: if any pending reversion is immediate, the
                            // marker file is created with the Immediate type, otherwise with
                            // FutureReversion.
                            _patchRepository.CreatePatchingNeededFile(_patchRepository.IsAnyPatchPendingImmediateReversion()
                                ? PatchMessageType.Immediate
                                : PatchMessageType.FutureReversion);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure in the patch-state upkeep is only logged, so the notification
                    // below is still sent.
                    _logger.LogError(e,
                        $"Error removing inactive ones and regenerating net final from {patchDetails.Count} patches: " +
                        string.Join(",", patchDetails.Select(i => i.PatchId)) +
                        ".");
                }
            }

            // The installed version's MSI is always added, so the notification carries it
            // alongside any upgrades and patches.
            upgradeDetails.AddRange(AddCurrentMsi(correlationId));

            // Carries every transformed entry, including ones that were not queued because they
            // were not eligible.
            _notifier.Notify(new DownloadRequestedEventArgs(upgradeDetails));
        }

        /// <summary>
        /// Builds an upgrade record for the currently installed terminal version and feeds it
        /// through the same eligibility and queueing path as server upgrades.
        /// </summary>
        private IEnumerable<UpgradeDetails> AddCurrentMsi(Guid correlationId)
        {
            var version = new Version(AppConfig.TerminalInformation.Version);
            var verSourceMsi = $"{version.Major}.{version.Minor}.{version.Build}";
            // Every terminal type other than Register is treated as Kitchen for the installer.
            var clientType = AppConfig.TerminalInformation.TerminalType == TerminalSoftwareType.Register
                ? ClientType.Register
                : ClientType.Kitchen;
            var packageUrl = "https://install.pos-installers.example/" + verSourceMsi + "/" + clientType.ToString("G") + ".msi";
            var upgradeRecord = new UpgradeRecord
            {
                Version = verSourceMsi,
                TargetDownloadDateTime = new DateTimeOffset(DateTime.Now)
            };
            upgradeRecord.Installers.Add(new InstallerRecord(clientType, packageUrl));
            return ProcessUpgrade(upgradeRecord, correlationId);
        }

        /// <inheritdoc cref="IDownloadCheckService.HasUpdatesToProcess" />
        public bool HasUpdatesToProcess(
            StatusUpdateResult statusUpdateResult)
        {
            // Null-safe throughout: a null result, a null record, or null or empty installers all
            // give false.
            var upgradeRecordExists = statusUpdateResult?.UpgradeRecord != null;
            var installerRecordExist = statusUpdateResult?.UpgradeRecord?.Installers != null &&
                                       statusUpdateResult?.UpgradeRecord?.Installers.Count > 0;
            return upgradeRecordExists && installerRecordExist;
        }

        /// <summary>
        /// Converts the record to one detail per installer and queues them only when eligible. The
        /// converted list is returned in every case, eligible or not. If conversion throws, an
        /// empty list goes on to the queue step; if only the eligibility check throws, the full
        /// list is queued anyway.
        /// </summary>
        private List<UpgradeDetails> ProcessUpgrade(UpgradeRecord record, Guid correlationId)
        {
            var upgradeRecords = new List<UpgradeDetails>();

            try
            {
                upgradeRecords = TransformToUpgradeDetails(record);
                if (!IsEligibleForDownload(upgradeRecords))
                {
                    _logger.LogInformation(
                        "Upgrade is not eligible for download. CorrelationId:{correlationId}", correlationId);
                    return upgradeRecords;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e,
                    "Failed to determine if upgrade is eligible for download. CorrelationId:{correlationId}",
                    correlationId);
            }

            return TryingQueueingUpgradesForDownload(upgradeRecords, correlationId);
        }

        /// <summary>
        /// Invalid patches and patches that are not eligible are skipped one at a time. An
        /// exception partway through the loop discards everything gathered, because the result is
        /// assigned only after the loop finishes.
        /// </summary>
        private List<UpgradeDetails> ProcessPatches(List<PatchRecord> patches, Guid correlationId)
        {
            var upgradeDetails = new List<UpgradeDetails>();

            try
            {
                var patchUpgradeDetails = new List<UpgradeDetails>();

                foreach (var patch in patches)
                {
                    if (IsPatchRecordValid(patch))
                    {
                        var details = TransformPatchToUpgradeDetails(patch);

                        // Each patch is checked as a one-element list, so eligibility is judged
                        // for that patch alone.
                        if (!IsEligibleForDownload(details))
                        {
                            _logger.LogInformation($"Patch - {patch.Name}: {patch.PatchId} is not eligible for download. CorrelationId:{correlationId}");
                            continue;
                        }

                        patchUpgradeDetails.AddRange(details);
                    }
                    else
                    {
                        _logger.LogInformation(
                            $"Patch is missing PatchUrl or PatchId -- Skipping. CorrelationId:{correlationId}");
                    }
                }

                upgradeDetails = patchUpgradeDetails;
            }
            catch (Exception e)
            {
                _logger.LogError(e,
                    $"Failed to convert patches to upgrade details. CorrelationId:{correlationId}");
            }

            return TryingQueueingUpgradesForDownload(upgradeDetails, correlationId);
        }

        /// <inheritdoc cref="IStartStop.Start" />
        public void Start()
        {
            // The flag is cleared before arming, so the callback will keep re-arming; the first
            // check fires 31 seconds after Start.
            _isStopped = false;
            _upgradeCheckTimer.Change(TimeSpan.FromSeconds(BaseStartupDelaySeconds), _runOnce);
        }

        /// <inheritdoc cref="IStartStop.Stop" />
        public void Stop()
        {
            _isStopped = true;
            // Disarms the timer; a callback that is already running sees the flag and does not
            // schedule another run.
            _upgradeCheckTimer.Change(-1, -1);
            _logger.LogInformation("Stopping DownloadCheckService");
        }

        /// <summary>
        /// Creates one detail per installer, mapping the client type to a terminal type by enum
        /// name; a name that does not parse leaves the default terminal type. The last constructor
        /// argument marks Maintenance installers.
        /// </summary>
        private List<UpgradeDetails> TransformToUpgradeDetails(UpgradeRecord upgradeRecord)
        {
            var upgradeDetails = new List<UpgradeDetails>();
            lock (_statusReportLockObject)
            {
                foreach (var installerRecord in upgradeRecord.Installers)
                {
                    Enum.TryParse(Enum.GetName(typeof(ClientType), installerRecord.ClientType),
                        out TerminalSoftwareType terminalType);
                    var destinationPath = _fileUtility.GetLocalUpgradeMsiPath(terminalType, upgradeRecord.Version);
                    var upgradeDetail = new UpgradeDetails(installerRecord.PackageUrl, destinationPath,
                        terminalType, upgradeRecord.Version, upgradeRecord.ShouldDownloadNow,
                        upgradeRecord.DailyDownloadWindow, terminalType == TerminalSoftwareType.Maintenance);
                    upgradeDetails.Add(upgradeDetail);
                }
            }

            return upgradeDetails;
        }

        /// <summary>
        /// Maps a patch to a one-element list so it fits the list-based eligibility and queue
        /// helpers.
        /// </summary>
        private List<UpgradeDetails> TransformPatchToUpgradeDetails(PatchRecord patch)
        {
            var upgradeDetails = new List<UpgradeDetails>();

            lock (_statusReportLockObject)
            {
                TerminalSoftwareType terminalType;

                var terminalTypeAsString = Enum.GetName(typeof(PatchTerminalType), patch.TerminalType);

                // This patch terminal name has no namesake in TerminalSoftwareType, so it is
                // mapped to Both explicitly; other names are parsed, and the default value is kept
                // when parsing fails.
                if (terminalTypeAsString.Equals("RegisterAndKitchen"))
                    terminalType = TerminalSoftwareType.Both;
                else
                    Enum.TryParse(terminalTypeAsString, out terminalType);

                string posVersion;
                // A future patch targets FuturePosVersion and falls back to LatestPOSVersion with
                // an error log when that is empty; all other patches use LatestPOSVersion.
                if (patch.IsFuturePatch)
                {
                    if (string.IsNullOrEmpty(patch.FuturePosVersion))
                    {
                        _logger.LogError(
                            $"Future patch ID {patch.PatchId} does not have a FuturePOSVersion defined, using latest pos version {patch.LatestPOSVersion}");
                        posVersion = patch.LatestPOSVersion;
                    }
                    else
                    {
                        _logger.LogInformation(
                            $"Assigning future pos version {patch.FuturePosVersion} for future patch ID {patch.PatchId}");

                        posVersion = patch.FuturePosVersion;
                    }
                }
                else
                {
                    posVersion = patch.LatestPOSVersion;
                }

                var destinationPath = _patchRepository.GetLocalPatchFilePath(patch.PatchUrl, patch.PatchId,
                    posVersion, out string patchName);

                var upgradeDetail = new UpgradeDetails(
                    patch.PatchId,
                    patch.PatchUrl,
                    destinationPath,
                    terminalType,
                    posVersion,
                    patch.FileNames,
                    patch.Description,
                    patchName,
                    patch.IsActive,
                    patch.CreationTime,
                    patch.IsLocationGroupSpecific,
                    patch.LocationIds,
                    patch.GroupIds,
                    patch.IsImmediate);

                upgradeDetails.Add(upgradeDetail);
            }

            return upgradeDetails;
        }

        /// <summary>
        /// Filters and queues a batch, but always returns the input list unfiltered, so callers see
        /// every entry whether or not it was queued.
        /// </summary>
        private List<UpgradeDetails> TryingQueueingUpgradesForDownload(List<UpgradeDetails> upgradeDetails,
            Guid correlationId)
        {
            lock (_statusReportLockObject)
            {
                // Patch and Maintenance status come from the first element only, so a batch is
                // assumed to be all of one kind.
                var isPatch = upgradeDetails?.FirstOrDefault()?.IsPatch() ?? false;
                var isMaintenance = upgradeDetails?.FirstOrDefault()?.TerminalType == TerminalSoftwareType.Maintenance;
                try
                {
                    if (upgradeDetails == null ||
                        upgradeDetails.Any() != true)
                    {
                        _logger.LogInformation("No {1} to download. CorrelationId:{correlationId}",
                            isPatch ? "patches" : "upgrades", correlationId);
                    }
                    else
                    {
                        // Example: on a Register terminal, patches Kitchen 9, Both 4 and Register
                        // 2 become Register 2, then Both 4 is appended, and ordering by id gives
                        // 2, 4. A Maintenance upgrade batch keeps all of its non-Both entries.
                        var validUpgradeDetails = upgradeDetails.Where(x => x.TerminalType != TerminalSoftwareType.Both)
                                                                .ToList();

                        // Handle Patches where the terminal type is not defined as both. Once patches has a both terminal type.
                        if (isPatch || isMaintenance == false)
                            validUpgradeDetails.RemoveAll(u => u.TerminalType != TerminalSoftwareType);

                        validUpgradeDetails.AddRange(upgradeDetails.Where(x =>
                            x.TerminalType == TerminalSoftwareType.Both).ToList());

                        if (isPatch)
                            validUpgradeDetails = validUpgradeDetails.OrderBy(x => x.PatchId).ToList();

                        _downloadOrchestrator.QueueUpgradeDetailsToDownload(validUpgradeDetails);
                    }
                }
                catch (InvalidUpgradeDetailsException invalidEx)
                {
                    // Orchestrator failures are logged and not rethrown, so the caller continues
                    // with the next batch.
                    _logger.LogError(invalidEx,
                        "Upgrade details {1} were invalid. CorrelationId:{correlationId}",
                        isPatch ? "(patches)" : "", correlationId);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex,
                        "Failed to queue upgrade details {1} in the download orchestrator. CorrelationId:{correlationId}",
                        isPatch ? "(patches)" : "", correlationId);
                }

                return upgradeDetails;
            }
        }

        /// <summary>
        /// An async void timer callback: nothing awaits it, so every step catches its own
        /// exceptions and the method schedules its own next run.
        /// </summary>
        private async void UpgradeCheckTimerOnElapsed(object state)
        {
            // 60 seconds is the retry interval while terminal and service information is not yet
            // populated; after that the configured frequency applies.
            var newNextExecution = 60;
            try
            {
                newNextExecution = AppConfig.IsTerminalAndServiceInformationPopulated
                    ? CheckFrequencyInSeconds
                    : newNextExecution;

                if (!IsConfigurationForUpgradeLoaded())
                {
                    // Returning here skips the randomized reschedule in the later finally block,
                    // so the fixed retry delay is set directly.
                    if (!_isStopped) _upgradeCheckTimer?.Change(TimeSpan.FromSeconds(newNextExecution), _runOnce);
                    return;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unable to load configuration for how to run upgrade process.");
                if (!_isStopped) _upgradeCheckTimer?.Change(TimeSpan.FromSeconds(newNextExecution), _runOnce);
                return;
            }

            try
            {
                // A null decision still passes through the finally block, so the timer is re-armed
                // with a random delay.
                if (!ShouldRunUpgradeCheck.HasValue)
                {
                    return;
                }

                if (ShouldRunUpgradeCheck.Value)
                {
                    await ExecuteAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                _logger.LogCritical(ex,
                    "An unexpected error occurred while attempting: checking for updates, downloading the upgrade, or running the upgrade. See log for more details.");
            }
            finally
            {
                // Example: with a frequency of 300, the delay falls between 1 and 599 seconds,
                // which averages about the configured interval while spreading the checks out.
                var randomizedNextExecutionInSeconds = _random.Next(1, CheckFrequencyInSeconds * 2);

                // A local copy, so a concurrent Dispose that nulls the field between the check and
                // Change cannot cause a null dereference.
                var timer = _upgradeCheckTimer;
                if (!_isStopped && timer != null)
                {
                    _logger.LogDebug($"Next Upgrade check is scheduled after {randomizedNextExecutionInSeconds} seconds.");
                    timer.Change(TimeSpan.FromSeconds(randomizedNextExecutionInSeconds), _runOnce);
                }
            }
        }

        /// <summary>
        ///     Verifies that the upgrade is able to run and checks to see if we are configured to run the upgrade now.
        /// </summary>
        private bool IsConfigurationForUpgradeLoaded()
        {
            // Returns false when the terminal has not sent its information, or when the run
            // decision is null; otherwise it logs the decision and returns true.
            if (!AppConfig.IsTerminalAndServiceInformationPopulated)
            {
                _logger.LogWarning("Terminal and service information has not been sent over by the terminal.");
                return false;
            }

            if (!ShouldRunUpgradeCheck.HasValue)
            {
                return false;
            }

            _logger.LogInformation($"Checking for an upgrade is set to {ShouldRunUpgradeCheck.Value}.");
            return true;
        }

        // PatchRecord is invalid if there is no PatchUrl, or PatchId = 0
        private bool IsPatchRecordValid(PatchRecord record)
        {
            return !string.IsNullOrEmpty(record.PatchUrl) && record.PatchId != 0;
        }

        private TerminalSoftwareType GetSoftwareTerminalType()
        {
            // Converts the configured terminal type to its name and parses it back as
            // TerminalSoftwareType; a null TerminalInformation or a name that does not parse gives
            // the default value. This is evaluated on every access of TerminalSoftwareType.
            Enum.TryParse(AppConfig.TerminalInformation?.TerminalType.ToString(), out TerminalSoftwareType terminalType);
            return terminalType;
        }
    }
}
