/*
 * Exposes the read-only fields an item offers for comparison: ids, description, modifiers, note
 * and a signed-byte person number, which holds -128 to 127.
 */
using System.Collections.Generic;

namespace Pos.State.Kitchen
{
    public interface IAlternateKitchenNameComparisonItem
    {
        int CompositeOrderItemId { get; }
        string Description { get; }
        int ItemId { get; }
        IEnumerable<IModifier> Modifiers { get; }
        string Note { get; }
        sbyte Person { get; }
    }
}
