/*
 * Deposit state flags; All is 0x07, the union of Applied, Deleted and Surrendered.
 */
using System;

namespace Pos.State.Ordering
{
    [Flags]
    public enum OrderDepositState : byte
    {
        Default = 0,
        Applied = 0x01,
        Deleted = 0x02,
        Surrendered = 0x04,
        All = Applied | Deleted | Surrendered
    }
}
