using System;

namespace Pos.Windows
{
    /// <summary>
    /// Static holder of the table of the current party; PartyController sets it with the party.
    /// </summary>
    public static class TableController
    {
        private static Table _currentTable;

        public static Table GetCurrent()
        {
            return _currentTable;
        }

        /// <summary>
        /// Raises CurrentTableChanged only when the table changes; null clears it.
        /// </summary>
        public static void SetCurrent(Table table)
        {
            if (_currentTable == table)
            {
                return;
            }

            Table oldTable = _currentTable;
            _currentTable = table;
            CurrentTableChanged?.Invoke(null, new CurrentTableChangedEventArgs(oldTable, table));
        }

        public static event EventHandler<CurrentTableChangedEventArgs> CurrentTableChanged;
    }
}
