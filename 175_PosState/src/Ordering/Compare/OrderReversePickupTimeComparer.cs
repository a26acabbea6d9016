/*
 * Mirrors the forward pickup comparer. Orders without a FutureOrder come first, then orders whose
 * pickup time is DateTime.MinValue, then set pickup times with the latest first.
 */
using System;
using System.Collections.Generic;

namespace Pos.State.Ordering.Compare
{
    internal class OrderReversePickupTimeComparer : IComparer<Order>
    {
        public int Compare(Order order1, Order order2)
        {
            var result = 0;

            if (order1.FutureOrder == null && order2.FutureOrder != null)
            {
                result = -1;
            }
            else if (order1.FutureOrder != null && order2.FutureOrder == null)
            {
                result = 1;
            }
            else if (order1.FutureOrder == null || order2.FutureOrder == null)
            {
                // This is reached only when both FutureOrder values are null, since the cases with
                // one null return above.
                result = 0;
            }
            else if (order1.FutureOrder.PickupTime == DateTime.MinValue && order2.FutureOrder.PickupTime != DateTime.MinValue)
            {
                result = -1;
            }
            else if (order1.FutureOrder.PickupTime != DateTime.MinValue && order2.FutureOrder.PickupTime == DateTime.MinValue)
            {
                result = 1;
            }
            else if (order1.FutureOrder.PickupTime < order2.FutureOrder.PickupTime)
            {
                // These signs are inverted, so a later pickup sorts ahead of an earlier one.
                result = 1;
            }
            else if (order1.FutureOrder.PickupTime > order2.FutureOrder.PickupTime)
            {
                result = -1;
            }
            
            return result;
        }
    }
}
