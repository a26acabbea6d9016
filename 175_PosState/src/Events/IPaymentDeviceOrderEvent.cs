/*
 * Marks events tied to one order id, declared apart from the plain order event contract.
 */
namespace Pos.State.Events
{
    public interface IPaymentDeviceOrderEvent
    {
        long OrderId { get; }
    }
}
