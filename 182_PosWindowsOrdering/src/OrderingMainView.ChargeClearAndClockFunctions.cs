/*
 * Runs operator commands from the ordering main view: moving selected items to a seat, adding a
 * charity donation, checking a gift or loyalty card balance, claiming an order confirmation
 * display, clearing the order, its customer, an item note or the selected items, adding a
 * promotion combo, redeeming a comp card, starting a credit card tender, and clock in or out. Most
 * commands read the current order from OrderController and run a chain of guard checks, each of
 * which can show a message box and return early. They then call the client interface and catch
 * ClientException to show its message. The outcome goes into _lastFunctionResult or
 * LastFunctionResult, and several commands set it to Failure up front and to Success only at their
 * end. Charity, ClaimOrderConfirmationDisplay and Combo pass their parametersText through
 * VerifyScriptParameters and then deserialize it with FromXml, while CheckGiftCardBalance
 * deserializes its text only when it is non-empty.
 */
namespace Pos.Windows.Ordering
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Xml.Serialization;

    using Syrator.Hardware.BarCodeReader;
    using Microsoft.Extensions.Logging;

    using Pos.Client;
    using Pos.Common.Mvvm;
    using Pos.CompCard.Core;
    using Pos.Core;
    using Pos.Core.Extensions;
    using Pos.Historical;
    using Pos.Loyalty.Core;
    using Pos.Reductions;
    using Pos.Register;
    using Pos.Security;
    using Pos.State;
    using Pos.State.Ordering;
    using Pos.State.Processing;
    using Pos.Windows.Common;
    using Pos.Windows.Enums;
    using Pos.Windows.Exceptions;
    using Pos.Windows.Ordering.Helper;
    using Pos.Windows.Ordering.Resources;
    using Pos.Windows.Ordering.Scripting;
    using Pos.Windows.Ordering.ViewModels;

    using OrderList = Pos.Windows.UIOrderList;
    using UserMessages = Pos.Windows.Ordering.Resources.UserMessages;

    /// <summary>
    /// Represents the main start up view for the point of sales operator.
    /// </summary>
    public partial class OrderingMainView : PosMainWindow, Pos.Windows.Interfaces.IOrderingMainView, Pos.Windows.Interfaces.IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        /// <summary>
        /// Moves the selected, unsent items to a seat the operator picks in a button dialog, and
        /// makes that seat the one that newly added items start in.
        /// </summary>
        private void ChangeSeat()
        {
            // When this check returns true, the method leaves before the result is set to Failure,
            // so the result value from the previous command is left as it was.
            if (this.DisplayErrorForUnsupportedModifierBehavior())
            {
                return;
            }

            // Set to Failure first so that every early return below reports failure; only the last
            // step of the method switches it to Success.
            this._lastFunctionResult = FunctionResult.Failure;

            // Verify there is a current order
            var order = OrderController.GetCurrent();
            if (order == null)
            {
                PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder);
                return;
            }

            // Verify there are items selected
            var selectedItems = this.GetSelectedItems();
            if (selectedItems.Count == 0)
            {
                PosClientMessageBox.Show(UserMessages.SelectItemsToChangeSeat);
                return;
            }

            // Verify none are sent
            foreach (OrderItem item in selectedItems)
            {
                // A single sent item in the selection blocks the whole change, so no item is moved
                // in that case.
                if (item.Sent)
                {
                    PosClientMessageBox.Show(UserMessages.CannotChangeSeatForSentItems);
                    return;
                }
            }

            var choices = new Pos.Windows.Controls.ButtonChooserDlg();
            // The party's Size sets how many seat buttons follow the table button; for example, a
            // Size of 4 gives Table, Seat 1, Seat 2, Seat 3 and Seat 4, tagged 0 to 4.
            var party = PosWindowsClient.ClientInterface.Parties.GetById(order.PartyId);
            choices.ShowOKButton = false;
            choices.Title = UserMessages.SelectSeat;

            var choice = new Pos.Windows.Controls.ButtonChoice();
            choice.Label = string.Format(
                EditorCaptions.Table);
            choice.Tag = 0; // Table
            choices.ButtonChoices.Add(choice);

            for (int i = 1; i <= party.Size; i++)
            {
                choice = new Pos.Windows.Controls.ButtonChoice();
                choice.Label = string.Format("{0} {1}", EditorCaptions.Seat, i);
                choice.Tag = i;
                choices.ButtonChoices.Add(choice);
            }

            // Show returns false when the dialog is dismissed; no seat is changed and the result
            // stays Failure.
            if (!choices.Show())
            {
                return;
            }

            // Falls back to 0, the table, when the selected item is missing or its tag is not an
            // int.
            int seat = 0;
            if (choices.SelectedItem != null && choices.SelectedItem is int)
            {
                seat = (int)choices.SelectedItem;
            }

            // Each selected item is matched against the order's entries by Id and by its current
            // Person, and only the first matching entry is changed before the inner loop breaks.
            // The Person test means an entry matches only while it still sits in the seat it had
            // when it was selected.
            foreach (OrderItem item in selectedItems)
            {
                foreach (var entry in order.Entries)
                {
                    if (entry is OrderItem)
                    {
                        // Check all items of the order to find items matching the selected items
                        var itemOfOrder = entry as OrderItem;
                        if (itemOfOrder.Id == item.Id && itemOfOrder.Person == item.Person)
                        {
                            // Set the item's person to the chosen seat
                            itemOfOrder.Person = (sbyte)seat;
                            break;
                        }
                    }
                }
            }

            // The seat changes are written straight onto the order's entries with no client call,
            // so the list is refreshed here once all of them are set.
            this.OrderList?.Update();

            // Change this so the next item added will begin in the new seat
            OrderController.OrderManager.CurrentSeat = (byte)seat;

            // Success is reached only after every selected item has been given the new seat and
            // the current seat has been updated.
            this._lastFunctionResult = FunctionResult.Success;
            return;
        }

        /// <summary>
        /// Command to donate to a charity.
        /// </summary>
        /// <param name="parametersText">The serialized parameters.</param>
        public void Charity(string parametersText)
        {
            // If the text is rejected, the method returns without changing the last result.
            if (!this.VerifyScriptParameters(parametersText))
            {
                return;
            }

            var parameters = CharityParameters.FromXml(parametersText);

            // Hands off to the int overload, which does every check; a CharityId of 0 in the XML
            // is refused there.
            this.Charity(parameters.CharityId);
        }

        /// <summary>
        /// Command to donate to a charity.
        /// </summary>
        /// <param name="charityId">The Id of the charity.</param>
        public void Charity(int charityId)
        {
            // Verify current order
            if (!OrderingUIHelper.ValidateCurrentOrderCanBeModified())
            {
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // Check for permission
            int overrideEmployeeId = 0;
            // Only AuthorizedNoOverride lets the donation go on, and any other result ends with
            // Failure. The overrideEmployeeId filled in by this check is passed on to
            // AssociateCharity below.
            if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.AssignCharity, out overrideEmployeeId) != CheckForPermissionResult.AuthorizedNoOverride)
            {
                this.LastFunctionResult = FunctionResult.Failure;
                return;
            }

            // An id of 0 is treated as no charity and fails without a message box.
            if (charityId == 0)
            {
                this.LastFunctionResult = FunctionResult.Failure;
                return;
            }

            // Donate
            var clientInterface = PosWindowsClient.ClientInterface;
            var charity = clientInterface.Charities.GetById(charityId);
            // An id the charity list cannot find also fails without a message box.
            if (charity == null)
            {
                this.LastFunctionResult = FunctionResult.Failure;
                return;
            }

            var order = OrderController.GetCurrent();
            if (order == null)
            {
                PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder);
                this.LastFunctionResult = FunctionResult.Failure;
                return;
            }

            // When the limit is enforced, the donation is refused once the order already holds
            // MaximumPerOrder donations to this charity. For example, with a maximum of 1 and one
            // donation already on the order, the count 1 >= 1 blocks a second one.
            if (charity.EnforceMaximumPerOrder &&
                order.Donations.GetCountOfCharity(charityId) >= charity.MaximumPerOrder)
            {
                PosClientMessageBox.Show(
                    string.Format(UserMessages.CharityAllowedPerOrder, charity.MaximumPerOrder.ToString(), charity.Name));
                this.LastFunctionResult = FunctionResult.Failure;
                return;
            }

            if (charity.IsDeleted || !charity.IsActive)
            {
                PosClientMessageBox.Show(string.Format(UserMessages.CharityInactive, charity.Name));
                this.LastFunctionResult = FunctionResult.Failure;
                return;
            }

            // A single timestamp is taken and shared by the day, date and time checks so that all
            // three test the same instant. They run in that order, and the first one to fail
            // decides which message is shown.
            DateTime now = DateTime.Now;
            if (!CharityHelper.IsDayValid(charity, now))
            {
                PosClientMessageBox.Show(string.Format(UserMessages.CharityInvalidDay, charity.Name));
                this.LastFunctionResult = FunctionResult.Failure;
                return;
            }

            if (!CharityHelper.IsDateValid(charity, now))
            {
                PosClientMessageBox.Show(string.Format(UserMessages.CharityInvalidDate, charity.Name));
                this.LastFunctionResult = FunctionResult.Failure;
                return;
            }

            if (!CharityHelper.IsTimeValid(charity, now))
            {
                PosClientMessageBox.Show(string.Format(UserMessages.CharityInvalidTime, charity.Name));
                this.LastFunctionResult = FunctionResult.Failure;
                return;
            }

            try
            {
                // ResetNonCashAdjustmentSurcharge runs only if AssociateCharity did not throw. A
                // ClientException from either call is shown to the operator and ends with Failure.
                clientInterface.AssociateCharity(order.Id, charityId, overrideEmployeeId);

                this.ResetNonCashAdjustmentSurcharge(order.Id);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                this.LastFunctionResult = FunctionResult.Failure;
            }
        }

        /// <summary>
        /// Obtains the current gift card balance.
        /// </summary>
        /// <param name="parametersText">Serialized CheckGiftCardBalanceParameters.</param>
        public void CheckGiftCardBalance(string parametersText)
        {
            // Starts at Failure and becomes Success only when the service that handles the balance
            // returns true.
            this._lastFunctionResult = FunctionResult.Failure;

            _ = PosWindowsClient.ClientInterface;

            BalanceDisplayType balanceDisplayType = BalanceDisplayType.Details;
            var provider = this.LoyaltyService?.LoyaltyProviderName;

            // Null or empty text skips deserialization, so the display type stays Details.
            if (!parametersText.IsNullOrEmpty())
            {
                var parameters = CheckGiftCardBalanceParameters.FromXml(parametersText);
                balanceDisplayType = parameters.BalanceDisplayType;
            }

            // The Gift Card or Loyalty dialog appears only when LoyaltyService exists,
            // IsSameAsGiftCardProvider is false and the provider is not already the gift card one.
            // A null LoyaltyService gives null, and null == false is false, so no dialog is shown
            // in that case.
            if (this.LoyaltyService?.IsSameAsGiftCardProvider == false)
            {
                // Provider names are compared case-sensitively against the lower-cased enum names.
                if (provider != LoyaltyProvider.GiftCard.ToString().ToLower())
                {
                    var buttonChooserDlg = new Pos.Windows.Controls.ButtonChooserDlg();
                    buttonChooserDlg.Title = EditorCaptions.PleaseSelectBalanceType;
                    buttonChooserDlg.ButtonChoices.Add(new Pos.Windows.Controls.ButtonChoice() { Label = EditorCaptions.GiftCard, Tag = "GiftCard"
                    });
                    buttonChooserDlg.ButtonChoices.Add(new Pos.Windows.Controls.ButtonChoice() { Label = EditorCaptions.LoyaltyCard, Tag = "Loyalty"
                    });
                    buttonChooserDlg.ShowOKButton = false;

                    if (buttonChooserDlg.Show())
                    {
                        // Only the GiftCard tag switches the provider, and choosing Loyalty keeps
                        // the current provider name. Closing the dialog returns with Failure.
                        if (buttonChooserDlg.SelectedItem is string && (string)buttonChooserDlg.SelectedItem == "GiftCard")
                        {
                            provider = LoyaltyProvider.GiftCard.ToString().ToLower();
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // The order is not checked for null here and is passed as is to whichever service
            // handles the balance.
            var order = OrderController.GetCurrent();

            // Use the payment service for Syrator and GiftCard
            if ((provider == LoyaltyProvider.Syrator.ToString().ToLower()) || (provider == LoyaltyProvider.GiftCard.ToString().ToLower()))
            {
                // The two provider names tested above are routed to PaymentServiceRedirector. A
                // missing redirector becomes false through ?? false, so the result stays Failure.
                if (!(this.PaymentServiceRedirector?.CheckGiftCardBalance(order, balanceDisplayType) ?? false))
                {
                    return;
                }
            }
            else
            {
                try
                {
                    // Every other provider name, including a null name when LoyaltyService is
                    // missing, comes here. A missing service again becomes false, and a
                    // LoyaltyException is shown to the operator and also leaves Failure.
                    if (!(this.LoyaltyService?.ShowGiftCardBalance(order) ?? false))
                    {
                        return;
                    }
                }
                catch (LoyaltyException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return;
                }
            }

            this._lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Command to claim order confirmation display.
        /// </summary>
        /// <param name="parametersText">The serialized <see cref="Pos.Settings.Layout.Buttons.Parameters.ClaimOrderConfirmationDisplayParameters"/>.</param>
        private void ClaimOrderConfirmationDisplay(string parametersText)
        {
            if (!this.VerifyScriptParameters(parametersText))
            {
                return;
            }

            // The parameters are read only after VerifyScriptParameters has accepted the text.
            Pos.Settings.Layout.Buttons.Parameters.ClaimOrderConfirmationDisplayParameters parameters = Pos.Settings.Layout.Buttons.Parameters.ClaimOrderConfirmationDisplayParameters.FromXml(parametersText);
            var clientInterface = PosWindowsClient.ClientInterface;

            // check if there are any open orders
            bool hasNoOpenOrder = clientInterface.Orders.Where(o => {
                    return o.Value.TerminalId == this.ClientInterface.CurrentTerminalId;
            }).All(o => o.Value.Closed);

            // Only orders belonging to this terminal are considered. All returns true for an empty
            // set, so a terminal with no orders at all is refused just like one whose orders are
            // all closed.
            if (hasNoOpenOrder)
            {
                PosClientMessageBox.Show(UserMessages.CannotClaimOCDWithoutOpenOrder);
                return;
            }

            // GetOrderConfirmationDisplays is called before the helper. The helper is given the
            // client interface, the in-store display list, the options id from the parameters and
            // false.
            clientInterface.GetOrderConfirmationDisplays();
            ClaimOrderConfirmationDisplayHelper.ClaimOrderConfirmationDisplay(clientInterface, this.InStoreOrderConfirmationDisplays, parameters.OrderConfirmationDisplayOptionsId, false);
        }

        /// <summary>
        /// Command to clear the entire order.
        /// </summary>
        public void Clear()
        {
            // Verify current order.
            if (!this.VerifyCurrentOrder(false))
            {
                // A failed order check ends with Failure before the order is read.
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            var order = OrderController.GetCurrent();

            // Verify the order isn't closed.
            if (order.Closed)
            {
                // A closed order cannot be cleared.
                PosClientMessageBox.Show(UserMessages.ClearClosedOrder);
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            var clientInterface = PosWindowsClient.ClientInterface;

            // Before the order is cleared through the client, each live entry is undone one by
            // one. Items that are not already cleared, deleted or voided have their loyalty
            // activation voided, and gift card entries that are not deleted are voided through
            // GiftCardService.
            foreach (var entry in order.Entries)
            {
                switch (entry.Type)
                {
                    case OrderEntryType.Item:
                        OrderItem item = (OrderItem)entry;
                        if (!item.Cleared && !item.Deleted && !item.Voided)
                        {
                            OrderingFunctionHelper.VoidLoyaltyActivation(item);
                        }
                        break;

                    case OrderEntryType.GiftCardItem:
                        OrderGiftCard orderGiftCard = (OrderGiftCard)entry;
                        if (!orderGiftCard.Deleted)
                        {
                            // A missing GiftCardService counts as success through ?? true. A false
                            // from Void stops the loop and the order is not cleared, and voids
                            // already done for earlier entries are not undone here.
                            if (!(this.GiftCardService?.Void(orderGiftCard, order) ?? true))
                            {
                                this._lastFunctionResult = FunctionResult.Failure;
                                return;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            
            try
            {
                // _lastOrderItemId is reset to -1 only after ClearOrder returns, so a thrown
                // ClientException leaves it unchanged.
                clientInterface.ClearOrder(order.Id);
                this._lastOrderItemId = -1;
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                this._lastFunctionResult = FunctionResult.Failure;
            }
        }

        /// <summary>
        /// Clears the current party.
        /// </summary>
        public void ClearCurrentParty()
        {
            // Sets the current party to null; no order is touched and no result value is set.
            PartyController.SetCurrent(null);
        }

        /// <summary>
        /// Command to clear the customer assigned to the order.
        /// </summary>
        public void ClearCustomer()
        {
            // Verify current order.
            if (!this.VerifyCurrentOrder(false))
            {
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // The checks run in this order: a customer is assigned, the order is open, and the
            // order is not in training. The first one to fail decides the message.
            var order = OrderController.GetCurrent();

            // Verify there is a customer to clear.
            if (!order.CustomerAssigned)
            {
                PosClientMessageBox.Show(UserMessages.NoCustomerAssigned);
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // Verify the order isn't closed.
            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.ClearCustomerOnClosedOrder);
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // Verify order isn't flagged for training.
            if (order.Training)
            {
                PosClientMessageBox.Show(UserMessages.NoLoyaltyWhenTraining);
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // The external loyalty provider is told first. If it throws a LoyaltyException, the
            // message is shown and UnassignCustomer is not reached.
            if (this.LoyaltyService?.UsingExternalLoyaltyProvider() ?? false)
            {
                try
                {
                    this.LoyaltyService?.RemoveCustomerFromOrder(order);
                }
                catch (LoyaltyException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return;
                }
            }

            // Call for the order to be unassigned (preventing a lock).
            try
            {
                PosWindowsClient.ClientInterface.UnassignCustomer(order.Id);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // Success is set only after both the loyalty removal, when it applies, and the
            // unassign call have completed.
            this._lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Command to clear the note on the selected item.
        /// </summary>
        public void ClearNote()
        {
            // Verify current order.
            var order = OrderController.GetCurrent();
            // Unlike the sibling clear commands, this one checks the order for null itself and
            // fails without a message box.
            if (order == null)
            {
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // Verify the order isn't closed.
            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.ClearNoteOnClosedOrder);
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // GetWorkingItem with TargetItemOptions.None chooses the item whose note is cleared; a
            // null result fails without a message box.
            var item = this.GetWorkingItem(TargetItemOptions.None);
            if (item == null)
            {
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // A note on an item that has already been sent cannot be cleared.
            if (item.Sent)
            {
                PosClientMessageBox.Show(UserMessages.ItemSent);
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            try
            {
                // Both the order id and the item id are sent; a ClientException is shown and ends
                // with Failure.
                PosWindowsClient.ClientInterface.ClearItemNote(order.Id, item.Id);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            this._lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Deselects any items that are currently selected.
        /// </summary>
        public void ClearSelectedItems()
        {
            // Verify current order.
            if (!this.VerifyCurrentOrder(false))
            {
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            var order = OrderController.GetCurrent();

            // Verify the order isn't closed.
            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.ClearItemsOnClosedOrder);
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // Verify there are items selected.
            var entries = this.GetSelectedEntries();
            // With nothing selected, the operator is asked to select items and the command fails.
            if (entries.Count == 0)
            {
                PosClientMessageBox.Show(UserMessages.SelectItemToClear);
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            _ = PosWindowsClient.ClientInterface;

            // Build a list of the selected entries.
            var itemIds = new IdList();

            // Entries are walked in selection order and each id is collected. A sent item stops
            // the walk with Failure before the client call, so none of the collected ids are
            // cleared.
            foreach (var entry in entries)
            {
                switch (entry.Type)
                {
                    case OrderEntryType.Item:
                        OrderItem orderItem = (OrderItem)entry;
                        itemIds.Add(orderItem.Id);

                        // Is this a sent item?
                        if (orderItem.Sent)
                        {
                            PosClientMessageBox.Show(orderItem.Description + " " + UserMessages.HasBeenSent);
                            this._lastFunctionResult = FunctionResult.Failure;
                            return;
                        }

                        break;

                    case OrderEntryType.GiftCardItem:
                        OrderGiftCard orderGiftCard = (OrderGiftCard)entry;
                        itemIds.Add(orderGiftCard.Id);

                        // Void the gift card.
                        if (this.GiftCardService?.Void(orderGiftCard, order) == false)
                        {
                            this._lastFunctionResult = FunctionResult.Failure;
                            return;
                        }

                        break;

                    default:
                        break;
                }
            }

            try
            {
                // Plain items and gift cards are cleared together in one call with their collected
                // ids; other entry types contribute no id.
                PosWindowsClient.ClientInterface.ClearSelectedItems(order.Id, itemIds);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                this._lastFunctionResult = FunctionResult.Failure;
                return;
            }

            this._lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Adds promotion combo to the order.
        /// </summary>
        /// <param name="parametersText">The serialized <see cref="ComboParameters"/>.</param>
        public void Combo(string parametersText)
        {
            // Starts at Failure so that every early return below reports failure.
            this._lastFunctionResult = FunctionResult.Failure;

            if (!this.VerifyScriptParameters(parametersText))
            {
                return;
            }

            var clientInterface = PosWindowsClient.ClientInterface;

            // The employee till check and the current order check both run before the parameters
            // are read.
            if (!OrderingFunctionHelper.VerifyEmployeeTill(EmployeeTillOptions.ScreenCaption))
            {
                return;
            }

            if (!this.VerifyCurrentOrder(false))
            {
                return;
            }

            var order = OrderController.GetCurrent();
            var parameters = ComboParameters.FromXml(parametersText);

            // The cast assumes the promotion with this id is a ComboPromotion. A null from GetById
            // passes through the cast and is caught by the check below.
            var comboPromotion = (ComboPromotion)clientInterface.Promotions.GetById(parameters.PromotionId);
            if (comboPromotion == null)
            {
                PosClientMessageBox.Show(UserMessages.InvalidPromotion);
                return;
            }

            // Promotions that are applied automatically cannot be added from this button.
            if (PromotionHelper.IsAutomaticallyApplied(comboPromotion))
            {
                PosClientMessageBox.Show(UserMessages.CantApplyAutomaticCombo);
                return;
            }

            var originalTotal = 0m;
            var itemList = new List<Item>();

            // Each component yields at most one item. A fixed ItemId is used directly, while an
            // ItemId of 0 asks the operator to choose among the component's non-deleted items.
            foreach (var component in parameters.ComponentItems)
            {
                this._lastFunctionResult = FunctionResult.Failure;

                var itemId = 0;

                if (component.ItemId == 0)
                {
                    //get the item choice
                    var actualComponent = comboPromotion.Components.FirstOrDefault(i => i.Id == component.ComponentId);
                    // The component's ComponentId must match one of the promotion's components;
                    // otherwise the configuration message is shown.
                    if (actualComponent == null)
                    {
                        PosClientMessageBox.Show(UserMessages.InvalidComboComponentConfiguration);
                        return;
                    }

                    var choices = new Pos.Windows.Controls.ButtonChooserDlg();
                    choices.ShowOKButton = false;
                    choices.Title = string.Format("{0} {1}", UserMessages.SelectItemFrom, 0);

                    foreach (var wantedComponentItem in actualComponent.Items)
                    {
                        var item = clientInterface.Items.GetById(wantedComponentItem.ItemId);
                        if (item != null && !item.IsDeleted)
                        {
                            var choice = new Pos.Windows.Controls.ButtonChoice();

                            choice.Label = item.Name;
                            choice.Tag = item.Id;

                            choices.ButtonChoices.Add(choice);
                        }
                    }

                    // Cancelling, an empty selection or a non-int tag leaves itemId at 0, and the
                    // whole combo is abandoned.
                    if (choices.Show() && choices.SelectedItem != null && choices.SelectedItem is int)
                    {
                        itemId = (int)choices.SelectedItem;
                    }

                    if (itemId == 0)
                    {
                        return; //no choice was made
                    }
                }
                else
                {
                    itemId = component.ItemId;
                }

                // An id that GetById cannot find adds nothing to the total or to the list, and the
                // loop moves on.
                var componentItem = clientInterface.Items.GetById(itemId);

                if (componentItem != null)
                {
                    // originalTotal sums the list prices of the chosen items. For example, items
                    // at 4.50 and 2.00 give 6.50, and with a combo price of 5.00 the promotion
                    // Amount below becomes 1.50.
                    originalTotal += componentItem.Price;
                    itemList.Add(componentItem);
                }
            }

            if (itemList.Count == 0)
            {
                PosClientMessageBox.Show(UserMessages.NoComboItems);
                return;
            }

            // Verify promotion is valid.
            try
            {
                // Validation is given an empty list of id lists and runs before any order items
                // are built.
                clientInterface.ValidatePromotion(comboPromotion, order, new List<IdList>());
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return;
            }

            OrderItems items = new OrderItems();

            foreach (var item in itemList)
            {
                // NextUniqueId is post-incremented, so each new item takes the current value and
                // advances it; for example, two items get 12 and 13, leaving 14. These ids are
                // taken even if a later check refuses the combo.
                var newItem = new OrderItem(order.NextUniqueId++, order.Id, item.Id, 1, item.Price, 0, item.Name, string.Empty, 1, DateTime.UtcNow, 0, item.RevenueCenterId, order.DestinationId, 0, string.Empty, new OrderItemModifiers(), new DeferredModifiers(), item.NonRevenueItem, 1)
                {
                    Level = 1, // This is part of a combo
                };
                items.Add(newItem);
            }

            // Ensure the new combo does not completely prevent the automatic combos from being created
            var allCombos = this.Settings.Items.Values.Where(i => i.ItemType == ItemType.ComboMeal &&
                                                                  i.Active &&
                                                                  !i.IsDeleted &&
                                                                  i.AllowAutoCombo == true).ToArray();
            // Only combo meal items that are active, not deleted and allow auto combo are tested.
            // If PotentialCombo.CreateList finds any combo among the new items, the name of the
            // first one found is shown and the promotion combo is refused.
            if (allCombos.Length > 0)
            {
                List<PotentialCombo> combos = PotentialCombo.CreateList(allCombos, items.ToArray(), this.Settings, 50.0160m, true, false);
                if (combos.Count > 0)
                {
                    PosClientMessageBox.Show(string.Format(UserMessages.UnableToCreatePromotionCombo, comboPromotion.Name, combos[0].ComboItem.Name));
                    this._lastFunctionResult = FunctionResult.Failure;
                    return;
                }
            }

            // Amount is the discount: the summed list prices minus the promotion price.
            var orderPromotion = new OrderPromotion()
            {
                Amount = originalTotal - comboPromotion.Price,
                IsSystemApplied = false,
                Name = comboPromotion.Name,
                OrderId = order.Id,
                OrderItemIds = new IdList(),
                PromotionId = comboPromotion.Id,
                RequiredOrderItemIds = new IdList(),
            };

            try
            {
                // The new items and the promotion are sent together in one client call.
                clientInterface.OrderCombo(order.Id, items, orderPromotion);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return;
            }

            this._lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Redeem comp card to the order.
        /// </summary>
        /// <returns>Returns whether the process of redeem comp card is successful or not.</returns>
        private bool CompCard()
        {
            // Starts at Failure; each failed check below also returns false.
            this._lastFunctionResult = FunctionResult.Failure;

            // Verify current order
            if (!this.VerifyCurrentOrder(false))
            {
                return false;
            }

            // Verify current logged on employee's current job.
            if (!this.VerifyCurrentEmployee())
            {
                PosClientMessageBox.Show(UserMessages.EmployeeCurrentJobNotValid);
                return false;
            }

            var order = OrderController.GetCurrent();

            // Verify current order exists.
            if (order == null)
            {
                PosClientMessageBox.Show(UserMessages.NoCurrentOrder);
                return false;
            }

            // Verify the order isn't closed.
            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.OrderClosed);
                return false;
            }

            // Verify order isn't flagged for training.
            if (order.Training)
            {
                PosClientMessageBox.Show(UserMessages.OperationNotAllowedInTrainingMode);
                return false;
            }

            // Verify that all combos have been fulfilled.
            if (!this.VerifyAllCombosAreFulfilled(true))
            {
                // Every combo on the order must be complete before a comp card can be redeemed.
                PosClientMessageBox.Show(UserMessages.AllCombosMustBeCompletedToContinue);
                return false;
            }

            if (this.HasDeferredOrderItems)
            {
                // When deferred order items are present, their own flow is started and this call
                // returns false, so redemption is not attempted now.
                this.RunDeferredOrderItemsFlow(true, null);
                return false;
            }

            var clientInterface = this.ClientInterface;
            // When deferred modifiers are not allowed, every item modifier must be selected before
            // redemption.
            if (!clientInterface.Options.Ordering.AllowDeferredModifiers)
            {
                if (!this.AllItemModifiersHaveBeenSelected(order))
                {
                    PosClientMessageBox.Show(UserMessages.OrderContainsDeferredItems);
                    return false;
                }
            }

            try
            {
                // Any exception type is caught here, not only ClientException. It is shown to the
                // operator and logged, and the method returns false.
                this.CompCardService?.Redeem(order);
            }
            catch (Exception ex)
            {
                PosClientMessageBox.Show(ex.Message);
                this.Logger.LogError(ex, ex.Message);
                return false;
            }

            this._lastFunctionResult = FunctionResult.Success;
            return true;
        }

        /// <summary>
        /// Tenders the order with a new credit card.
        /// </summary>
        public void CreditCard()
        {
            // Only the presence of a current order is checked here. The tender itself, and any
            // result value, is left to TenderWithUnknownCreditCard.
            var order = OrderController.GetCurrent();
            if (order == null)
            {
                PosClientMessageBox.Show(UserMessages.NoCurrentOrder);
                return;
            }

            this.TenderWithUnknownCreditCard();
        }

        /// <summary>
        /// Virtual so a derived view can supply clock in; this version only reports the behavior as
        /// unsupported.
        /// </summary>
        public virtual void ClockIn()
        {
            this.ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Virtual so a derived view can supply clock out; this version only reports the behavior
        /// as unsupported.
        /// </summary>
        public virtual void ClockOut()
        {
            this.ReportUnsupportedBehavior();
        }
    }
}
