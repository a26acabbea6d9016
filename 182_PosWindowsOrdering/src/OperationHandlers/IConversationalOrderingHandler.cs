using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows.Common;
using Pos.Windows.CustomControls;
using System.Collections.Generic;

namespace Pos.Windows.Ordering.OperationHandlers
{
    /// <summary>
    /// Manages operations related to the proper functioning of Conversational Ordering.
    /// </summary>
    public interface IConversationalOrderingHandler
    {
        /// <summary>
        /// Determines if a required modifier should be visible on the spot when plain based on the the current room (or screen).
        /// </summary>
        /// <param name="item">The modifier.</param>
        /// <param name="parent">The parent item.</param>
        bool IsModifierRequiredWhenPlain(ItemIncludedModifier item, Item parent);

        /// <summary>
        /// Determines if a required modifier should be visible on the spot based on the the current room (or screen).
        /// </summary>
        /// <param name="item">The modifier.</param>
        /// <param name="parent">The parent item.</param>
        bool IsModifierRequired(ItemIncludedModifier item, Item parent);

        /// <summary>
        /// Updates a <see cref="UserDefinedButtonControl"/> to reflect the visibility and required states provided, as well as any necessary resource changes.
        /// </summary>
        /// <param name="userDefinedButton">The button to update.</param>
        /// <param name="itemIncludedModifier">The modifier represented by this button.</param>
        /// <param name="orderItemModifier">The selected modifier represented by this button.</param>
        /// <param name="plain">Whether the button should be visible because plain is selected..</param>
        /// <param name="required">Whether the button should be visible because it's required.</param>
        void UpdateConversationalOrderingButton(UserDefinedButtonControl userDefinedButton, ItemIncludedModifier itemIncludedModifier, OrderItemModifier orderItemModifier, bool plain, bool required);

        /// <summary>
        /// Updates any modifier buttons on the current panels to reflect the currently visible state based on a combination of applied and non-applied modifiers, as well as any required visibilities.
        /// </summary>
        /// <param name="selectedOrderItems">The selected order items.</param>
        /// <param name="selectedModifiers">The selected modifiers, which will be used for determining what the visibility based on their own Modifier.RoomVisibility. This may or may not be the same list as selectedOrderItem.ordermodifiers, which only captures modifiers selected for price-changing.</param>
        /// <param name="panels">The panels.</param>
        void UpdateConversationalOrderingButtons(OrderItems selectedOrderItems, OrderItemModifiers selectedModifiers, List<UIPanel> panels);

        /// <summary>
        /// Updates a button that represents a Combo Meal Component in the SelectCondimentsDialog.
        /// </summary>
        /// <param name="userDefinedButton">The user defined button.</param>
        /// <param name="isSelectedVisible">
        /// A value indicating whether the Combos must be sent to Kitchen state or not.
        /// If the combo has been sent to Kitchen, we need to explicitly handle SelectedVisibility when updating OC Buttons.
        /// We may add remote modifiers to items that are Combos and Conversational Ordering computes an incorrect SelectedVisibility because it
        /// is based on items entered in the order.
        ///
        /// To handle this scenario, we bubble up the selections of the components and explicitly pass the value to this method.
        /// </param>
        void UpdateConversationalOrderingButtonForComponent(UserDefinedButtonControl userDefinedButton, bool isSelectedVisible);
    }
}
