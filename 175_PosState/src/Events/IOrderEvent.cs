/*
 * Marks events that concern one order, identified by a 64-bit id.
 */
namespace Pos.State.Events
{
    public interface IOrderEvent
    {
        long OrderId { get; }
    }
}
