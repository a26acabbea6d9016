using System;
using Pos.Windows.Enums;
using Pos.DegradedMode;
using Pos.InStoreTopology;
using Pos.InStoreClientService.Services;

namespace Pos.Windows.Interfaces.DegradedStandalone
{
    /// <summary>
    /// Contains methods for managing the In-Store Topology
    /// </summary>
    public interface IInStoreTopologyService : IInStoreTopologyServiceBase
    {
        /// <summary>
        /// Gets the current in-store topology. May be null if not initialized
        /// </summary>
        InStoreTopology.InStoreTopology CurrentInStoreTopology { get; }

        /// <summary>
        /// Event is raised when the In-Store Mode changes
        /// </summary>
        event EventHandler<EventArgs> RegisterModeChanged;

        /// <summary>
        /// Gets a value indicating whether all previously connected terminals are currently online and connected (used for auto degraded exit)
        /// </summary>
        /// <returns>
        /// Returns true if all terminals that are in the in-store topology and have connected are currently connected
        /// </returns>
        bool AreAllRegistersConnected();

        /// <summary>
        /// Clears the in store topology database
        /// </summary>
        void ClearLocationInStoreTopology();

        /// <summary>
        /// Gets the degraded mode status
        /// </summary>
        /// <returns></returns>
        DegradedModeStatus GetDegradedModeStatus();

        /// <summary>
        /// Gets the In-Store Mode
        /// </summary>
        /// <returns></returns>
        RegisterMode GetRegisterMode();

        /// <summary>
        /// Determines if the In-Store has connected to the server for the current business date
        /// </summary>
        /// <returns></returns>
        bool HasConnectedForCurrentBusinessDate();

        /// <summary>
        /// Checks if the terminal is SELF_SUFFICIENT
        /// </summary>
        /// <returns></returns>
        bool IsSelfSufficient();

        /// <summary>
        /// Determine if terminal present in local topology and has connected for current business date
        /// </summary>
        /// <param name="terminalId"></param>
        /// <returns></returns>
        bool IsTerminalAvailableOnCurrentBusinessDate(int terminalId);

        /// <summary>
        /// Determines if the terminal is excluded from the In-Store topology (not allowed to enter business on the server).
        /// </summary>
        /// <param name="terminalId">The terminal database id.</param>
        /// <returns>True if the terminal is excluded from In-Store topology; otherwise false.</returns>
        bool IsTerminalExcludedFromTopology(int terminalId);        

        /// <summary>
        /// Determines if a given terminal is excluded from the In-Store topology (not allowed to enter business on the server).
        /// </summary>
        /// <param name="terminal">The terminal object.</param>
        /// <returns>True if the terminal is excluded from In-Store topology; otherwise false.</returns>
        bool IsTerminalExcludedFromTopology(Terminal terminal);        

        /// <summary>
        /// Determines if a terminal by name already exists.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool IsTerminalInTopology(string name);

        /// <summary>
        /// Method that is called when the in-store topology is changed
        /// </summary>
        void OnInStoreTopologyChanged(Terminal terminal);

        /// <summary>
        /// Over a service restart (load inStoreTopology) when a new terminal in excluded by a config change.
        /// </summary>
        void RefreshInStoreTopologyAfterStateInitialized();

        /// <summary>
        /// Removes a terminal from the in-store topology.
        /// </summary>
        /// <param name="terminalId">The terminal id.</param>
        void RemoveInStoreTopologyTerminal(int terminalId);

        /// <summary>
        /// Update whether the local terminal has connected for the current business date yet.
        /// </summary>
        /// <param name="hasConnected"></param>
        void UpdateHasConnectedForCurrentBusinessDate(bool hasConnected);
        
        /// <summary>
        /// Updates master ID for the In-Store Topology
        /// </summary>
        /// <param name="terminalId"></param>
        void UpdateInStoreTopologyMasterTerminal(int terminalId);

        /// <summary>
        /// Checks if the terminal is SELF_SUFFICIENT and updates its value.
        /// </summary>
        /// <param name="isSelfSufficient"></param>
        void UpdateIsSelfSufficient(bool isSelfSufficient);

        /// <summary>
        /// Checks the actual mode of the register, resets if needed
        /// </summary>
        void UpdateRegisterMode();

        /// <summary>
        /// Updates the In-Store Mode and triggers events if applicable
        /// </summary>
        /// <param name="mode"></param>
        void UpdateRegisterMode(RegisterMode mode);
    }
}
