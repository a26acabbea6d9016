using System;
using Pos.InStoreClientService.Data;
using Pos.Windows.Models;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Exposes the capabilities for promotions, demotions, and for checking which role the terminal should hold
    /// </summary>
    public interface ITerminalRoleAssignmentService
    {
        /// <summary>
        /// Raised when UpdateServerEndpoint changes the server endpoint.
        /// </summary>
        event EventHandler<EventArgs> ServerEndpointChanged;

        /// <summary>
        /// Used for promoting to Backup Primary. A DataSyncService is injected in on successful hydration of settings
        /// depending on the settings received
        /// </summary>
        /// <returns></returns>
        bool PromoteToBackupPrimary(BackupEndpointDetails backupEndpointDetails);

        /// <summary>
        /// Used for demoting to Secondary. A DataSyncService is injected in on successful hydration of settings
        /// depending on the settings received
        /// </summary>
        /// <returns></returns>
        bool DemoteToSecondary(BackupEndpointDetails backupEndpointDetails);

        /// <summary>
        /// Determines whether or not the terminal should be the process responsible for sending down Remote Data Sync events.
        /// This will be true only if the terminal is the Primary Master or the Backup Primary Master
        /// </summary>
        /// <returns></returns>
        bool ShouldRunRemoteDataSyncService();

        /// <summary>
        /// Determines whether or not the terminal should be the process responsible for sending up any events it originated
        /// If the terminal is the Primary Master, this will always be false. It bases this determination off of whether or
        /// not it is configured as a Backup Primary Master
        /// </summary>
        /// <returns></returns>
        bool ShouldRunSustainedDataInstoreSynchronizationService();

        /// <summary>
        /// Updates the corresponding services to recognize an endpoint change. Provide the updated BackupEndpointDetails 
        /// with the new values for the terminal's current
        /// backup primary master
        /// </summary>
        /// <param name="backupEndpointDetails"></param>
        void UpdateServerEndpoint(BackupEndpointDetails backupEndpointDetails);
    }
}
