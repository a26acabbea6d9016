/*
 * Applies a chosen modifier item to the selected order items of the ordering screen. Adds are
 * queued by building modifier details, partly in _orderModifierDetails, while removals are sent
 * straight to the client through ClientInterface.RemoveModifiers. The handlers cover included
 * modifiers, conversational toggling, the plain modifier, normal adds and quick substitution, and
 * most of them call ValidateModifierCounts first to enforce a group's maximum. They share
 * _modifierItem, _order, _orderItems and the window's current modifier code and order quantity. A
 * ClientException is shown in a message box, and failures are reported through a bool return or
 * SetLastFunctionResult.
 */
using BRC= Syrator.Credit;
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Credit;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Hardware.BarCodeReader;
using Syrator.Hardware.Pager;
using Syrator.Integration.OrderEvents;
using Syrator.Integration.Queue;
using Syrator.Sms.Core;
using Syrator.Utilities.Common;
using Microsoft.Extensions.DependencyInjection;
using Payment;
using Payment.Common;
using Payment.ExternalProcessor;
using Pos.Common;
using Pos.CompCard.Core;
using Pos.Core;
using Pos.Hardware;
using Pos.Historical;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Hosting;
using Pos.Loyalty.Core;
using Pos.PrepaidItems;
using Pos.Register;
using Pos.Register.Data;
using Pos.Reports;
using Pos.State;
using Pos.State.Interfaces;
using Pos.State.Ordering;
using Pos.State.Processing;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.CustomControls;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using Pos.Windows.Ordering.ViewModels;

namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {

        #region Nested Classes

        private partial class OrderModifierTask : OrderingMainViewTask
        {
            #region Private methods

                private bool HandleAddModifierWhenTheModifierIsIncludedModifier(ItemIncludedModifier includedModifier, OrderItem parentOrderItem)
                {
                    // Starts from the modifier code the user picked on the window; it may be
                    // swapped for the No code below.
                    var modifierCode = Window._currentModifierCodeId;

                    var isModifierCodeTypeNo = CheckIfModifierCodeTypeIsNo(includedModifier, parentOrderItem);

                    var noModifierCode = Settings.ModifierCodes.Values.FirstOrDefault(i => !i.IsDeleted && i.Type == ModCodeType.No);

                    // Despite its name, this is true when the modifier item is on the parent item
                    // under any code, not only a No code.
                    var noModifierCodeExistsOnParentOrderItem = parentOrderItem.Modifiers.Any(i => i.ItemId == _modifierItem.Id);

                    var modifierCodeIsNoAndAlreadyExists = noModifierCodeExistsOnParentOrderItem && parentOrderItem.Modifiers.Any(i => i.ItemId == _modifierItem.Id && i.ModifierCodeId == modifierCode);

                    // The No code replaces the picked code only when a non-deleted No code exists,
                    // the included modifier is No-typed, and either the default code was picked or
                    // the same item is already on the parent with the picked code.
                    if (noModifierCode != null && isModifierCodeTypeNo && (modifierCode == Settings.Options.Ordering.DefaultModifierCodeId || modifierCodeIsNoAndAlreadyExists))
                    {
                        modifierCode = noModifierCode.Id;
                    }

                    // Skips the add only when the item is already on the parent, the code is 0 and
                    // a single quantity is ordered; in every other case a detail is queued.
                    if (!noModifierCodeExistsOnParentOrderItem || modifierCode != 0 || Window.OrderQuantity > 1)
                    {
                        AddSelectedModifierToModifierDetails(parentOrderItem, modifierCode);
                    }

                    // Returns true even when nothing was queued, so the caller treats the skip as
                    // handled.
                    return true;
                }

                private bool HandleRemoveExistingModifierWhenTheModifierIsIncludedModifier(OrderItem parentOrderItem, List<OrderItemModifier> existingOrderModifiers)
                {
                    var noModifierCode = Settings.ModifierCodes.Values.FirstOrDefault(i => !i.IsDeleted && i.Type == ModCodeType.No);
                    // Looks for this modifier item on the parent under the No code; with no No
                    // code defined, it matches entries whose code id is null-compared and normally
                    // finds none.
                    var noCodeModifierWithModifierItemIdExistingOnOrderItem = parentOrderItem.Modifiers.FirstOrDefault(x => x.ItemId == _modifierItem.Id && x.ModifierCodeId == (noModifierCode?.Id));

                    // No-coded entries are subtracted in ValidateModifierCounts, so dropping one
                    // takes up a slot again; the group maximum is checked before removing it.
                    if (noCodeModifierWithModifierItemIdExistingOnOrderItem != null
                        && !ValidateModifierCounts(parentOrderItem, noCodeModifierWithModifierItemIdExistingOnOrderItem.ModifierGroupId))
                    {
                        return false;
                    }

                    // The helper may revise which modifiers are actually removed, and only its
                    // revised list is sent to the client.
                    RemoveOrderItemModifiers(parentOrderItem, existingOrderModifiers, out List<OrderItemModifier> revisedModifiersToRemove);

                    try
                    {
                        // An empty revised list makes no client call and still counts as success.
                        if (revisedModifiersToRemove.Any())
                        {
                            ClientInterface.RemoveModifiers(_order.Id, new OrderItemModifiers(revisedModifiersToRemove));
                        }

                        return true;
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                        return false;
                    }
                }

                /// <summary>
                /// Toggles the modifier item on the selected order item: it is added when absent,
                /// and every copy of it is removed when present.
                /// </summary>
                private void HandleConversationalOrderModifierWhenSelectedModifierIsNotIncludedModifier(OrderItem selectedOrderItem)
                {
                    var existingOrderModifiers = selectedOrderItem.Modifiers.Where(m => m.ItemId == _modifierItem.Id).ToList();

                    if (existingOrderModifiers.Count == 0)
                    {
                        var orderModifierDetails = CreateOrderModifierDetailsWhenAddingModifierToAnItem(selectedOrderItem, _modifierItem, Window._currentModifierCodeId, Window.OrderQuantity);

                        // A null or empty detail list is reported as out of stock, and nothing is
                        // sent to the client.
                        if (orderModifierDetails is null || !orderModifierDetails.Any())
                        {
                            SetLastFunctionResult(FunctionResult.OutOfStock);
                            return;
                        }

                        try
                        {
                            ClientInterface.OrderModifiers(_order.Id, orderModifierDetails);
                        }
                        catch (ClientException ex)
                        {
                            PosClientMessageBox.Show(ex.Message);
                        }

                        // Returns after the add, even when it failed, so an add never falls
                        // through to the removal below.
                        return;
                    }

                    // Removes every existing copy of the item whatever its modifier code.
                    RemoveOrderItemModifiers(selectedOrderItem, existingOrderModifiers, out List<OrderItemModifier> revisedModifiersToRemove);
                    try
                    {
                        if (revisedModifiersToRemove.Any())
                        {
                            ClientInterface.RemoveModifiers(_order.Id, new OrderItemModifiers(revisedModifiersToRemove));
                        }
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                    }
                }

                private void HandlePlainModifier()
                {
                    // Only the first selected order item is handled in plain mode.
                    var orderItem = _orderItems.FirstOrDefault();
                    var orderItemItem = Settings.Items.GetById(orderItem.ItemId);

                    if (!Settings.IsModifierValidForItem(_modifierItem, orderItemItem))
                    {
                        PosClientMessageBox.Show(
                            string.Format(UserMessages.ModifierInvalidForItem, _modifierItem.Name, orderItem.Description), 0);
                        return;
                    }

                    // True when a modifier already on the item has ClearsAllOtherModifiers set;
                    // this chooses which included modifiers are re-added below.
                    var parentOrderItemClearsModifiers = orderItem.Modifiers.Any(x => Settings.Items.GetById(x.ItemId)?.ClearsAllOtherModifiers ?? false);
                    var modifierItemExistsOnOrderItem = orderItem.Modifiers.Any(m => m.ItemId == _modifierItem.Id);

                    var includedAutoAddModifiers = new List<Item>();
                    if (parentOrderItemClearsModifiers)
                    {
                        // In clearing mode, every automatically added included modifier that is
                        // not itself plain is queued again.
                        var modifiers = orderItemItem.IncludedModifiers.Where(x => x.AutomaticallyAdd && !x.Plain).Select(x => Settings.Items.GetById(x.ItemId));
                        includedAutoAddModifiers.AddRange(modifiers);
                    }
                    else if (orderItemItem?.ModifierGroups != null)
                    {
                        // All is true for an empty list too, so an item with no included modifiers
                        // also takes this branch.
                        var modCodeRequiredOverConfigs = orderItemItem.IncludedModifiers.All(m => m.Plain == false);
                        if (modCodeRequiredOverConfigs)
                        {
                            foreach (var itemGroup in orderItemItem.ModifierGroups.GroupBy(x => x.ModifierGroupId))
                            {
                                var modGroup = Settings.ModifierGroups.GetById(itemGroup.Key);
                                sbyte modifierMinimum = modGroup.Minimum;
                                // For each group, takes the included or auto-added entries up to
                                // the group's Minimum and keeps only the auto-added ones. Example:
                                // with minimum 2 and entries A (included), B (auto) and C (auto),
                                // the take keeps A and B, and only B is queued.
                                var modifiers = orderItemItem.IncludedModifiers.Where(x => x.ModifierGroupId == itemGroup.Key).Where(x => x.IsIncluded || x.AutomaticallyAdd).Take(modifierMinimum).Where(x => x.AutomaticallyAdd).Select(x => Settings.Items.GetById(x.ItemId)).ToList();
                                includedAutoAddModifiers.AddRange(modifiers);
                            }
                        }
                    }

                    // Modifiers whose item is one of the item's plain included modifiers are kept
                    // on the order item; everything else is removed.
                    var plainModIds = orderItemItem.IncludedModifiers.Where(x => x.Plain).Select(x => x.ItemId).ToList();
                    var orderItemModifiersToRemove = new Helper.OrderItemModifiersHelper(Settings, _order);
                    var modifierSubAndForPairs = orderItemModifiersToRemove.GetModifierSubAndForPairs(orderItem.Modifiers, Settings.ModifierCodes);
                    var modifierPairsWithPlain = orderItemModifiersToRemove.GetModifierPairsWithOnePlainModifier(modifierSubAndForPairs);
                    // Sub/for pairs that contain one plain modifier are added to the removals, and
                    // Distinct drops entries found by both rules.
                    var existingOrderModifiersToRemove = new OrderItemModifiers(orderItem.Modifiers.Where(oim => plainModIds.Contains(oim.ItemId) == false).Concat(modifierPairsWithPlain).Distinct().ToList());

                    foreach (var includedItem in includedAutoAddModifiers)
                    {
                        try
                        {
                            // Each re-added included modifier is queued with the current code; one
                            // that fails is skipped so the rest still go in.
                            AddSelectedModifierToModifierDetails(orderItem, Window._currentModifierCodeId, false, null, includedItem);
                        }
                        catch (Exception)
                        {
                            //if the modifier fails validation just don't add it
                        }
                    }
                    // The plain modifier itself is queued only if it is not already on the item
                    // and no clearing modifier is present.
                    if (!modifierItemExistsOnOrderItem && !parentOrderItemClearsModifiers)
                    {
                        AddSelectedModifierToModifierDetails(orderItem, Window._currentModifierCodeId, false);
                    }

                    try
                    {
                        // Removals go to the client after the adds above have been queued, and an
                        // empty set makes no call.
                        if (existingOrderModifiersToRemove.Any())
                        {
                            ClientInterface.RemoveModifiers(_order.Id, existingOrderModifiersToRemove);
                        }
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                    }
                }

                /// <summary>
                /// Queues one modifier detail per selected order item in _orderModifierDetails,
                /// after checking that the modifier fits the item and that its group has room.
                /// </summary>
                private void HandleOrderModifier()
                {
                    foreach (var selectedOrderItem in _orderItems)
                    {
                        var orderItemItem = Settings.Items.GetById(selectedOrderItem.ItemId);
                        if (!Settings.IsModifierValidForItem(_modifierItem, orderItemItem))
                        {
                            PosClientMessageBox.Show(
                                string.Format(UserMessages.ModifierInvalidForItem, _modifierItem.Name, selectedOrderItem.Description), 0);
                            // A failure stops the whole loop, so details already queued for
                            // earlier items stay queued and later items are not handled.
                            return;
                        }

                        var modifierGroupId = Settings.GetContainingModifierGroupForItem(_modifierItem, orderItemItem);

                        if (!ValidateModifierCounts(selectedOrderItem, modifierGroupId))
                        {
                            return;
                        }
                        var modifierCode = Window._currentModifierCodeId;
                        // Works on a clone, so building the modifier leaves the item in the
                        // selection unchanged.
                        var orderItem = selectedOrderItem.Clone();
                        // Builds a single unit of the modifier; a null result means it could not
                        // be ordered and is reported as out of stock.
                        var orderItemModifier = OrderingFunctionHelper.CreateOrderModifier(_order, orderItem, _modifierItem, 1, modifierCode, modifierGroupId);
                        if (orderItemModifier == null)
                        {
                            SetLastFunctionResult(FunctionResult.OutOfStock);
                            return;
                        }

                        var modifierCodes = Settings.ModifierCodes;
                        // The default code id is resolved to the built-in default code, and any
                        // other id is looked up in settings, which may yield null.
                        var orderModifierModifierCode = modifierCode == Pos.ModifierCode.Default.Id ? Pos.ModifierCode.Default : modifierCodes.GetById(modifierCode);
                        var newModifierPrice = orderItemModifier.Price;
                        // A Double-coded modifier takes the price of the most recent (highest Id)
                        // non-deleted AddOn-coded modifier on the item. It keeps its own price
                        // when there is none.
                        if (orderModifierModifierCode?.Type == ModCodeType.Double)
                        {
                            var lastExistingModifierForDouble = orderItem.Modifiers
                                .Where(i => !i.Deleted).OrderBy(i => i.Id)
                                .LastOrDefault(i => modifierCodes.GetById(i.ModifierCodeId)?.Type == ModCodeType.AddOn);
                            if (lastExistingModifierForDouble != null)
                            {
                                newModifierPrice = lastExistingModifierForDouble.Price;
                            }
                        }

                        var orderModifierDetail = new OrderModifierDetail((orderItem.Id), _modifierItem.Id, orderItemModifier.Description, newModifierPrice, orderItemModifier.ModifierGroupId, modifierCode, orderItemModifier.Modifiers);
                        _orderModifierDetails.Add(orderModifierDetail);
                    }
                }

                /// <summary>
                /// True only when the option is on, exactly one modifier is selected in the order
                /// list and the current code is the configured default.
                /// </summary>
                private bool IsModifierQuickSubstitutionEnabled()
                {
                    return Settings.Options.Ordering.EnableModifierQuickSubstitution
                           && Window.OrderList.GetSelectedModifiers().Count == 1
                           && Window._currentModifierCodeId == Settings.Options.Ordering.DefaultModifierCodeId;
                }

                /// <summary>
                /// Removes the single selected modifier so the caller can add the new one in its
                /// place. Returns false whenever nothing was removed or the removal failed.
                /// </summary>
                private bool PrepareForModifierQuickSubstitution(OrderItem selectedOrderItem, int newModifierGroupId)
                {
                    var modifierList = Window.OrderList.GetSelectedModifiers();
                    // The selection is re-read here, so a change since
                    // IsModifierQuickSubstitutionEnabled is still caught.
                    if (modifierList.Count != 1)
                    {
                        return false;
                    }

                    var selectedModifier = modifierList[0];
                    var modifierGroup = Settings.ModifierGroups.GetById(selectedModifier.ModifierGroupId);

                    // A swap within the same group frees the slot it uses, so counts are checked
                    // only when the new modifier belongs to a different group.
                    if (selectedModifier.ModifierGroupId != newModifierGroupId)
                    {
                        // Whether a cross-group swap is allowed depends on the selected modifier's
                        // current group, not the new one.
                        if (!modifierGroup.AllowSubstitutionAcrossGroups)
                        {
                            PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.SelectAppropriateModifier);
                            return false;
                        }

                        if (!ValidateModifierCounts(selectedOrderItem, newModifierGroupId))
                        {
                            return false;
                        }
                    }

                    RemoveOrderItemModifiers(selectedOrderItem, modifierList.Select(m => m), out List<OrderItemModifier> revisedModifiersToRemove);

                    try
                    {
                        if (revisedModifiersToRemove.Any())
                        {
                            ClientInterface.RemoveModifiers(_order.Id, new OrderItemModifiers(revisedModifiersToRemove));
                        }
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                        return false;
                    }

                    return true;
                }

                /// <summary>
                /// The returned collection is ignored by every caller here; only the revised out
                /// list is used to call the client.
                /// </summary>
                private OrderItemModifiers RemoveOrderItemModifiers(OrderItem orderItem, IEnumerable<OrderItemModifier> orderItemModifiersToRemove, out List<OrderItemModifier> revisedModifiersToRemove)
                {
                    return OrderingFunctionHelper.RemoveOrderItemModifiers(orderItem, orderItemModifiersToRemove, Settings, out revisedModifiersToRemove);
                }

                /// <summary>
                /// Returns false after showing a message when adding Window.OrderQuantity more
                /// modifiers would exceed the group's Maximum.
                /// </summary>
                private bool ValidateModifierCounts(OrderItem orderItem, int modifierGroupId)
                {
                    // exclude ModCode != Type of No because they don't count as an open slot to validate against
                    var modifierCnt = State.CalculateModifiersCount(orderItem, modifierGroupId);
                    // The group settings and No-coded modifiers are read from Settings and from
                    // PosWindowsClient.ClientInterface respectively.
                    var itemModifierGroup = Settings.ModifierGroups.GetById(modifierGroupId);
                    var noModifierCodeModifiers = PosWindowsClient.ClientInterface.GetItemModifiersByCodeGroup(orderItem.Modifiers, ModCodeType.No, modifierGroupId).Select(m => m.Id).ToList();
                    var orderItemItem = PosWindowsClient.ClientInterface.Items.GetById(orderItem.ItemId);

                    //if the modifier already on the order item removes all other modifiers then we account for the "plain" modifiers that may be added on
                    var includedPlain = Settings.Items.GetById(orderItem.ItemId).IncludedModifiers.Where(im => im.Plain);

                    // When a clearing modifier is on the item and the item has plain included
                    // modifiers, only plain included entries of this group are counted as taken.
                    // Otherwise all included entries of the group are counted, skipping auto-added
                    // ones and those in the No list.
                    if (orderItem.Modifiers.Any(x => Settings.Items.GetById(x.ItemId)?.ClearsAllOtherModifiers ?? false) && includedPlain.Any())
                    {
                        modifierCnt += orderItemItem.IncludedModifiers.Where(i => i.Plain && i.ModifierGroupId == modifierGroupId && noModifierCodeModifiers.Contains(i.ItemId) == false && i.IsIncluded && i.AutomaticallyAdd == false).Count();
                    }
                    else
                    {
                        modifierCnt += orderItemItem.IncludedModifiers.Where(i => i.ModifierGroupId == modifierGroupId && noModifierCodeModifiers.Contains(i.ItemId) == false && i.IsIncluded && i.AutomaticallyAdd == false).Count();
                    }

                    // Each No-coded modifier frees one slot, as the existing note explains.
                    modifierCnt -= noModifierCodeModifiers.Count;

                    // A missing group or a Maximum of 0 means no limit, and the check passes.
                    if (itemModifierGroup != null && itemModifierGroup.Maximum != 0)
                    {
                        // Rejects a group that is already full before the new quantity is
                        // considered.
                        if (modifierCnt >= itemModifierGroup.Maximum)
                        {
                            PosClientMessageBox.Show(UserMessages.NoMoreModifierSelectionsAllowed);
                            return false;
                        }

                        // Example: with Maximum 3 and a count of 2, a quantity of 1 gives 3 and
                        // passes, but a quantity of 2 gives 4 and is rejected.
                        modifierCnt += Window.OrderQuantity;

                        if (modifierCnt > itemModifierGroup.Maximum)
                        {
                            PosClientMessageBox.Show(UserMessages.NoMoreModifierSelectionsAllowed);
                            return false;
                        }
                    }

                    return true;
                }
                
                #endregion

        }
        #endregion
    }
}
