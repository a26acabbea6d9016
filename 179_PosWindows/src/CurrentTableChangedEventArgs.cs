/*
 * Carries the table current before a change and the one current after it, fixed at construction.
 */
using System;

namespace Pos.Windows
{
    public class CurrentTableChangedEventArgs : EventArgs
    {
        public Table OldTable { get; }
        public Table NewTable { get; }

        public CurrentTableChangedEventArgs(Table oldTable, Table newTable)
        {
            OldTable = oldTable;
            NewTable = newTable;
        }
    }
}
