/*
 * Orders orders by FirstSendTime descending. Orders never sent, marked by DateTime.MinValue, sort
 * before every sent order.
 */
using System;
using System.Collections.Generic;

namespace Pos.State.Ordering.Compare
{
    internal class OrderReverseSentTimeComparer : IComparer<Order>
    {
        public int Compare(Order order1, Order order2)
        {
            var result = 0;

            if (order1.FirstSendTime == DateTime.MinValue && order2.FirstSendTime != DateTime.MinValue)
            {
                result = -1;
            }
            else if (order1.FirstSendTime != DateTime.MinValue && order2.FirstSendTime == DateTime.MinValue)
            {
                result = 1;
            }
            else if (order1.FirstSendTime < order2.FirstSendTime)
            {
                // These signs are inverted, so the most recent send comes first; two unsent orders
                // return 0.
                result = 1;
            }
            else if (order1.FirstSendTime > order2.FirstSendTime)
            {
                result = -1;
            }

            return result;
        }
    }
}
