using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.InStoreClientService.Upgrade;
using Pos.InterprocessCommunication.Messages;
using Pos.InterprocessCommunication.Services;
using Pos.State.Data;
using Pos.Windows.Utilities;

namespace Pos.Windows.Service
{
    /// <summary>
    /// The terminal's side of the upgrades its connection asks for. The install is handed to the
    /// maintenance service (its interprocess endpoint, <see cref="ServiceType.InStoreWindowsService"/>)
    /// with a <see cref="TerminalInstallMessage"/>; the progress the host reports is kept for the
    /// pending version.
    /// </summary>
    public class UpgradeService : IUpgradeService
    {
        private readonly object _lock = new object();

        public static UpgradeService Instance { get; } = new UpgradeService();

        /// <summary>The upgrade asked for last, or null.</summary>
        public UpgradeInfo PendingUpgrade { get; private set; }

        public ServerType ServerType { get; private set; }

        public Uri UpgradeUrl { get; private set; }

        /// <summary>The host's last reported status for the pending version.</summary>
        public UpgradeStatus Status { get; private set; }

        /// <summary>
        /// Records the upgrade and hands its install to the maintenance service, in the background.
        /// </summary>
        public void Upgrade(UpgradeInfo upgradeInfo, ServerType serverType, Uri upgradeUrl)
        {
            Record(upgradeInfo, serverType, upgradeUrl);
            var message = new TerminalInstallMessage
            {
                VersionToInstall = upgradeInfo.Version.ToString(3),
                TerminalDescription = Enum.GetName(typeof(Pos.Clients.TerminalType), PosWindowsClient.Instance.TerminalType)
            };
            Task.Run(() => Send(message, () => new InterprocessCommunicator(NullLogger<InterprocessCommunicator>.Instance)));
        }

        /// <summary>
        /// Sends the message to the maintenance service, trying up to maxAttempts times with the
        /// given delay between tries; the result is the last try's.
        /// </summary>
        public async Task<InterprocessResult> SendMessageToMaintenanceServiceTask(InterprocessMessage message,
            Func<IInterprocessService> interProcessCommunicatorFactory, int delayForResendingMessagesInMs, int maxNumberOfAttempts)
        {
            InterprocessResult result = new InterprocessResult(false, null);
            for (var attempt = 1; attempt <= maxNumberOfAttempts; attempt++)
            {
                result = Send(message, interProcessCommunicatorFactory);
                if (result.WasSuccessful || attempt == maxNumberOfAttempts)
                {
                    break;
                }

                await Task.Delay(delayForResendingMessagesInMs).ConfigureAwait(false);
            }

            return result;
        }

        /// <summary>
        /// Records the upgrade the maintenance service was told to install, so the host's progress
        /// for it is followed.
        /// </summary>
        public void LaunchMaintenanceServiceUpgradeTask(UpgradeInfo upgradeInfo, ServerType serverType, Uri upgradeUrl,
            Func<IInterprocessService> interProcessCommunicatorFactory, TerminalInstallMessage installMessage)
        {
            Record(upgradeInfo, serverType, upgradeUrl);
        }

        /// <summary>
        /// Keeps the host's progress when it is for the pending version.
        /// </summary>
        public void ProcessUpgradeProgress(UpgradeStatus status, Version version, Guid fileId)
        {
            lock (_lock)
            {
                if (PendingUpgrade != null && PendingUpgrade.Version == version)
                {
                    Status = status;
                }
            }
        }

        private void Record(UpgradeInfo upgradeInfo, ServerType serverType, Uri upgradeUrl)
        {
            lock (_lock)
            {
                PendingUpgrade = upgradeInfo;
                ServerType = serverType;
                UpgradeUrl = upgradeUrl;
                Status = upgradeInfo.HostStatus;
            }
        }

        private static InterprocessResult Send(InterprocessMessage message, Func<IInterprocessService> interProcessCommunicatorFactory)
        {
            try
            {
                return interProcessCommunicatorFactory().SendMessage(message, ServiceType.InStoreWindowsService);
            }
            catch (Exception e)
            {
                return new InterprocessResult(false, e);
            }
        }
    }
}
