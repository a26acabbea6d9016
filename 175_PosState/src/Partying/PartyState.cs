/*
 * Party flags; Closed | Training gives 3, a closed training party.
 */
using System;

namespace Pos.State.Partying
{
    [Flags]
    public enum PartyState
    {
        Default = 0,
        Closed = 1,
        Training = 2
    }
}
