/*
 * Event data carrying the ids of a kitchen order and one of its items, plus whether that item is
 * new.
 */
using System;

namespace Pos.State.EventArguments
{
    /// <summary>
    /// Defines the <see cref="KitcheOrderItemAddedEventArgs" />
    /// </summary>
    public class KitcheOrderItemAddedEventArgs : EventArgs
    {
        public int KitchenOrderId { get; set; }
        public int KitchenOrderItemId { get; set; }
        public bool IsNew { get; set; }

        /// <summary>
        /// The second argument is stored as KitchenOrderItemId, and all three values stay settable
        /// after construction.
        /// </summary>
        public KitcheOrderItemAddedEventArgs(int kitchenOrderId, int kitchenOrderItem, bool isNew)
        {
            KitchenOrderId = kitchenOrderId;
            KitchenOrderItemId = kitchenOrderItem;
            IsNew = isNew;
        }
    }
}
