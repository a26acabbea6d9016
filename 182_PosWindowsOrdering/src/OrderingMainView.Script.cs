using PaymentSource = Pos.State.Ordering.PaymentSource;
using Syrator;
using Pos.DataStructures;
using Pos.Historical;
using Pos.PrepaidItems;
using Pos.Settings;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.CustomControls;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.ViewModels;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Service;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Pos.Windows.Ordering.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using Syrator.Collections.Generic;
using Syrator.Hardware.Pager;
using Payment;
using Payment.ExternalProcessor;
using Microsoft.Extensions.Logging;
using MessageBox = Pos.Windows.PosClientMessageBox;
using CustomerIdentificationMethod = Pos.State.Ordering.CustomerIdentificationMethod;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// the ordering screen application dialog
    /// </summary>
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, Scripting.IFunctionProvider, Scripting.IFunctionProvider2
    {
        #region Dynamic Script Functions

        /// <summary>
        /// Swaps or adds the item for one combo component of the selected combo. componentPosition
        /// is 1-based; a componentItemPosition of 0 prompts the user to pick the item, while any
        /// other value selects a configured item by position.
        /// </summary>
        private void DynamicComponentItem(byte componentPosition, byte componentItemPosition)
        {
            // This may run with no current order. The early exits below only check the selection,
            // so order is used later without a null check.
            var order = OrderController.GetCurrent();
            OrderItems items = GetSelectedItems();
            if (items.Count == 0)
            {
                // Nothing is selected, so there is no combo to work on.
                return;
            }
            // too many selected items for a combo
            if (items.Count(i => i.CompositeOrderItemId == 0) > 1 || items.Where(i => i.CompositeOrderItemId != 0).ToHashSet(i => i.CompositeOrderItemId).Count > 1)
            {
                // At most one combo may be involved. That means at most one top-level item
                // (CompositeOrderItemId 0) and children that all share one CompositeOrderItemId.
                // For example, selecting two children of the same combo is allowed, but selecting
                // a child from each of two combos is not.
                return;
            }

            // The selection is widened to the whole combo so that the parent and all of its
            // children are available. First() on the next line throws if the widened set has no
            // top-level item.
            var comboItems = ItemComboHelper.GetAllComboItemsFromOrderItems(order, items, 50.0160m);
            // The parent is the only entry with no composite parent. Its ItemId is the one used to
            // look up the component definitions.
            var parentItem = comboItems.First(i => i.CompositeOrderItemId == 0);
            // What remains are the children already assigned to components. They are searched
            // below to decide between replacing a child and ordering a new one.
            List<OrderItem> childItems = comboItems.Except(new[] { parentItem }).ToList();

            // lookup fulfilled menu item (from its composite parent store)
            var fulfilledItem = Settings.Items.GetById(parentItem.ItemId);

            // make sure the selected component position is within the range of the fulfilled item's components
            if (fulfilledItem.Components.Count < componentPosition)
            {
                // Guards the 1-based index. For example, with 3 components, position 3 maps to
                // index 2 and position 4 returns here. A position of 0 passes this check, and
                // Components[-1] would then throw.
                return;
            }

            // get the combo component from the fulfilled item
            var comboComponent = fulfilledItem.Components[componentPosition - 1];

            // try to get existing child reference by combo component (matching parent items aren't necessary, as combo nesting isn't a thing)
            var existingChildItem = childItems.FirstOrDefault(i => i.CompositeComponentId == comboComponent.Id);

            // This cache is local and only ever receives one lookup, so it memoises nothing across
            // calls.
            var itemCache = new Dictionary<int, Item>();

            // Each branch below either assigns item or returns before it is read.
            Item item;

            // open the combo component select window if the last parameter value is "0"
            if (componentItemPosition == 0)
            {
                // if the component has a panel, use that panel; if not, the workflow should be a button chooser flow
                var panelID = comboComponent.Panels.GetPanelId(Instance.CurrentScreenId);

                // A panel ID of 0 means the component has no panel for the current screen, so the
                // flow falls back to the button chooser.
                if (panelID != 0)
                {
                    // determine the current orders panel ID to identify which panel is to be displayed
                    var dialog = new ComboComponentSelectWindow(panelID, comboComponent);
                    // Closing or cancelling the dialog gives false or null, which leaves the combo
                    // unchanged.
                    if (!dialog.ShowDialog().GetValueOrDefault())
                    {
                        return;
                    }

                    // The ID the dialog returns is resolved through Settings.Items. No null check
                    // follows, so an unknown ID reaches GetOrderItem as null.
                    item = itemCache.GetOrCreate(dialog.SelectedItemId, i => Settings.Items[i]);
                }
                else
                {
                    // The OK button is hidden because choosing a button is itself the
                    // confirmation.
                    var selectDialog = new ButtonChooserDlg { ShowOKButton = false, Title = UserMessages.SelectComponent };

                    // Only active items that are not deleted become choices. Missing IDs are
                    // skipped, so the list may be empty.
                    foreach (var itemId in ItemComboHelper.GetItemIds(comboComponent, Settings, true))
                    {
                        var i = Settings.Items[itemId];

                        if (i != null && i.Active && !i.IsDeleted)
                        {
                            selectDialog.ButtonChoices.Add(new ButtonChoice(i.Name, i));
                        }
                    }

                    // A cancelled chooser leaves the combo unchanged.
                    if (!selectDialog.Show())
                    {
                        return;
                    }

                    // The chooser can close without a selection, so this is checked separately
                    // from the cancel result.
                    if (selectDialog.SelectedItem == null)
                    {
                        return;
                    }

                    // The cast holds because every ButtonChoice added above carries an Item.
                    item = (Item)selectDialog.SelectedItem;

                }
            }
            else
            {
                // A non-zero position maps straight to a configured item, so no dialog is shown.
                var comboComponentItem = GetComponentItemIdByPositions(componentPosition, componentItemPosition);
                // A result of 0 or below means the positions do not resolve to a configured item.
                if (comboComponentItem <= 0)
                {
                    return;
                }

                item = Settings.Items[comboComponentItem];
            }

            // get the combo component quantity from the existing child item if any
            // to check the quantity of the existing child item assignment instead of the parent combo item's quantity in the case of parent/child quantity inequality is necessary
            // because ChangeComboComponentItem() requires the child item quantity to be equal to the replacement parameter "newQuantity"
            var quantity = (short?)existingChildItem?.Quantity ?? 1;

            // The order item is built only to supply the description, price, modifiers and related
            // fields. The server call below does the actual ordering.
            OrderItem orderItem = OrderingFunctionHelper.GetOrderItem(order, item, null, quantity, CurrentPerson);

            // if the order item is null, bail out
            if (orderItem == null)
            {
                // A null result means no order item could be built for the chosen item, so nothing
                // is sent.
                return;
            }

            // if an existing child combo item is being edited, call ReplaceItem, otherwise call OrderItems
            if (existingChildItem != null)
            {
                // The existing child is replaced in place. It keeps its parent and component
                // links, and quantity is passed from that child as ReplaceItem requires.
                ClientInterface.ReplaceItem(order.Id, existingChildItem.Id, null, orderItem.Description,
                    orderItem.ItemId, parentItem.Id, comboComponent.Id,
                    orderItem.Modifiers, orderItem.Person, orderItem.Price, quantity, orderItem.Note, orderItem.Units, orderItem.DeferredModifiers);
            }
            else
            {
                // There is no child for this component yet, so a new item is ordered and attached
                // to the parent combo and component.
                ClientInterface.OrderItems(order.Id, orderItem.ItemId, orderItem.Description, orderItem.Note, orderItem.Price, quantity, orderItem.Units,
                    orderItem.Person, orderItem.Modifiers, orderItem.DeferredModifiers, parentItem.Id, comboComponent.Id);
            }
        }

        /// <summary>
        /// Orders the included modifier at the position given in the script parameters.
        /// </summary>
        private void DynamicIncludedModifier(string parametersText)
        {
            // if the modifier quick substitution option is set to false
            if (!PosWindowsClient.ClientInterface.Options.Ordering.EnableModifierQuickSubstitution &&
                DisplayErrorForUnsupportedModifierBehavior())
            {
                // The flow stops only when quick substitution is off and the error helper returns
                // true.
                return;
            }

            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }

            var parameters = DynamicIncludedModifierParameters.FromXml(parametersText);
            // The XML overload hands off to the byte overload, which does the lookup by position.
            DynamicIncludedModifier(parameters.Position);
        }

        private void DynamicIncludedModifier(byte position)
        {
            // A result of 0 or below means there is no included modifier at this position.
            var modifierId = GetIncludedModifierItemIdByPosition(position);
            if (modifierId <= 0)
            {
                return;
            }

            OrderModifier(modifierId);
        }

        /// <summary>
        /// Executes the task to log the current employee in or prompts the current employee to dot timecard
        /// NOTE Functionality is supported only in LTR
        /// </summary>
        protected virtual void DynamicLogInOut()
        {
            ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Executes the task to start the order qualifier process
        /// </summary>
        /// <param name="employeeId">The employee id to start the order qualifier process on</param>
        /// <param name="order">The associated order - can be null if there's not an order (e.g. beginning of day)</param>
        /// <returns>The result of the order qualifier process. False if there was a problem or order creation program is invalid, true otherwise</returns>
        protected virtual bool OrderQualifierWindow(int employeeId, Order order)
        {
            ReportUnsupportedBehavior();
            return false;
        }

        /// <summary>
        /// Executes the task to start or end a break for the current employee
        /// NOTE Functionality is supported only in LTR
        /// </summary>
        protected virtual void DynamicStartEndBreak()
        {
            ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Edit the customer of the current order, showing an error dialog if there is no current order, no customer,
        /// or the order is a training order
        /// </summary>
        public void EditCustomer()
        {

            // Restarts the inactivity timer so the session is not timed out while the customer
            // edit runs.
            StartInactivityTimer();

            // Customer editing requires the loyalty provider this helper checks for.
            if (!EnsureSyratorLoyaltyProvider())
            {
                return;
            }

            // exit if proper service settings not defined 
            var functionsService = new[] { "InStoreFrontendService.GetCustomer", "InStoreFrontendService.UpdateCustomer" };
            // Both the read and the update service functions must be reachable before the dialog
            // opens. Otherwise the load or the save would fail part way through.
            if (!CheckAboveStoreAccessForFunctions(functionsService))
            {
                return;
            }

            Order order = OrderController.GetCurrent();

            if (order == null)
            {
                MessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder, MessageBoxButtonType.OK);

                _lastFunctionResult = FunctionResult.Failure;

                return;
            }

            // An empty Guid means no customer is attached to the order.
            if (order.CustomerId == Guid.Empty)
            {
                MessageBox.Show(UserMessages.NoCustomerCurrentOrder, MessageBoxButtonType.OK);

                _lastFunctionResult = FunctionResult.Failure;

                return;
            }

            if (order.Training)
            {
                MessageBox.Show(UserMessages.NoLoyaltyWhenTraining, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;

                return;
            }

            // load customer from InStoreDataMesh
            Pos.Customer customerState = null;
            try
            {
                // A ClientException from the load is shown and counted as a failure. Other
                // exceptions are not caught here.
                customerState = CustomerService.GetById(order.CustomerId, true, true);
            }
            catch (ClientException ex)
            {
                MessageBox.Show(ex.Message, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // edit customer dialog
            var edit = new EditCustomer(customerState) { Owner = this };
            // The dialog result is not inspected. Success is recorded whether the user saves or
            // cancels.
            edit.ShowDialog();

            // assume success
            this._lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Asks the server to reopen the selected sent items for editing. Every selected entry must
        /// be sent, not voided and not split, and the order must be open and not split or moved.
        /// </summary>
        private void EditSentItems()
        {
            OrderEntries orderEntries = GetSelectedEntries();
            ClientInterface client = PosWindowsClient.ClientInterface;
            if (orderEntries.Count == 0)
            {
                MessageBox.Show(UserMessages.SelectItemToEdit, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            if (orderEntries.Any(entry => entry is OrderItem item && item.Voided))
            {
                MessageBox.Show(UserMessages.CannotEditVoidedItems, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            if (orderEntries.Any(entry => entry is OrderItem item && !item.Sent))
            {
                MessageBox.Show(UserMessages.SelectOnlySentItems, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            if (orderEntries.Any(entry => entry is OrderItem item && item.SplitItemId != 0))
            {
                MessageBox.Show(UserMessages.CannotEditSplitItems, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            Order order = OrderController.GetCurrent();
            if (order != null)
            {
                Pos.State.Party party = PartyController.GetCurrent();
                // Items that were moved, or a party holding more than one order, mean the order
                // has been split. Editing sent items is refused in that case.
                if ((order.HasMovedItems || (party != null && party.Orders?.Count > 1)))
                {
                    MessageBox.Show(UserMessages.SplitOrderSentItemsEdit, MessageBoxButtonType.OK);
                    _lastFunctionResult = FunctionResult.Failure;
                    return;
                }

                if (order.Closed)
                {
                    MessageBox.Show(UserMessages.CannotEditClosedOrder, MessageBoxButtonType.OK);
                    _lastFunctionResult = FunctionResult.Failure;
                    return;
                }
            }
            else
            {
                // With no current order there is nothing to edit, and this still counts as
                // success.
                _lastFunctionResult = FunctionResult.Success;
                return;
            }

            // orderItems is filled in the loop below but never read afterwards. Only entryIdList
            // is sent.
            OrderItems orderItems = new OrderItems();
            IdList entryIdList = new IdList();

            foreach (var selectedItem in orderEntries)
            {
                // Only item entries are collected. Other entry types in the selection are ignored.
                if (selectedItem.Type == OrderEntryType.Item)
                {
                    OrderItem orderItem = (OrderItem)selectedItem;
                    /*                NOTE:
                     *                The voided, deleted, and cleared checks are being left in place for versioning compatibility reasons.
                     *                The OrderEntries selected should already be filtered by this point to not include these
                     */
                    if (orderItem.Sent && !orderItem.Cleared && !orderItem.Deleted && !orderItem.Voided)
                    {
                        orderItems.Add(orderItem);
                        entryIdList.Add(selectedItem.Id);
                    }
                }
            }

            try
            {
                // The IDs sent are those of sent items that are not cleared, deleted or voided. If
                // all the selected entries are of other types, the list is empty.
                client.EditSentItems(client.CurrentEmployeeId, order.Id, order.DestinationId, entryIdList);
            }
            catch (ClientException e)
            {
                MessageBox.Show(e.Message, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Send an electronic receipt to the email address associated to the customer of the current order; or prompts the cashier to enter the customer's email address 
        /// </summary>
        public void ElectronicReceipt()
        {
            Order order = OrderController.GetCurrent();

            //if order is null bail out
            if (order == null)
            {
                MessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            ElectronicReceipt(order);
        }

        /// <summary>
        /// Emails a receipt for the order. It requires a zero or negative balance, a fired order if
        /// it is a future order, and at least one entry. The address is prompted for and validated.
        /// </summary>
        private void ElectronicReceipt(Pos.State.Order order)
        {
            string emailAddress = order.EmailAddress;

            // Only a positive balance blocks the receipt. A zero or negative balance, such as a
            // refund or overpayment, is allowed through.
            if (order.Balance > 0m)
            {
                // The balance is formatted as currency after the message.
                MessageBox.Show(string.Format("{0} {1:C}", UserMessages.OrderHasBalanceDue, order.Balance), MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // A future order that has not been fired yet cannot have a receipt.
            if (order.IsFutureOrder && !order.IsFired)
            {
                MessageBox.Show(UserMessages.CannotSendReceiptsForFutureOrders, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            if (order.Entries.Count == 0)
            {
                MessageBox.Show(UserMessages.CannotSendReceiptForEmptyOrders, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            //check to see if the order has any unsent or held items, and prompt the user to send them when it does not have a refund on it
            if (!order.Refund && order.HasSendableAndNotHeldItems(50.0160m))
            {
                // The user must agree to send the outstanding items first. Declining aborts the
                // receipt. The wording changes when some items are held.
                if (PosClientMessageBox.Show(
                    order.HasHeldItems()
                        ? UserMessages.SendAllItems
                        : UserMessages.SendUnsentItems, MessageBoxButtonType.YesNo, MessageBoxIconType.Question) ==
                    MessageBoxResult.Yes)
                {
                    //since the items were flagged to send, send the order
                    SendOrder();
                }
                else
                {
                    _lastFunctionResult = FunctionResult.Failure;
                    return;
                }
            }

            // If the order has no address, the attached customer record is tried next.
            if (String.IsNullOrWhiteSpace(emailAddress) && order.CustomerId != Guid.Empty)
            {
                Pos.Customer customerState = null;

                // load customer from InStoreDataMesh
                try
                {
                    // A load failure is swallowed on purpose. The prompt below still lets the
                    // cashier type an address.
                    customerState = CustomerService.GetById(order.CustomerId, true, true);
                }
                catch (ClientException)
                {
                    // do nothing - will just go into prompt for email address
                }

                if (customerState != null)
                {
                    emailAddress = customerState.EmailAddress;
                }
            }

            //If we don't have an email address yet, this is a future order and as a last resort, we will look up the Party
            if (string.IsNullOrWhiteSpace(emailAddress) && order.FutureOrder != null && !string.IsNullOrWhiteSpace(order.FutureOrder.CustomerEmail))
            {
                // Any address found so far only pre-fills the prompt below. The cashier can still
                // change it.
                emailAddress = order.FutureOrder.CustomerEmail;
            }

            // The loop repeats until a valid address is entered or the prompt is cancelled. An
            // empty entry just re-prompts without showing a message.
            while (true)
            {
                // Any address found so far is offered as the initial text. Input is limited to 60
                // characters.
                if (!OrderingFunctionHelper.GetKeyboardText(UserMessages.EnterEmailAddressForReceipt, emailAddress, 60, true,
                    string.Empty, true, out emailAddress))
                {
                    _lastFunctionResult = FunctionResult.Failure;
                    return;
                }

                if (!String.IsNullOrEmpty(emailAddress))
                {
                    if (EmailHelper.ValidateAddress(emailAddress))
                        break;
                    else
                        MessageBox.Show(UserMessages.EmailAddressNotValid, MessageBoxButtonType.OK);
                }
            }

            try
            {
                ClientInterface.ElectronicReceipt(order.Id, emailAddress);
            }
            catch (ClientException e)
            {
                MessageBox.Show(e.Message, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Check whether items are selected on the ordering screen.
        /// </summary>
        /// <returns>True if one or more items are selected, otherwise false.</returns>
        public bool EnsureItemsSelected()
        {
            // Records success or failure in _lastFunctionResult, so callers such as macros can
            // stop on failure.
            OrderEntries orderEntries = GetSelectedEntries();
            if (orderEntries.Count == 0)
            {
                MessageBox.Show(UserMessages.NoItemSelected, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return false;
            }
            _lastFunctionResult = FunctionResult.Success;
            return true;
        }

        /// <summary>
        /// Enter a loyalty card which has been manually entered
        /// </summary>
        private void EnterLoyaltyCode()
        {
            // if currently active loyalty provider doesn't have proper service provider defined
            // or don't support this function just report unsupported behavior
            if (LoyaltyService?.SupportsEnterLoyaltyCodeCommand == false)
            {
                MessageBox.Show(UserMessages.EnterLoyaltyCodeUnavailable, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            Order order = OrderController.GetCurrent();
            if (!IsOrderValidForButtonBehavior(order))
                return;

            // get the loyalty barcode from the user
            string barcodeEntry = "";
            // Cancelling the prompt or entering an empty code both count as failure. The code is
            // at most 30 characters.
            if (!OrderingFunctionHelper.GetKeyboardText(UserMessages.EnterLoyaltyBarCode, barcodeEntry, 30, out barcodeEntry) || string.IsNullOrEmpty(barcodeEntry))
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // try to process the loyalty card using the entered code 
            try
            {
                // Only LoyaltyException is handled here. Success is never set explicitly, so
                // _lastFunctionResult keeps whatever ProcessLoyaltyCard leaves.
                ProcessLoyaltyCard(barcodeEntry, order, true, CustomerIdentificationMethod.Unknown);
            }
            catch (Loyalty.Core.LoyaltyException ex)
            {
                MessageBox.Show(ex.Message, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }
        }

        /// <summary>
        /// Apply equal payments to the current order
        /// </summary>
        public void EqualPayments()
        {
            ClientInterface client = PosWindowsClient.ClientInterface;
            if (!VerifyCurrentOrder() || !VerifyAllCombosAreFulfilled())
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            Order order = OrderController.GetCurrent();
            if (order.Closed)
            {
                MessageBox.Show(UserMessages.OrderIsClosed, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // If OK is pressed on an empty pad, the default of 2 payments is used.
            byte payments = 2;

            NumericPadModal padModal = new NumericPadModal();
            padModal.Title = UserMessages.NumberOfPayments;
            padModal.NumericPad.Value = string.Empty;
            padModal.NumericPad.DecimalPrecision = 0;
            // Two digits cap the entry at 99, so the byte limit check below is a second guard.
            padModal.NumericPad.MaxDigits = 2;

            if (padModal.Show())
            {
                if (padModal.NumericPad.Value.Length > 0)
                {
                    var quantity = int.Parse(padModal.NumericPad.Value);

                    if (quantity > byte.MaxValue)
                    {
                        MessageBox.Show(UserMessages.NoQuantityGreaterThan + " " + byte.MaxValue.ToString() + ".",
                                        MessageBoxButtonType.OK);
                        _lastFunctionResult = FunctionResult.Failure;
                        return;
                    }

                    payments = (byte)quantity;

                    // 0 or 1 payments would not split anything.
                    if (payments <= 1)
                    {
                        MessageBox.Show(UserMessages.NumberOfPaymentsGreaterThan1,MessageBoxButtonType.OK);
                        _lastFunctionResult = FunctionResult.Failure;
                        return;
                    }
                }
            }
            else
            {
                LastFunctionResult = FunctionResult.Failure;
                return;
            }

            decimal orderBalanceDue = order.Balance;
            // Truncating means the per-payment amounts never add up to more than the balance. For
            // example, 10.00 over 3 gives 3.33.
            decimal equalPaymentAmount = MoneyHelper.Round(orderBalanceDue / payments, Pos.RoundingMethod.TowardZero);

            for (int i = 1; i <= payments; i++)
            {
                // The last payment takes whatever is left, which covers the rounding remainder.
                // For example, 10.00 over 3 is paid as 3.33, 3.33 and 3.34.
                if (i == payments)
                {
                    equalPaymentAmount = orderBalanceDue;
                }
                else
                {
                    orderBalanceDue -= equalPaymentAmount;
                }
                string prompt = string.Format(UserMessages.SelectTenderForPaymentNumber, i);
                SelectTenderTask selectTenderTask = OrderingTaskFactory.CreateSelectTenderTask(prompt,
                    CreditCardService?.IsCreditProcessorInitialized ?? false);

                if (!selectTenderTask.Execute())
                {
                    _lastFunctionResult = FunctionResult.Failure;
                    return;
                }

                PaymentSource paymentSource = selectTenderTask.PaymentSource;
                int tenderId = selectTenderTask.TenderId;
                // Payment sources other than these two cases process no payment for this turn, but
                // the loop still moves on.
                switch (paymentSource)
                {
                    case PaymentSource.Default:
                        if (tenderId == 0)
                        {
                            _lastFunctionResult = FunctionResult.Failure;
                            return;
                        }

                        if (client.Tenders.GetById(tenderId) == null)
                        {
                            MessageBox.Show(UserMessages.TenderNotValid, MessageBoxButtonType.OK);
                            _lastFunctionResult = FunctionResult.Failure;
                            return;
                        }

                        TenderParameters parameters = new TenderParameters
                        {
                            TenderId = tenderId,
                            Amount = equalPaymentAmount
                        };

                        // Tender and PaymentDevice report through _lastFunctionResult, which is
                        // checked after the switch.
                        Tender(parameters.ToXml());
                        break;
                    case PaymentSource.PaymentDevice:
                        PaymentDevice(null, equalPaymentAmount);
                        break;
                }

                // A failed payment stops the sequence. Payments already applied are kept.
                if (this._lastFunctionResult == FunctionResult.Failure)
                {
                    return;
                }
            }
            _lastFunctionResult = FunctionResult.Success;
        }

        private void ExecuteMacro(string parametersText)
        {
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }

            var parameters = ExecuteMacroParameters.FromXml(parametersText);
            // A macro with no records leaves _lastFunctionResult unchanged.
            if (parameters != null && parameters.Records.Count > 0)
            {
                foreach (var record in parameters.Records)
                {
                    if (record.ButtonBehavior == ButtonBehavior.CloseOrder)
                    {
                        // This runs before a CloseOrder step inside a macro, so the close goes
                        // through the flag-dependent path that DisableCloseOrderFlag sets.
                        DisableCloseOrderFlag();
                    }

                    ProcessCommand(record.ButtonBehavior, record.ButtonParameters);

                    // Any step that does not report success aborts the rest of the macro.
                    if (this._lastFunctionResult != FunctionResult.Success)
                    {
                        // the macro was aborted
                        return;
                    }
                }
            }
        }

        private Task ExecutePaymentDeviceAction(PaymentDeviceActionType paymentDeviceActionType, object data = null)
        {
            // The returned task is not awaited by the string overload below, so that call returns
            // immediately.
            return new Syrator.Hardware.PaymentDevice.Core.ExecutePaymentDeviceActionTask(this, paymentDeviceActionType, PaymentDeviceService, LoggerFactory, data).Execute();
        }

        private void ExecutePaymentDeviceAction(string parametersText)
        {
            var parameters = ExecutePaymentDeviceActionParameters.FromXml(parametersText);
            ExecutePaymentDeviceAction(parameters.PaymentDeviceActionType);
        }

        private void ExecuteScript(string parametersText)
        {
            _lastFunctionResult = FunctionResult.Success;

            if (!String.IsNullOrEmpty(parametersText))
            {
                // Literal "\n" sequences in the stored parameters are turned into real newlines
                // before they are parsed.
                parametersText = parametersText.Replace("\\n", "\n");
            }

            if (!VerifyScriptParameters(parametersText))
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // stop the timer while the dialog is running.
            StopInactivityTimer(true);

            var parameters = StringListParameters.FromXml(parametersText);
            // Only the first line of the parameter list is executed. The timer restart below is
            // skipped if the script throws.
            _scripting.ExecuteScript(parameters.Lines[0]);

            // restart the timer.
            StartInactivityTimer();
        }

        public void FinishFutureOrder()
        {
            // The result starts as Failure, so every early return reports failure. Success is
            // never set in this method.
            _lastFunctionResult = FunctionResult.Failure;

            if (!VerifyCurrentOrder())
                return;

            Order currentOrder = OrderController.GetCurrent();

            var clientInterface = PosWindowsClient.ClientInterface;
            // The party is looked up by the order's PartyId and may be null. ValidateFutureOrder
            // receives it as it is.
            Pos.State.Party party = clientInterface?.Parties.GetById(currentOrder.PartyId);

            if (!ValidateFutureOrder(currentOrder, clientInterface, party))
                return;

            if (!currentOrder.HasAtLeastOneItemOrGiftCard())
            {
                MessageBox.Show(UserMessages.CantSaveFutureOrderWithNoItems);
                return;
            }

            //if SetFutureOrder() was cancelled by the user
            if (!ProcessFutureOrder(currentOrder, clientInterface))
            {
                // SetFutureOrder is called only when ProcessFutureOrder returns false.
                SetFutureOrder();
            }
        }

        /// <summary>
        /// Automatically navigates to the Home ordering screen on the current location, if it exists
        /// </summary>
        protected virtual void GoToHomeScreen()
        {
            ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Executes the MakeComboTask
        /// </summary>
        private void MakeCombo()
        {
            new MakeComboTask(this, LoggerFactory.CreateLogger<MakeComboTask>()).Execute();
        }

        /// <summary>
        /// Manage the payment device by opening the manage window
        /// </summary>
        private void ManagePaymentDevice()
        {
            // A null service does not count as "uninitialised". In that case Manage is skipped,
            // yet the method still reports success.
            if (PaymentDeviceService?.IsPaymentDeviceInitialized == false)
            {
                MessageBox.Show(UserMessages.PaymentDeviceNotRegistered, MessageBoxButtonType.OK);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            PaymentDeviceService?.Manage();
            _lastFunctionResult = FunctionResult.Success;
        }

        public void ModifierCode(string parametersText)
        {
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }

            int modifierCodeId = ModifierCodeParameters.FromXml(parametersText).ModifierCodeId;
            this.ModifierCode(modifierCodeId);
        }

        /// <summary>
        /// Sets the current modifier code; selecting the current one again resets it to the default. It is NOT added as a modifier.
        /// </summary>
        public void ModifierCode(int modifierCodeId)
        {
            // Selecting the active code again toggles back to the default code.
            if (_currentModifierCodeId == modifierCodeId)
                modifierCodeId = Pos.ModifierCode.Default.Id;
            else
            {
                if (PosWindowsClient.ClientInterface.Options.Ordering.UseStickyModifierCodes)
                {
                    var previouslySelected = GetSelectedStickyModifierCodeButtons();
                    var newlySelected = GetButtonsByModifierCodeId(modifierCodeId);
                    // With sticky codes, the highlight moves to the buttons for the new code.
                    // Buttons already highlighted that also belong to the new code stay selected.
                    var toDeselect = previouslySelected.Except(newlySelected);
                    foreach (var button in toDeselect)
                        ((IUserDefinedButtonViewModel)button.DataContext).IsStickySelected = false;
                    foreach (var button in newlySelected)
                        ((IUserDefinedButtonViewModel)button.DataContext).IsStickySelected = true;
                }
            }

            _currentModifierCodeId = modifierCodeId;

            _lastFunctionResult = FunctionResult.Success;
        }

        #endregion Dynamic Script Functions

    }
}
