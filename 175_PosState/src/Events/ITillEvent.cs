/*
 * Marks events that concern one till, identified by an integer number.
 */
namespace Pos.State.Events
{
    public interface ITillEvent
    {
        int TillNumber { get; }
    }
}
