/*
 * Status flags for an order item, combined bitwise so one item can hold several at once, such as
 * Sent | Held = 0x0011. Bit 0x0100 is unassigned, so the values skip from Edited to Selected.
 */
using System;

namespace Pos.State.Ordering
{
    [Flags]
    public enum OrderItemState : int
    {
        Default = 0,
        Sent = 0x0001,
        Cleared = 0x0002,
        Deleted = 0x0004,
        Voided = 0x0008,
        Held = 0x0010,
        Released = 0x0020,
        Editing = 0x0040,
        Edited = 0x0080,
        Selected = 0x0200,
        Refunded = 0x0400,
        VoidPrinted = 0x0800,
        Modifier = 0x1000,
        Cancelled = 0x2000,
        AwaitingReview = 0x4000,
        AwaitingPreparation = 0x8000,
        AwaitingDispatch = 0x10000,
        Dispatched = 0x20000,
        Served = 0x40000,
        Prepared = 0x80000,
        Paid = 0x100000,
        Reviewed = 0x200000,
        Entered = 0x400000
    }
}
