/*
 * Asks for a receipt of the given order at the given destination.
 */
namespace Pos.Loyalty.Generic.Contract
{
    public class ReceiptRequest
    {
        public Order Order { get; set; }
        public Destination Destination { get; set; }
    }
}
