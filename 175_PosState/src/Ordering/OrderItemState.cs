using System;

namespace Pos.State.Ordering
{
    /// <summary>
    /// Flags stored in a short, so an item can hold several states at once. The value 0x0100 is not
    /// assigned.
    /// </summary>
    [Flags]
    public enum OrderItemState : short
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
        Modifier = 0x1000
    }
}
