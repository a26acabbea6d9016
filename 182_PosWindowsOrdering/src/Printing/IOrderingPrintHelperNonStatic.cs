using Pos.State;

namespace Pos.Windows.Ordering.Printing
{
    /// <summary>
    /// Provides methods for printing from the Ordering library.
    /// </summary>
    public interface IOrderingPrintHelperNonStatic
    {
        /// <summary>
        /// Prints a receipt containing the details of the specified <see cref="Order"/>.
        /// </summary>
        /// <param name="order">The order.</param>
        void PrintReceipt(Order order);
    }
}
