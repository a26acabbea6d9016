using Pos.InStoreTopology;
using Pos.Windows.Enums;

namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// Defines the functionality provided to manage the in-store topology.
    /// </summary>
    public interface IInStoreTopologyRepository
    {
        /// <summary>
        /// Removes all rows in the InStoreTopology table.
        /// </summary>
        void ClearInStoreTopologyTable();

        /// <summary>
        /// Deletes the specific InStoreTopology terminal.
        /// </summary>
        /// <param name="terminalId">The terminal id.</param>
        void DeleteInStoreTopologyTerminal(int terminalId);

        /// <summary>
        /// Gets the in store topology snapshot.
        /// </summary>
        /// <returns></returns>
        InStoreTopology.InStoreTopology GetInStoreTopology();

        /// <summary>
        /// Writes the terminal's row in the InStoreTopology table.
        /// </summary>
        void InsertInStoreTopologyTerminal(Terminal terminal);
        /// <summary>
        /// Persisted flag that is cleared or set through UpdateHasConnectedForCurrentBusinessDate.
        /// </summary>
        bool HasConnectedForCurrentBusinessDate();
        /// <summary>
        /// Reads the stored mode; the stored numbers must match the RegisterMode values.
        /// </summary>
        RegisterMode GetRegisterMode();
        /// <summary>
        /// Reads the stored self sufficient flag.
        /// </summary>
        bool IsSelfSufficient();
        /// <summary>
        /// Matches by terminal name.
        /// </summary>
        bool IsTerminalInTopology(string name);

        /// <summary>
        /// Update <see cref="ILocalSettings.IsSelfSufficient"/> to the value provided
        /// </summary>
        /// <param name="isSelfSufficient"></param>
        void UpdateIsSelfSufficient(bool isSelfSufficient);

        /// <summary>
        /// Persists whether the terminal has connected on the current business date.
        /// </summary>
        void UpdateHasConnectedForCurrentBusinessDate(bool hasConnected);

        /// <summary>
        /// Stores the mode as its number.
        /// </summary>
        void UpdateRegisterMode(RegisterMode mode);
    }
}
