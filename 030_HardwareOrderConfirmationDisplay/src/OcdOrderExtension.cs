using System.Collections.Generic;
using System.Linq;
using Pos.State.Ordering;

namespace Hardware.OrderConfirmationDisplay.HyperActive
{
    /// <summary>
    /// A line is a combo only when it has no parent and at least one live child; deleted children
    /// do not count, so a combo whose sub items are all deleted reads as a plain entree.
    /// </summary>
    public static class OcdOrderExtension
    {
        /// <summary>
        /// Returns TRUE if the given <paramref name="orderItem"/> is a COMBO item. <br/>
        /// Returns FALSE if the given <paramref name="orderItem"/> is a SUB ITEM.  
        /// </summary>
        public static bool IsCombo(this IEnumerable<OrderItem> entries, OrderItem orderItem) =>
            entries.Any(i => !i.Deleted && i.CompositeOrderItemId == orderItem.Id) &&
            orderItem.CompositeOrderItemId == 0;

        /// <summary>
        /// Returns TRUE if the given <paramref name="orderItem"/> is an ENTREE item. <br/>
        /// Returns FALSE if the given <paramref name="orderItem"/> is a SUB ITEM.  
        /// </summary>
        public static bool IsEntree(this IEnumerable<OrderItem> entries, OrderItem orderItem) =>
            orderItem.CompositeOrderItemId == 0;
    }
}
