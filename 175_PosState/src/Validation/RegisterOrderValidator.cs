/*
 * Enforces a destination's order minimum: the destination comes from a caller-supplied lookup, and
 * only orders that are not reopened and whose destination is found get checked.
 */
using System;

namespace Pos.State.Validation
{
    public static class RegisterOrderValidator
    {
        public static void ValidateOrder(Order order, Func<int, Destination> getOrderDestination)
        {
            Destination destination = getOrderDestination(order.DestinationId);
            if (order.Reopened == false)
                if (destination != null)
                    ValidateOrderDestinationMinimum(order.SubTotal, destination.OrderMinimum);
        }

        private static void ValidateOrderDestinationMinimum(decimal orderSubTotal, decimal destinationOrderMinimum)
        {
            // A minimum of zero or less turns the rule off; with a minimum of 15, a subtotal of
            // 14.99 throws and 15 passes.
            if (destinationOrderMinimum > 0 && orderSubTotal < destinationOrderMinimum)
                throw new Exceptions.OrderDestinationMinimumException($"Order subtotal must be at least ${destinationOrderMinimum}");
        }

    }
}
