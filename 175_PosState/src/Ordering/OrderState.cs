/*
 * Order flags; Closed | Training gives 3, a closed training order.
 */
using System;

namespace Pos.State.Ordering
{
    [Flags]
    public enum OrderState
    {
        Default = 0,
        Closed  = 1,
        Training = 2
    }
}
