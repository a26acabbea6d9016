/*
 * Orders orders by ManualSortPriority ascending, treating int.MaxValue as no priority.
 */
using System.Collections.Generic;

namespace Pos.State.Ordering.Compare
{
    internal class OrderManualSortPriorityComparer : IComparer<Order>
    {
        public int Compare(Order order1, Order order2)
        {
            var result = 0;

            // A MaxValue order goes after every other. Two MaxValue orders fall through to the
            // checks below, and both fail, so the result is 0.
            if (order1.ManualSortPriority == int.MaxValue && order2.ManualSortPriority != int.MaxValue)
            {
                result = 1;
            }
            else if (order1.ManualSortPriority != int.MaxValue && order2.ManualSortPriority == int.MaxValue)
            {
                result = -1;
            }
            else if (order1.ManualSortPriority < order2.ManualSortPriority)
            {
                result = -1;
            }
            else if (order1.ManualSortPriority > order2.ManualSortPriority)
            {
                result = 1;
            }
            
            return result;
        }
    }
}
