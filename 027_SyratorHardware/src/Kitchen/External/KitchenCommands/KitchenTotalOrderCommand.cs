namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    /// <summary>
    /// Carries the figures the kitchen device shows when an order is totalled; the worker sends
    /// SubTotal, Tax and Total unchanged, with no check that subtotal plus tax equals total.
    /// </summary>
    public class KitchenTotalOrderCommand : ExternalKitchenCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenTotalOrderCommand" /> class.
        /// </summary>
        /// <param name="orderId">Indicates order id.</param>
        /// <param name="subtotal">Indicates the order's subtotal.</param>
        /// <param name="tax">Indicates the order's tax.</param>
        /// <param name="total">Indicates the order's total.</param>
        public KitchenTotalOrderCommand(int orderId, decimal subtotal, decimal tax, decimal total)
        {
            // Values are stored as given; decimal keeps the amounts exact, so 10.00 plus 0.80
            // stays 10.80 with no rounding.
            OrderId = orderId;
            SubTotal = subtotal;
            Tax = tax;
            Total = total;
        }

        /// <summary>
        /// Gets Order Id
        /// </summary>
        public int OrderId { get; private set; }

        /// <summary>
        /// Gets SubTotal
        /// </summary>
        public decimal SubTotal { get; private set; }

        /// <summary>
        /// Gets Tax
        /// </summary>
        public decimal Tax { get; private set; }

        /// <summary>
        /// Gets Total
        /// </summary>
        public decimal Total { get; private set; }
    }
}
