/*
 * Counts how many units of an order would print, either for every item or only for one item group
 * from the location settings. Deleted entries are skipped. Composite items add one only when no
 * group is given. Plain items add their quantity unless they have children. With a group, matching
 * nested modifiers also add to the total.
 */
using Syrator.Collections.Generic;
using Pos.Settings;
using Pos.State.Ordering;
using System.Linq;

namespace Pos.Windows.Ordering
{
    public static class Extensions
    {
        public static int TotalItemsToPrint(this OrderEntries orderEntries, int? limitToItemGroupId, ILocationSettings settings)
        {
            var limitToItemGroup = limitToItemGroupId == null ? null : settings.ItemGroups.GetById((int)limitToItemGroupId);
            var modifierCodes = settings.ModifierCodes.Values.ToList();
            // Adds Pos.ModifierCode.Default only when no code already has Id 0, so the list gains
            // at most one extra code.
            if (!modifierCodes.Any(i => i.Id == 0))
            {
                modifierCodes.Add(Pos.ModifierCode.Default);
            }

            // Non-food, non-deleted modifier codes, keyed by Id. Modifiers using these codes are
            // left out of the group count below. ToDictionary throws if two such codes share an
            // Id.
            var noModifierType = modifierCodes.Where(x => x.Type != ModCodeType.Food && !x.IsDeleted).ToDictionary(x => x.Id, x => x.Id);

            var totalItems = 0;
            foreach (var orderEntry in orderEntries)
            {
                if (orderEntry.Deleted)
                {
                    continue;
                }

                if (orderEntry.Type == OrderEntryType.CompositeItem)
                {
                    if (limitToItemGroup == null)
                    {
                        totalItems += 1;
                    }
                }
                else if (orderEntry.Type == OrderEntryType.Item)
                {
                    var orderItem = (OrderItem)orderEntry;
                    // An item has children when any non-deleted OrderItem names it as its
                    // CompositeOrderItemId. Such an item is not counted itself. This scans every
                    // entry for each item.
                    var hasChildren = orderEntries.Any(x => x is OrderItem && !x.Deleted && ((OrderItem)x).CompositeOrderItemId == orderItem.Id);

                    // If we aren't limiting to a subset of items count everything
                    if (limitToItemGroup == null)
                    {
                        if (!hasChildren)
                        {
                            totalItems += orderItem.Quantity;
                        }
                    }
                    else
                    {
                        // If we are limiting to a subset of items only count the items that are in that subset
                        if (!hasChildren && limitToItemGroup.ItemIds.Contains(orderItem.ItemId))
                        {
                            totalItems += orderItem.Quantity;
                        }

                        // Walks the modifiers and their nested Modifiers. A live modifier counts
                        // when its code is not in noModifierType and its item is in the group.
                        // This applies even when the parent has children. Example: quantity 2 with
                        // 3 matching modifiers adds 6.
                        var subItems = orderItem.Modifiers.Traverse(x => x.Modifiers).Where(x => !noModifierType.ContainsKey(x.ModifierCodeId) && !x.Deleted && limitToItemGroup.ItemIds.Contains(x.ItemId));
                        totalItems += orderItem.Quantity * subItems.Count();
                    }
                }
            }

            return totalItems;
        }
    }
}
