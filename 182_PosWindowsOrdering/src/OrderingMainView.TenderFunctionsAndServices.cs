/*
 * Implements script-callable functions of the ordering window: swapping an item inside a combo,
 * adding surcharges, taking payments by tender type, naming the current order, deleting every
 * item, and starting the modifier and smart-select tasks, along with properties that expose
 * services and order state. Each function checks the current order first and stops at the first
 * failed check, usually after a message box. Each function records its outcome in the shared
 * _lastFunctionResult field, and callers read it afterwards. Overloads that take a text parameter
 * check and parse it as XML into a typed parameters object, then call the typed overload.
 */
using UserMessages = Pos.Windows.Ordering.Resources.UserMessages;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Syrator;
using Syrator.Foundation;
using Syrator.Windows;
using Syrator.Hardware;
using Syrator.Hardware.BarCodeReader;
using Syrator.Hardware.Msr;
using Syrator.Integration.OrderEvents.Interfaces;
using Syrator.Sms.Core;
using Microsoft.Extensions.Logging;
using Payment;
using Payment.Common;
using Payment.ExternalProcessor;
using Pos.CompCard.Core;
using Pos.InStoreClientService.Hosting;
using Pos.Geocoding;
using Pos.Historical;
using Pos.Ordering;
using Pos.PrepaidItems;
using Pos.Register.Data;
using Pos.State;
using Pos.State.Data;
using Pos.State.Processing;
using Pos.State.Ordering;
using Pos.Security;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering.ViewModels;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using Pos.Windows.Ordering.Settings;
using Pos.Windows.Ordering.Tasks;
using Pos.Common;
using Pos.Loyalty.Core;
using Pos.Windows.Ordering.Service;
using Pos.Windows.Service;
namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        /// <summary>
        /// Swaps a combo's component item for another item the user picks from the same component.
        /// The new item is chosen from a panel set up for the current screen if one exists, and
        /// from a button chooser otherwise. The swap itself is done by OrderingFunctionHelper.
        /// </summary>
        public void Substitute()
        {
            // Setting Failure first means each early return below leaves a failure result without
            // its own assignment. Only the last line of the method sets Success.
            _lastFunctionResult = FunctionResult.Failure;

            if (!VerifyCurrentOrder(false))
            {
                return;
            }

            // The OrderList getter builds the list on first read, so this branch runs only when
            // GetOrderList returns null.
            if (OrderList == null)
            {
                PosClientMessageBox.Show(global::Pos.Windows.Resources.UserMessages.NoCurrentOrder);
                return;
            }

            Order order = OrderController.GetCurrent();
            var client = PosWindowsClient.ClientInterface;

            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.OrderedItemsCannotBeSubstituted);
                return;
            }

            // Selected payments or gift cards block the swap outright, even when a combo item is
            // also selected.
            if (GetSelectedPayments().Length > 0)
            {
                PosClientMessageBox.Show(UserMessages.PaymentsCannotBeSubstituted);
                return;
            }

            if (GetSelectedGiftCardItems().Count > 0)
            {
                PosClientMessageBox.Show(UserMessages.GiftCardsCannotBeSubstituted);
                return;
            }

            // A missing, deleted, cleared or voided working item ends the function silently, with
            // no message.
            OrderItem workingItem = GetWorkingItem(TargetItemOptions.None);
            if (workingItem == null || workingItem.Deleted || workingItem.Cleared || workingItem.Voided)
            {
                return;
            }

            // Zero means the item belongs to no combo. Any other value is the order item id of the
            // parent combo, which is looked up on the next lines.
            if (workingItem.CompositeOrderItemId == 0)
            {
                PosClientMessageBox.Show(UserMessages.CannotSubstituteItemsNotPartOfCombo);
                return;
            }

            if (workingItem.IsEditing)
            {
                PosClientMessageBox.Show(UserMessages.ItemSent);
                return;
            }

            if (workingItem.Sent)
            {
                PosClientMessageBox.Show(UserMessages.CannotSubstituteSentItems);
                return;
            }

            // Get the combo
            OrderItem comboOrderItem = order.GetOrderItemById(workingItem.CompositeOrderItemId);

            // The parent combo's catalog item holds the component definitions, and those decide
            // whether substitution is allowed.
            Pos.Item item = client.Items.GetById((comboOrderItem.ItemId));
            if (item == null)
            {
                PosClientMessageBox.Show(UserMessages.ItemNotFound);
                return;
            }

            // Find the specific component the item was part of so we can determine if
            // substitutions were allowed etc...
            CompositeComponent component = item.Components.FirstOrDefault(i => i.Id == workingItem.CompositeComponentId);
            // The component is matched by the working item's CompositeComponentId among the combo
            // item's components.
            if (component == null)
            {
                PosClientMessageBox.Show(UserMessages.ComboComponentNotFound);
                return;
            }

            // A component without items offers nothing to swap in, so substitution is refused.
            if (!component.HasItems)
            {
                PosClientMessageBox.Show(UserMessages.ComboComponentNotAllowSubstitutions);
                return;
            }

            // Zero means nothing has been chosen yet. It stays zero if the chooser returns a
            // selection that is not an int.
            int itemToBeReplaced = 0;

            // Each pass shows one chooser. Cancelling returns from the whole method with the
            // failure result still set. The loop repeats until
            // OrderingFunctionHelper.ValidateComponentItem accepts the chosen id.
            do
            {
                // A panel configured for the current screen takes priority. A panel id of zero
                // means no panel exists for this screen, so the button chooser is used instead.
                int panelId = component.Panels.GetPanelId(_screen.Id);
                if (panelId != 0)
                {
                    var win = new ComboComponentSelectWindow(panelId, component);
                    bool? result = win.ShowDialog();
                    // A false dialog result means the user dismissed the window.
                    if (!result.Value)
                    {
                        return;
                    }

                    itemToBeReplaced = win.SelectedItemId;
                }
                else
                {
                    // The item already on the order is filtered out so it cannot be chosen to
                    // replace itself. For example, component items 10, 11 and 12 with working item
                    // 11 give buttons for 10 and 12 only.
                    var ids = ItemComboHelper.GetItemIds(component, Settings, true).Where(i => i != workingItem.ItemId);

                    var b = new ItemButtonChooserDlg(Settings, ids)
                    {
                        Title = UserMessages.SelectComboItemToReplace + "\n" + workingItem.Description
                    };
                    bool result = b.Show();

                    if (!result)
                    {
                        return;
                    }

                    // A selection that is not an int leaves itemToBeReplaced at its previous
                    // value, which is zero on the first pass.
                    if (b.SelectedItem != null && b.SelectedItem is int)
                    {
                        itemToBeReplaced = (int)b.SelectedItem;
                    }
                }
            }
            while (!OrderingFunctionHelper.ValidateComponentItem(itemToBeReplaced, component));

            // Zero can only get here if ValidateComponentItem accepted it; it is treated as no
            // swap.
            if (itemToBeReplaced == 0)
            {
                return;
            }

            // The current seat is passed to the helper along with the chosen item, the item being
            // replaced and the order.
            if (!OrderingFunctionHelper.ProcessComboComponentSubstitution(itemToBeReplaced, workingItem, order, CurrentPerson))
            {
                return;
            }

            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Script entry point. A surcharge id of zero in the parameters leads to the chooser in the
        /// typed overload.
        /// </summary>
        public void Surcharge(string parametersText)
        {
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }
            
            SurchargeParameters parameters = SurchargeParameters.FromXml(parametersText);
            Surcharge(parameters.SurchargeId);
        }
        /// <summary>
        /// Applies a surcharge to the current order. An id of zero first asks the user to pick one
        /// from the configured surcharges.
        /// </summary>
        public void Surcharge(int surchargeId)
        {
            if (!VerifyCurrentOrder(false))
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            var client = PosWindowsClient.ClientInterface;
            if (surchargeId == 0)
            {
                var dlg = new ButtonChooserDlg();
                dlg.ShowOKButton = false;
                dlg.Title = UserMessages.PleaseSelectSurcharge;
                // Only the first open-amount surcharge met gets a button; later ones are skipped.
                // For example, surcharges A (fixed), B (open) and C (open) give buttons A and B.
                bool hasManualSurcharge = false;
                foreach (Surcharge surcharge in client.Surcharges.Values)
                {
                    // Deleted surcharges are never offered.
                    if (!surcharge.IsDeleted)
                    {
                        if (surcharge.Type == SurchargeType.OpenAmount)
                        {
                            if (hasManualSurcharge)
                            {
                                continue;
                            }

                            hasManualSurcharge = true;
                        }

                        var b = new ButtonChoice();
                        b.Label = surcharge.Name;
                        b.Tag = surcharge.Id;
                        dlg.ButtonChoices.Add(b);
                    }
                }

                // Cancelling, or a selection that is not an int, leaves surchargeId at zero, which
                // the next check turns into a failure.
                bool result = dlg.Show();

                if (result)
                {
                    if (dlg.SelectedItem != null && dlg.SelectedItem is int)
                    {
                        surchargeId = (int)dlg.SelectedItem;
                    }
                }

                if (surchargeId == 0)
                {
                    _lastFunctionResult = FunctionResult.Failure;
                    return;
                }
            }

            Surcharge surchargeFromId = client.Surcharges.GetById(surchargeId);
            // SurchargeInternal returns the applied row or -1, and sets _lastFunctionResult
            // itself. This method then sets the same outcome again.
            if (SurchargeInternal(surchargeId) == -1)
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Looks up and qualifies the surcharge, works out its amount, and applies it through
        /// OrderingFunctionHelper.ApplySurcharge. Returns the row from that call, or -1 on every
        /// failure path. Each path also sets _lastFunctionResult.
        /// </summary>
        private int SurchargeInternal(int surchargeId)
        {
            var client = PosWindowsClient.ClientInterface;
            Surcharge surcharge;
            int surchargeRow = -1;

            surcharge = client.Surcharges.GetById(surchargeId);
            if (surcharge == null)
            {
                PosClientMessageBox.Show(UserMessages.SurchargeNotValid);
                _lastFunctionResult = FunctionResult.Failure;
                return surchargeRow;
            }

            Order order = OrderController.GetCurrent();
            // The same qualification check is used here for surcharges added by hand.
            if (!client.IsAutoAppliedSurchargeValidForOrder(surcharge, order))
            {
                PosClientMessageBox.Show(UserMessages.OrderNotQqualifiedForSurcharge);
                _lastFunctionResult = FunctionResult.Failure;
                return surchargeRow;
            }

            // Starts from the configured amount. A non-cash adjustment result or a keyed amount
            // below can replace it.
            decimal amount = surcharge.Amount;

            string nonCashAdjustmentError;
            // Because of short-circuit evaluation, the out amount is only filled in for non-cash
            // adjustment surcharges. All others keep the configured amount. When the adjustment
            // does not apply, the error text from the same call is shown.
            if (IsNonCashAdjustmentSurcharge(order, surchargeId) &&
                !IsNonCashAdjustmentOnOrderApplicable(order, surchargeId, out amount, out nonCashAdjustmentError))
            {
                PosClientMessageBox.Show(nonCashAdjustmentError);
                _lastFunctionResult = FunctionResult.Failure;
                return surchargeRow;
            }

            // A prompting surcharge takes the keyed amount. This replaces even an amount already
            // computed for a non-cash adjustment.
            if (surcharge.Prompt)
            {

                NumericPadModal numPad = new NumericPadModal();
                numPad.Title = UserMessages.EnterAmount;
                // Percentages are entered as whole numbers from 0 to 100. Fixed amounts are
                // entered as currency from 0 to 999.99 with two decimals.
                if (surcharge.Method == SurchargeMethod.Percentage)
                {
                    numPad.NumericPad.DecimalPrecision = 0;
                    numPad.NumericPad.MinRange = 0.0;
                    numPad.NumericPad.MaxRange = 100.0;
                }
                else
                {
                    numPad.NumericPad.DecimalPrecision = 2;
                    numPad.NumericPad.MinRange = 0.0;
                    numPad.NumericPad.MaxRange = 999.99;
                }

                if (!numPad.Show())
                {
                    _lastFunctionResult = FunctionResult.Failure;
                    return -1;
                }

                // If the text does not parse, TryParse sets amount to zero, and zero is what is
                // applied.
                decimal.TryParse(numPad.NumericPad.Value, out amount);
            }

            try
            {
                // Only ClientException is caught and shown to the user; any other exception passes
                // to the caller.
                surchargeRow = OrderingFunctionHelper.ApplySurcharge(order, surcharge, amount);
            }
            catch (ClientException e)
            {
                PosClientMessageBox.Show(e.Message);
                _lastFunctionResult = FunctionResult.Failure;
                return surchargeRow;
            }

            _lastFunctionResult = FunctionResult.Success;
            return surchargeRow;
        }

        /// <summary>
        /// Parses out tender information from XML parameter passed to script function.
        /// </summary>
        /// <param name="parametersText">The parameters text.</param>
        public bool Tender(string parametersText)
        {
            if (!VerifyScriptParameters(parametersText))
            {
                return false;
            }

            // The amount comes from the XML. Zero there means the tender's default amount is used.
            TenderParameters parameters = TenderParameters.FromXml(parametersText);
            return Tender(parameters.TenderId, parameters.Amount);
        }
        /// <summary>
        /// Tenders with a known tender, without deciding the card type and without track 2 data.
        /// </summary>
        public bool Tender(int tenderId, decimal amount)
        {
            return Tender(tenderId, amount, false, null);
        }
        /// <summary>
        /// Same as above, but passes card track 2 data on. Only the gift card path uses it.
        /// </summary>
        public bool Tender(int tenderId, decimal amount, string track2Data)
        {
            return Tender(tenderId, amount, false, track2Data);
        }
        /// <summary>
        /// Tenders the amount on the current order; a zero amount takes the tender's default. A
        /// null tender id is a credit card whose tender the card window works out. Credit cards go
        /// through the credit card service, gift cards through the payment redirector, any other
        /// tender is applied as a manual payment. The order is closed when the payment allows it.
        /// </summary>
        public bool Tender(int? tenderId, decimal amount, bool determineCreditCardTenderType, string track2Data = null)
        {
            // The order is read before VerifyCurrentOrder runs. Combos must all be complete, and
            // the combo check shows its own message when they are not.
            Order order = OrderController.GetCurrent();
            if (!VerifyCurrentOrder(false) || !VerifyAllCombosAreFulfilled(order, true))
            {
                _lastFunctionResult = FunctionResult.Failure;
                return false;
            }

            Pos.Tender tender = null;
            if (tenderId.HasValue)
            {
                tender = Settings.Tenders.GetById(tenderId.Value);
                if (tender == null)
                {
                    PosClientMessageBox.Show(UserMessages.TenderNotValid, MessageBoxButtonType.OK);
                    _lastFunctionResult = FunctionResult.Failure;
                    return false;
                }
            }

            // The till number found here is passed to every payment path below.
            if (!OrderingFunctionHelper.VerifyEmployeeTillToApplyTender(EmployeeTillOptions.VerifyAll, order, out int tillNumber))
            {
                _lastFunctionResult = FunctionResult.Failure;
                return false;
            }

            // A zero amount is replaced only when the tender is known. For the unknown credit card
            // path, zero is passed on to the credit card service unchanged.
            if (amount == decimal.Zero && tender != null)
            {
                amount = PaymentHelper.GetDefaultPaymentAmount(tender, order);
            }

            bool success;
            try
            {
                // A null tender takes the credit card branch.
                switch (tender?.Type ?? TenderType.CreditCard)
                {
                    case TenderType.CreditCard:
                        // The tender is passed by ref so the service can fill it in when it was
                        // not known; tender != null tells the service whether it was known.
                        // Comparing with true turns a missing service (null) into false.
                        success = CreditCardService?.Tender(order, this, amount, tender != null, tillNumber, determineCreditCardTenderType, ref tender, out _) == true;
                        break;
                    case TenderType.GiftCard:
                        // A missing redirector also gives false. The default amount is passed
                        // alongside the requested amount.
                        success = PaymentServiceRedirector?.GiftCardSale(tender, order, this, amount, track2Data, PaymentHelper.GetDefaultPaymentAmount(tender, order), tillNumber) == true;
                        break;
                    case TenderType.HouseAccount:
                        success = TenderHouseAccount(order, tender, amount, tillNumber);
                        break;
                    default:
                        // Every other tender type checks the amount and then applies the payment
                        // directly, passing zero as the second amount.
                        success = OrderingFunctionHelper.ValidatePaymentAmount(amount);
                        if (success)
                        {
                            ClientInterface.ApplyPayment(order.Id, tender.Id, amount, decimal.Zero, tillNumber, null, Pos.State.Ordering.PaymentSource.Default);
                        }
                        break;
                }
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                success = false;
            }

            // The result is recorded before trying to close the order. A fresh read of the current
            // order is handed to CloseOrderIfPossible.
            _lastFunctionResult = success ? FunctionResult.Success : FunctionResult.Failure;
            if (success)
            {
                CloseOrderIfPossible(OrderController.GetCurrent());
            }

            return success;
        }

        /// <summary>
        /// The account number is read in the house account window and the sale is charged to the
        /// account before the payment goes on the order; when the payment fails, the sale is
        /// taken off the account again.
        /// </summary>
        private bool TenderHouseAccount(Order order, Pos.Tender tender, decimal amount, int tillNumber)
        {
            // The window opens with the order's totals and the requested amount. The user can
            // change PaymentAmount before confirming.
            var window = new HouseAccountWindow(Helper.OrderingFunctionHelperProxy.Instance, Helper.OrderingValidationHelper.Instance)
            {
                OrderTotal = order.Total,
                OrderBalance = order.Balance,
                Owner = this,
                PaymentAmount = amount
            };
            // Cancelling or confirming a zero amount returns false before the account is touched.
            if (window.ShowDialog() != true || window.PaymentAmount == decimal.Zero)
            {
                return false;
            }

            // An unknown account number, or a failed account charge, returns false without adding
            // a payment to the order.
            HouseAccount account = HouseAccountService.GetByNumber(window.CardNumber);
            if (account == null || !HouseAccountService.Tender(account, order, window.PaymentAmount))
            {
                return false;
            }

            try
            {
                // The payment records the account id and number so it is tied to the account that
                // was charged.
                ClientInterface.ApplyPayment(order.Id, tender.Id, window.PaymentAmount, decimal.Zero, tillNumber, new ApplyHouseAccountPaymentInfo(account.Id, account.AccountNumber), Pos.State.Ordering.PaymentSource.Default);
            }
            catch (Exception ex)
            {
                // Any exception is caught here, not just ClientException, because the account has
                // already been charged and the sale must be taken off it again. Returning false
                // keeps the caller from trying to close the order.
                RemoveHouseAccountSale(order, new AggregateException(ex));
                return false;
            }

            return true;
        }

        private void TenderWithUnknownCreditCard()
        {
            // A null tender with zero amount and card-type detection on goes down the credit card
            // branch. The card window then decides the tender.
            Tender(null, 0.0M, true, null);
        }

        /// <summary>
        /// Virtual, so a derived window can supply table status handling. Here it only reports that
        /// the behavior is unsupported.
        /// </summary>
        public virtual void UpdateTableStatus(string parametersText)
        {
            ReportUnsupportedBehavior();
        }

        public virtual void UpdateTableStatus(TableStatus tableStatus)
        {
            ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Runs the combo check on the current order.
        /// </summary>
        private bool VerifyAllCombosAreFulfilled(bool showErrorMessage = true)
        {
            return VerifyAllCombosAreFulfilled(OrderController.GetCurrent(), showErrorMessage);
        }

        /// <summary>
        /// Sets the failure result even when the message is suppressed, so a silent check still
        /// marks the function as failed.
        /// </summary>
        public bool VerifyAllCombosAreFulfilled(Order order, bool showErrorMessage = true)
        {
            if (ItemComboHelper.AllCombosAreFulfilled(order, Settings))
            {
                return true;
            }

            if (showErrorMessage)
            {
                PosClientMessageBox.Show(UserMessages.AllCombosMustBeCompletedToContinue);
            }

            _lastFunctionResult = FunctionResult.Failure;
            return false;
        }

        /// <summary>
        /// Names the current order with text from the quick name panel. It rejects closed orders, a
        /// cancelled panel, an empty name and a name already in use.
        /// </summary>
        private bool VehicleIDPanel()
        {
            if (!VerifyCurrentOrder(false))
            {
                _lastFunctionResult = FunctionResult.Failure;
                return false;
            }

            var order = OrderController.GetCurrent();

            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.CannotChangeNameOfClosedOrder);
                _lastFunctionResult = FunctionResult.Failure;
                return false;
            }

            string orderName;
            if (!OrderingFunctionHelper.GetQuickNamePanelText(UserMessages.EnterOrderName, out orderName))
            {
                _lastFunctionResult = FunctionResult.Failure;
                return false;
            }

            if (string.IsNullOrEmpty(orderName))
            {
                _lastFunctionResult = FunctionResult.Failure;
                return false;
            }

            int orderLaneId = order.LaneId;
            var client = PosWindowsClient.ClientInterface;

            // The duplicate check uses the order id, the order's lane and the current employee.
            if (client.IsOrderNameDuplicated(order.Id, orderName, orderLaneId, client.CurrentEmployeeId))
            {
                PosClientMessageBox.Show(global::Pos.Windows.Ordering.Resources.UserMessages.OrderAlreadyExists);
                _lastFunctionResult = FunctionResult.Failure;
                return false;
            }

            try
            {
                client.NameOrder(order.Id, orderName);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                _lastFunctionResult = FunctionResult.Failure;
                return false;
            }

            // The external kitchen manager is told the name only after the client has accepted it,
            // so a ClientException above leaves it unchanged.
            ExternalKitchenManager.NameOrder(order, orderName);

            _lastFunctionResult = FunctionResult.Success;
            return true;
        }

        /// <summary>
        /// Removes every live item and gift card from the current order after the user confirms. It
        /// voids gift cards, reverses loyalty activations and deactivates activated prepaid items
        /// before the final server call. If any item was already sent, the whole batch is voided
        /// with permission and a reason instead of simply removed.
        /// </summary>
        public void DeleteAll()
        {
            if (!VerifyCurrentOrder(false))
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            var order = OrderController.GetCurrent();

            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.VoidItemsOnClosedOrder);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            if (PosClientMessageBox.Show(UserMessages.DeleteAllItems, MessageBoxButtonType.YesNo, MessageBoxIconType.Question) !=
                MessageBoxResult.Yes)
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // Collects ids of items that are not deleted, cleared or voided, and of gift cards
            // that are not deleted. Activated prepaid items are also kept aside for deactivation.
            var orderItemIds = new IdList();
            var prepaidItemsToBeDeactivated = new List<OrderItem>();
            int voidReasonId = 0;
            bool useVoidRestrictions = false;
            foreach (OrderEntry entry in order.Entries.Items)
            {
                switch (entry.Type)
                {
                    case OrderEntryType.Item:
                        OrderItem orderItem = (OrderItem)entry;

                        if (!orderItem.Deleted && !orderItem.Cleared && !orderItem.Voided)
                        {
                            orderItemIds.Add(orderItem.Id);

                            // One sent item switches the whole batch to voiding. For example, a
                            // sent burger and unsent fries are both voided with a reason. A sent
                            // item that has been split stops the function before anything changes.
                            if (orderItem.Sent)
                            {
                                useVoidRestrictions = true;
                                if (orderItem.SplitItemId > 0)
                                {
                                    PosClientMessageBox.Show(string.Format(UserMessages.ItemHasBeenSplitAndCannotBeDeleted, orderItem.Description));
                                    _lastFunctionResult = FunctionResult.Failure;
                                    return;
                                }
                            }

                            if (orderItem.IsPrepaidItem() && orderItem.GetIsPrepaidItemActivated())
                            {
                                prepaidItemsToBeDeactivated.Add(orderItem);
                            }
                        }
                        break;

                    case OrderEntryType.GiftCardItem:
                        OrderGiftCard orderGiftCard = (OrderGiftCard)entry;

                        if (!orderGiftCard.Deleted)
                        {
                            orderItemIds.Add(orderGiftCard.Id);
                        }
                        break;
                }
            }
            var client = PosWindowsClient.ClientInterface;
            // Defaults to the current employee. CheckForPermission can replace it with the
            // employee who authorized an override.
            int overrideEmployeeId = client.CurrentEmployeeId;

            if (useVoidRestrictions)
            {
                if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.Void, out overrideEmployeeId) != CheckForPermissionResult.Success)
                {
                    _lastFunctionResult = FunctionResult.Failure;
                    return;
                }

                // get the void reason from the user
                var voidreasons = client.VoidReasons;
                var dlg = new ButtonChooserDlg();
                dlg.Title = "Please select a Reason";
                foreach (VoidReason reason in voidreasons.Values)
                {
                    if (!reason.IsDeleted)
                    {
                        var b = new ButtonChoice();
                        b.Label = reason.Name;
                        b.Tag = reason.Id;
                        dlg.ButtonChoices.Add(b);
                    }
                }

                bool result = dlg.Show();

                // Cancelling, or a selection that is not an int, leaves the reason id at zero,
                // which ends the function as a failure.
                if (result)
                {
                    if (dlg.SelectedItem != null && dlg.SelectedItem is int)
                    {
                        voidReasonId = (int)dlg.SelectedItem;
                    }
                }

                if (voidReasonId == 0)
                {
                    _lastFunctionResult = FunctionResult.Failure;
                    return;
                }
            }

            // Gift cards are voided through the gift card service first. A failed void returns at
            // once, before the loyalty, prepaid and item steps below. With no gift card service,
            // gift cards skip this step but stay in the id list.
            foreach (int orderItemId in orderItemIds)
            {
                OrderEntry entry = order.Entries.GetById(orderItemId);

                if (entry.Type == OrderEntryType.GiftCardItem)
                {
                    OrderGiftCard giftCard = (OrderGiftCard)entry;
                    if (this.GiftCardService != null)
                    {
                        if (!this.GiftCardService.Void(giftCard, order))
                        {
                            return;
                        }
                    }
                }
            }

            // Each item entry has its loyalty activation voided, whether or not it was sent.
            foreach (int orderItemId in orderItemIds)
            {
                OrderEntry entry = order.Entries.GetById(orderItemId);

                if (entry.Type == OrderEntryType.Item)
                {
                    OrderingFunctionHelper.VoidLoyaltyActivation((OrderItem)entry);
                }
            }

            // The customer is cleared only when a customer is assigned and the loyalty provider's
            // upper-cased name matches the literal. A null service or name gives null and never
            // matches.
            if (order.CustomerAssigned)
            {
                if (this.LoyaltyService?.LoyaltyProviderName?.ToUpper() == "VELDALIX")
                {
                    this.ClearCustomer();
                }
            }

            // Stays null when no activated prepaid items exist or no prepaid processor is
            // configured.
            OrderItemAdditionalDataChange[] prepaidItemDataChanges = null;
            if (prepaidItemsToBeDeactivated.Count > 0)
            {
                if (Settings.Options.PrepaidItem.Processor != PrepaidItemProcessor.None)
                {
                    var task = OrderingTaskFactory.CreateDeactivatePrepaidItemsTask(prepaidItemsToBeDeactivated);

                    // Runs the deactivation under a wait message. A failed task ends the function
                    // before any item is voided or removed.
                    WindowController.PerformWaitAction(UserMessages.ContactingPrepaidItemProcessor, task.Execute);

                    if (!task.Success)
                    {
                        OrderingPrepaidItemHelper.OnDeactivatePrepaidItemsTaskFailed(task);
                        _lastFunctionResult = FunctionResult.Failure;
                        return;
                    }

                    // One set of additional data changes per task result is sent with the void or
                    // remove call.
                    prepaidItemDataChanges =
                        task.Results.Select(i => i.AdditionalDataChanges)
                            .ToArray();
                }
            }

            // An empty id list skips the server call and still reports success.
            if (orderItemIds.Count > 0)
            {
                try
                {
                    // Sent items need VoidItems, with the chosen reason and the authorizing
                    // employee. Otherwise the items are removed with RemoveItems.
                    if (useVoidRestrictions)
                    {
                        client.VoidItems(order.Id, voidReasonId, overrideEmployeeId, orderItemIds, prepaidItemDataChanges);
                    }
                    else
                    {
                        client.RemoveItems(order.Id, orderItemIds, prepaidItemDataChanges);
                    }
                }
                catch (ClientException e)
                {
                    PosClientMessageBox.Show(e.Message);
                    _lastFunctionResult = FunctionResult.Failure;
                    return;
                }
            }

            // Minus one clears the remembered last order item, since no items are left.
            _lastOrderItemId = -1;

            _lastFunctionResult = FunctionResult.Success;
        }

        public void LookupCustomer()
        {
            // The lookup work is done entirely by the task, which is given the loyalty and payment
            // device services.
            new LookupCustomerTask(this, LoyaltyService, PaymentDeviceService, this.LoggerFactory.CreateLogger<LookupCustomerTask>()).Execute();
        }

        /// <summary>
        /// Adds the modifier, then uses RunInFlow to decide how the deferred order items flow
        /// continues.
        /// </summary>
        public void OrderModifier(string parametersText)
        {
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }
            
            OrderModifierParameters parameters = OrderModifierParameters.FromXml(parametersText);
            OrderModifier(parameters.ItemId);

            // True restarts the flow with no start item. False continues the flow from the first
            // target item. Null marks the flow as no longer out of flow.
            switch(RunInFlow())
            {
                case true:
                    RunDeferredOrderItemsFlow(false, null);
                    break;
                case false:
                    var item = GetTargetItems(TargetItemOptions.None, false)?.FirstOrDefault();

                    RunDeferredOrderItemsFlow(false, item);
                    break;
                default:
                    _deferredFlowViewModel.IsOutOfFlow = false;
                    break;
            }
        }

        /// <summary>
        /// Compares the selected item's position with the first active item that has deferred
        /// modifiers. Returns true when the selection is at or before that item, and false when it
        /// is later but has deferred modifiers itself. Returns null when there are no deferred
        /// items, nothing is selected, the selection is not active, or nothing else applies. For
        /// example, with items [A, B(deferred), C(deferred), D]: A gives true, C gives false, D
        /// gives null.
        /// </summary>
        public bool? RunInFlow()
        {
            if (!HasDeferredOrderItems)
            {
                return null;
            }

            var orderItems = OrderController.GetCurrent().GetActiveItems();

            var selected = GetSelectedItems().FirstOrDefault();

            if (selected == null)
            {
                return null;
            }

            var currentOrderItem = orderItems
                .FirstOrDefault(x => 
                    x.Id == selected.Id
                );

            if (currentOrderItem == null)
            {
                return null;
            }

            int currentIndex = orderItems
                .Select(x => x.Id)
                .ToList()
                .IndexOf(currentOrderItem.Id);

            // Despite its name, this is the first active item, in list order, that has deferred
            // modifiers.
            var mostRecentItem = orderItems.FirstOrDefault(x => x.DeferredModifiers.Any());

            if (mostRecentItem == null)
            {
                return null;
            }

            int recentIndex = orderItems.ToList().IndexOf(mostRecentItem);

            // The selection's index comes from the id list and the deferred item's index from the
            // item list. Both walk the same active items, so the positions can be compared.
            bool isPastDeferredItem = currentIndex <= recentIndex;
            bool isCurrentDeferredItem = currentOrderItem.DeferredModifiers.Any();

            if (isPastDeferredItem)
            {
                return true;
            }
            else if (isCurrentDeferredItem)
            {
                return false;
            }

            return null;
        }
        /// <summary>
        /// Adds the modifier item to the current order after checking that an open order exists and
        /// has room for the pending quantity.
        /// </summary>
        public void OrderModifier(int itemId)
        {
            Order order = OrderController.GetCurrent();


            if (order == null)
            {
                PosClientMessageBox.Show(UserMessages.NoCurrentOrder);
                return;
            }

            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.ItemsCannotBeAddedToClosedOrder);
                return;
            }

            // For example, an order holding the maximum minus 2 entries with a quantity of 3 is
            // refused, and the message reports 2 remaining out of the maximum.
            int itemInOrder = order.GetSumOfOrderEntries();
            short itemToBeAdd = OrderQuantity;
            if (itemInOrder + itemToBeAdd > Define.MaxAllowedEntriesNumber)
            {
                PosClientMessageBox.Show(string.Format(UserMessages.CannotAddMoreItemThanMaxToOrder, Define.MaxAllowedEntriesNumber - itemInOrder, Define.MaxAllowedEntriesNumber));
                return;
            }

            // The task does the actual adding; this method only guards it.
            new OrderModifierTask(this, itemId, this.LoggerFactory.CreateLogger<OrderModifierTask>()).Execute();
        }
        /// <summary>
        /// Opens a smart select modal that displays all options associated with a particular item.
        /// </summary>
        /// <param name="parametersText">The parameters text.</param>
        public void SmartSelect(string parametersText)
        {
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }

            // The parsed parameters are passed whole to the task, which shows the modal.
            SmartSelectParameters parameters = SmartSelectParameters.FromXml(parametersText);
            new SmartSelectTask(this, parameters, this.LoggerFactory.CreateLogger<SmartSelectTask>()).Execute();
        }

        /// <summary>
        /// Gets or sets the bar code reader.
        /// </summary>
        /// <value>The bar code reader.</value>
        protected BarCodeReader BarCodeReader
        {
            get
            {
                // Read-only access to the _barCodeReader field; this property has no setter.
                return _barCodeReader;
            }
        }

        /// <summary>
        /// The Comp Card service to interact with
        /// </summary>
        public Pos.CompCard.Core.ICompCardService CompCardService { get; private set; }

        /// <summary>
        /// The Credit Card service to interact with
        /// </summary>
        public Payment.Common.ICreditCardService CreditCardService { get; private set; }

        /// <summary>
        /// Gets or sets the current person.
        /// </summary>
        /// <value>The current person.</value>
        protected sbyte CurrentPerson
        {
            get
            {
                // The seat number lives in the order manager. This property only converts it, to
                // sbyte on read and byte on write, so the two sides agree for seats 0 through 127.
                return (sbyte)OrderController.OrderManager.CurrentSeat;
            }

            set
            {
                OrderController.SetCurrentSeat((byte)value);
            }
        }

        /// <summary>
        /// Gets the current screen id.
        /// </summary>
        /// <value>The current screen id.</value>
        public int CurrentScreenId { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether video display support is disabled.
        /// </summary>
        /// <value><see langword="true"/> if video display support is disabled; otherwise, <see langword="false"/>.</value>
        public bool DisableVideoDisplaySupport
        {
            get
            {
                bool disableVideoDisplaySupport;
                // Read from the application settings on every access. A missing or unparsable
                // value leaves the result false; parsing ignores letter case.
                bool.TryParse(ConfigurationManager.AppSettings["DisableVideoDisplaySupport"], out disableVideoDisplaySupport);
                return disableVideoDisplaySupport;
            }
        }

        /// <summary>
        /// Gets or sets the external kitchen manager
        /// </summary>
        public IExternalKitchenManager ExternalKitchenManager { get; private set; }

        /// <summary>
        /// The order status event processor
        /// </summary>
        public IOrderStatusEventProcessor OrderStatusEventProcessor { get; private set; }

        /// <summary>
        /// The External Payment Processor Service to interact with
        /// </summary>
        public Payment.ExternalProcessor.IExternalPaymentService ExternalPaymentService { get; private set; }

        /// <summary>
        /// Resolved from the service provider on every access rather than stored.
        /// </summary>
        public Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService FeatureFlagValueService => Syrator.Services.ServiceProvider.Instance.ResolveInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>();

        /// <summary>
        /// The Gift Card service to interact with
        /// </summary>
        public IGiftCardService GiftCardService { get; private set; }
        public IHeartbeatService HeartbeatService { get; private set; }
        public bool IsAllowedToClose
        {
            get { return this._isAllowedToClose; }
            set { this._isAllowedToClose = value; }
        }

        /// <summary>
        /// current instance of OrderingMainView
        /// </summary>
        internal static OrderingMainView Instance
        {
            get
            {
                // Returns the static _instance field shared by every caller.
                return _instance;
            }
        }

        protected IDriveThruTimerEventHandler InStoreDriveThruTimerEventHandler { get; set; }

        /// <summary>
        /// Gets the last order item id.
        /// </summary>
        /// <value>The last order item id.</value>
        protected int LastOrderItemId
        {
            get
            {
                return _lastOrderItemId;
            }
        }

        private IOrderingTaskFactory OrderingTaskFactory
        {
            get
            {
                // Always returns the global ordering task factory instance.
                return global::Pos.Windows.Ordering.Tasks.OrderingTaskFactory.Instance;
            }
        }

        /// <summary>
        /// Implements helper procedures for payments.
        /// </summary>
        /// <value>An object that implements IPaymentHelper.</value>
        protected IPaymentHelper PaymentHelper
        {
            // Reads the helper from the OrderingClient instance on every access.
            get { return OrderingClient.Instance.PaymentHelper; }
        }

        /// <summary>
        /// The Loyalty service to interact with
        /// </summary>
        public ILoyaltyService LoyaltyService { get; private set; }
        public IPaymentService PaymentService { get; private set; }

        public UIOrderList OrderList
        {
            get
            {
                // Built from GetOrderList on first read and kept after that.
                if (_orderList == null)
                {
                    _orderList = GetOrderList();
                }
                return _orderList;
            }
            set
            {
                _orderList = value;
                // Setting a new list also attaches the current order to it.
                _orderList.CurrentOrder = OrderController.GetCurrent();
            }
        }

        /// <summary>
        /// Gets or sets the order quantity.
        /// </summary>
        /// <value>The order quantity.</value>
        protected short OrderQuantity
        {
            get
            {
                // _quantityDigits holds the keyed quantity as text. Empty means the default of 1.
                if (string.IsNullOrEmpty(_quantityDigits))
                {
                    return 1;
                }

                return short.Parse(_quantityDigits);
            }
            set
            {
                // Setting zero clears the digits, so the getter returns 1 again while the order
                // manager receives 0. For example, setting 3 stores "3" and gives quantity 3;
                // setting 0 stores "" and the getter then returns 1.
                if (value == 0)
                {
                    _quantityDigits = String.Empty;
                }
                else
                {
                    _quantityDigits = value.ToString();
                }

                OrderController.OrderManager.CurrentQuantity = value;

                // The quantity button is refreshed after every change so it matches the stored
                // digits.
                SetQuantityButtonState();
            }
        }

        /// <summary>
        /// Gets or sets the panel container.
        /// </summary>
        /// <value>The panel container.</value>
        protected Canvas PanelContainer { get; set; }
    }
}
