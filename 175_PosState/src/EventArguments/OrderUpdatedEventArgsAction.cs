/*
 * Kinds of change an order update reports; value 2 is skipped.
 */
namespace Pos.State.EventArguments
{
    /// <summary>Description.</summary>
    public enum OrderUpdatedEventArgsAction
    {
        OrderAdded,
        ItemAdded,
        ItemUpdated = 3,
        ItemRemoved,
        ItemReleased,
        ItemSent
    }
}
