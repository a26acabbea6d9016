/*
 * Orders orders by pickup time, earliest first. Orders without a FutureOrder go last. A pickup
 * time of DateTime.MinValue counts as unset and goes after every set time.
 */
using System;
using System.Collections.Generic;

namespace Pos.State.Ordering.Compare
{
    internal class OrderPickupTimeComparer : IComparer<Order>
    {
        public int Compare(Order order1, Order order2)
        {
            var result = 0;

            if (order1.FutureOrder == null && order2.FutureOrder != null)
            {
                result = 1;
            }
            else if (order1.FutureOrder != null && order2.FutureOrder == null)
            {
                result = -1;
            }
            else if (order1.FutureOrder == null || order2.FutureOrder == null)
            {
                // This is reached only when both FutureOrder values are null, since the cases with
                // one null return above, so such orders compare equal.
                result = 0;
            }
            else if (order1.FutureOrder.PickupTime == DateTime.MinValue && order2.FutureOrder.PickupTime != DateTime.MinValue)
            {
                // Two MinValue pickup times fail this test and the next. They also fail the plain
                // comparisons, so they return 0.
                result = 1;
            }
            else if (order1.FutureOrder.PickupTime != DateTime.MinValue && order2.FutureOrder.PickupTime == DateTime.MinValue)
            {
                result = -1;
            }
            else if (order1.FutureOrder.PickupTime < order2.FutureOrder.PickupTime)
            {
                result = -1;
            }
            else if (order1.FutureOrder.PickupTime > order2.FutureOrder.PickupTime)
            {
                result = 1;
            }

            return result;
        }
    }
}
