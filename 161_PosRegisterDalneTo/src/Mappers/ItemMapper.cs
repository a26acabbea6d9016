/*
 * Converts an item state entry into the outgoing Item model, keyed by item ID.
 */
using System.Collections.Generic;
using Par.DalneTo.Models.Version1;
using Pos.State;

namespace Pos.Register.DalneTo.Mappers
{
    using Item = Par.DalneTo.Models.Version1.Item;
    internal static class ItemMapper
    {
        public static Item MapItem(KeyValuePair<int, ItemState> stateItem) =>
            new Item
            {
                Id = stateItem.Key,
                IsUnavailable = stateItem.Value.Unavailable,
                QuantityAvailable = stateItem.Value.QuantityAvailable != -1
                    ? stateItem.Value.QuantityAvailable
                    : (int?)null,
                QuantitySold = stateItem.Value.QuantitySold
            };
    }
}
