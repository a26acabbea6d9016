/*
 * Compares two terminals by their master and connection flags, id, machine id, name and terminal
 * type.
 */
using System;
using Pos.InStoreTopology;

namespace Pos.Extensions
{
    public static class TerminalExtensions
    {
        public static bool AreEqual(this Terminal terminal1, Terminal terminal2)
        {
            // A null second terminal gives false; the first terminal must be non-null, because its
            // members are read directly.
            if (terminal2 == null)
                return false;

            return terminal1.IsMaster == terminal2.IsMaster
                   && terminal1.HasConnected == terminal2.HasConnected
                   && terminal1.Id == terminal2.Id
                   && string.Equals(terminal1.MachineId, terminal2.MachineId, StringComparison.InvariantCultureIgnoreCase)
                   && string.Equals(terminal1.Name, terminal2.Name, StringComparison.CurrentCultureIgnoreCase)
                   && terminal1.TerminalType == terminal2.TerminalType;
        }
    }
}
