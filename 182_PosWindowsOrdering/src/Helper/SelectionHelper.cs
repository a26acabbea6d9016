using System.Collections.Generic;
using System.Linq;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.Windows.Ordering.Helper
{
    /// <summary>
    /// Determines what items are selected when making selections (modifiers, components, etc.)
    /// </summary>
    public class SelectionHelper : ISelectionHelper
    {
        /// <summary>
        /// Location settings supply the menu item catalog used to resolve every selected order item
        /// to its Item.
        /// </summary>
        private readonly ILocationSettings _settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionHelper"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public SelectionHelper(ILocationSettings settings)
        {
            // A missing settings object fails here at construction rather than at the first
            // lookup.
            _settings = Pos.Utilities.Guard.ArgumentNotNull(settings, nameof(settings));
        }

        /// <summary>
        /// Determines the target item that should be updated when making a selection (e.g. modifier, component, etc.)
        /// and determining if eligible for promos/discounts.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="orderItem">A single OrderItem.</param>
        /// <returns>The target item that should be updated. Null if none.</returns>
        public Item DetermineTargetItemFromOrderItem(Order order, OrderItem orderItem)
        {
            // Wraps the single item and forbids multiple selections, so a null item still reaches
            // the main overload as a one-element list.
            return this.DetermineTargetItemFromOrderItems(order, new[] { orderItem }, false);
        }

        /// <summary>
        /// Determines the target item that should be updated when making a selection (e.g. modifier, component, etc.)
        /// and determining if eligible for promos/discounts.
        /// </summary>
        /// <param name="order">The order, in its last state before the selection was made.</param>
        /// <param name="orderItems">The OrderItems the user has selected.</param>
        /// <param name="allowMultipleSelectionsFromSameCombo">
        /// Whether to allow the selection of multiple components from a single composite item
        /// (which would result in the spot returning multiple order items)
        /// </param>
        /// <returns>The target item that should be updated. Null if none.</returns>
        public Item DetermineTargetItemFromOrderItems(Order order, IEnumerable<OrderItem> orderItems, bool allowMultipleSelectionsFromSameCombo = false)
        {
            // A null order yields no target rather than throwing.
            if (order == null)
                return null;

            // A null selection list is treated like an empty one, and both give no target.
            List<OrderItem> selections = orderItems == null ? new List<OrderItem>() : orderItems.ToList();
            if (!selections.Any())
                return null;
            // Several selections are only considered when the caller allows multiple components
            // from one combo.
            if (selections.Count > 1 && !allowMultipleSelectionsFromSameCombo)
                return null;

            // Expands the selections to every order item of the combos they belong to; the result
            // is empty when a single selection is not part of any combo.
            List<OrderItem> comboItems = ItemComboHelper.GetAllComboItemsFromOrderItems(order, selections, 50.0160m, true);

            // We need a list of all the ids of the combo items to determine if we can allow the target
            // item to be updated.  If any of the selections aren't in the combo (no items were returned
            // from GetComboItemsFromOrderItems if we passed in a single selection that's not in a combo)
            // then we will know that it's a mix of combo items and non-combo items and we cannot update
            // a single item.
            HashSet<int> comboItemIds = new HashSet<int>(comboItems.Select(item => item.Id));

            // An empty expansion means the selection is not in a combo, which only makes sense for
            // exactly one selection.
            bool singleItemNotInCombo = comboItems.Count == 0;
            // Items with CompositeOrderItemId 0 are top-level, so more than one of them means
            // selections span several combos or a combo plus a loose item.
            bool multipleCompositeItemsSelected = comboItems.Count(i => i.CompositeOrderItemId == 0) > 1; // Deals with the scenario where a combo and a non-combo item are selected (but multiple composite items are not)
            // A selection missing from the expanded combo list means combo and non-combo items are
            // mixed.
            bool nonSelectedOrderItemsInCombo = !singleItemNotInCombo && selections.Any(item => !comboItemIds.Contains(item.Id));

            // Any mixed or multi-combo selection has no single item to update, so no target is
            // returned.
            if ((singleItemNotInCombo && selections.Count > 1) ||
                multipleCompositeItemsSelected ||
                nonSelectedOrderItemsInCombo)
                return null;

            // With one or no combo items any selection qualifies; otherwise the first selection
            // found in the combo is used.
            OrderItem item = selections.First(i => comboItems.Count <= 1 || comboItemIds.Contains(i.Id));
            // This is the fallback target when the selection is not a component of a combo that
            // has selection panels and components.
            Item parentItem = _settings.Items.GetById(item.ItemId);

            // A nonzero CompositeOrderItemId marks a combo component; its parent combo becomes the
            // target.
            if(item.CompositeOrderItemId != 0)
            {
                // The pattern match also rejects a lookup that returns null or an entry that is
                // not an OrderItem.
                if(order.Entries.GetById(item.CompositeOrderItemId, 50.0160m) is OrderItem compOrderItem)
                {
                    Item parentCompItem = _settings.Items.GetById(compOrderItem.ItemId);
                    // The parent combo is only targeted when it has both selection panels and
                    // components; a missing catalog item falls through.
                    if(parentCompItem?.SelectionPanels.Count > 0 && parentCompItem.Components.Count > 0)
                        return parentCompItem;
                }
            }

            // Several selections that did not resolve to a shared parent combo have no single
            // target.
            return (selections.Count > 1) ? null : parentItem;
        }

        /// <summary>
        /// Determines the target item that should be updated when making a selection (e.g. modifier, component, etc.)
        /// and determining if eligible for promos/discounts.  Specific call for the case when the user has selected
        /// only one item with a <see cref="Item.ItemType"/> of <see cref="ItemType.ComboMeal"/>, since normally the order item
        /// itself is not updated, but its sub components are (during the far fetching stage of rules based promos, etc.).
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="orderItem">A single OrderItem.</param>
        /// <returns>The target component item that should be updated.  Null if none.</returns>
        public Item DetermineTargetComponentItemFromOrderItem(Order order, OrderItem orderItem)
        {
            // Index 0 targets the first component of a combo meal.
            return this.DetermineTargetComponentItemFromOrderItems(order, new[] { orderItem }, allowMultipleSelectionsFromSameCombo: false, index: 0);
        }

        /// <summary>
        /// Determines the target item that should be updated when making a selection (e.g. modifier, component, etc.)
        /// and determining if eligible for promos/discounts.  Specific call for the case when the user has selected
        /// only one item with a <see cref="Item.ItemType"/> of <see cref="ItemType.ComboMeal"/>, since normally the order item
        /// itself is not updated, but its sub components are (during the far fetching stage of rules based promos, etc.).
        /// </summary>
        /// <param name="order">The order, in its last state before the selection was made.</param>
        /// <param name="orderItems">The OrderItems the user has selected.</param>
        /// <param name="targetOrderItem">
        /// The target OrderItem - this is the OrderItem to which the selection will be applied, which will
        /// correspond to the return Item - useful for determining an OrderItem's subentries or parent OrderItem.
        /// </param>
        /// <param name="allowMultipleSelectionsFromSameCombo">
        /// Whether to allow the selection of multiple components from a single composite item
        /// (which would result in the spot returning multiple order items)
        /// </param>
        /// <param name="index">The desired index of the target component, corresponding with the index of the <see cref="Item"/>'s <see cref="Item.Components"/>.</param>
        /// <returns>The target component item that should be updated.  Null if none.</returns>
        public Item DetermineTargetComponentItemFromOrderItems(Order order, IEnumerable<OrderItem> orderItems, out OrderItem targetOrderItem, bool allowMultipleSelectionsFromSameCombo = false, int index = 0)
        {
            // Assigned first so every early return leaves the out value null.
            targetOrderItem = null;

            List<OrderItem> selections = orderItems == null ? new List<OrderItem>() : orderItems.ToList();
            // A negative index has no component, so nothing is targeted.
            if (index < 0)
                return null;

            Item targetItem = DetermineTargetItemFromOrderItems(order, selections, allowMultipleSelectionsFromSameCombo);
            if (targetItem == null)
                return null;

            // A non-combo target, or an index past the last component, targets the selected item
            // itself.
            if (targetItem.ItemType != ItemType.ComboMeal || targetItem.Components.Count < index + 1)
            {
                // The out value stays null if no selection has the target's item id, which happens
                // when the target is a parent combo reached through a component.
                targetOrderItem = selections.FirstOrDefault(i => i.ItemId == targetItem.Id);
                return targetItem;
            }

            // Safe to index here because the check above guarantees Components.Count is at least
            // index + 1.
            CompositeComponent applicableComponent = targetItem.Components[index];
            // Expanded again because the component order items are children of the selected combo
            // and not in the selection itself.
            List<OrderItem> orderItemsIncludingChildren = ItemComboHelper.GetAllComboItemsFromOrderItems(order, selections, 50.0160m, true);
            // The component order item is matched by its composite component id, not by position
            // in the order.
            targetOrderItem = orderItemsIncludingChildren.FirstOrDefault(i => i.CompositeComponentId == applicableComponent.Id);
            // If no order item fills that component, the combo item itself is returned and
            // targetOrderItem stays null.
            return targetOrderItem != null
                ? _settings.Items.GetById(targetOrderItem.ItemId)
                : targetItem;
        }

        /// <summary>
        /// Determines the target item that should be updated when making a selection (e.g. modifier, component, etc.)
        /// and determining if eligible for promos/discounts.  Specific call for the case when the user has selected
        /// only one item with a <see cref="Item.ItemType"/> of <see cref="ItemType.ComboMeal"/>, since normally the order item
        /// itself is not updated, but its sub components are (during the far fetching stage of rules based promos, etc.).
        /// </summary>
        /// <param name="order">The order, in its last state before the selection was made.</param>
        /// <param name="orderItemsList">The OrderItems the user has selected.</param>
        /// <param name="allowMultipleSelectionsFromSameCombo">
        /// Whether to allow the selection of multiple components from a single composite item
        /// (which would result in the spot returning multiple order items)
        /// </param>
        /// <param name="index">The desired index of the target component, corresponding with the index of the <see cref="Item"/>'s <see cref="Item.Components"/>.</param>
        /// <returns>The target component item that should be updated.  Null if none.</returns>
        public Item DetermineTargetComponentItemFromOrderItems(Order order, IEnumerable<OrderItem> orderItemsList, bool allowMultipleSelectionsFromSameCombo = false, int index = 0)
        {
            // Discards the target order item for callers that only need the Item.
            return this.DetermineTargetComponentItemFromOrderItems(order, orderItemsList, out var _, allowMultipleSelectionsFromSameCombo, index);
        }
    }
}
