namespace Pos.Register.Printing.Checkout
{
    /// <summary>
    /// Accumulates amounts with an optional count, so components can add value without inflating
    /// the count.
    /// </summary>
    internal class CheckoutDataItemDetails
    {
        internal int Count { get; set; }
        internal decimal TotalAmount { get; set; }

        internal void AddOccurrence(decimal amount, bool incrementCount)
        {
            TotalAmount += amount;

            if (incrementCount)
            {
                Count++;
            }
        } // internal void AddOccurrence(decimal amount, bool incrementCount)
    } // internal class CheckoutDataItemDetails
} // namespace Pos.Register.Printing.Checkout
