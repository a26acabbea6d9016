using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.Kitchen.Helpers
{
	/// <summary>
	/// Helper methods for KitchenOrder
	/// </summary>
	public class KitchenOrderHelper
	{
	    /// <summary>
		/// Determines if combo items are equal to each other
		/// </summary>
		/// <param name="first">The kitchen order item to check if it matches other.
	    /// Should be a non null parent combo or a composite item (non-combo item)</param>
		/// <param name="second">other kitchen order item to check against.
	    /// Should be a non null parent combo or a composite item (non-combo item)</param>
		/// <returns>true if they are equal</returns>
	    public static bool AreComboItemsEqual(IKitchenOrder currentOrder, KitchenOrderItem first, KitchenOrderItem second)
	    {
	        // Children are first sorted by CompositeOrderItemId and then by ItemId so that the
	        // positional compare below pairs them in a fixed order.
	        KitchenOrderItem[] firstItems =
	            GetKitchenComboItems(currentOrder, first).OrderBy(i => i.CompositeOrderItemId).ThenBy(i => i.ItemId).ToArray();
	        KitchenOrderItem[] secondItems =
	            GetKitchenComboItems(currentOrder, second).OrderBy(i => i.CompositeOrderItemId).ThenBy(i => i.ItemId).ToArray();

	        // Combos with a different number of components can never match, so the item-by-item
	        // compare is skipped.
	        if (firstItems.Length != secondItems.Length)
	        {
	            return false;
	        }

	        // Checks that both combos hold the same set of items by ItemId, using the alternate
	        // kitchen name as the equality rule, before the costlier field-by-field compare.
	        if (!firstItems.OrderBy(i => i.ItemId).SequenceEqual(secondItems.OrderBy(i => i.ItemId),
	                new AlternateKitchenNameComparer()))
	        {
	            return false;
	        }

	        // Each child is compared with its parent ids ignored, because two combos being grouped
	        // always have different parent rows.
	        OrderItemComparer orderItemComparer = new OrderItemComparer((ILocationSettings)PosWindowsClient.ClientInterface, 47.0100m);
	        OrderItemComparisonOptions comboChildCompareOptions = OrderItemComparisonOptions.IgnoreCompositeOrderItemIdMismatch;
	        // Children are paired by index, so this relies on both arrays having the same length
	        // and the same sort order.
	        for (int i = 0; i < firstItems.Length; i++)
	        {
	            if (!orderItemComparer.AreKitchenItemsEqual(firstItems[i], secondItems[i], comboChildCompareOptions))
	            {
	                return false;
	            }
	        }

	        return true;
	    }

	    /// <summary>
		/// Determines if kitchen order items are equal to each other
		/// </summary>
		/// <param name="first">The kitchen order item to check if it matches other</param>
		/// <param name="second">other kitchen order item to check against</param>
		/// <returns>true if they are equal</returns>
	    public static bool AreKitchenItemsEqual(IKitchenOrder currentOrder, KitchenOrderItem first, KitchenOrderItem second)
	    {
	        // A null on either side never counts as equal, even when both are null.
	        if (first == null || second == null)
	        {
	            return false;
	        }

	        // Items in different states (complete, held, sent or voided) are kept apart so that
	        // grouping never merges them.
	        if (first.IsComplete != second.IsComplete || first.IsHeld != second.IsHeld || first.IsSent != second.IsSent ||
	            first.Voided != second.Voided)
	        {
	            return false;
	        }

	        OrderItemComparer orderItemComparer = new OrderItemComparer((ILocationSettings)PosWindowsClient.ClientInterface, 47.0100m);

            // Check if child items of combo
	        if (first.CompositeOrderItemId != 0 || second.CompositeOrderItemId != 0)
	        {
	            // When auto numbering shows on the kitchen screen, the full default compare is
	            // used. Otherwise treatment and composite parent are ignored. Parent id is always
	            // ignored.
	            OrderItemComparisonOptions comboChildCompareOptions =
	                (((LocationSettings) PosWindowsClient.ClientInterface).Options.Ordering.AutoNumbering.ShowOnKitchen
	                    ? OrderItemComparisonOptions.None
	                    : (OrderItemComparisonOptions.IgnoreAutoNumber | OrderItemComparisonOptions.IgnoreCompositeOrderItemIdMismatch)) |
	                OrderItemComparisonOptions.IgnoreCompositeOrderItemIdMismatch;

	            if (!orderItemComparer.AreKitchenItemsEqual(first, second,
	                comboChildCompareOptions))
	            {
	                return false;
	            }

	            // A parent that is not in this order resolves to null, and the two checks below
	            // deal with that case.
	            KitchenOrderItem firstParent =
	                currentOrder.Items.FirstOrDefault(i => i.Id == first.CompositeOrderItemId);
	            KitchenOrderItem secondParent =
	                currentOrder.Items.FirstOrDefault(i => i.Id == second.CompositeOrderItemId);

	            // Two children whose parents are both missing are grouped on their own fields
	            // alone.
	            if (firstParent == null && secondParent == null)
	            {
	                return true;
	            }

	            if (firstParent == null || secondParent == null)
	            {
	                return false;
	            }

	            // Two children match only when their whole parent combos match as well, so the
	            // same side item from two different combos is not grouped.
	            if (!AreComboItemsEqual(currentOrder, firstParent, secondParent))
	            {
	                return false;
	            }
	            if (!orderItemComparer.AreKitchenItemsEqual(firstParent, secondParent, OrderItemComparisonOptions.None))
	            {
	                return false;
	            }
	        }
	        else
	        {
	            // A top-level item is compared as a combo too, so a plain item and a combo with
	            // children end up with different child counts.
	            if (!orderItemComparer.AreKitchenItemsEqual(first, second,
	                OrderItemComparisonOptions.IgnoreCompositeOrderItemIdMismatch))
	            {
	                return false;
	            }
	            if (!AreComboItemsEqual(currentOrder, first, second))
	            {
	                return false;
	            }
	        }

	        return true;
	    }

        /// <summary>
        /// Compares modifier trees while ignoring their order. Each modifier in one tree must pair
        /// with a distinct, not yet used modifier in the other tree whose own sub-modifiers also
        /// match.
        /// </summary>
        public static bool CompareModifiers(KitchenOrderItemModifiers mods, KitchenOrderItemModifiers otherMods)
        {
            bool modifiersAreEqual = true;

            if (mods.Count == 0 && otherMods.Count == 0)
            {
                return true;
            }

            // Equal counts together with one-to-one pairing mean that every modifier on both sides
            // is used exactly once.
            if (mods.Count != otherMods.Count)
            {
                return false;
            }

            // Holds the Ids of modifiers already paired. For example, two identical "extra cheese"
            // modifiers on one side need two separate matches on the other side.
            List<int> matchedIds = new List<int>();

            foreach (KitchenOrderItemModifier modifier in mods.Values)
            {
                bool isMatching = false;
                KitchenOrderItemModifier matchedModifier = null;

                foreach (KitchenOrderItemModifier otherModifier in otherMods.Values)
                {
                    if (modifier.ModifierCodeId == otherModifier.ModifierCodeId &&
                        modifier.Level == otherModifier.Level && modifier.Description == otherModifier.Description &&
                        modifier.ItemId == otherModifier.ItemId && !matchedIds.Contains(otherModifier.Id))
                    {
                        isMatching = true;
                        matchedModifier = otherModifier;
                        matchedIds.Add(matchedModifier.Id);
                        break;
                    }
                }

                if (isMatching)
                {
                    // Recurses into nested modifiers. The depth of the recursion is the nesting
                    // depth of the modifiers.
                    bool modifierMatchingResult = CompareModifiers(modifier.Modifiers, matchedModifier.Modifiers);
                    if (modifierMatchingResult)
                    {
                        modifiersAreEqual = true;
                    }
                    else
                    {
                        modifiersAreEqual = false;
                        break;
                    }
                }
                else
                {
                    modifiersAreEqual = false;
                    break;
                }
            }
            return modifiersAreEqual;
        }

        /// <summary>
        /// Gets a list of all child orders of an item from the current order
        /// </summary>
        /// <param name="kitchenOrderItem">The combo or composite item id to fetch its child items</param>
        public static List<Pos.State.Kitchen.KitchenOrderItem> GetKitchenComboItems(IKitchenOrder currentOrder, KitchenOrderItem kitchenOrderItem)
        {
	        // Builds a flat list of the item's children, each followed directly by its own
	        // children (two levels), sorted by Id. The item itself is left out.
	        List<KitchenOrderItem> kitchenComboItems = new List<KitchenOrderItem>();
	        List<KitchenOrderItem> kitchenOrderItems = currentOrder.Items.ToList();
            List<KitchenOrderItem> massagedItems = new List<KitchenOrderItem>();

	        // The item is added below only so the loop can also gather its direct children. The
	        // identity checks keep the item itself out of the result.
	        kitchenComboItems.AddRange(kitchenOrderItems.Where(i => i.CompositeOrderItemId == kitchenOrderItem.Id));

	        // Add in the combo item itself we are looking at.
	        kitchenComboItems.Add(kitchenOrderItem);

	        // Take the list and group it so the kitchen items are next to each other, and are ordered by 
	        // Id
	        foreach (KitchenOrderItem compositeItem in kitchenComboItems.OrderBy(i => i.Id))
	        {
	            // Not the item itself
	            if (kitchenOrderItem != compositeItem)
	            {
	                massagedItems.Add(compositeItem);
	            }
	            // We have a combo, add all of its kitchen items in directly
	            foreach (
	                KitchenOrderItem comboKitchenOrderItem in
	                    kitchenOrderItems.Where(i => i.CompositeOrderItemId == compositeItem.Id))
	            {
	                // Grandchildren are added only under a child, never under the item itself,
	                // because its direct children are already in the list.
	                if (kitchenOrderItem != compositeItem)
	                {
                        massagedItems.Add(comboKitchenOrderItem);
	                }
	            }
	        }

	        return massagedItems;
	    }
	}
}
