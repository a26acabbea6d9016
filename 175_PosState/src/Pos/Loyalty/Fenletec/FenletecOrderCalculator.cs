/*
 * Recalculates an order by building a fresh OrderCalculator over it and running it once. The same
 * DataSet fills both state arguments, and the callback and party are null.
 */
using System;
using Pos.State;
using Pos.Utilities;
using Pos.State.Ordering.Calculation;

namespace Pos.Loyalty.Fenletec
{
    public static class FenletecOrderCalculator
    {
        public static void RecalculateOrder(Order order, DataSet state)
        {
            OrderCalculator orderCalculator = new OrderCalculator(
                order,
                false,
                state,
                state,
                new Decimal(500160, 0, 0, false, (byte)4),
                DateTime.Now,
                (Action)null,
                (Party)null
            );

            // Execute runs the calculation on the order passed in; the method returns nothing.
            orderCalculator.Execute();
        }
    }
}
