using System;
using Pos.InStoreClientService.Services;
using Pos.InStoreTopology;
using Pos.Windows.Enums;

namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// Defines the functionality provided by a service that keeps track of the in-store topology.
    /// </summary>
    public interface IInStoreTopologyService : IInStoreTopologyServiceBase
    {
        /// <summary>
        /// Gets the current in-store topology.
        /// </summary>
        InStoreTopology.InStoreTopology CurrentInStoreTopology { get; }

        /// <summary>
        /// Raised after the register mode is updated.
        /// </summary>
        event EventHandler<EventArgs> RegisterModeChanged;

        /// <summary>
        /// Determines if all registers in the in-store topology are no older than the current business date.
        /// </summary>
        /// <returns><c>true</c> if all registers are no older than the business date, otherwise <c>false</c>.</returns>
        bool AreAllRegistersConnected();

        /// <summary>
        /// Clears the current instore topology information about all terminals for this location
        /// </summary>
        void ClearLocationInStoreTopology();

        /// <summary>
        /// Returns the id of the backup primary terminal.
        /// </summary>
        /// <returns>the id of the backup primary terminal.</returns>
        int GetBackupPrimaryTerminalId();

        /// <summary>
        /// Returns the current register mode from the in-store topology service.
        /// </summary>
        /// <returns>The current register mode.</returns>
        RegisterMode GetRegisterMode();

        /// <summary>
        /// Determines whether the terminal has successfully connected for the current business date.
        /// </summary>
        /// <returns><c>true</c> if the terminal has success connected for the current business date; otherwise, <c>false</c>.</returns>
        bool HasConnectedForCurrentBusinessDate();

        /// <summary>
        /// Determines whether this instance is self sufficient.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is self sufficient; otherwise, <c>false</c>.
        /// </returns>
        bool IsSelfSufficient();

        /// <summary>
        /// Returns true if the specified terminal is enabled and its business date
        /// falls after or equal to the location's business date, otherwise returns false.
        /// </summary>
        /// <remarks>
        /// A terminal will still show up in the topology as long as it is enabled. This means
        /// terminals that are no longer used will still exist as long as the management ACL is
        /// not removing them from the location. Because of this, we have a business rule that
        /// states if the terminal has not checked in or refreshed its state since the system's
        /// business date (from the Location), then it will not be considered as part of the topology.
        /// </remarks>
        /// <param name="terminalId">The terminal id.</param>
        /// <returns>true if the specified terminal is enabled and available on this business date.</returns>
        bool IsTerminalAvailableOnCurrentBusinessDate(int terminalId);

        /// <summary>
        /// Determines if the specified terminal meets the criteria for being excluded
        /// from the topology.
        /// </summary>
        /// <param name="terminalId">The terminal ID.</param>
        /// <returns><c>true</c> if the terminal is excluded from the topology, otherwise <c>false</c>.</returns>
        bool IsTerminalExcludedFromTopology(int terminalId);

        /// <summary>
        /// Determines if the specified terminal meets the criteria for being excluded
        /// from the topology.
        /// </summary>
        /// <param name="terminal">The terminal.</param>
        /// <returns><c>true</c> if the terminal is excluded from the topology, otherwise <c>false</c>.</returns>
        /// <remarks>
        /// A terminal will be excluded if it is disabled within the location management
        /// module or if it has not checked in or refreshed its state since the business
        /// date.
        /// </remarks>
        bool IsTerminalExcludedFromTopology(Terminal terminal);

        /// <summary>
        /// Determines whether the specified terminal name is in the topology.
        /// </summary>
        /// <param name="name">The terminal name.</param>
        /// <returns><c>true</c> if the terminal name is found in the topology; otherwise, <c>false</c>.</returns>
        bool IsTerminalInTopology(string name);

        /// <summary>
        /// Applies a changed terminal to the current topology.
        /// </summary>
        void OnInStoreTopologyChanged(Terminal terminal);

        /// <summary>
        /// The topology is refreshed only once the state has been initialized.
        /// </summary>
        void RefreshInStoreTopologyAfterStateInitialized();

        /// <summary>
        /// Removes one terminal by id.
        /// </summary>
        void RemoveInStoreTopologyTerminal(int terminalId);

        /// <summary>
        /// Records which terminal is the backup primary; GetBackupPrimaryTerminalId reads it.
        /// </summary>
        void SetBackupPrimaryTerminalId(int terminalId);

        /// <summary>
        /// Persists whether the terminal connected on the current business date.
        /// </summary>
        void UpdateHasConnectedForCurrentBusinessDate(bool hasConnected);
        /// <summary>
        /// Without an argument, works out the mode itself; the overload below sets a given mode.
        /// </summary>
        void UpdateRegisterMode();

        /// <summary>
        /// Update <see cref="ILocalSettings.IsSelfSufficient"/> to the value provided
        /// </summary>
        /// <param name="isSelfSufficient"></param>
        void UpdateIsSelfSufficient(bool isSelfSufficient);

        /// <summary>
        /// Sets the given mode and persists it.
        /// </summary>
        void UpdateRegisterMode(RegisterMode mode);
    }
}
