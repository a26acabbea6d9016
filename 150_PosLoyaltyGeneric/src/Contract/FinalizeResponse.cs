/*
 * The loyalty service's reply to finalizing an order.
 */
namespace Pos.Loyalty.Generic.Contract
{
    public class FinalizeResponse
    {
        public bool Success { get; set; }
    }
}
