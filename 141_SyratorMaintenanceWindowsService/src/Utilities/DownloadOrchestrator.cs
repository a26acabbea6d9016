/*
 * Tracks which terminal-software installers and patches still need downloading, and which
 * installer versions are already on disk. The constructor seeds InstallersDownloaded, a
 * per-terminal-type cache of the newest installer found on disk. QueueUpgradeDetailsToDownload
 * adds new work to InstallersAndPatchesToDownload, and GetUpgradeDetailsToDownload picks from that
 * queue what should be fetched next. The On* event handlers update DownloadStatus, remove finished
 * items from the queue, stamp failure times and refresh the cache when an installer completes.
 * Both queue paths end by asking the patch repository for a patching-needed file once every patch
 * in play is on disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Logging;
using Syrator.Maintenance.WindowsService.Interfaces;
using Pos.InStore.Maintenance.WindowsService.Persistence;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.CustomEvents;
using Syrator.Maintenance.WindowsService.Models;
using Syrator.Maintenance.WindowsService.Extensions;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    public class DownloadOrchestrator : IDownloadOrchestrator
    {
        // This lock object is needed to ensure that the local cache is in sync
        private readonly object _statusLockObject = new object();

        private readonly IFileUtility _fileUtility;
        private readonly IPatchRepository _patchRepository;
        private readonly ILoggerWrapper<DownloadOrchestrator> _logger;
        private readonly ISystemClock _systemClock;
        private readonly IVersionUtility _versionUtility;
        /// <summary>
        /// Holds at most one entry per terminal type, the newest installer version known. It is
        /// filled from disk at construction and on requeue, and from completed installer downloads.
        /// </summary>
        private Dictionary<TerminalSoftwareType, UpgradeDetails> InstallersDownloaded { get; }
        /// <summary>
        /// Work queue shared by installers and patches. Items leave it only through
        /// OnDownloadCompleted, so canceled, failed and hash-mismatch items stay queued and are
        /// offered again once they pass the eligibility checks.
        /// </summary>
        private List<UpgradeDetails> InstallersAndPatchesToDownload { get; }
        /// <summary>
        /// Status of the most recent download event for the orchestrator as a whole, not per item;
        /// it starts as Idle.
        /// </summary>
        public DownloadStatus DownloadStatus { get; private set; }

        public DownloadOrchestrator(ILoggerWrapper<DownloadOrchestrator> logger,
            IFileUtility fileUtility,
            IVersionUtility versionUtility,
            ISystemClock systemClock,
            IPatchRepository patchRepository)
        {
            _fileUtility = fileUtility;
            _patchRepository = patchRepository;
            _logger = logger;
            _systemClock = systemClock;
            _versionUtility = versionUtility;
            DownloadStatus = DownloadStatus.Idle;
            InstallersAndPatchesToDownload = new List<UpgradeDetails>();
            InstallersDownloaded = new Dictionary<TerminalSoftwareType, UpgradeDetails>();

            //load Register and Kitchen Setup files
            LoadInstallersFromDisk(TerminalSoftwareType.Register);
            LoadInstallersFromDisk(TerminalSoftwareType.Kitchen);

            //load the BMS upgrades from the BMS upgrade folder
            var bmsUpgradeDirectory = _fileUtility.GetBmsUpgradeMsiDirectory();
            // Maintenance installers are read from the BMS upgrade directory, while Register and
            // Kitchen pass a null directory to the file utility.
            LoadInstallersFromDisk(TerminalSoftwareType.Maintenance, bmsUpgradeDirectory);
        }

        /// <summary>
        /// Caches the downloaded Setup files sorted by Device Type and Software Version
        /// </summary>
        private void CacheUpgradeInstallerDetails(UpgradeDetails downloadedUpgradeDetails)
        {
            // A completed installer replaces the cached one only when FindLatestVersion picks its
            // version. For example, with 2.1 cached and 2.0 downloaded, 2.1 stays; a downloaded
            // 2.1 against a cached 2.1 compares equal and overwrites the entry.
            if (InstallersDownloaded.TryGetValue(downloadedUpgradeDetails.TerminalType, out var cachedInstaller))
            {
                var latestVersion = _versionUtility.FindLatestVersion(new string[]
                    {downloadedUpgradeDetails.Version, cachedInstaller.Version});

                if (_versionUtility.AreVersionsEqual(latestVersion, downloadedUpgradeDetails.Version))
                {
                    InstallersDownloaded[downloadedUpgradeDetails.TerminalType] = downloadedUpgradeDetails.Clone();
                    _logger.LogDebug($"{nameof(InstallersDownloaded)} has been updated. The latest installer: " +
                                    downloadedUpgradeDetails.DestinationPath);
                }
            }
            else
            {
                InstallersDownloaded[downloadedUpgradeDetails.TerminalType] = downloadedUpgradeDetails.Clone();
                _logger.LogDebug($"{nameof(InstallersDownloaded)} has been updated: " + downloadedUpgradeDetails.DestinationPath);
            }
        }

        /// <summary>
        /// Returns null when no installer of this type was found on disk at load time or cached
        /// from a completed download.
        /// </summary>
        public string GetLatestDownloadedInstallerVersion(TerminalSoftwareType terminalType)
        {
            if (InstallersDownloaded.TryGetValue(terminalType, out var latestUpgradeDetails))
            {
                return latestUpgradeDetails.Version;
            }

            return null;
        }

        /// <summary>
        /// Returns a list of upgrade details of files that have not been downloaded
        /// </summary>
        public List<UpgradeDetails> GetUpgradeDetailsToDownload()
        {
            var upgradeDetailsCollection = new List<UpgradeDetails>();
            // Candidates are queued items whose status is not Downloading. Items marked
            // DownloadFailed pass only when IsEligibleForDownload returns true for the system
            // clock's current UTC time.
            var upgradeDetailsToDownload = InstallersAndPatchesToDownload
                 .Where(i => (i.Status != DownloadStatus.Downloading || i.Status == DownloadStatus.DownloadInterrupted && i.IsFilePartiallyDownloaded())
                             && (i.Status != DownloadStatus.DownloadFailed || i.IsEligibleForDownload(_systemClock.UtcNow)))
                 .ToList();

            foreach (var upgradeDetails in upgradeDetailsToDownload)
            {
                // Resolves to the matching queued instance where one exists, so the checks below
                // and the returned list use the queue's own object. That object has
                // DownloadAttempts reset if it is an eligible failed retry.
                var updatedUpgradeDetails = ZeroDownloadAttemptsIfRetrying(upgradeDetails);
                // Patches are checked against the patch repository's disk listing; installers are
                // checked against the file utility's disk listing for the same terminal type.
                var upgradeDetailsAlreadyDownloaded = upgradeDetails.IsPatch() ? HasPatchBeenDownloaded(updatedUpgradeDetails) : 
                                                        HasInstallerBeenDownloaded(updatedUpgradeDetails);

                _logger.LogInformation(
                    $"{updatedUpgradeDetails.DestinationPath} has been downloaded or queued? {upgradeDetailsAlreadyDownloaded}");

                // Queue the installer/patch if it has not been downloaded or the file is only partially downloaded.
                // A downloaded patch is queued as well so that patching is triggered later on
                if (!upgradeDetailsAlreadyDownloaded || updatedUpgradeDetails.IsFilePartiallyDownloaded()
                    || (updatedUpgradeDetails.IsPatch() && updatedUpgradeDetails.IsDownloaded))
                {
                    // Check if the upgradeDetails are already on the list
                    if (!upgradeDetailsCollection.Contains(updatedUpgradeDetails))
                    {
                        // Check if an installer is being used by other process
                        if (!_fileUtility.IsFileBeingUsed(updatedUpgradeDetails.DestinationPath)
                            && !_fileUtility.IsFileBeingUsed(updatedUpgradeDetails.TempDestinationPath))
                        {
                            // Reached only when neither the destination nor the temp path is in
                            // use. An item skipped here stays in the queue and is offered again on
                            // the next call.
                            upgradeDetailsCollection.Add(updatedUpgradeDetails);
                        }
                        else
                        {
                            _logger.LogDebug(
                                $"Another process is trying to download {updatedUpgradeDetails.DestinationPath }. Skipped queuing the Upgrade Details.");
                        }
                    }
                }
            }

            // Runs after selection so that the patching check sees which patches made it into the
            // returned list. The full candidate list decides whether any patch is involved at all.
            TryVerifyTerminalFilesAndCreatePatchingNeededFile(upgradeDetailsToDownload, upgradeDetailsCollection);

            return upgradeDetailsCollection;
        }

        private void TryVerifyTerminalFilesAndCreatePatchingNeededFile(List<UpgradeDetails> allUpgradeDetails, 
                                                                        List<UpgradeDetails> validUpgradeDetails)
        {
            // Fires only when the candidates include a patch and every patch in the valid list is
            // already downloaded, or the valid list has none. For example, patch A downloaded plus
            // patch B still to fetch skips the call until B arrives.
            if (allUpgradeDetails.Any(i=> i.IsPatch()) && !validUpgradeDetails.Any(i => i.IsPatch() && !i.IsDownloaded))
            {
                try
                {
                    var patchMessageType = PatchMessageType.PatchingNeeded;
                    // A downloaded patch in the batch flagged for immediate install switches the
                    // message type to PatchingNeededImmediately.
                    bool immediateInstall = validUpgradeDetails.Any(i => i.IsPatch() && i.IsDownloaded && i.InstallImmediatelyAfterDownload == true);
                    if (immediateInstall)
                    {
                        patchMessageType = PatchMessageType.PatchingNeededImmediately;
                    }
                    _patchRepository.VerifyTerminalFilesAndCreatePatchingNeededFile(patchMessageType);
                }
                catch (Exception ex)
                {
                    // Errors from verifying or writing the file are logged and swallowed, so
                    // queueing and selection still return normally.
                    _logger.LogError(ex, "Error verifying Terminal Files or creating Patching Needed File");
                }
            }
        }

        /// <summary>
        /// Re-reads the disk listing on every call instead of using InstallersDownloaded. A file
        /// gone from disk therefore counts as not downloaded even if the cache still lists it.
        /// </summary>
        private bool HasInstallerBeenDownloaded(UpgradeDetails upgradeDetails)
        {
            var avilableSoftwareDetails = _fileUtility.GetUpgradeDetailsFromDisk()
                                .Where(x => !x.IsPatch()).ToList();
            if (avilableSoftwareDetails != null && avilableSoftwareDetails.Count > 0)
            {
                var sameTerminalDetails = avilableSoftwareDetails.Where(i => i.TerminalType == upgradeDetails.TerminalType)
                                                                    .ToList();
                if (sameTerminalDetails.Count > 0)
                {
                    foreach (var uD in sameTerminalDetails)
                    {
                        if (uD.AreEqual(upgradeDetails, _versionUtility))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private bool HasPatchBeenDownloaded(UpgradeDetails upgradeDetails)
        {
            var patchFilesFromDisk = _patchRepository.GetPatchDetailsFromDisk().ToList();

            if (patchFilesFromDisk.Count > 0)
            {
                // Patches match by PatchId first, then by their own AreEqual without the version
                // utility that installers use.
                var upgradeDetailFromDisk = patchFilesFromDisk.Where(i => i.PatchId == upgradeDetails.PatchId).ToList();

                if (upgradeDetailFromDisk.Count > 0)
                {
                    foreach (var uD in upgradeDetailFromDisk)
                    {
                        if(uD.AreEqual(upgradeDetails))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Check if the terminal software downloading has been queued
        /// </summary>
        private bool HasInstallerBeenQueued(UpgradeDetails upgradeDetails)
        {
            // Installer queue membership here uses version-aware AreEqual, whereas List.Contains
            // elsewhere in this class relies on UpgradeDetails.Equals.
            return InstallersAndPatchesToDownload.Any(x => !x.IsPatch() && x.AreEqual(upgradeDetails, _versionUtility));
        }

        private bool HasPatchBeenQueued(UpgradeDetails upgradeDetails)
        {
            return InstallersAndPatchesToDownload.Any(x => x.AreEqual(upgradeDetails));
        }

        /// <summary>
        /// Loads the terminal software installers from disk
        /// </summary>
        private void LoadInstallersFromDisk(TerminalSoftwareType terminalType, string directory = null)
        {
            var upgradeDetailsList = _fileUtility.GetUpgradeDetailsFromDisk(directory)
                                                .Where(x => !x.IsPatch()).ToList();

            // An early return leaves any existing cache entry for the type untouched. Because
            // RequeueInstaller removes the entry first, an empty listing leaves that type
            // uncached.
            if (upgradeDetailsList == null || upgradeDetailsList.Count == 0)
            {
                return;
            }

            var upgradeDetails = upgradeDetailsList.Where(x => x.TerminalType == terminalType)
                                                   .ToList();

            // A single match is stored as read. With several matches, such as three Kitchen
            // installers on disk, only the one whose version equals FindLatestVersion's result is
            // cloned into the cache.
            if (upgradeDetails.Count == 1)
            {
                InstallersDownloaded[terminalType] = upgradeDetails[0];
            }
            else if (upgradeDetails.Count > 0)
            {
                var latestVersion = _versionUtility.FindLatestVersion(upgradeDetails.Select(x => x.Version).ToArray());
                var latestUpgradeDetails = upgradeDetails.Find(x => _versionUtility.AreVersionsEqual(x.Version, latestVersion));

                InstallersDownloaded[terminalType] = latestUpgradeDetails.Clone();
            }
        }

        private void MarkUpgradeAsFailed(UpgradeDetails upgradeDetails)
        {
            // The item must still be in the queue, since Find returns null otherwise. The stamp
            // uses DateTime.UtcNow directly, while the eligibility checks elsewhere pass
            // _systemClock.UtcNow.
            var failedUpgradeDetails = InstallersAndPatchesToDownload.Find(u => u.Equals(upgradeDetails));
            failedUpgradeDetails.LastDownloadFailure = DateTime.UtcNow;
        }

        public void OnDownloadBegun(DownloadBegunEventArgs eventArgs)
        {
            // Only the orchestrator-wide status changes here; the queued item's own Status is not
            // set by this class.
            DownloadStatus = DownloadStatus.Downloading;
        }

        public void OnDownloadCanceled(DownloadCanceledEventArgs eventArgs)
        {
            DownloadStatus = DownloadStatus.DownloadCanceled;
            MarkUpgradeAsFailed(eventArgs.UpgradeDetails);
        }

        public void OnDownloadCompleted(DownloadCompletedEventArgs eventArgs)
        {
            DownloadStatus = DownloadStatus.DownloadCompleted;

            // Completion is the only event that removes an item from the queue.
            if (InstallersAndPatchesToDownload.Contains(eventArgs.UpgradeDetails))
            {
                InstallersAndPatchesToDownload.Remove(eventArgs.UpgradeDetails);
                _logger.LogDebug("Removed the following: " + eventArgs.UpgradeDetails.DestinationPath + " from the queue");
            }

            if (!eventArgs.UpgradeDetails.IsPatch())
            {
                // Patches never enter the cache; their downloaded state is always read from the
                // patch repository's disk listing.
                CacheUpgradeInstallerDetails(eventArgs.UpgradeDetails);
            }
        }

        public void OnDownloadFailed(DownloadFailedEventArgs eventArgs)
        {
            DownloadStatus = DownloadStatus.DownloadFailed;
            MarkUpgradeAsFailed(eventArgs.UpgradeDetails);
        }

        public void OnDownloadFileHashMismatch(DownloadEventArgs eventArgs)
        {
            DownloadStatus = DownloadStatus.DownloadHashMismatch;
            MarkUpgradeAsFailed(eventArgs.UpgradeDetails);
        }

        public void RequeueDownload(UpgradeDetails upgradeDetails)
        {
            if (upgradeDetails.IsPatch())
            {
                RequeuePatch(upgradeDetails);
            }
            else
            {
                RequeueInstaller(upgradeDetails);
            }
        }

        private void RequeueInstaller(UpgradeDetails upgradeDetails)
        {
            // The lock covers only the removal of the cache entry; the queue add and the reload
            // below run outside it.
            lock (_statusLockObject)
            {
                if (InstallersDownloaded.ContainsKey(upgradeDetails.TerminalType))
                {
                    InstallersDownloaded.Remove(upgradeDetails.TerminalType);
                }
            }

            if (!InstallersAndPatchesToDownload.Contains(upgradeDetails))
            {
                InstallersAndPatchesToDownload.Add(upgradeDetails);
            }

            // Rebuilds the entry from what is currently on disk, so the cache falls back to any
            // other installer of that type still present. Maintenance again reads from the BMS
            // upgrade directory.
            LoadInstallersFromDisk(upgradeDetails.TerminalType,
                upgradeDetails.TerminalType == TerminalSoftwareType.Maintenance ? _fileUtility.GetBmsUpgradeMsiDirectory() : null);
        }

        private void RequeuePatch(UpgradeDetails upgradeDetails)
        {
            if (!InstallersAndPatchesToDownload.Contains(upgradeDetails))
            {
                InstallersAndPatchesToDownload.Add(upgradeDetails);
            }
        }

        public void QueueUpgradeDetailsToDownload(IEnumerable<UpgradeDetails> upgradeDetailsCollection)
        {
            var incomingUpgradeDetails = upgradeDetailsCollection.ToList();
            // Incoming patches pass when active and not on disk; incoming installers pass only
            // when absent from the cache, the queue and disk. Queued items that are not
            // Downloading and not blocked by an ineligible failure are unioned in, so they count
            // as valid for the patching check and are not logged as skipped.
            var setupDetailsCollection = incomingUpgradeDetails
                .Where(ud => 
                    ud.IsPatch() ? !HasPatchBeenDownloaded(ud) && ud.IsActive : 
                            !InstallersDownloaded.Values.Contains(ud) &&
                            !InstallersAndPatchesToDownload.Contains(ud) && !HasInstallerBeenDownloaded(ud)
                ).Union(
                    InstallersAndPatchesToDownload.Where(i => i.Status != DownloadStatus.Downloading
                                                              && (i.Status != DownloadStatus.DownloadFailed
                                                                  || i.IsEligibleForDownload(_systemClock.UtcNow)))
                ).ToList();

            // Filtered-out incoming items are only logged; nothing else happens to them.
            var skippedUpgradeList = incomingUpgradeDetails.Except(setupDetailsCollection).ToList();
            foreach (var skippedUpgradeDetail in skippedUpgradeList)
            {
                var detailType = skippedUpgradeDetail.IsPatch() ? "Patch" : "Package";
                _logger.LogDebug(detailType + $" is either downloaded, inactive, queued or not qualified for retry, skipped queueing for download. {detailType} URL: " + skippedUpgradeDetail.PackageUrl);
            }
            
            TryVerifyTerminalFilesAndCreatePatchingNeededFile(incomingUpgradeDetails, setupDetailsCollection);

            foreach (var upgradeDetails in setupDetailsCollection)
            {
                var updatedUpgradeDetails = ZeroDownloadAttemptsIfRetrying(upgradeDetails);
                // Queue membership is checked again because the union above brings in items
                // already queued. Those items are logged as skipped rather than added twice.
                var alreadyDownloadedOrQueued = (updatedUpgradeDetails.IsPatch() ? HasPatchBeenDownloaded(updatedUpgradeDetails) : 
                                                    HasInstallerBeenDownloaded(updatedUpgradeDetails))
                                                    || InstallersAndPatchesToDownload.Contains(updatedUpgradeDetails); 
                if (!alreadyDownloadedOrQueued)
                {
                    InstallersAndPatchesToDownload.Add(updatedUpgradeDetails);
                }
                else
                {
                    _logger.LogDebug("Skipped queueing existing Upgrade Details " + updatedUpgradeDetails.DestinationPath);
                }
            }
        }

        /// <summary>
        /// Returns the matching queued instance if there is one, otherwise the argument. For
        /// example, a queued installer marked DownloadFailed with 3 attempts that is eligible at
        /// the clock's time comes back as the same queued object with DownloadAttempts 0, while one
        /// not yet eligible keeps 3. Patches use IsPatchEligibleForDownload instead.
        /// </summary>
        private UpgradeDetails ZeroDownloadAttemptsIfRetrying(UpgradeDetails upgradeDetails)
        {
            UpgradeDetails failedDownload = null;
            
            if (upgradeDetails.IsPatch() ? HasPatchBeenQueued(upgradeDetails) : HasInstallerBeenQueued(upgradeDetails))
            {
                 failedDownload = InstallersAndPatchesToDownload.First(i => i.IsPatch() ? i.AreEqual(upgradeDetails) : 
                                                                            i.AreEqual(upgradeDetails, _versionUtility));
                if (failedDownload.Status == DownloadStatus.DownloadFailed && (failedDownload.IsPatch() ? failedDownload.IsPatchEligibleForDownload(_systemClock.UtcNow) : 
                                                                                failedDownload.IsEligibleForDownload(_systemClock.UtcNow)))
                {
                    failedDownload.DownloadAttempts = 0;
                }
            }

            return failedDownload ?? upgradeDetails;
        }
    }
}
