/*
 * Keeps the register's view of the store's terminals and three register settings, all held as
 * text. Terminals are kept by id in one repository. The mode, the self-sufficiency flag and the
 * last connected business date live under fixed keys in a string configuration repository. Each
 * setting is written by an Update method and read back by its getter, which turns the text into a
 * typed value.
 */
using System;
using System.Globalization;
using System.Linq;
using Pos.Common.Data.DataAccess;
using Pos.InStoreTopology;
using Pos.Register.Data.Models;
using Pos.State;
using Pos.Windows.Enums;
using Pos.Windows.Interfaces;

namespace Pos.Register.Data.DataAccess
{
    /// <summary>
    /// The register's in-store topology in PosRegister.db: one InStoreTopology row per terminal,
    /// keyed by its id, and the register's mode, self-sufficiency and the business date it last
    /// connected on among its register configurations.
    /// </summary>
    public class InStoreTopologyRepository : IInStoreTopologyRepository
    {
        /// <summary>
        /// These are fixed keys into the configuration repository; renaming one leaves any value
        /// stored under the old key unread.
        /// </summary>
        private const string RegisterModeKey = "RegisterMode";
        private const string IsSelfSufficientKey = "IsSelfSufficient";
        private const string HasConnectedBusinessDateKey = "HasConnectedBusinessDate";
        private readonly IRepository<int, Terminal> _terminals;
        private readonly IRepository<string, RegisterConfiguration<string>> _configurations;
        private readonly IState _state;

        public InStoreTopologyRepository(IRepository<int, Terminal> terminals, IRepository<string, RegisterConfiguration<string>> configurations, IState state)
        {
            // Null dependencies fail here, in the constructor, rather than on first use.
            _terminals = terminals ?? throw new ArgumentNullException(nameof(terminals));
            _configurations = configurations ?? throw new ArgumentNullException(nameof(configurations));
            _state = state ?? throw new ArgumentNullException(nameof(state));
        }

        public void ClearInStoreTopologyTable()
        {
            _terminals.DeleteAll();
        }

        public void DeleteInStoreTopologyTerminal(int terminalId)
        {
            _terminals.Delete(terminalId);
        }

        public InStoreTopology.InStoreTopology GetInStoreTopology()
        {
            var topology = new InStoreTopology.InStoreTopology();
            topology.AddTerminals(_terminals.GetAll());
            return topology;
        }

        /// <summary>
        /// A terminal already stored is replaced.
        /// </summary>
        public void InsertInStoreTopologyTerminal(Terminal terminal)
        {
            _terminals.Upsert(terminal.Id, terminal);
        }

        public bool HasConnectedForCurrentBusinessDate()
        {
            // Both sides use the same invariant yyyy-MM-dd text, so a plain string match works.
            // Once the state's business date moves on, the stored text no longer matches and this
            // returns false without anything being cleared; a missing key also gives false.
            return _configurations.GetById(HasConnectedBusinessDateKey)?.Value == _state.BusinessDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Default until a mode is stored.
        /// </summary>
        public RegisterMode GetRegisterMode()
        {
            var mode = _configurations.GetById(RegisterModeKey)?.Value;
            // The mode is kept as its integer text, so a mode whose value is 2 is stored as "2"
            // and cast back. int.Parse throws on non-numeric text, and the cast does not check
            // that the number is a defined mode.
            return mode == null ? RegisterMode.Default : (RegisterMode)int.Parse(mode, CultureInfo.InvariantCulture);
        }

        public bool IsSelfSufficient()
        {
            // bool.ToString writes "True" or "False", which matches bool.TrueString exactly; a
            // missing key reads as false.
            return _configurations.GetById(IsSelfSufficientKey)?.Value == bool.TrueString;
        }

        public bool IsTerminalInTopology(string name)
        {
            // Loads every terminal and compares names with ordinal, case-sensitive string
            // equality.
            return _terminals.GetAll().Any(i => i.Name == name);
        }

        public void UpdateIsSelfSufficient(bool isSelfSufficient)
        {
            _configurations.Upsert(IsSelfSufficientKey, new RegisterConfiguration<string>(isSelfSufficient.ToString()));
        }

        /// <summary>
        /// Keeps the current business date when the terminal has connected; forgets it otherwise.
        /// </summary>
        public void UpdateHasConnectedForCurrentBusinessDate(bool hasConnected)
        {
            if (hasConnected)
            {
                _configurations.Upsert(HasConnectedBusinessDateKey, new RegisterConfiguration<string>(_state.BusinessDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
            }
            else
            {
                _configurations.Delete(HasConnectedBusinessDateKey);
            }
        }

        public void UpdateRegisterMode(RegisterMode mode)
        {
            _configurations.Upsert(RegisterModeKey, new RegisterConfiguration<string>(((int)mode).ToString(CultureInfo.InvariantCulture)));
        }
    }
}
