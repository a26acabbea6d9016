/*
 * Runs the upgrade on the primary terminal. It downloads the installer for every active terminal
 * type at the location, serves those files to the other terminals through FileCache, and installs
 * its own copy once they have taken them. After the files are downloaded, OnFilesDownloaded
 * subscribes to FileCache.FileReceived and arms a one-minute one-shot timer. Each received file
 * raises a per-type ReceiveCount, and CanInstall compares the sum with the number of other
 * sessions at the location that are still on another version. Install is queued on the thread pool
 * when the counts match, when a client disconnects during the Install status, or when the timer
 * fires and forces it. Shared state is guarded by LockObject from the base class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Syrator.Collections.Generic;
using Syrator.Extensions.Logging;
using Syrator.Foundation.Extensions;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.InterprocessCommunication.Messages;
using Pos.InterprocessCommunication.Services;
using Pos.InStoreClientService.Hosting;
using Pos.InStoreClientService.Hosting.Sessioning;
using Pos.InStoreClientService.Upgrade;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.Windows;
using TerminalType = Pos.Clients.TerminalType;

namespace Pos.Windows.Service.Upgrade
{
    /// <summary>
    /// Passes true to the base, so Cancel succeeds only when the upgrade URL has changed.
    /// </summary>
    internal class PrimaryUpgradeTask : UpgradeTask
    {
        #region Fields

        /// <summary>
        /// Used only to tell the upgrade form service to stop its own download.
        /// </summary>
        private readonly IInterprocessService _interProcessCommunicator;
        private readonly IUpgradeEventReporter _eventReporter;
        /// <summary>
        /// True while the receive handler is attached, so UnsubscribeFileReceived detaches it only
        /// once across Install, OnCanceling and OnFailed.
        /// </summary>
        private bool _fileReceivedSubscribed;
        /// <summary>
        /// Set by the timer tick; from then on CanInstall returns true without counting.
        /// </summary>
        private bool _overrideCanInstall;
        private readonly Timer _secondaryProgressTimer;
        /// <summary>
        /// One entry per requested terminal type; FileId is Guid.Empty when the installer was
        /// missing at registration.
        /// </summary>
        protected readonly Dictionary<TerminalType, UpgradeFileInfo> _fileInfos = new Dictionary<TerminalType, UpgradeFileInfo>();
        protected readonly Dictionary<TerminalType, TerminalUpgradeInfo> _terminalUpgradeInfos = new Dictionary<TerminalType, TerminalUpgradeInfo>();

        #endregion

        internal PrimaryUpgradeTask(IInterprocessService interProcessCommunicator, System.Version version, System.Uri upgradeUrl, IUpgradeEventReporter eventReporter, ILoggerFactory loggerFactory)
            : base(version, upgradeUrl, true, loggerFactory)
        {
            _interProcessCommunicator = interProcessCommunicator;
            _eventReporter = eventReporter;

            // Created without a due time, so it stays idle until
            // StartOrRestartSecondaryProgressTimer arms it.
            _secondaryProgressTimer = new Timer(OnSecondaryProgressTimerTick);

            _terminalUpgradeInfos = GetTerminalUpgradeInfos(upgradeUrl, version);
        }

        #region Methods

        /// <summary>
        /// Only an exact match passes. For example, three other sessions on an older version and
        /// two receives logs "1 more" and returns false, while a third receive gives 3 == 3 and
        /// returns true. A sum above the count also returns false, which leaves the timer to force
        /// the install.
        /// </summary>
        private bool CanInstall()
        {
            if (_overrideCanInstall)
            {
                return true;
            }

            var upgradingTerminalCount = GetUpgradingTerminalCount(PosWindowsClient.ClientInterface);
            var fileReceiveCount = _fileInfos.Values.Sum(i => i.ReceiveCount);

            if (fileReceiveCount == upgradingTerminalCount)
            {
                return true;
            }

            LogDiagnostic("Waiting for " + (upgradingTerminalCount - fileReceiveCount) + " more clients to request file");

            return false;
        }

        /// <summary>
        /// Base events are released first, then the progress timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (_secondaryProgressTimer != null)
                {
                    _secondaryProgressTimer.DisposeCorrectly();
                    _secondaryProgressTimer.Dispose();
                }
            }
        }

        protected override bool DownloadFilesCore()
        {
            // Sent before any download starts.
            _interProcessCommunicator.SendMessage(new CancelDownloadMessage(), ServiceType.UpgradeForm);

            // The first failed type ends the step with false, and later types are not downloaded.
            foreach (var i in _terminalUpgradeInfos.Values)
            {
                if (!DownloadFile(i.SourcePath, i.DestinationPath))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Events for unknown file ids are logged and then ignored. On a match, if every upgrading
        /// terminal has now received its file, the timer stops and Install is queued. Otherwise the
        /// timer is re-armed, so the forced install comes one minute after the latest receive.
        /// </summary>
        private void FileCache_FileReceived(object sender, FileReceivedEventArgs e)
        {
            var fileInfo = _fileInfos.Values.FirstOrDefault(i => i.FileId == e.FileId);

            LogInformation("Processing file " + e.FileId + " received");

            if (fileInfo != null)
            {
                fileInfo.ReceiveCount++;

                if (CanInstall())
                {
                    StopSecondaryProgressTimer();

                    QueueThreadPoolTask(Install);
                }
                else
                {
                    StartOrRestartSecondaryProgressTimer();
                }
            }
        }

        internal Dictionary<TerminalType, string> GetDestinationPathByTerminalType()
        {
            var paths = new Dictionary<TerminalType, string>();

            // A new dictionary is returned, so callers cannot change the task's own map.
            _terminalUpgradeInfos.ForEach(i => paths.Add(i.Key, i.Value.DestinationPath));

            return paths;
        }

        /// <summary>
        /// Registers the type's installer with FileCache on the first request and caches the id, so
        /// later calls return the same id without checking the disk. With no path given, the path
        /// comes from the type and Version. A file missing at the first call yields Guid.Empty, and
        /// that id stays cached for the type.
        /// </summary>
        internal Guid GetUpgradeFileId(TerminalType terminalType, string path = null)
        {
            lock (LockObject)
            {
                if (!_fileInfos.TryGetValue(terminalType, out var fileInfo))
                {
                    if (path == null)
                    {
                        path = UpgradeHelper.GetDestinationPath(terminalType, Version);
                    }

                    Guid fileId;

                    if (File.Exists(path))
                    {
                        fileId = FileCache.Register(path);
                    }
                    else
                    {
                        fileId = Guid.Empty;
                    }

                    fileInfo = new UpgradeFileInfo(fileId);

                    _fileInfos.Add(terminalType, fileInfo);
                }

                return fileInfo.FileId;
            }
        }

        private int GetUpgradingTerminalCount(IClientInterface clientInterface)
        {
            var terminalId = clientInterface.CurrentTerminalId;

            lock (LockObject)
            {
                // Counts sessions at this location, other than this terminal, whose version
                // differs from the upgrade Version.
                return SessionManager.Instance.GetSessionsForLocation(PosWindowsClient.Instance.LocationId)
                    .Count(i => i.TerminalId != terminalId && i.Version != Version);
            }
        }

        protected override void Install()
        {
            if (CanInstall())
            {
                lock (LockObject)
                {
                    // The base Install sets Failed as soon as it begins, so a second queued
                    // Install (timer, receive and disconnect racing) stops here.
                    if (Status == UpgradeStatus.Failed)
                    {
                        return;
                    }

                    // From here, no further receive can queue another install.
                    UnsubscribeFileReceived();
                }

                if (_terminalUpgradeInfos.Count == 0)
                {
                    // Rebuilt from the location settings when the map is empty.
                    _terminalUpgradeInfos.AddRange(GetTerminalUpgradeInfos(UpgradeUrl, Version));
                }

                // First throws if this client's terminal type was not among those downloaded.
                var primaryTerminalInfo = _terminalUpgradeInfos.Values.First(i => i.ClientId == PosWindowsClient.Instance.Id);
                var primaryInstallerFileName = $"RegisterMaster_{Version.ToString(3)}.msi";
                var primaryInstallerFilePath = Path.Combine(Path.GetDirectoryName(primaryTerminalInfo.DestinationPath), primaryInstallerFileName);
                File.Copy(primaryTerminalInfo.DestinationPath, primaryInstallerFilePath, true);

                Install(primaryInstallerFilePath);
            }
        }

        /// <summary>
        /// Takes the distinct types of active, non-deleted terminals and builds each one's client
        /// id, local destination path and download URL. The cast throws unless ClientInterface is a
        /// LocationSettings.
        /// </summary>
        public static Dictionary<TerminalType, TerminalUpgradeInfo> GetTerminalUpgradeInfos(System.Uri upgradeUrl, System.Version version)
        {
            var providedTerminalTypes = ((LocationSettings)PosWindowsClient.ClientInterface)
                .Terminals.Values.Where(i => !i.IsDeleted && i.Active)
                .Select(i => i.TerminalType)
                .Distinct()
                .ToList();

            // With no usable terminals, Kitchen and Register are assumed.
            if (providedTerminalTypes.Count == 0)
            {
                providedTerminalTypes.Add(TerminalType.Kitchen);
                providedTerminalTypes.Add(TerminalType.Register);
            }

            var terminalTypes = new Dictionary<TerminalType, TerminalUpgradeInfo>();

            foreach (var i in providedTerminalTypes)
            {
                var clientId = Pos.Clients.TerminalHelper.GetClientIdByType(i);
                var destinationPath = UpgradeHelper.GetDestinationPath(i, version);
                var sourcePath = GetSourcePath(upgradeUrl, i, version);
                var info = new TerminalUpgradeInfo(i, clientId, destinationPath, sourcePath);
                terminalTypes.Add(i, info);
            }

            return terminalTypes;
        }

        protected override void OnCanceling()
        {
            UnsubscribeFileReceived();
        }

        /// <summary>
        /// A disconnect can lower the number of upgrading sessions so that it matches the receives
        /// already counted.
        /// </summary>
        internal void OnClientDisconnected()
        {
            if (Status == UpgradeStatus.Install)
            {
                if (CanInstall())
                {
                    QueueThreadPoolTask(Install);
                }
            }
        }

        protected override void OnFailed()
        {
            UnsubscribeFileReceived();
        }

        /// <summary>
        /// Also called by UpgradeThread when the installer is already cached, so it can run without
        /// any download.
        /// </summary>
        protected override void OnFilesDownloaded()
        {
            FileCache.FileReceived += FileCache_FileReceived;
            _fileReceivedSubscribed = true;
            StartOrRestartSecondaryProgressTimer();
            _eventReporter.RaiseDownloaded();
        }

        protected override void OnFilesDownloading()
        {
            _eventReporter.RaiseDownloading();
        }

        protected override void OnInstalling()
        {
            _eventReporter.RaiseInstalling();
        }

        /// <summary>
        /// Fires once, one minute after the last arming, and forces the install even if some
        /// terminals never fetched their file.
        /// </summary>
        private void OnSecondaryProgressTimerTick(object state)
        {
            _overrideCanInstall = true;
            QueueThreadPoolTask(Install);
        }

        private void StartOrRestartSecondaryProgressTimer()
        {
            lock (LockObject)
            {
                // Due in one minute with an infinite period, so it fires once. Calling again
                // pushes the due time out by a further minute.
                _secondaryProgressTimer.Change(TimeSpan.FromMinutes(1), TimeSpan.FromMilliseconds(Timeout.Infinite));
            }
        }

        private void StopSecondaryProgressTimer()
        {
            lock (LockObject)
            {
                _secondaryProgressTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Safe to call repeatedly; the flag under LockObject prevents a double detach.
        /// </summary>
        private void UnsubscribeFileReceived()
        {
            lock (LockObject)
            {
                if (_fileReceivedSubscribed)
                {
                    FileCache.FileReceived -= FileCache_FileReceived;
                    _fileReceivedSubscribed = false;
                }
            }
        }
        #endregion
    }
}
