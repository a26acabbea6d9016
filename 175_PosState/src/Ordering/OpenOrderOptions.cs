/*
 * Flags that widen which open orders are included; setting both gives 0x03.
 */
using System;

namespace Pos.State.Ordering
{
    [Flags]
    public enum OpenOrderOptions
    {
        None = 0,
        IncludeTraining = 0x01,
        IncludeFuture = 0x02
    }
}
