/*
 * Orders orders by OpenTime ascending, so the earliest created sorts first; equal open times
 * return 0.
 */
using System.Collections.Generic;

namespace Pos.State.Ordering.Compare
{
    internal class OrderCreatedTimeComparer : IComparer<Order>
    {
        public int Compare(Order order1, Order order2)
        {
            var result = 0;

            if (order1.OpenTime < order2.OpenTime)
            {
                result = -1;
            }
            else if (order1.OpenTime > order2.OpenTime)
            {
                result = 1;
            }
            
            return result;
        }
    }
}
