/*
 * Item selection flags: Active is bit 1, ActiveAndVoid is bit 2, and None sets neither.
 */
using System;

namespace Pos.State.Ordering
{
    [Flags]
    public enum GetItemOptions : int
    {
        None = 0,
        Active = 0x00000001,
        ActiveAndVoid = 0x00000002,
    }
}
