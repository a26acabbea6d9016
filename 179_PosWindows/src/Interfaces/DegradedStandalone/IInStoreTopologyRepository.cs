using Pos.InStoreTopology;
using Pos.Windows.Enums;

namespace Pos.Windows.Interfaces.DegradedStandalone
{
    /// <summary>
    /// Interface that describes a registers interface to the data store
    /// </summary>
    public interface IInStoreTopologyRepository
    {
        /// <summary>
        /// Removes all of the rows from the terminal table
        /// </summary>
        void ClearInStoreTopologyTable();

        /// <summary>
        /// Deletes a terminal by id
        /// </summary>
        /// <param name="terminalId"></param>
        void DeleteInStoreTopologyTerminal(int terminalId);

        /// <summary>
        /// Gets the in-store topology
        /// </summary>
        /// <returns></returns>
        InStoreTopology.InStoreTopology GetInStoreTopology();

        /// <summary>
        /// Inserts a terminal
        /// </summary>
        /// <param name="terminal"></param>
        void InsertInStoreTopologyTerminal(Terminal terminal);

        /// <summary>
        /// Determines if a local terminal was marked as already being connected for the current business date
        /// </summary>
        /// <returns></returns>
        bool HasConnectedForCurrentBusinessDate();

        /// <summary>
        /// Gets the current In-Store Mode
        /// </summary>
        /// <returns></returns>
        RegisterMode GetRegisterMode();

        /// <summary>
        /// Checks if the terminal is SELF_SUFFICIENT
        /// </summary>
        /// <returns></returns>
        bool IsSelfSufficient();

        /// <summary>
        /// Determines if a terminal by name already exists.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool IsTerminalInTopology(string name);

        /// <summary>
        /// Sets which terminal is the master; isMaster says whether that terminal is the local one.
        /// </summary>
        void UpdateInStoreTopologyMasterTerminal(int terminalId, bool isMaster);

        /// <summary>
        /// Updates IsSelfSufficient for each terminal in the in-store topolgoy
        /// </summary>
        /// <param name="isSelfSufficient"></param>
        void UpdateIsSelfSufficient(bool isSelfSufficient);

        /// <summary>
        /// Update whether tys local terminal has connected for the current business date yet.  If a failure occurs on the local terminal once it has connected, it should re-enter
        /// degraded when applicable.
        /// </summary>
        /// <param name="hasConnected"></param>
        void UpdateHasConnectedForCurrentBusinessDate(bool hasConnected);

        /// <summary>
        /// Updates the current In-Store Mode
        /// </summary>
        /// <param name="mode"></param>
        void UpdateRegisterMode(RegisterMode mode);
    }
}
