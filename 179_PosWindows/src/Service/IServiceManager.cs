using System.Net.Http;
using System.Net.Security;
using Pos.Clients;
using Pos.Windows.Enums;
using System.Windows;
using Pos.Windows.Interfaces;
using Syrator.UpgradeService.Common.Models;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines the interface for managing POS client services.
    /// </summary>
    public interface IServiceManager : INeedInitialization, System.IDisposable
    {
        /// <summary>
        /// Determines if BMS is installed
        /// </summary>
        bool IsBmsInstalled();

        /// <summary>
        /// Sets the states to true or false for if BMS is not able to track.
        /// </summary>
        void SetBmsUnableToStart(bool value);

        /// <summary>
        /// Starts the task to upgrade BMS or itself.
        /// </summary>
        void TryStartUpgradeBmsTask(
            System.Guid locationId,
            Terminal terminal,
            string upgradeServiceUrl,
             IClientInterface clientInterface,
            bool bmsSelfUpgradeFeatureFlag,
            HttpClient clientProxy = null,
            System.Net.WebProxy webProxy = null);
        /// <summary>
        /// Disables the connection dependent services.
        /// </summary>
        void DisableConnectionDependentServices();

        /// <summary>
        /// Enables the connection dependent services.
        /// </summary>
        void EnableConnectionDependentServices();

        /// <summary>
        /// Enables the state dependent services.
        /// </summary>
        void EnableStateDependentServices();

        /// <summary>
        /// Initializes and enables the state dependent services.
        /// </summary>
        void InitializeAndEnableStateDependentServices();

        /// <summary>
        /// Initializes the hardware services.
        /// </summary>
        void InitializeHardwareServices();

        /// <summary>
        /// Initializes the state dependent services.
        /// </summary>
        void InitializeStateDependentServices();

        /// <summary>
        /// Method that is called after the server connection has been successfully initialized
        /// </summary>
        void ServerConnectionInitialized();
        /// <summary>
        /// Chooses how BMS should be handled; additionalMsg and upgradeAndPatchRecord return the
        /// details.
        /// </summary>
        BmsUpgradeType EvaluateBmsUpgradeConditions( IClientInterface clientInterface,
            bool bmsSelfUpgradeFeatureFlag, out string additionalMsg, out StatusUpdateResult upgradeAndPatchRecord);
    }
}
