/*
 * Refreshes the ordering screen's panel controls from the current order, party and menu, and
 * checks preconditions before button behaviors run. For conversational ordering,
 * UpdateConversationalOrderingButtons picks one target order item, walks the modifier buttons on
 * visible panels, works out plain and required flags for each, and passes them to
 * UpdateConversationalOrderingButton, which sets two indicator flags on the button's view model.
 * The other Update methods walk PanelContainer's panels and push current state into lanes, menus,
 * order lists, pivot seats, party lists, tables and dynamic buttons. The Verify methods show a
 * message box and return false when an employee, order or parameter text is missing, and some of
 * them also record a failed _lastFunctionResult. Shared state includes the current order and party
 * from the controllers, _deferredFlowViewModel and the _removingTableSelection guard.
 */
namespace Pos.Windows.Ordering
{

    using Microsoft.Extensions.Logging;

    using Pos.Core;
    using Pos.DataStructures;
    using Pos.Geocoding;
    using Pos.Security;
    using Pos.State;
    using Pos.State.Ordering;
    using Pos.Windows;
    using Pos.Windows.Common;
    using Pos.Windows.Controls;
    using Pos.Windows.CustomControls;
    using Pos.Windows.Interfaces;
    using Pos.Windows.Interfaces.ViewModels;
    using Pos.Windows.Ordering.Helper;
    using Pos.Windows.Ordering.OperationHandlers;
    using Pos.Windows.Ordering.Resources;
    using Pos.Windows.Ordering.Scripting;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        /// <summary>
        /// Sets a modifier button's two conversational indicators from a decision table keyed on
        /// whether the modifier is included, auto-added, plain or required, and whether a positive
        /// modifier is on the order item. Each path sets at most one of the two flags, so a button
        /// never shows both images. For example, an included modifier that is not auto-added and
        /// not plain, with nothing chosen for it on the item, ends with
        /// showIncludedModifierSelected true.
        /// </summary>
        private void UpdateConversationalOrderingButton(
           UserDefinedButtonControl userDefinedButton,
           ItemIncludedModifier itemIncludedModifier,
           OrderItemModifier orderItemModifier,
           bool plain,
           bool required,
           bool useNewPlainSettings)
        {
            var client = PosWindowsClient.ClientInterface;
            var buttonModel = (IUserDefinedButtonViewModel)userDefinedButton.DataContext;

            // Stays at the enum default when the item has no modifier for this button or its code
            // can't be resolved, and that default is then compared with Normal below.
            var modifierCodeType = default(ModCodeType);
            if (orderItemModifier != null)
            {
                // The default code's id short-circuits the lookup and uses
                // Pos.ModifierCode.Default directly, so the default code needs no entry in
                // client.ModifierCodes.
                ModifierCode orderItemModifierCode = orderItemModifier.ModifierCodeId == Pos.ModifierCode.Default.Id
                    ? Pos.ModifierCode.Default
                    : client.ModifierCodes.GetById(orderItemModifier.ModifierCodeId);

                // A failed lookup leaves modifierCodeType at its default instead of throwing.
                if (orderItemModifierCode != null)
                {
                    modifierCodeType = orderItemModifierCode.Type;
                }
            }

            // Modifier structure
            var isIncluded = itemIncludedModifier != null && itemIncludedModifier.IsIncluded;
            var automaticallyAdd = itemIncludedModifier != null && itemIncludedModifier.AutomaticallyAdd;

            // OrderItem structure
            var modifierSelected = orderItemModifier != null;
            // Only a Normal code counts as positive. Any other code type on a selected modifier
            // leads to the included-modifier-selected image in the branches below.
            var positiveModifier = modifierCodeType == ModCodeType.Normal;

            // Local variables
            var showNotApplicable = false;
            var showIncludedModifierSelected = false;

            if (isIncluded)
            {
                // For auto-added modifiers, the only difference between plain-and-required and
                // not-plain is none, since both use the same rule. Plain but not required only
                // reacts to a selected modifier.
                if (automaticallyAdd)
                {
                    if (plain)
                    {
                        if (required)
                        {
                            // Not applicable when nothing is selected or the selection is
                            // positive. Only a non-positive selection, such as a code of another
                            // type, shows as selected.
                            if (!modifierSelected || positiveModifier)
                            {
                                showNotApplicable = true;
                            }
                            else
                            {
                                showIncludedModifierSelected = true;
                            }
                        }
                        else
                        {
                            // In the plain, not required case with nothing selected, both flags
                            // stay false, so the button shows neither image.
                            if (modifierSelected)
                            {
                                if (positiveModifier)
                                {
                                    showNotApplicable = true;
                                }
                                else
                                {
                                    showIncludedModifierSelected = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same rule as the plain, required case: an unselected or positive
                        // auto-added modifier is not applicable.
                        if (!modifierSelected || positiveModifier)
                        {
                            showNotApplicable = true;
                        }
                        else
                        {
                            showIncludedModifierSelected = true;
                        }
                    }
                }
                else
                {
                    // Included but not auto-added modifiers reach this branch.
                    if (plain)
                    {
                        if (required)
                        {
                            if (positiveModifier)
                            {
                                showNotApplicable = true;
                            }
                            else
                            {
                                showIncludedModifierSelected = true;
                            }
                        }
                        else
                        {
                            if (modifierSelected)
                            {
                                if (positiveModifier)
                                {
                                    showNotApplicable = true;
                                }
                                else
                                {
                                    showIncludedModifierSelected = true;
                                }
                            }
                            else
                            {
                                // useNewPlainSettings is the only input that changes the
                                // unselected case: when set, an unselected included modifier on a
                                // plain item is shown as not applicable instead of leaving both
                                // flags false.
                                if (useNewPlainSettings)
                                {
                                    showNotApplicable = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-plain, non-auto-added included modifiers count as selected unless a
                        // positive modifier was chosen. With nothing selected, the
                        // included-selected image shows.
                        if (modifierSelected && positiveModifier)
                        {
                            showNotApplicable = true;
                        }
                        else
                        {
                            showIncludedModifierSelected = true;
                        }
                    }
                }
            }
            else
            {
                // A modifier that is not included only gets an indicator once it is on the order
                // item: not applicable if positive, otherwise selected.
                if (modifierSelected)
                {
                    if (positiveModifier)
                    {
                        showNotApplicable = true;
                    }
                    else
                    {
                        showIncludedModifierSelected = true;
                    }
                }
            }

            // Both flags are always written, so indicators left over from a previously targeted
            // item are overwritten.
            buttonModel.ShowConversationalNotApplicableImage = showNotApplicable;
            buttonModel.ShowIncludedModifierSelectedImage = showIncludedModifierSelected;
        }

        // For dynamic component buttons
        private void UpdateConversationalOrderingButtonForComponent(UserDefinedButtonControl userDefinedButton, bool isSelectedVisible)
        {
            // Dynamic component buttons skip the decision table, and the caller alone decides
            // whether the selected image shows.
            var buttonModel = (IUserDefinedButtonViewModel)userDefinedButton.DataContext;

            // New component cannot be removed
            buttonModel.ShowConversationalNotApplicableImage = false;
            // The not-applicable image is forced off, so only the selected indicator can appear.
            buttonModel.ShowIncludedModifierSelectedImage = isSelectedVisible;
        }

        /// <summary>
        /// Recomputes conversational indicators for every modifier-type button on visible panels,
        /// based on the first selected order item or, failing that, on the parent of a single
        /// selected modifier.
        /// </summary>
        private void UpdateConversationalOrderingButtons()
        {
            var client = PosWindowsClient.ClientInterface;
            // With modifier code icons disabled, the method returns before
            // RemoveIncludedButtonIndicators, so existing indicators are left as they are.
            if (!client.Options.Ordering.EnableModifierCodeIcons)
            {
                return;
            }

            // Pick an OrderItem
            var orderItems = GetSelectedItems();
            // Indicators are cleared before a target is chosen, so the early returns below leave
            // the buttons cleared rather than stale.
            RemoveIncludedButtonIndicators();
            if (orderItems.Count == 0)
            {
                var selectedModifiers = GetSelectedModifiers();
                // The fallback applies only when exactly one modifier is selected. Zero or several
                // selected modifiers leave no target.
                if (selectedModifiers.Count == 1)
                {
                    orderItems.Add(OrderController.GetCurrent().GetParentOrderItem(selectedModifiers[0], 50.0160m));
                }
            }

            if (orderItems.Count == 0)
            {
                return;
            }

            // Only the first selected order item drives the indicators, even when several are
            // selected.
            var orderItem = orderItems[0];
            var orderItemItem = client.Items.GetById(orderItem.ItemId);
            // An order item whose item id is not in client.Items ends the update with indicators
            // cleared.
            if (orderItemItem == null)
            {
                return;
            }

            var panels = PanelContainer.Children.OfType<UIPanel>().Where(i => i.IsVisible);
            foreach (var panel in panels)
            {
                //Set conversational ordering
                var userDefinedButtons = panel.UIControls
                                 .OfType<UserDefinedButtonControl>();

                foreach (var userDefinedButton in userDefinedButtons)
                {
                    var buttonModel = (IUserDefinedButtonViewModel)userDefinedButton.DataContext;
                    // Only buttons with modifier-style behaviors are processed, and all other
                    // buttons keep their state.
                    if (IsModifierButtonBehavior(buttonModel.ActionType))
                    {
                        // Stays 0 for modifier behaviors other than the two handled below. The
                        // lookups then search for item id 0.
                        int itemId = 0;
                        // When the target item is inactive, each modifier button is collapsed and
                        // skipped. Nothing in this loop makes it visible again.
                        if (!orderItemItem.Active)
                        {
                            userDefinedButton.Visibility = Visibility.Collapsed;
                            continue;
                        }
                        else if (buttonModel.ActionType == ButtonBehavior.ChangePromptForAdditionalSection)
                        {
                            var modParams = buttonModel.ActionParametersModel as DynamicIncludedModifierParameters;
                            if (modParams == null)
                            {
                                continue;
                            }

                            // Dynamic included-modifier buttons resolve their item by position
                            // among the target item's included modifiers, not by a fixed id.
                            itemId = GetIncludedModifierItemIdByPosition(modParams.Position);
                        }
                        else if (buttonModel.ActionType == ButtonBehavior.Modifier)
                        {
                            var modParams = buttonModel.ActionParametersModel as OrderModifierParameters;
                            if (modParams == null)
                            {
                                continue;
                            }

                            itemId = modParams.ItemId;
                        }

                        // Null when the button's item is not one of the target item's included
                        // modifiers. That null is passed on, so the tree treats the modifier as
                        // not included.
                        var includedModifier = orderItemItem.IncludedModifiers.FirstOrDefault(i => i.ItemId == itemId);

                        var orderItemModifier = orderItem.Modifiers.FirstOrDefault(i => i.ItemId == itemId);

                        // plain is only computed when the included modifier is absent or not
                        // flagged Plain. An included modifier flagged Plain leaves plain false.
                        bool plain = false;
                        if (includedModifier == null || !includedModifier.Plain)
                        {
                            // plain becomes true when any modifier already on the order item maps
                            // to an item that clears all other modifiers. Unknown item ids count
                            // as false through the null-conditional.
                            plain = orderItem.Modifiers.Select(x => client.Items.GetById(x.ItemId)).Any(x => x?.ClearsAllOtherModifiers ?? false);
                        }

                        bool required = false;
                        // The required check differs for plain items, so the same included
                        // modifier can be required in one mode and not the other.
                        if (plain)
                        {
                            required = ConversationalOrderingHandler.IsModifierRequiredWhenPlain(includedModifier, orderItemItem);
                        }
                        else
                        {
                            required = ConversationalOrderingHandler.IsModifierRequired(includedModifier, orderItemItem);
                        }

                        // True when the target item, looked up in base.Settings rather than
                        // client.Items, has any included modifier flagged Plain. The result of
                        // GetById is dereferenced directly.
                        bool useNewPlainSettings = base.Settings.Items.GetById(orderItem.ItemId).IncludedModifiers.Any(im => im.Plain);

                        UpdateConversationalOrderingButton(userDefinedButton, includedModifier, orderItemModifier, plain, required, useNewPlainSettings);
                    }
                }
            }
        }

        /// <summary>
        /// Sets CurrentPerson to the highest Person among the order's active items, and never below
        /// 1. For example, active items with persons 0, 2 and 3 give 3, and a null order or no
        /// active items give 1.
        /// </summary>
        private void UpdateCurrentPerson(Order order)
        {
            sbyte person = 1;
            if (order != null)
            {
                var items = order.GetActiveItems().ToArray();
                if (items.Length > 0)
                {
                    person = Math.Max(items.Max(i => i.Person), (sbyte)1);
                }
            }

            // The property is only assigned when the value actually changes.
            if (this.CurrentPerson != person)
            {
                this.CurrentPerson = person;
            }
        }

        /// <summary>
        /// Updates user defined buttons configured to use a dynamic component item.
        /// </summary>
        private void UpdateDynamicComponentItemButtons()
        {
            // The target item is resolved once, before the loop, from the current order and the
            // selected items, and is shared by every component button.
            IEnumerable<UIPanel> visiblePanels = this.PanelContainer.Children.OfType<UIPanel>().Where(i => i.IsVisible);
            Item selectedItem = this.SelectionHelper.DetermineTargetItemFromOrderItems(OrderController.GetCurrent(), this.GetSelectedItems(), true);

            foreach (UIPanel panel in visiblePanels)
            {
                IEnumerable<UserDefinedButtonControl> userDefinedButtons = panel.UIControls.OfType<UserDefinedButtonControl>();
                foreach (UserDefinedButtonControl userDefinedButton in userDefinedButtons)
                {
                    var buttonModel = (IUserDefinedButtonViewModel)userDefinedButton.DataContext;
                    if (buttonModel.ActionType == ButtonBehavior.ChangePromptForItem)
                    {
                        var modParams = buttonModel.ActionParametersModel as DynamicComponentItemParameters;

                        // A zero component or component-item position means the button is
                        // unconfigured, and its text is left untouched.
                        if (modParams != null && 0 != modParams.ComponentPosition && 0 != modParams.ComponentItemPosition)
                        {
                            // Pull the current text from the settings.
                            int itemId = this.GetComponentItemIdByPositions(selectedItem, modParams.ComponentPosition, modParams.ComponentItemPosition);
                            // The id comes from GetComponentItemIdByPositions for the shared
                            // selected item, so every button reflects the same target item.
                            Item item = base.Settings.Items.GetById(itemId);

                            // An id not found in settings blanks the button text rather than
                            // keeping the previous name.
                            buttonModel.SetContentText(item != null ? item.Name : string.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates user defined buttons configured to use a dynamic included modifier.
        /// </summary>
        private void UpdateDynamicIncludedModifierButtons()
        {
            // Same walk as the component buttons, but without a selected item, because the
            // position is resolved by GetIncludedModifierItemIdByPosition alone.
            IEnumerable<UIPanel> visiblePanels = this.PanelContainer.Children.OfType<UIPanel>().Where(i => i.IsVisible);
            foreach (UIPanel panel in visiblePanels)
            {
                IEnumerable<UserDefinedButtonControl> userDefinedButtons = panel.UIControls.OfType<UserDefinedButtonControl>();
                foreach (UserDefinedButtonControl userDefinedButton in userDefinedButtons)
                {
                    var buttonModel = (IUserDefinedButtonViewModel)userDefinedButton.DataContext;
                    if (buttonModel.ActionType == ButtonBehavior.ChangePromptForAdditionalSection)
                    {
                        var modParams = buttonModel.ActionParametersModel as DynamicIncludedModifierParameters;

                        if (modParams == null)
                        {
                            continue;
                        }

                        // Pull the current text from the settings.
                        int itemId = this.GetIncludedModifierItemIdByPosition(modParams.Position);
                        // An unresolved id gives empty text, which clears the button's label.
                        Item item = base.Settings.Items.GetById(itemId);
                        buttonModel.SetContentText(item != null ? item.Name : string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the claimed state of all buttons that override the order confirmation display
        /// terminal device, based on which terminals each display has claimed.
        /// </summary>
        private void UpdateOverrideOrderConfirmationDisplayButtons(IOrderConfirmationDisplaysClaimableTerminalModels ocdClaimableTerminalModels)
        {
            // Unlike the other button updates, this one walks all panels, not just visible ones.
            var panels = this.PanelContainer.Children.OfType<UIPanel>();

            foreach (var panel in panels)
            {
                // The DataContext is cast with as, and the Where clause reads ActionType from the
                // result directly.
                var userDefinedButtonModels = panel.UIControls.OfType<UserDefinedButtonControl>()
                    .Select(x => x.DataContext as IUserDefinedButtonViewModel)
                    .Where(buttonModel => buttonModel.ActionType == ButtonBehavior.OverrideOrderConfirmationDisplayTerminalDevice);

                foreach (var userDefinedButtonModel in userDefinedButtonModels)
                {
                    // Parameters are parsed from the button's ActionParameters XML. A null result
                    // skips the button and leaves its state unchanged.
                    var parameters = Pos.Settings.Layout.Buttons.Parameters.OverrideOrderConfirmationDisplayParameters.FromXml(userDefinedButtonModel.ActionParameters);

                    if (parameters != null)
                    {
                        // Retrieve the OCD claimable terminal model by ID
                        var ocdClaimableTerminalModel = ocdClaimableTerminalModels.FirstOrDefault(x => x.OcdId == parameters.OrderConfirmationDisplayOptionsId);

                        if (ocdClaimableTerminalModel != null)
                        {
                            // If the current terminal is claimed by the OCD
                            // Updated the this userDefinedButtonModel claimed state.
                            bool isTerminalClaimedByOcd = ocdClaimableTerminalModel.TerminalIds.Any(id => id == ClientInterface.CurrentTerminalId);

                            // NOTE: Both IsSticky and IsStickSelected must be true, otherwise the button will display the
                            // unclaimed image and button name when it is clicked and order is refreshed
                            userDefinedButtonModel.IsSticky = isTerminalClaimedByOcd;
                            userDefinedButtonModel.IsStickySelected = isTerminalClaimedByOcd;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegates the smart-select refresh to UpdateSmartSelectButtonsTask, which gets this view
        /// and a logger created for its own type.
        /// </summary>
        private void UpdateSmartSelectButtons()
        {
            var task = new UpdateSmartSelectButtonsTask(this, this.LoggerFactory.CreateLogger<UpdateSmartSelectButtonsTask>());
            task.Execute();
        }

        private void UpdateLane()
        {
            // Cast<UIPanel> throws if any PanelContainer child is not a UIPanel, so every child
            // must be a panel for this to run.
            var lanes = this.PanelContainer.Children.Cast<UIPanel>().SelectMany(p => p.UIControls.Cast<FrameworkElement>(), (p, c) => new { Panel = p, Control = c })
                                .Where(a => a.Control is UILane).Select(a => a.Control);

            Order order = OrderController.GetCurrent();
            foreach (UILane lane in lanes)
            {
                // Each lane gets the current party before Update, so it renders against that
                // party.
                lane.CurrentParty = PartyController.GetCurrent();
                lane.Update();
            }

            // Refresh lane to retrieve the latest items and ensure the current party
            // is reflected. Because this is called by GetOrder when an order is changed
            // it is necessary to call from here.
            OrderController.RefreshLane();
        }

        private void UpdateMenu()
        {
            // Returns early when PanelContainer doesn't exist yet, for example before the layout
            // is built.
            if (this.PanelContainer == null)
                return;

            var menus = this.PanelContainer.Children.Cast<UIPanel>().SelectMany(p => p.UIControls.Cast<FrameworkElement>(), (p, c) => new { Panel = p, Control = c })
                                .Where(a => a.Control is UIMenuCategory).Select(a => a.Control);

            foreach (UIMenuCategory menu in menus)
            {
                // Pushes the view's current _menu into every menu category control, then redraws
                // it.
                menu.CurrentMenu = _menu;
                menu.Update();
            }
        }

        /// <summary>
        /// Convenience overload that leaves the order cache and the selection alone and passes no
        /// order item.
        /// </summary>
        private void UpdateOrder(bool scrollToEnd) => this.UpdateOrder(scrollToEnd, false, null);

        /// <summary>
        /// Builds the list update flags, points every order list at the current order, and chooses
        /// between the deferred modifier flow and a plain update. Pivot seat controls are refreshed
        /// along the way.
        /// </summary>
        private void UpdateOrder(bool scrollToEnd, bool invalidateOrders, OrderItem orderItem, bool keepItemSelected = false)
        {
            // Flags are OR-ed together, so scrollToEnd and keepItemSelected both set give
            // ScrollToEnd | KeepItemSelected.
            var options = UIOrderList.UpdateOptions.None;
            if (scrollToEnd)
                options = options | UIOrderList.UpdateOptions.ScrollToEnd;
            if (invalidateOrders)
                options = options | UIOrderList.UpdateOptions.InvalidateOrdersCache;
            if (keepItemSelected)
                options = options | UIOrderList.UpdateOptions.KeepItemSelected;

            var order = OrderController.GetCurrent();
            // The named OrderList property is updated in addition to every UIOrderList found in
            // the panels.
            if (this.OrderList != null)
            {
                this.OrderList.CurrentOrder = order;
            }

            for (int i = 0; i < PanelContainer.Children.Count; i++)
            {
                // Children that are not UIPanel are skipped here, so this loop tolerates mixed
                // children.
                UIPanel panel = PanelContainer.Children[i] as UIPanel;
                if (panel == null)
                    continue;
                for (int j = 0; j < panel.UIControls.Count; j++)
                {
                    UIElement uiControl = panel.UIControls[j];
                    if (uiControl is UIOrderList)
                    {
                        ((UIOrderList)uiControl).CurrentOrder = order;

                        // Out of flow, the deferred state is initialised from the passed order
                        // item before the list updates, and the modifier window opens only if a
                        // deferred order item results.
                        if (_deferredFlowViewModel.IsOutOfFlow)
                        {
                            // Detect any new OrderItems that are needed and updates the Layout on OrderList. We want to do this BEFORE the modifier flow is executed
                            // Since the modifier flow can save the order,  causing the new OrderItems to be unreachable
                            _deferredFlowViewModel.Initialize(orderItem);
                            (uiControl as UIOrderList).Update(options, _deferredFlowViewModel.DeferredOrderItem as OrderItem);

                            // LoadModifierWindow() will check for a valid OrderItem (the new OrderItem) to determine if a modWindow needs to be displayed
                            if (_deferredFlowViewModel.DeferredOrderItem != null)
                                _deferredFlowViewModel.LoadModifierWindow();
                        }
                        else
                        {
                            // We've returned from showing the Modifier flow.
                            // If we're still in it then that means we have an OrderItem that needs to be displayed before showing the rest of the mod flow.
                            if (_deferredFlowViewModel.IsDeferredModifierFlowActive && this.HasDeferredOrderItems)
                            {
                                // Coming back into an active deferred flow with deferred items
                                // pending, the view model is re-initialised without an item so it
                                // picks its next deferred item, and the list is updated with that
                                // item before the modifier window reopens.
                                _deferredFlowViewModel.Initialize(null);
                                (uiControl as UIOrderList).Update(options, _deferredFlowViewModel.DeferredOrderItem as OrderItem);
                                _deferredFlowViewModel.LoadModifierWindow();
                            }
                            else
                            {
                                // Normal route - no modifiers are being displayed.
                                (uiControl as UIOrderList).Update(options, orderItem);
                            }
                        }

                        // The deferred state is reset after each order list, so a second list in
                        // the layout sees a reset view model.
                        _deferredFlowViewModel.Reset();
                    }
                    else if (uiControl is UIPivotSeat)
                    {
                        ((UIPivotSeat)uiControl).Update();
                    }
                }
            }
        }

        /// <summary>
        /// Moves the current order off an order that was just closed: to the party's first open
        /// order if there is one, otherwise to none, but only at Normal location types. At other
        /// location types, the closed order stays current.
        /// </summary>
        private void UpdateOrderControllerForOrderClose(Order closedOrder)
        {
            if (OrderController.GetCurrent() == closedOrder)
            {
                Party party = PartyController.GetCurrent();
                if (party.HasOpenOrders)
                {
                    OrderController.SetCurrent(party.GetFirstOpenOrder(), false);
                }
                else if (PosWindowsClient.ClientInterface.CurrentLocationType == LocationType.Normal)
                {
                    OrderController.SetCurrent(null, false);
                }
            }
        }

        /// <summary>
        /// Asks every party list on every panel to redraw. As with lanes, each child must be a
        /// UIPanel.
        /// </summary>
        private void UpdatePartyList()
        {
            var lists = this.PanelContainer.Children.Cast<UIPanel>().SelectMany(p => p.UIControls.Cast<FrameworkElement>(), (p, c) => new { Panel = p, Control = c })
                .Where(a => a.Control is UIPartyList).Select(a => a.Control);

            foreach (UIPartyList list in lists)
            {
                list.Update();
            }
        }

        /// <summary>
        /// Clears the selection of all selected tables in the panels.
        /// </summary>
        public void UpdateTableSelection()
        {
            if (this.PanelContainer == null)
                return;
            // Guards against re-entry. A call that starts while tables are being deselected
            // returns without doing anything.
            Boolean shouldRemoveTableSelection = !_removingTableSelection;

            if (shouldRemoveTableSelection)
            {
                try
                {
                    _removingTableSelection = true;

                    var panels = this.PanelContainer.Children.OfType<UIPanel>().ToArray();
                    if (panels.Length > 0)
                    {
                        // The selected tables are copied with ToArray before deselection, so
                        // changing IsSelected can't disturb the enumeration.
                        foreach (var table in panels.SelectMany(i => i.UIControls.OfType<UITable>()).Where(i => i.IsSelected).ToArray())
                        {
                            table.IsSelected = false;
                        }
                    }
                }
                finally
                {
                    // The guard is released in finally, so an exception while deselecting doesn't
                    // block later calls.
                    _removingTableSelection = false;
                }
            }
        }

        /// <summary>
        /// Checks, in order, that an employee is signed in, that the employee exists in settings
        /// and that a current job is set. The first failure shows its message and returns false.
        /// </summary>
        public bool VerifyCurrentEmployee()
        {
            ClientInterface client = PosWindowsClient.ClientInterface;

            // An id of 0 means no employee is signed in.
            if (client.CurrentEmployeeId == 0)
            {
                PosClientMessageBox.Show(UserMessages.NoCurrentEmployee);
                return false;
            }

            if (client.Settings.Employees.GetById(client.CurrentEmployeeId) == null)
            {
                PosClientMessageBox.Show(UserMessages.InvalidEmployee);
                return false;
            }

            if (client.CurrentEmployeeCurrentJob == null)
            {
                PosClientMessageBox.Show(UserMessages.InvalidJob);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when a current order exists. With createNew, a missing order is replaced
        /// through NewOrder and the method returns true without checking again. Otherwise it
        /// returns false, with a message unless showMessageWithoutOrder is false.
        /// </summary>
        public bool VerifyCurrentOrder(bool createNew = false, bool showMessageWithoutOrder = true)
        {
            if (OrderController.GetCurrent() == null)
            {
                if (createNew)
                {
                    this.NewOrder(true, false);
                }
                else
                {
                    if (showMessageWithoutOrder)
                    {
                        PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder);
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Requires a current order (via VerifyCurrentOrder's defaults, which shows the no-order
        /// message) and a passed order that is neither refunded nor closed. Every rejection sets
        /// _lastFunctionResult to Failed.
        /// </summary>
        private Boolean IsOrderValidForButtonBehavior(Order order)
        {
            if (!this.VerifyCurrentOrder())
            {
                this._lastFunctionResult = FunctionResult.Failed;
                return false;
            }
            else if (order == null)
            {
                this._lastFunctionResult = FunctionResult.Failed;
                return false;
            }
            else if (order.Refund)
            {
                // The refund message names reward redemption, and it appears for every behavior
                // that uses this check.
                PosClientMessageBox.Show(UserMessages.CannotRedeemRewardsForRefunds);
                this._lastFunctionResult = FunctionResult.Failed;
                return false;
            }
            else if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.OrderClosed);
                this._lastFunctionResult = FunctionResult.Failed;
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Null or empty parameter text counts as missing: it shows the setup message, marks the
        /// function as failed and returns false.
        /// </summary>
        protected bool VerifyScriptParameters(string parametersText)
        {
            if (string.IsNullOrEmpty(parametersText))
            {
                PosClientMessageBox.Show(UserMessages.NoValidParametersSetup);
                this._lastFunctionResult = FunctionResult.Failed;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows a chooser with one button per non-deleted lane, each tagged with its lane id, and
        /// returns the chosen id.
        /// </summary>
        private int PromptUserForLaneId(int laneId)
        {
            int selectedLaneId = 0;
            ClientInterface clientInterface = PosWindowsClient.ClientInterface;
            ButtonChooserDlg removePaymentDlg = new ButtonChooserDlg() { ShowOKButton = false, Title = UserMessages.SelectLane };
            foreach (Lane lane in clientInterface.Lanes.Values)
            {
                if (!lane.IsDeleted)
                {
                    ButtonChoice choice = new ButtonChoice();
                    choice.Label = lane.Name;
                    choice.Tag = lane.Id;
                    removePaymentDlg.ButtonChoices.Add(choice);
                }
            }

            // The chooser's result is used only when it was confirmed and the selection is a boxed
            // int. Cancelling or any other selection returns 0.
            if (removePaymentDlg.Show() && (removePaymentDlg.SelectedItem != null) && (removePaymentDlg.SelectedItem is Int32))
                selectedLaneId = (int)removePaymentDlg.SelectedItem;

            return selectedLaneId;
        }
    }
}
