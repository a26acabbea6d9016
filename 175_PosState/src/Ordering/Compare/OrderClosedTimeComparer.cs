/*
 * Orders orders by CloseTime descending, so the most recently closed sorts first; equal close
 * times return 0.
 */
using System.Collections.Generic;

namespace Pos.State.Ordering.Compare
{
    internal class OrderClosedTimeComparer : IComparer<Order>
    {
        public int Compare(Order order1, Order order2)
        {
            var result = 0;

            if (order1.CloseTime > order2.CloseTime)
            {
                result = -1;
            }
            else if (order1.CloseTime < order2.CloseTime)
            {
                result = 1;
            }
            
            return result;
        }
    }
}
