/*
 * Orders orders by FirstSendTime ascending, earliest first. Orders never sent, marked by
 * DateTime.MinValue, sort after every sent order.
 */
using System;
using System.Collections.Generic;

namespace Pos.State.Ordering.Compare
{
    internal class OrderSentTimeComparer : IComparer<Order>
    {
        public int Compare(Order order1, Order order2)
        {
            var result = 0;

            // The MinValue checks run first so unsent orders go last; two unsent orders return 0.
            if (order1.FirstSendTime == DateTime.MinValue && order2.FirstSendTime != DateTime.MinValue)
            {
                result = 1;
            }
            else if (order1.FirstSendTime != DateTime.MinValue && order2.FirstSendTime == DateTime.MinValue)
            {
                result = -1;
            }
            else if (order1.FirstSendTime < order2.FirstSendTime)
            {
                result = -1;
            }
            else if (order1.FirstSendTime > order2.FirstSendTime)
            {
                result = 1;
            }
            
            return result;
        }
    }
}
