namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    /// <summary>
    /// Carries the final payment figures for an order; the worker sends all six values to
    /// CloseOrder in the same order as this constructor takes them.
    /// </summary>
    public class KitchenCloseOrderCommand : ExternalKitchenCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KitchenCloseOrderCommand"/> class.
        /// </summary>
        /// <param name="orderId">Indicates the order Id.</param>
        /// <param name="subtotal">Indicates the order's subtotal.</param>
        /// <param name="tax">Indicates the order's tax.</param>
        /// <param name="total">Indicates the order's total.</param>
        /// <param name="tender">Indicates the order's tender.</param>
        /// <param name="change">Indicates the order's change.</param>        
        public KitchenCloseOrderCommand(int orderId, decimal subtotal, decimal tax, decimal total, decimal tender, decimal change)
        {
            // No relation between Tender, Total and Change is enforced here, so a tender of 20.00
            // on a total of 12.50 needs the caller to supply the change of 7.50 itself.
            Change = change;
            OrderId = orderId;
            Subtotal = subtotal;
            Tax = tax;
            Tender = tender;
            Total = total;
        }

        /// <summary>
        /// Gets Change
        /// </summary>
        public decimal Change { get; private set; }

        /// <summary>
        /// Gets Order Id
        /// </summary>
        public int OrderId { get; private set; }

        /// <summary>
        /// Gets Subtotal
        /// </summary>
        public decimal Subtotal { get; private set; }

        /// <summary>
        /// Gets Tax
        /// </summary>
        public decimal Tax { get; private set; }

        /// <summary>
        /// Gets Tender
        /// </summary>
        public decimal Tender { get; private set; }

        /// <summary>
        /// Gets Total
        /// </summary>
        public decimal Total { get; private set; }
    }
}
