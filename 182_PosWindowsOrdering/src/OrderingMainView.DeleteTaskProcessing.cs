/*
 * Deletes whatever the operator has selected on the current order, in a deletion task nested
 * inside the ordering window. Execute tries each kind of selection in a fixed order: deposits,
 * donations, payments, discounts, promotions, surcharges, modifiers, then order entries. The first
 * handler that returns a non-null result decides the function result and ends the run. The
 * handlers share the task's _order, the window's current selection and _approverEmployeeId, which
 * starts as the current employee and is replaced when a permission check asks for an approver.
 * Entry deletion expands combos, gets permission and a void reason for sent items, and deactivates
 * prepaid items before removing anything. It also removes comp card discounts before handing the
 * ids to DeleteSentItems or DeleteUnsentItems.
 */
namespace Pos.Windows.Ordering
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Security.Permissions;
    using System.Windows;
    using Syrator;
    using Syrator.Credit.Core;
    using Syrator.FeatureFlags.Abstractions;
    using Syrator.Hardware.BarCodeReader;
    using Syrator.Hardware.Msr;
    using Syrator.Hardware.Pager;
    using Syrator.Hardware.PaymentDevice.Core;
    using Syrator.Integration.OrderEvents;
    using Syrator.Sms.Core;
    using Microsoft.Extensions.Logging;
    using Payment;
    using Payment.Common;
    using Payment.ExternalProcessor;
    using Pos.Common.Mvvm;
    using Pos.CompCard.Core;
    using Pos.Geocoding;
    using Pos.Hardware;
    using Pos.InStoreClientService.Hosting;
    using Pos.Loyalty.Core;
    using Pos.PrepaidItems;
    using Pos.Security;
    using Pos.State.Data;
    using Pos.Windows.Controls;
    using Pos.State.Ordering;
    using Pos.Windows.Common;
    using Pos.Windows.Exceptions;
    using Pos.Windows.Interfaces;
    using Pos.Windows.Ordering.Resources;
    using Pos.Windows.Ordering.Scripting;
    using Pos.Windows.Ordering.Service;
    using Pos.Windows.Ordering.Tasks;
    using Pos.Windows.Ordering.ViewModels;
    using FunctionResult = Common.FunctionResult;
    using IClientFunctionProvider = Scripting.IFunctionProvider;
    using PosClientMessageBox = Pos.Windows.PosClientMessageBox;

    /// <summary>
    /// OrderingMainView
    /// </summary>
    public partial class OrderingMainView : PosMainWindow, IFunctionProvider, IOrderingMainView, IFunctionProvider2, IControlClickHandler
    {
        /// <summary>
        /// DeleteTask
        /// </summary>
        /// <seealso cref="Pos.Windows.Ordering.OrderingMainView.OrderingMainViewTask" />
        protected partial class DeleteTask : OrderingMainViewTask
        {
            /// <summary>
            /// Removes entries that were never sent. First it reverses outside effects one entry at
            /// a time: a loyalty item with a card number has its card activation voided, and an
            /// electronic gift card is voided through the payment redirector. Then every id goes to
            /// the client in one RemoveItems call. The first failure shows a message or returns
            /// false before the RemoveItems call, so nothing is removed on the client in that case.
            /// </summary>
            private bool DeleteUnsentItems(IdList itemsToRemove, OrderItemAdditionalDataChange[] orderItemChanges)
            {
                foreach (var id in itemsToRemove)
                {
                    var orderEntry = _order.Entries.GetById(id, 50.0160m);
                    // Entry types other than Item and GiftCardItem need no outside void here; they
                    // are still removed in the batch call below.
                    switch (orderEntry.Type)
                    {
                        case OrderEntryType.Item:
                            var orderItem = (OrderItem)orderEntry;
                            var item = Settings.Items.GetById(orderItem.ItemId);

                            if (item is not null && item.IsLoyaltyItem && !string.IsNullOrEmpty(orderItem.CardNumber))
                            {
                                // Only the card number is filled in, because that is all the order
                                // item carries for the card.
                                var giftCard = new GiftCard(orderItem.CardNumber, string.Empty, string.Empty, string.Empty);
                                try
                                {
                                    // When no loyalty service is present, nothing is voided and
                                    // the deletion goes on.
                                    _loyaltyService?.VoidActivateCard(giftCard, _order);
                                }
                                catch (LoyaltyException ex)
                                {
                                    PosClientMessageBox.Show(ex.Message);
                                    return false;
                                }
                            }
                            break;

                        case OrderEntryType.GiftCardItem:
                            var giftCardPayment = (OrderGiftCard)orderEntry;
                            // Electronic gift card
                            var result = _paymentServiceRedirector?.GiftCardVoid(_order, giftCardPayment);

                            // The comparison is with false on purpose: a null result, which
                            // happens when there is no redirector, counts as success and the loop
                            // goes on.
                            if (result == false)
                            {
                                return false;
                            }
                            
                            break;
                    }
                }

                // Remove Items and refund electronic gift card
                try
                {
                    // One call removes every id together. orderItemChanges is null unless prepaid
                    // items were deactivated first.
                    ClientInterface.RemoveItems(_order.Id, itemsToRemove, orderItemChanges);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Executes this instance.
            /// </summary>
            public void Execute()
            {
                // If the task cannot run, it records a failure without touching any selection.
                if (CanExecute() == false)
                {
                    SetLastFunctionResult(FunctionResult.Failure);
                }
                else
                {
                    // The current employee is the default approver; the permission checks in the
                    // handlers overwrite this field through their out parameter.
                    _approverEmployeeId = ClientInterface.CurrentEmployeeId;

                    // The order decides priority. For example, with a donation and an item both
                    // selected, ProcessDonations returns a value first and the item stays on the
                    // order. ProcessOrderEntries returns a plain bool, so the last entry always
                    // gives a value, and a function result is always set.
                    foreach (var processFunc in new Func<bool?>[]
                    {
                        ProcessDeposits,
                        ProcessDonations,
                        ProcessPayments,
                        ProcessDiscounts,
                        ProcessPromotions,
                        ProcessSurcharges,
                        ProcessModifiers,
                        () => ProcessOrderEntries()
                    })
                    {
                        var result = processFunc();

                        // A null result means nothing of that kind was selected, so the next
                        // handler is tried.
                        if (result.HasValue)
                        {
                            SetLastFunctionResult(result.Value ? FunctionResult.Success : FunctionResult.Failure);
                            // On failure the loop stops and the surcharge is left as it was.
                            if (result.Value == false)
                            {
                                break;
                            }

                            // Only a successful deletion resets the non-cash adjustment surcharge
                            // for the order, and then the loop stops.
                            ResetNonCashAdjustmentSurcharge(_order.Id);
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Collects every live descendant of a combo component. These are the order items whose
            /// CompositeOrderItemId is the parent's id and that are neither cleared nor deleted,
            /// plus the parent's modifiers that are not deleted. The method then recurses into each
            /// of them. Union drops duplicates, so a node reached twice appears once. The
            /// intermediate sequences are deferred LINQ queries that are enumerated again on the
            /// final Union.
            /// </summary>
            private List<OrderItemBase> GetComboComponentsResursive(OrderItemBase parent)
            {
                var items = _order.Entries.Items.Where(x => x.CompositeOrderItemId == parent.Id && !x.Cleared && !x.Deleted).Select(x => (OrderItemBase)x);
                var modifiers = parent.Modifiers.Where(x => !x.Deleted);
                var materialized = items.Union(modifiers);
                var children = materialized.SelectMany(x => GetComboComponentsResursive(x));

                return materialized.Union(children).ToList();
            }

            /// <summary>
            /// Finds the entry a deletion should act on when whole combos are highlighted. For an
            /// order item it returns the composite parent if the order holds one, otherwise the
            /// item itself. It goes up one level only, not to the top of a deeper chain. For any
            /// other OrderItemBase, it finds the entry whose modifier list holds the child's id and
            /// resolves that entry. Anything else, such as a gift card entry or a modifier with no
            /// owner, gives null.
            /// </summary>
            private OrderItem GetComboParentRecursive(ObjectBaseInt32 child)
            {
                if (child is OrderItem orderItem)
                {
                    // If an entry with the parent id exists but is not an OrderItem, the "as" cast
                    // yields null, and the item itself is returned.
                    var compositeParent = _order.Entries.Where(x => x.Id == orderItem.CompositeOrderItemId).Select(x => x as OrderItem).FirstOrDefault();

                    if (compositeParent is not null)
                    {
                        return compositeParent;
                    }

                    return orderItem;
                }

                // OrderItem is tested above, so this branch sees only other OrderItemBase kinds,
                // such as the modifiers listed on an item.
                if (child is OrderItemBase)
                {
                    // Scans every item-like entry's modifiers for the child's id; the owner may
                    // itself be a modifier, which the recursive call resolves in turn.
                    var owningEntry = _order.Entries.Where(x => x is OrderItemBase).Where(x => (x as OrderItemBase).Modifiers.Select(y => y.Id).Contains(child.Id)).FirstOrDefault();

                    if (owningEntry is not null)
                    {
                        return GetComboParentRecursive(owningEntry);
                    }
                }

                return null;
            }

            /// <summary>
            /// Asks the operator for a void reason and returns its id. It returns 0 when no reasons
            /// that are not deleted exist, when the dialog is dismissed, or when the selected value
            /// is not an int. The caller treats 0 as a cancel, so sent items cannot be voided while
            /// no void reason is configured.
            /// </summary>
            private int GetVoidReason()
            {
                var voidReasonId = 0;
                var voidReasons = Settings.VoidReasons.Values.Where(i => !i.IsDeleted).ToArray();

                if (voidReasons.Any())
                {
                    var dlg = new ButtonChooserDlg
                    {
                        ShowOKButton = false,
                        Title = @"Please select a Reason"
                    };
                    // Buttons are sorted by reason name, and each one carries the reason id as its
                    // value, which is read back as SelectedItem.
                    foreach (var t in voidReasons.OrderBy(i => i.Name))
                    {
                        dlg.ButtonChoices.Add(new ButtonChoice(t.Name, t.Id));
                    }

                    if (dlg.Show())
                    {
                        if (dlg.SelectedItem is not null && dlg.SelectedItem is int)
                        {
                            voidReasonId = (int)dlg.SelectedItem;
                        }
                    }
                }

                return voidReasonId;
            }

            /// <summary>
            /// Payments cannot be removed from a closed order. Removing them needs the
            /// DeletePayments permission, and the payment service then decides the final result.
            /// </summary>
            private bool? ProcessPayments()
            {
                var payments = Window.GetSelectedPayments();

                // No selected payments means this handler does not apply.
                if (payments.Length == 0)
                {
                    return null;
                }

                if (_order.Closed)
                {
                    PosClientMessageBox.Show(UserMessages.CannotRemovePaymentsFromClosedOrder);
                    return false;
                }

                if(OrderingFunctionHelper.CheckForPermission(SecurityLevelType.DeletePayments, out _approverEmployeeId) != CheckForPermissionResult.Success)
                {
                    return false;
                }

                return _paymentService.RemovePayments(payments, _order);
            }

            /// <summary>
            /// Selected deposits go straight to the payment service. This handler has no
            /// closed-order step or permission step.
            /// </summary>
            private bool? ProcessDeposits()
            {
                var deposits = Window.GetSelectedDeposits();

                if (deposits.Count==0)
                {
                    return null;
                }

                return _paymentService.RemoveDeposits(deposits, _order);
            }

            /// <summary>
            /// Removes the selected discounts from an open order once DeleteDiscounts permission is
            /// granted. It gives the loyalty provider or the external payment service a chance to
            /// void or refuse first, and the whole removal is rejected if the selection contains a
            /// system-generated discount.
            /// </summary>
            private bool? ProcessDiscounts()
            {
                var discounts = Window.GetSelectedDiscounts();

                if (discounts.Count == 0)
                {
                    return null;
                }

                if (_order.Closed)
                {
                    PosClientMessageBox.Show(UserMessages.RemoveDiscountsFromClosedOrder);
                    return false;
                }

                if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.DeleteDiscounts, out _approverEmployeeId) != CheckForPermissionResult.Success)
                {
                    return false;
                }

                var discountIds = new IdList();
                foreach (var discount in discounts)
                {
                    // One system-sourced discount in the selection aborts the whole removal before
                    // any id is sent. Quantity discounts are the exception and may be removed by
                    // hand.
                    if (Pos.State.DiscountHelper.IsSystemSource(discount.Source) && discount.Source != DiscountSource.Quantity)
                    {
                        PosClientMessageBox.Show(UserMessages.RemoveSystemGeneratedDiscount);
                        return false;
                    }
                    discountIds.Add(discount.Id);
                }
                
                // An external loyalty provider voids the rewards first. Only when there is none
                // does an initialized external payment service get a say. That check happens only
                // for orders with a customer account number, and an explicit false refusal aborts.
                if (_loyaltyService?.UsingExternalLoyaltyProvider() is true)
                {
                    try
                    {
                        _loyaltyService?.VoidRewards(_order, discountIds);
                    }
                    catch (LoyaltyException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                        return false;
                    }
                }
                else if (_externalPaymentService?.IsInitialized is true)
                {
                    if (!string.IsNullOrEmpty(_order.CustomerAccountNumber))
                    {
                        if (_externalPaymentService?.CanRemoveDiscounts(_order, discounts) == false)
                        {
                            return false;
                        }
                    }
                }

                //Remove Compcard discounts  
                if (discounts.Any(x => x.Source == DiscountSource.CompCard))
                {
                    _compCardService?.VoidDiscounts(_order, discountIds);
                }
                // Only a ClientException from the removal is caught and shown; the handler then
                // reports failure.
                try
                {
                    ClientInterface.RemoveDiscounts(_order.Id, discountIds);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Removes the selected donations from an open order once DeleteDonations permission is
            /// granted. The approving employee is recorded with the removal.
            /// </summary>
            private bool? ProcessDonations()
            {
                var donations = Window.GetSelectedDonations();

                if (donations.Count == 0)
                {
                    return null;
                }

                if (_order.Closed)
                {
                    PosClientMessageBox.Show(UserMessages.RemoveDonationsFromClosedOrder);
                    return false;
                }

                if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.DeleteDonations, out _approverEmployeeId) != CheckForPermissionResult.Success)
                {
                    return false;
                }

                var donationIds = donations.ToIdList(i => i.Id);

                try
                {
                    // _approverEmployeeId is the employee returned by the permission check, or the
                    // current employee set in Execute.
                    ClientInterface.RemoveDonations(_order.Id, _approverEmployeeId, donationIds);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return false;
                }

                return true;
            }
            /// <summary>
            /// Removes the selected modifiers, one parent item at a time. An item that has been
            /// sent and is not being edited blocks the whole removal. The ids to remove are worked
            /// out on a cloned parent and gathered into one set, so that a single client call
            /// removes them all.
            /// </summary>
            private bool? ProcessModifiers()
            {
                var modifiersToRemove = new OrderItemModifiers();
                var selectedModifiers = Window.GetSelectedModifiers().ToList();

                if (selectedModifiers.Count > 0)
                {
                    if (_order.Closed)
                    {
                        PosClientMessageBox.Show(UserMessages.YouCannotVoidItemsOnAClosedOrder);
                        return false;
                    }
                }
                else
                {
                    return null;
                }

                foreach (var modifier in selectedModifiers)
                {
                    // The parent is found through ParentEntryId, and the helper works on the
                    // object returned by Clone rather than on the order's own item.
                    var orderItem = _order.GetOrderItemBaseById(modifier.ParentEntryId, 50.0160m).Clone();
                    if (orderItem is OrderItem item && item.Sent && !item.IsEditing)
                    {
                        PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.CantRemoveModifiersForSentOrder);
                       return false;
                    }

                    // The whole selection is passed for each parent. Whatever the helper leaves
                    // out of the remaining list counts as removed. For example, a parent with
                    // modifiers A, B and C, with A and B selected, leaves C remaining, so A and B
                    // are added. The second pass for B adds nothing new because of the Contains
                    // check.
                    var remainingModifiers = OrderingFunctionHelper.RemoveOrderItemModifiers(orderItem, selectedModifiers, Settings, out var removedModifiers);
                    modifiersToRemove.AddRange(orderItem.Modifiers.Where(x => !remainingModifiers.Contains(x) && !modifiersToRemove.Contains(x)));
                }


                try
                {
                    // If nothing resolved to removable, no client call is made, but the handler
                    // still reports success.
                    if (modifiersToRemove.Any())
                    {
                        ClientInterface.RemoveModifiers(_order.Id, modifiersToRemove);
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
            /// Deletes the selected order entries. Without a selection it falls back to the last
            /// item the window added, or else the most recent active unsent item. When whole combos
            /// are highlighted, each selected entry is widened to its combo parent, and a set
            /// merges duplicates. The result is one deletion: a void for sent items or a plain
            /// removal for unsent ones.
            /// </summary>
            private bool ProcessOrderEntries()
            {
                var selectedEntries = Window.GetSelectedEntries();
                // These two display settings decide below whether a selection is widened to its
                // combo parent and whether that parent is split into its consolidated entries.
                var highlightEntireCombo = Window.GetOrderList().SourceControl.HighlightEntireCombo;
                var consolidateLikeItems = Window.GetOrderList().SourceControl.ConsolidateLikeItems;

                if (selectedEntries.Count == 0)
                {
                    if (_order.Closed)
                    {
                        PosClientMessageBox.Show(UserMessages.VoidItemsOnClosedOrder);
                        return false;
                    }

                    // No items were selected. Choose the most recent item to delete
                    int mostRecentId = Window._lastOrderItemId;

                    // -1 is the window's marker for "no last item". A last item that is deleted,
                    // cleared or voided is turned back into -1 so the fallback below runs.
                    if (mostRecentId != -1)
                    {
                        var lastOrderItem = _order.GetOrderItemById(mostRecentId, 50.0160m);

                        if (lastOrderItem is not null)
                        {
                            if (lastOrderItem.Deleted || lastOrderItem.Cleared || lastOrderItem.Voided)
                            {
                                mostRecentId = -1; // -1 means the item was not found/already deleted
                            }
                        }
                    }

                    if (mostRecentId == -1)
                    {
                        // Second fallback: the most recent active item that has not yet been sent.
                        var lastUnsentItem = _order.Entries.GetMostRecentActiveUnsentItem(true);

                        if (lastUnsentItem is not null)
                        {
                            mostRecentId = lastUnsentItem.Id;
                        }
                    }

                    if (mostRecentId == -1)
                    {
                        PosClientMessageBox.Show(UserMessages.SelectItemToDelete);
                        return false;
                    }

                    var entry = _order.Entries.GetById(mostRecentId, 50.0160m);
                    if (entry is null)
                    {
                        PosClientMessageBox.Show(UserMessages.SelectItemToDelete);
                        return false;
                    }

                    // Checked again here, because the id from the fallback path is looked up fresh
                    // from the entries.
                    if (entry is OrderItem orderItem)
                    {
                        if (orderItem.Deleted || orderItem.Cleared)
                        {
                            PosClientMessageBox.Show(UserMessages.ItemAlreadyDeleted);
                            return false;
                        }
                    }

                    selectedEntries.Add(entry);
                }

                var entriesToRemove = new IdList();
                var voidItemPresent = false;
                var prepaidItemsToDeactivate = new List<OrderItem>();

                // A set is used because several selected entries can map to the same combo parent
                // or repeat the same selection; each entry is then processed once.
                var entriesToProcess = new HashSet<OrderEntry>();
                foreach (var entry in selectedEntries)
                {
                    // For a standalone order item this returns the item itself, so with combo
                    // highlighting on, the item simply maps to itself.
                    OrderItem comboParent = GetComboParentRecursive(entry);
                    OrderEntries entries = null;

                    if (highlightEntireCombo && comboParent is not null)
                    {
                        if (consolidateLikeItems)
                        {
                            entries = Window.OrderList.GetSplitOrderEntries(new() { comboParent });
                        }
                        else
                        {
                            entries = new() { comboParent };
                        }
                    }
                    else
                    {
                        // Without a combo parent, the whole selection is added; the set absorbs
                        // the repeats over the loop.
                        entries = selectedEntries;
                    }

                    foreach (var each in entries)
                    {
                        entriesToProcess.Add(each);
                    }
                }


                foreach (OrderEntry entry in entriesToProcess)
                {
                    // Only order items and gift card items become ids to remove; other entry types
                    // in the set are dropped here.
                    switch (entry.Type)
                    {
                        case OrderEntryType.Item:
                            var orderItem = (OrderItem)entry;
                            entriesToRemove.Add(orderItem.Id);

                            // A single sent item switches the whole batch to the void path. An
                            // item already voided, or one with a split item id above zero, aborts
                            // everything before any permission check or deletion.
                            if (orderItem.Sent)
                            {
                                voidItemPresent = true;

                                if (orderItem.Voided)
                                {
                                    PosClientMessageBox.Show(entry.Description + " " + UserMessages.AlreadyVoided);
                                    return false;
                                }

                                if(orderItem.SplitItemId > 0)
                                {
                                    PosClientMessageBox.Show(string.Format(UserMessages.ItemHasBeenSplitAndCannotBeDeleted, entry.Description));
                                    return false; 
                                }
                            }

                            // Prepaid items that are already activated are kept so they can be
                            // deactivated before deletion.
                            if (orderItem.IsPrepaidItem() && orderItem.GetIsPrepaidItemActivated())
                            {
                                prepaidItemsToDeactivate.Add(orderItem);
                            }
                            break;

                        case OrderEntryType.GiftCardItem:
                            var orderGiftCard = (OrderGiftCard)entry;
                            entriesToRemove.Add(orderGiftCard.Id);
                            break;
                    }
                }

                var voidReasonId = 0;
                // The void path needs VoidItems permission and a void reason; a cancelled reason
                // dialog, which gives 0, aborts with nothing removed.
                if (voidItemPresent)
                {
                    if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.VoidItems, out _approverEmployeeId) != CheckForPermissionResult.Success)
                    {
                        return false;
                    }

                    voidReasonId = GetVoidReason();
                    if (voidReasonId == 0)
                    {
                        return false;
                    }
                }

                // Deactivating Prepaid item needs to happen BEFORE we delete the items
                // Once the items are deleted, we won't know the PrepaidItemAdditionalData anymore
                OrderItemAdditionalDataChange[] prepaidItemChanges = null;
                // Deactivation is skipped entirely when no prepaid processor is configured, and
                // then no additional-data changes are passed on. The task runs inside
                // PerformWaitAction, which shows the contacting-processor message while it runs.
                if (prepaidItemsToDeactivate.Count > 0 && Settings.Options.PrepaidItem.Processor != PrepaidItemProcessor.None)
                {
                    // Deactivate Prepaid item
                    var deactivatePrepaidItemsTask = OrderingTaskFactory.CreateDeactivatePrepaidItemsTask(prepaidItemsToDeactivate);

                    WindowController.PerformWaitAction(UserMessages.ContactingPrepaidItemProcessor, deactivatePrepaidItemsTask.Execute);

                    if (!deactivatePrepaidItemsTask.Success)
                    {
                        OrderingPrepaidItemHelper.OnDeactivatePrepaidItemsTaskFailed(deactivatePrepaidItemsTask);
                        return false;
                    }

                    // Each deactivation result adds its AdditionalDataChanges, and the array is
                    // sent with the removal call.
                    prepaidItemChanges = deactivatePrepaidItemsTask.Results.Select(i => i.AdditionalDataChanges).ToArray();
                }

                // Every comp card discount on the order is voided and removed, not only those tied
                // to the deleted items. A ClientException here is shown and logged, but the item
                // deletion still goes ahead.
                if (_order.Discounts.Any(x => x.Source == DiscountSource.CompCard))
                {
                    try
                    {
                        // Compcards cannot be edited, so we will remove all compcard discounts first.

                        var ids = new IdList();
                        ids.AddRange(_order.Discounts.Where(x => x.Source == DiscountSource.CompCard).Select(x => x.Id).ToList());

                        Logger?.LogInformation("Removing Compcard on item deletion, Ids: " + string.Join(",", ids));

                        _compCardService?.VoidDiscounts(_order, ids);
                        
                        ClientInterface.RemoveDiscounts(_order.Id, ids);
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                        Logger?.LogError("Error while removing compcard discount, message: " + ex.Message);
                    }
                }

                // Sent items go through DeleteSentItems with the chosen void reason; unsent ones
                // go through DeleteUnsentItems above.
                if (voidItemPresent)
                {
                    if (!DeleteSentItems(entriesToRemove, voidReasonId, prepaidItemChanges))
                    {
                        return false;
                    }
                }
                else if (!DeleteUnsentItems(entriesToRemove, prepaidItemChanges))
                {
                    return false;
                }

                // The window's last-item marker is cleared, so that the next delete with no
                // selection falls back to the most recent unsent item.
                Window._lastOrderItemId = -1;

                return true;
            }
        }
    }
}
