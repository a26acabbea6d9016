/*
 * Classifies order items by CompositeOrderItemId, where zero marks a top-level item and any other
 * value is the Id of its parent item.
 */
using Pos.State.Ordering;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.Integration.OrderEvents
{
    public static class OrderExtensions
    {
        /// <summary>
        /// True only for a top-level item that some non-deleted entry names as parent; e.g. item 5
        /// with a live entry whose CompositeOrderItemId is 5.
        /// </summary>
        public static bool IsCombo(this IEnumerable<OrderItem> entries, OrderItem orderItem)
        {
            return entries.Any(i => !i.Deleted && i.CompositeOrderItemId == orderItem.Id) && orderItem.CompositeOrderItemId == 0;
        }

        /// <summary>
        /// Ignores the entries and deleted state, so any top-level item counts.
        /// </summary>
        public static bool IsEntree(this IEnumerable<OrderItem> entries, OrderItem orderItem)
        {
            return orderItem.CompositeOrderItemId == 0;
        }
    }
}
