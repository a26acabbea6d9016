using Pos.Windows.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using Syrator.Collections.Generic;

using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Pos.Client;
using Pos.DataStructures;
using Pos.InStoreClientService.Data;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Payment;
using Pos.Windows.CustomControls;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.ViewModels;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Resources;
using UserMessages = Pos.Windows.Ordering.Resources.UserMessages;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering.OperationHandlers;
using Pos.Windows.Ordering.Scripting;
using Pos.Historical;
using Pos.Ordering;

using Timer = System.Timers.Timer;
using Pos.Hardware;
using Syrator.Foundation;

namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView
    {

        protected partial class UpdateSmartSelectButtonsTask : OrderingMainViewTask
        {
            internal void Execute()
            {
                var selectedItems = Window.GetSelectedItems();
                
                // Clearing happens first so that a button lit for the previous selection never
                // stays lit when no match is found.
                SmartSelectController.ClearSmartSelect();

                // Highlighting needs exactly one selected item. With none or several, every button
                // stays cleared.
                if (selectedItems.Count != 1)
                {
                    return;
                }

                // the items are only valid while the function is executing so grab the ID right away
                _targetItemId = selectedItems[0].ItemId;

                var visiblePanels = Window.PanelContainer.Children.OfType<UIPanel>().Where(i => i.IsVisible).ToArray();

                _userDefinedSmartButtons = visiblePanels
                    .SelectMany(panel => panel.UIControls.OfType<UserDefinedButtonControl>().Where(userDefinedButton => ((IUserDefinedButtonViewModel) userDefinedButton.DataContext).ActionType == ButtonBehavior.SmartSelect))
                    .ToArray();

                // Visible panels are searched before hidden ones, and the first match wins. A
                // button on screen therefore takes priority over the same item on an unseen panel.
                foreach (var panel in visiblePanels)
                {
                    if (ProcessPanel(panel.SourceControl))
                    {
                        return;
                    }
                }

                var visiblePanelIds = visiblePanels.ToHashSet(i => i.SourceControl.Id);

                // Visible panels are left out here so they are not scanned twice, and deleted
                // panels are never scanned.
                foreach (var panel in Settings.Panels.Values.Where(i => !visiblePanelIds.Contains(i.Id) && !i.IsDeleted))
                {
                    if (ProcessPanel(panel))
                    {
                        return;
                    }
                }
            }

            private bool ProcessPanel(Panel panel)
            {
                List<PanelButton> smartItemButtons = new List<PanelButton>();
                List<PanelButton> macroButtons = new List<PanelButton>();

                foreach (var panelButton in panel.Controls.Values.OfType<PanelButton>().Where(i => !i.IsDeleted))
                {
                    switch (panelButton.Behavior)
                    {
                        case ButtonBehavior.SmartItem:
                            smartItemButtons.Add(panelButton);
                            break;

                        case ButtonBehavior.ExecuteMacro:
                            macroButtons.Add(panelButton);
                            break;
                    }
                }

                // A new lookup is created for each panel, so smart-select parameters are parsed at
                // most once per button within that panel.
                var smartSelectParameterLookup = new Dictionary<int, SmartSelectParameters>();
                
                if (ProcessPanelButtons(smartItemButtons, macroButtons, smartSelectParameterLookup))
                {
                    return true;
                }

                return false;
            }

            private bool ProcessPanelButtons(List<PanelButton> smartItemButtons, List<PanelButton> macroButtons, Dictionary<int, SmartSelectParameters> smartSelectParameterLookup)
            {
                // Direct smart-item buttons are checked before the smart-item steps inside macros.
                // A match on a direct button ends the search.
                foreach (var smartItemButton in smartItemButtons)
                {
                    if (smartItemButton.ButtonBehaviorParameters is SmartItemParameters parameters && ProcessSmartItemParameters(parameters, smartSelectParameterLookup))
                    {
                        return true;
                    }
                }

                foreach (var macroButton in macroButtons)
                {
                    if (macroButton.ButtonBehaviorParameters is ExecuteMacroParameters executeMacroParameters)
                    {
                        foreach (var macroRecord in executeMacroParameters.Records.Where(i => i.ButtonBehavior == ButtonBehavior.SmartItem))
                        {
                            // Macro records store their parameters as XML, so they are parsed here
                            // for each record.
                            var parameters = SmartItemParameters.FromXml(macroRecord.ButtonParameters);

                            if (ProcessSmartItemParameters(parameters, smartSelectParameterLookup))
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }

            private bool ProcessSmartItemParameters(SmartItemParameters parameters, Dictionary<int, SmartSelectParameters> smartSelectParameterLookup)
            {
                foreach (var userDefinedSmartButton in _userDefinedSmartButtons)
                {
                    var viewModel = (IUserDefinedButtonViewModel) userDefinedSmartButton.DataContext;
                    var smartSelectParameters = smartSelectParameterLookup.GetOrCreate(viewModel.Id, i => SmartSelectParameters.FromXml(viewModel.ActionParameters));

                    // Only user buttons in the same smart group as the panel button can be lit by
                    // it.
                    if (parameters.SmartGroupId != smartSelectParameters.SmartGroupId)
                    {
                        continue;
                    }

                    foreach (var smartItem in parameters.SmartItems)
                    {
                        if (smartItem.ItemId == _targetItemId)
                        {
                            // The first matching item sets the state, and the search stops there.
                            SmartSelectController.SetSmartSelectButtonState(smartSelectParameters.SmartGroupId, smartItem.SmartElement);
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        private partial class OrderModifierTask : OrderingMainViewTask
        {
            private readonly int _itemId;
            private Item _modifierItem;
            private Order _order;
            private OrderItems _orderItems;
            private OrderModifierDetails _orderModifierDetails;
            private IConversationalOrderingHandler _conversationalOrderingHandler;
            private bool _autoAddQueuingFailed;

            internal OrderModifierTask(OrderingMainView window, int itemId, ILogger<OrderingMainView.OrderModifierTask> logger) : base(window, logger)
            {
                _conversationalOrderingHandler = window.ConversationalOrderingHandler;
                _itemId = itemId;
            }

            internal void Execute()
            {
                // The result starts as Failure and becomes Success only at the very end. Every
                // early return therefore reports failure, including returns after a message box.
                SetLastFunctionResult(FunctionResult.Failure);

                if (!CanExecute())
                {
                    return;
                }

                _modifierItem = Settings.Items.GetById(_itemId);
                _orderModifierDetails = new OrderModifierDetails();

                // A modifier that clears all other modifiers always takes the plain path, even
                // when the toggle option is enabled.
                if (_modifierItem.ClearsAllOtherModifiers)
                {
                    HandlePlainModifier();
                }
                else if (Settings.Options.Ordering.EnableModifierOrderingToggle)
                {
                    /* What is handled:
                     * 1. If selected button is an eligible included modifier, handle it by:
                     *      a. If the modifier is AutomaticallyAdd
                     *          i. If it doesn't exist on the item, add it
                     *          ii. Or if it exist differently, remove the existing one and then add 
                     *              the newly selected one
                     *      b. If the modifier is a regular included modifier,
                     *          i. Add the new selected modifier regardless whether it exists or not
                     *          ii. Or...
                     *              If it's already existed and the quick substitution is active(at the moment, this is almost always active), 
                     *              remove the existing one and add the new selected modifier, only if not existing
                     * 2. The selected button is not an included modifier eligible to the item
                     *      a. Add the selected modifier from the modifier list where it is currentlly in availability
                     *      b. If not eligible 
                     *          i. Do nothing
                     *          ii. Show a message box an error
                     */

                    HandleConversationalOrderModifier();
                }
                else
                {
                    HandleOrderModifier();
                }

                // The order service is called once for each queued detail, all with the same
                // window quantity. If one call throws, the details before it have already been
                // applied, and the rest are skipped.
                if (_orderModifierDetails.Count > 0)
                {
                    try
                    {
                        foreach (OrderModifierDetail orderModifierDetail in _orderModifierDetails)
                        {
                            ClientInterface.OrderModifiers(_order.Id,
                                                           orderModifierDetail.ItemId,
                                                           orderModifierDetail.Description,
                                                           orderModifierDetail.Price,
                                                           orderModifierDetail.ParentEntryId,
                                                           orderModifierDetail.ModifierGroupId,
                                                           orderModifierDetail.ModifierCodeId,
                                                           orderModifierDetail.Modifiers,
                                                           (int) Window.OrderQuantity);
                        }
                    }
                    catch (ClientException ex)
                    {
                        // After a service error, the order item fields are not reset and the
                        // buttons are not refreshed.
                        PosClientMessageBox.Show(ex.Message, MessageBoxButtonType.OK);
                        return;
                    }
                }

                // This runs even when nothing was queued, for example when a handler showed an
                // error message. That is why such cases still reach Success, except a failed
                // queuing of an automatically added included modifier.
                Window.ResetOrderItemFields();
                Window.UpdateConversationalOrderingButtons();

                if (!_autoAddQueuingFailed)
                {
                    SetLastFunctionResult(FunctionResult.Success);
                }
            }

            private bool AddSelectedModifierToModifierDetails(OrderItem selectedOrderItem, int modifierCodeId, bool includedOnly = false, int? modifierGroupId = null, Item modifierItem = null)
            {
                modifierItem = modifierItem ?? _modifierItem;

                if (!modifierGroupId.HasValue)
                {
                    // When no group is supplied, it is looked up. The lookup result is then used
                    // with .Value without any check for 0 or -1.
                    modifierGroupId = ItemModifierGroupLookup.FindModifierGroupId(modifierItem, Settings, selectedOrderItem);
                }

                // Check if quick substitution is needed
                if (IsModifierQuickSubstitutionEnabled())
                {
                    // Quick substitution replaces the code the caller passed with the configured
                    // substitution code.
                    modifierCodeId = Settings.Options.Ordering.QuickSubstitutionModifierCodeId;

                    if (!PrepareForModifierQuickSubstitution(selectedOrderItem, modifierGroupId.Value))
                    {
                        return false;
                    }
                }

                // Only the first non-deleted modifier code of type No is checked. Count limits are
                // skipped only when that exact code is the one being applied, because removing
                // something cannot push a group past its maximum.
                ModifierCode modifierCode = Settings.ModifierCodes.Values.FirstOrDefault(i => !i.IsDeleted && i.Type == ModCodeType.No);

                if (modifierCode == null || modifierCode.Id != modifierCodeId)
                {
                    if (!ValidateModifierCounts(selectedOrderItem, modifierGroupId.Value))
                    {
                        return false;
                    }
                }
                
                // The quantity is fixed at 1 here, and includedOnly is passed through. A null
                // result means the modifier could not be created, and nothing is queued.
                OrderItemModifier orderModifier = OrderingFunctionHelper.CreateOrderModifier(_order, selectedOrderItem, modifierItem, 1, modifierCodeId, modifierGroupId.Value, includedOnly);
                
                if (orderModifier == null)
                {
                    return false;
                }

                OrderModifierDetail orderModifierDetail = new OrderModifierDetail(selectedOrderItem.Id, modifierItem.Id, orderModifier.Description, orderModifier.Price, orderModifier.ModifierGroupId, modifierCodeId, orderModifier.Modifiers);
                _orderModifierDetails.Add(orderModifierDetail);
                return true;
            }

            private bool CanExecute()
            {
                if (!Window.VerifyCurrentOrder(false))
                {
                    return false;
                }

                _order = OrderController.GetCurrent();

                if (_order.Closed)
                {
                    PosClientMessageBox.Show(UserMessages.ModifyClosedOrders, MessageBoxButtonType.OK);
                    return false;
                }

                if (Window.GetSelectedGiftCardItems().Count > 0)
                {
                    PosClientMessageBox.Show(UserMessages.CannotModifyGiftCard, MessageBoxButtonType.OK);
                    return false;
                }

                _orderItems = Window.GetTargetItems(TargetItemOptions.IncludeItemWhenModifierSelected);

                if (_orderItems == null)
                {
                    return false;
                }

                if (_orderItems.Count == 0)
                {
                    PosClientMessageBox.Show(UserMessages.SelectItemToModify, MessageBoxButtonType.OK);
                    return false;
                }

                // When both the toggle and quick substitution are on, the forced modifier code
                // check and the deleted, voided and combo checks are all skipped.
                if (Settings.Options.Ordering.EnableModifierOrderingToggle && IsModifierQuickSubstitutionEnabled())
                {
                    return true;
                }

                // A current code id of 0 means no modifier code has been chosen.
                if (Settings.Options.Ordering.ForceModifierCode && Window._currentModifierCodeId == 0)
                {
                    PosClientMessageBox.Show(UserMessages.SelectModifierCode, MessageBoxButtonType.OK);
                    return false;
                }

                foreach (OrderItem orderItem in _orderItems)
                {
                    if (orderItem.Deleted)
                    {
                        PosClientMessageBox.Show(orderItem.Description + " " + UserMessages.IsDeleted, MessageBoxButtonType.OK);
                        return false;
                    }

                    if (orderItem.Voided)
                    {
                        PosClientMessageBox.Show(UserMessages.CannotEditVoidedItems, MessageBoxButtonType.OK);
                        return false;
                    }

                    Item item = Settings.Items.GetById(orderItem.ItemId);

                    // Combo items can be modified only when quick substitution is enabled. An item
                    // id that is not found yields null and passes this check.
                    if ((item?.ItemType == ItemType.ComboMeal) && !Settings.Options.Ordering.EnableModifierQuickSubstitution)
                    {
                        PosClientMessageBox.Show(UserMessages.ModifiersCannotBeAppliedToCombos, MessageBoxButtonType.OK);
                        return false;
                    }
                }

                return true;
            }

            private bool CheckIfModifierCodeTypeIsNo(ItemIncludedModifier includedModifier, OrderItem selectedOrderItem)
            {
                // A modifier whose code type is No counts as a removal already on the item. Its
                // presence makes this method return false.
                var doesOrderItemHasExistingModifiersWithCodeTypeNo = selectedOrderItem.Modifiers.Where(x => Settings.ModifierCodes.GetById(x.ModifierCodeId)?.Type == ModCodeType.No).Any();
                var client = PosWindowsClient.ClientInterface;
                var containsPlainModifier = selectedOrderItem.Modifiers.Select(x => Settings.Items.GetById(x.ItemId)).Any(x => x?.ClearsAllOtherModifiers ?? false);
                var orderItemParentItem = Settings.Items.GetById(selectedOrderItem.ItemId);

                var isModifierRequiredHandlerResult = containsPlainModifier ? _conversationalOrderingHandler.IsModifierRequiredWhenPlain(includedModifier, orderItemParentItem) : _conversationalOrderingHandler.IsModifierRequired(includedModifier, orderItemParentItem);

                if (!doesOrderItemHasExistingModifiersWithCodeTypeNo && includedModifier.IsIncluded)
                {
                    // When a modifier that clears all others is present, the answer comes from the
                    // handler's when-plain rule. Without one, an included modifier always
                    // qualifies.
                    return containsPlainModifier ? isModifierRequiredHandlerResult : true;
                }

                return false;
            }

            /// <summary>
            /// Unlike AddSelectedModifierToModifierDetails, this returns a new collection and does
            /// not add to _orderModifierDetails. It returns null when preparation, count checks or
            /// creation fail.
            /// </summary>
            internal OrderModifierDetails CreateOrderModifierDetailsWhenAddingModifierToAnItem(OrderItem selectedOrderItem, Item modifierToAdd, int modifierCodeId, int quantity)
            {
                var modifierItem = modifierToAdd;
                var modifierGroupId = ItemModifierGroupLookup.FindModifierGroupId(modifierItem, Settings, selectedOrderItem);

                // Check if quick substitution is needed
                if (IsModifierQuickSubstitutionEnabled())
                {
                    modifierCodeId = Settings.Options.Ordering.QuickSubstitutionModifierCodeId;

                    if (!PrepareForModifierQuickSubstitution(selectedOrderItem, modifierGroupId))
                    {
                        return null;
                    }
                }

                var modifierCode = Settings.ModifierCodes.Values.FirstOrDefault(i => !i.IsDeleted && i.Type == ModCodeType.No);

                if (modifierCode == null || modifierCode.Id != modifierCodeId)
                {
                    if (!ValidateModifierCounts(selectedOrderItem, modifierGroupId))
                    {
                        return null;
                    }
                }

                var orderModifiers = OrderingFunctionHelper.CreateOrderModifiers(_order, selectedOrderItem, modifierItem, quantity, modifierCodeId, modifierGroupId);

                if (orderModifiers == null)
                {
                    return null;
                }

                var orderModifierDetails = new OrderModifierDetails();

                foreach (OrderItemModifier orderModifier in orderModifiers)
                {
                    OrderModifierDetail orderModifierDetail = new OrderModifierDetail(selectedOrderItem.Id, modifierItem.Id, orderModifier.Description, orderModifier.Price, orderModifier.ModifierGroupId, modifierCodeId, orderModifier.Modifiers);
                    orderModifierDetails.Add(orderModifierDetail);
                }

                return orderModifierDetails;
            }

            private void HandleConversationalOrderModifier()
            {
                OrderItem orderItem;

                var modifiers = Window.GetSelectedModifiers();

                if (modifiers.Count == 1
                    &&
                    IsModifierQuickSubstitutionEnabled())
                {
                    // Only when exactly one modifier is selected and quick substitution is on is
                    // the parent taken from that modifier. In every other case the first target
                    // order item is used.
                    orderItem = OrderController.GetCurrent().GetParentOrderItem(modifiers[0], 50.0160m);
                }
                else
                {
                    /* When there's only 1 item selected and it selected an item that contains 1 or more modifier
                     * that is an eligible included entry it should just remove that modifier
                     * so we need to get the parent item and working on this selected modifier
                     */
                    orderItem = _orderItems.FirstOrDefault();
                }

                // If _orderItems is empty here, orderItem is null and this line throws. CanExecute
                // rejects an empty selection before this method is reached.
                var parentOrderItem = Settings.Items.GetById(orderItem.ItemId);
                // The final argument is true only on this conversational path. The code then
                // treats a returned 0 and a returned -1 as two different outcomes.
                var modifierGroupId = ItemModifierGroupLookup.FindModifierGroupId(_modifierItem, Settings, orderItem, true);

                // modifierGroupId == -1 means max number of selected modifier are reached
                if (modifierGroupId == 0)
                {
                    PosClientMessageBox.Show(string.Format(UserMessages.ModifierInvalidForItem, _modifierItem.Name, orderItem.Description), MessageBoxButtonType.OK);
                    return;
                }
                else if (modifierGroupId == -1)
                {
                    PosClientMessageBox.Show(string.Format(UserMessages.NoMoreModifierSelectionsAllowed, _modifierItem.Name, orderItem.Description), MessageBoxButtonType.OK);
                    return;
                }

                // get s the matching elgible incluced modifier items
                var includedModifier = parentOrderItem.IncludedModifiers.FirstOrDefault(i => (i.IsIncluded || i.AutomaticallyAdd) && i.ItemId == _modifierItem.Id);

                // if the modifier selected is an included modifier, then do the conversational modifying flow
                if (includedModifier != null)
                {
                    HandleConversationalOrderModifierWhenSelectedModifierIsIncludedModifier(includedModifier, orderItem);
                }
                // other wise adding the modifier
                else
                {
                    HandleConversationalOrderModifierWhenSelectedModifierIsNotIncludedModifier(orderItem);
                }
            }

            /// <summary>
            /// Handles the scenario that the selected modifier is an included modifier of the parent order item (the item which this modifier is selected to apply to).
            /// Scenarios:
            ///     a. Regular included modifier
            ///         i. If the modifier already exists on the parent order item, remove the existing modifier first.
            ///         ii. Then add the selected modifier to the parent order item.
            ///     b. Automatically Add
            ///         i. If the modifier already existed on the parent order item, handle based on its current state:
            ///             - If the existing modifier applied a non Default ModifierCodeType (Add etc) 
            ///               and the pressed button does not refer to the Default Modifier Code (i.e. its behaviour is a
            ///               toggle Add/Remove).
            ///               then remove the existing modifier by applying the Requested modifier code to the existing order item.
            ///               or
            ///             - The existing and the requested modifier code Ids differ then
            ///               add the new modifier with the new Modifier Code Id and Modifier Group Id.
            ///             - The existing modifier has the requested modifier with the same Modifier Group Id and same Modifier Code Id.
            ///               then do nothing.
            ///     ii. If the modifier requested was not already applied to the parent order item, then add it.
            /// </summary>
            /// <param name="includedModifier"></param>
            /// <param name="parentOrderItem"></param>
            private void HandleConversationalOrderModifierWhenSelectedModifierIsIncludedModifier(ItemIncludedModifier includedModifier, OrderItem parentOrderItem)
            {
                if (includedModifier.AutomaticallyAdd)
                {
                    var existingOrderModifier = parentOrderItem.Modifiers.FirstOrDefault(i => i.ItemId == _modifierItem.Id);

                    // adding since it doesn't exist yet
                    if (existingOrderModifier == null)
                    {
                        HandleAddModifierWhenTheModifierIsAutomaticallyAddIncludedModifier(includedModifier, parentOrderItem);
                    }
                    // modifying
                    else
                    {
                        HandleRemoveExistingModifierWhenTheModifierIsAutomaticallyAddIncludedModifier(includedModifier, parentOrderItem, existingOrderModifier);                    
                    }
                }
                else // regular included modifier
                {
                    // Every existing copy of the modifier is removed before the new one is added.
                    // That keeps the item to a single instance of it.
                    var parentOrdertemModifiersThatHasTheSameModifier = parentOrderItem.Modifiers.Where(i => i.ItemId == _modifierItem.Id).ToList();

                    // this means the modifier already existed on the item, so we remove it first then we'll add the selected modifier later
                    if (parentOrdertemModifiersThatHasTheSameModifier.Count > 0)
                    {
                        // If the removal fails, the add is skipped, so the item is never left with
                        // two copies.
                        if (!HandleRemoveExistingModifierWhenTheModifierIsIncludedModifier(parentOrderItem, parentOrdertemModifiersThatHasTheSameModifier))
                        {
                            return;
                        }
                    }

                    HandleAddModifierWhenTheModifierIsIncludedModifier(includedModifier, parentOrderItem);
                }
            }

            private bool HandleAddModifierWhenTheModifierIsAutomaticallyAddIncludedModifier(ItemIncludedModifier includedModifier, OrderItem parentOrderItem)
            {
                var parentItem = Settings.Items.GetById(parentOrderItem.ItemId);

                if (!Settings.IsModifierValidForItem(_modifierItem, parentItem, true))
                {
                    PosClientMessageBox.Show(
                        string.Format(UserMessages.ModifierInvalidForItem, _modifierItem.Name, parentOrderItem.Description),
                        MessageBoxButtonType.OK);

                    return false;
                }

                // Auto-added modifiers are queued as included-only, using the group from the
                // included modifier entry rather than a looked-up group.
                if (!AddSelectedModifierToModifierDetails(parentOrderItem, Window._currentModifierCodeId, true, includedModifier.ModifierGroupId))
                {
                    _autoAddQueuingFailed = true;
                    SetLastFunctionResult(FunctionResult.Failure);
                    return false;
                }

                return true;
            }

            private bool HandleRemoveExistingModifierWhenTheModifierIsAutomaticallyAddIncludedModifier(ItemIncludedModifier includedModifier, OrderItem parentOrderItem, OrderItemModifier existingOrderModifier)
            {
                var existingModifierCodeId = existingOrderModifier.ModifierCodeId;
                var selectedModifierCodeId = Window._currentModifierCodeId;

                // When an item is added that is AutomaticallyAdd with the Default modifier code (+), then this item will be inserted with the Default modifier code.
                // If this item is then subsequently removed (by pressing the Default modifier code ()), then which modifier code will a copy of this modifier have?
                // -Should it apply the Default modifier code ()?
                // -Or should it reset back to the original added Default modifier code (+)?               
                // For the purpose of avoiding ambiguity,  we have decided on the following:
                // - When an AutomaticallyAdd item is added using the Default modifier code (+) button, then the resulting modifier will be inserted also with the Default modifier code.
                // - If that item is subsequently removed by pressing the Default modifier code button (), then that existing  with the Default code will subsequently be removed.
                // - If the same item is subsequently either added or removed with a modifier code of Add or Remove (or any other type other than Default), then ultimately 
                //   the final state of the modifier will be governed by that final modifier code.
                if (existingModifierCodeId == Pos.ModifierCode.Default.Id || selectedModifierCodeId == Pos.ModifierCode.Default.Id || (existingModifierCodeId != selectedModifierCodeId))
                {
                    List<OrderItemModifier> updatedOrderItemModifiers;
                    // The removal is sent to the service right away, but the replacement is only
                    // queued in _orderModifierDetails. If queuing the replacement fails
                    // afterwards, the removal stays in effect.
                    RemoveOrderItemModifiers(parentOrderItem, new OrderItemModifier[] { existingOrderModifier }, out updatedOrderItemModifiers);

                    try
                    {
                        // Nothing is sent if the removal leaves no updated modifiers.
                        if (updatedOrderItemModifiers.Any())
                        {
                            ClientInterface.RemoveModifiers(_order.Id, new OrderItemModifiers(updatedOrderItemModifiers));
                        }
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message, MessageBoxButtonType.OK);
                        return false;
                    }
                }
                
                // A new modifier is added only when the code changes. Pressing the same code
                // again, including Default, therefore works as a removal toggle.
                if (existingModifierCodeId != selectedModifierCodeId && !AddSelectedModifierToModifierDetails(parentOrderItem, selectedModifierCodeId, false, includedModifier.ModifierGroupId))
                {
                    _autoAddQueuingFailed = true;
                    SetLastFunctionResult(FunctionResult.Failure);
                    return false;
                }

                return true;
            }
        }
    }
}
