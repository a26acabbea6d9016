using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Windows.Ordering.Helper
{
    /// <summary>
    /// Interface for a piece of logic that determines which items are selected when making selections (modifiers, components, etc.)
    /// </summary>
    public interface ISelectionHelper
    {
        /// <summary>
        /// Determines the target item that should be updated when making a selection (e.g. modifier, component, etc.)
        /// and determining if eligible for promos/discounts.
        /// </summary>
        /// <param name="order">The order, in its last state before the selection was made.</param>
        /// <param name="orderItem">A single OrderItem.</param>
        /// <returns>The target item that should be updated. Null if none.</returns>
        Item DetermineTargetItemFromOrderItem(Order order, OrderItem orderItem);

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
        Item DetermineTargetItemFromOrderItems(Order order, IEnumerable<OrderItem> orderItems, bool allowMultipleSelectionsFromSameCombo = false);

        /// <summary>
        /// Determines the target item that should be updated when making a selection (e.g. modifier, component, etc.)
        /// and determining if eligible for promos/discounts.  Specific call for the case when the user has selected
        /// only one item with a <see cref="Item.ItemType"/> of <see cref="ItemType.ComboMeal"/>, since normally the order item
        /// itself is not updated, but its sub components are (during the far fetching stage of rules based promos, etc.).
        /// </summary>
        /// <param name="order">The order, in its last state before the selection was made.</param>
        /// <param name="orderItem">A single OrderItem.</param>
        /// <returns>The target component item that should be updated.  Null if none.</returns>
        Item DetermineTargetComponentItemFromOrderItem(Order order, OrderItem orderItem);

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
        Item DetermineTargetComponentItemFromOrderItems(Order order, IEnumerable<OrderItem> orderItems, out OrderItem targetOrderItem, bool allowMultipleSelectionsFromSameCombo = false, int index = 0);
    }
}
