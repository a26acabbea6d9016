/*
 * Bit flags for an old payment's state. Values can combine; for example, Paid together with
 * Refunded gives 5.
 */
using System;

namespace Pos.State.Persistence.Conversion.V15
{
    [Flags]
    internal enum OrderPaymentState : byte
    {
        Default = 0,
        Paid = 1,
        Deleted = 2,
        Refunded = 4,
        Voided = 8,
    }
}
