/*
 * Routes clicks on ordering-screen panel controls and script-invoked behaviors into button, table
 * and party actions, and holds the steps that turn the current order into a future (pickup) order.
 * Control clicks are dispatched by control type: buttons go through the shared button handler,
 * tables accept or refuse a seated party or open a new one, and party lists run their configured
 * behavior. The future-order path validates the order, party and location options, collects pickup
 * details in a dialog, sets the future order through the client interface, assigns the customer
 * and then handles any change due. Many members record their outcome in _lastFunctionResult so
 * that callers and scripts can read LastFunctionResult afterwards. Others show a message through
 * PosClientMessageBox and return false on failure.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Syrator.Collections.Generic;
using Syrator.Windows;
using Syrator.Core;
using Payment.Common.Services.NonCashAdjustment;
using Pos.Clients;
using Pos.Historical;
using Pos.Security;
using Pos.Settings;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows.Common;
using Pos.Windows.CustomControls;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Models;
using Pos.Windows.Ordering.Scripting;
using Pos.Windows.Ordering.ViewModels;
using Pos.Windows.Ordering.Windows;
using Pos.Windows.Service;
using Pos.Windows.Controls;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.ViewModels;
using Destination = Pos.Destination;
using Employee = Pos.Employee;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Tasks;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// This class provides an interface (IOrderingMainView) for custom button scripting.
    /// </summary>
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        /// <summary>
        /// Returns true only for a button whose handling leaves LastFunctionResult at NONE. Every
        /// other control type returns false, including a table or party list that was fully
        /// handled. Controls are tested in the order button, table, party list, category navigator,
        /// and the first match decides the path.
        /// </summary>
        public bool ProcessControlClick(PanelControl control)
        {
            var button = control as PanelButton;
            if (button != null)
            {
                // HandleButtonEvent is expected to leave its outcome in LastFunctionResult, which
                // the next line reads to decide the return value.
                HandleButtonEvent(button);
                return LastFunctionResult == FunctionResult.NONE;
            }

            var panelTable = control as PanelTable;
            if (panelTable != null)
            {
                // The inactivity timer is paused while the table is handled, so the dialogs below
                // run without it; the normal path restarts it before returning.
                StopInactivityTimer(true);

                var client = PosWindowsClient.ClientInterface;

                // Check if current employee can access tables
                if (client.CurrentEmployeeCurrentJob.IsHostess)
                {
                    // For a hostess job the click opens nothing. The timer is restarted and false
                    // is returned.
                    StartInactivityTimer();
                    return false;
                }

                // If not, then by default we open an order for that table
                var table = client.Settings.Tables.GetById(panelTable.TableId);
                // The table state picks the branch. A seated table either offers a transfer to
                // accept, refuses a party the employee cannot access, or opens the order screen.
                // An unseated table is opened as a new table.
                var tableState = client.RootObjectProvider.GetTableState(panelTable.TableId);
                if (tableState.IsSeated)
                {
                    var party = client.RootObjectProvider.Parties.GetById(tableState.PartyId);
                    // A party whose ToEmployeeId is the current employee is being handed to them,
                    // so they are asked whether to accept it.
                    if (party != null && party.ToEmployeeId == client.CurrentEmployeeId)
                    {
                        // If the current employee has selfBanking and is currently checked out then disallow accepting parties
                        bool selfBanking = client.IsCurrentEmployeeSelfBanking();
                        bool currentEmployeeCheckedOut = client.IsCurrentEmployeeCheckedOut();
                        if (selfBanking && currentEmployeeCheckedOut)
                        {
                            PosClientMessageBox.Show(UserMessages.YouMustUndoCheckout);
                            return false;
                        }

                        // Yes accepts the party onto this table and falls through to the order
                        // screen. No cancels the transfer and clears the current table. Any other
                        // answer returns false with no change.
                        MessageBoxResult result = PosClientMessageBox.Show(UserMessages.AcceptTransfer, MessageBoxButtonType.YesNoCancel, MessageBoxIconType.Question);

                        try
                        {
                            if (result == MessageBoxResult.Yes)
                            {
                                client.AcceptParty(party.Id, table.Id);
                            }
                            else if (result == MessageBoxResult.No)
                            {
                                client.CancelTransferringParties(new List<long> { party.Id });
                                TableController.SetCurrent(null);
                                return false;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        catch (ClientException clientException)
                        {
                            // A ClientException from accepting or cancelling is shown, and the
                            // order screen is not opened.
                            PosClientMessageBox.Show(clientException.Message);
                            return false;
                        }

                        ShowOrderScreen();
                    }
                    else if (party != null && !party.IsPartyAccessibleAndOpen(client.CurrentEmployeeCurrentJob, client.CurrentEmployeeId))
                    {
                        // The owner is looked up by OwnerEmployeeId, and the message is built from
                        // the table name, the BelongsTo text and the owner's full name.
                        Employee owningEmployee = client.Settings.Employees.GetById(party.OwnerEmployeeId);
                        PosClientMessageBox.Show(table.Name + " " + UserMessages.BelongsTo + " " + owningEmployee.FullName);
                    }
                    else
                    {
                        ShowOrderScreen();
                    }
                }
                else
                {
                    // OpenTable reports through LastFunctionResult, and the order screen is shown
                    // only when that result stayed NONE.
                    OpenTable(table.Id);
                    if (LastFunctionResult == FunctionResult.NONE)
                    {
                        ShowOrderScreen();
                    }
                }

                StartInactivityTimer();
                return false;
            }

            var list = control as PartyListControl;
            if (list != null)
            {
                // Unsupported behaviors are rejected before the timer is stopped, so the timer is
                // left untouched for them.
                if (!IsSupportedBehavior(list.Behavior))
                {
                    PosClientMessageBox.Show(UserMessages.BehaviorNotSupported);
                    return false;
                }

                StopInactivityTimer(true);

                // The list's behavior and its parameter text go through the same ProcessCommand
                // path that ProcessControlEvent uses.
                ProcessCommand(list.Behavior, list.BehaviorParameters);

                StartInactivityTimer();

                return false;
            }

            var menuCategoryNavigator = control as PanelMenuCategoryNavigator;
            if (menuCategoryNavigator != null)
            {
                // Moving between categories only refreshes the available item quantities; the
                // click still returns false.
                UpdateItemsQuantityAvailable();
            }

            return false;
        }

        /// <summary>
        /// Entry point for behaviors fired outside a control click. Unlike the party-list path, it
        /// does not stop or restart the inactivity timer.
        /// </summary>
        public void ProcessControlEvent(ButtonBehavior behavior, string parametersText)
        {
            if (!IsSupportedBehavior(behavior))
            {
                PosClientMessageBox.Show(UserMessages.BehaviorNotSupported);
                return;
            }

            ProcessCommand(behavior, parametersText);
        }

        /// <summary>
        /// Looks up a customer by id and assigns it to the given order, showing a message for each
        /// outcome. Returns false when there is neither a data-center connection nor a healthy
        /// heartbeat, when the lookup throws or finds nothing, or when assignment fails. Returns
        /// true when the customer was assigned or was already on the order.
        /// </summary>
        private bool ProcessCustomerId(Guid customerId, Order order)
        {
            var client = PosWindowsClient.ClientInterface;

            bool isConnected = OrderingClient.Instance.PrimaryConnection.IsConnectedToDataCenter;

            // The lookup needs either a data-center connection or a healthy heartbeat service;
            // with both down, the method returns false without any message.
            if (!isConnected && !HeartbeatService.IsHealthy)
            {
                return false;
            }

            // Need to get customer details to add it to the location cache
            Customer customer = null;
            try
            {
                // A ClientException message is shown to the user instead of propagating.
                customer = CustomerService.GetById(customerId, true, true);
            }
            catch (ClientException clientException)
            {
                PosClientMessageBox.Show(clientException.Message);
                return false;
            }

            if (customer == null)
            {
                PosClientMessageBox.Show(UserMessages.CustomerNotFound);
                return false;
            }

            var orderCustomerId = order.CustomerId;
            // Assigning the same customer again counts as success. The user gets a notice and no
            // second assignment is made.
            if (orderCustomerId == customerId)
            {
                PosClientMessageBox.Show(customer.FullName + " " + UserMessages.IsAlreadyAssigned);
                return true;
            }

            if (!AssignCustomer(order, customer, true))
            {
                return false;
            }

            PosClientMessageBox.Show(string.Format(UserMessages.CustomerIsAssigned, customer.FullName));

            return true;
        }

        /// <summary>
        /// Maps a Yes/No prompt to an integer for scripting callers: 1 for Yes, and 0 for No or any
        /// other result.
        /// </summary>
        public int PromptYesNo(string message)
        {
            MessageBoxResult result = PosClientMessageBox.Show(message, MessageBoxButtonType.YesNo);

            return (result == MessageBoxResult.Yes) ? 1 : 0;
        }

        /// <summary>
        /// Both outputs start false, so a cancelled dialog, a missing choice or NoReceipt (tag 0)
        /// all mean no receipt of either kind. Each button's Tag holds the choice: 1 print, 2
        /// email, 3 both.
        /// </summary>
        private void PromptForReceipt(out bool printReceipt, out bool electronicReceipt)
        {
            printReceipt = false;
            electronicReceipt = false;

            var client = PosWindowsClient.ClientInterface;

            var dlg = new ButtonChooserDlg(this) { Title = EditorCaptions.Receipt, ShowOKButton = false };

            dlg.ButtonChoices.Add(new ButtonChoice { Label = EditorCaptions.NoReceipt, Tag = 0 });
            dlg.ButtonChoices.Add(new ButtonChoice { Label = EditorCaptions.Print, Tag = 1 });
            // Email and Both are offered only when electronic receipts are enabled in the printing
            // options, so tags 2 and 3 cannot be picked otherwise.
            if (client.Settings.Options.Printing.ElectronicReceipt.Enabled)
            {
                dlg.ButtonChoices.Add(new ButtonChoice { Label = EditorCaptions.Email, Tag = 2 });
                dlg.ButtonChoices.Add(new ButtonChoice { Label = EditorCaptions.Both, Tag = 3 });
            }

            // The selected item must be a boxed int before it is cast. A dialog that returns false
            // leaves the defaults.
            if (dlg.Show() && (dlg.SelectedItem != null && dlg.SelectedItem is int))
            {
                switch ((int)dlg.SelectedItem)
                {
                    case 3:
                        printReceipt = true;
                        electronicReceipt = true;
                        break;
                    case 2:
                        electronicReceipt = true;
                        break;
                    case 1:
                        printReceipt = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Calls the pre-refresh hook with the initialization flag, then binds visual attributes
        /// and layout controls once. _needsInitialization is cleared only after binding, so when no
        /// screens exist the flag stays set and the next refresh tries the binding again.
        /// </summary>
        private void RefreshUI()
        {
            OnBeforeRefreshUI(_needsInitialization);

            if (PosWindowsClient.ClientInterface.Screens.Count > 0)
            {
                if (_needsInitialization)
                {
                    BindVisualAttributes();
                    BindLayoutControls();
                    _needsInitialization = false;
                }
            }
            else
            {
                PosClientMessageBox.Show(UserMessages.NoScreensFound);
            }
        }

        /// <summary>
        /// Virtual so that a terminal-specific subclass can supply refunds; this version only
        /// reports that the behavior is not supported by the terminal type.
        /// </summary>
        public virtual void Refund()
        {
            ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Keeps the registration result for USB HID events on this window handle in
        /// _usbEventHandle, and keeps the handle itself in _handle.
        /// </summary>
        public void RegisterHandle(IntPtr Handle)
        {
            _usbEventHandle = Hardware.Devices.Win32Usb.RegisterForUsbEvents(Handle, Hardware.Devices.Win32Usb.HIDGuid);
            _handle = Handle;
        }

        public void ReprintAllCreditDrafts(string parametersText)
        {
            // When parameter verification fails, this method returns without setting
            // _lastFunctionResult itself.
            if (!VerifyScriptParameters(parametersText)) return;

            // The parameter XML supplies only the SuppressErrorMessage flag, which is passed to
            // the overload.
            var parameters = ReprintAllCreditDraftsParameters.FromXml(parametersText);
            var suppressErrorMessage = parameters.SuppressErrorMessage;

            ReprintAllCreditDrafts(suppressErrorMessage);
        }

        /// <summary>
        /// Reprints the credit drafts of the current order. It records UNKNOWN_ERROR when the
        /// current order fails verification, is null, or printing reports failure, and records NONE
        /// on success.
        /// </summary>
        public void ReprintAllCreditDrafts(bool suppressErrorMessage)
        {
            if (!VerifyCurrentOrder(false))
            {
                _lastFunctionResult = FunctionResult.UNKNOWN_ERROR;
                return;
            }

            var order = OrderController.GetCurrent();
            if (order == null)
            {
                _lastFunctionResult = FunctionResult.UNKNOWN_ERROR;
                return;
            }

            if (!OrderingUIHelper.PrintOrderCreditDrafts(order, suppressErrorMessage))
            {
                _lastFunctionResult = FunctionResult.UNKNOWN_ERROR;
                return;
            }

            _lastFunctionResult = FunctionResult.NONE;
        }

        private void ReportUnsupportedBehavior()
        {
            PosClientMessageBox.Show(UserMessages.BehaviorNotSupportedByTerminalType);
        }

        /// <summary>
        /// Clears the entered quantity. Unless sticky modifier codes are on, it also returns the
        /// active modifier code to the location default.
        /// </summary>
        private void ResetOrderItemFields()
        {
            OrderQuantity = 0;

            //If the location is not configured to use sticky modifier codes, then reset the manager's modifier code to the location's default modifier code
            if (!Settings.Options.Ordering.UseStickyModifierCodes)
            {
                _currentModifierCodeId = ClientInterface.Options.Ordering.DefaultModifierCodeId;
                // Earlier sticky selections are cleared first, so the buttons for the default code
                // are the ones marked afterwards.
                ClearStickyModifierCodeButtonSelections();
                // When the default is the built-in ModifierCode.Default, no button is marked.
                // Otherwise every button bound to that code id is shown as sticky-selected through
                // its view model.
                if (_currentModifierCodeId != Pos.ModifierCode.Default.Id)
                {
                    var newlySelectedCurrentModifierCodeButtons = GetButtonsByModifierCodeId(_currentModifierCodeId);
                    foreach (UserDefinedButtonControl button in newlySelectedCurrentModifierCodeButtons)
                    {
                        ((IUserDefinedButtonViewModel)button.DataContext).IsStickySelected = true;
                    }
                }
            }
        }

        private void ResetNonCashAdjustmentSurcharge(long orderId)
        {
            // A null wrapper is treated the same as a disabled non-cash adjustment, so the reset
            // is skipped.
            if (NonCashAdjustmentServiceWrapper?.IsNonCashAdjustmentEnabled ?? false)
            {
                NonCashAdjustmentServiceWrapper.ResetNonCashAdjustmentSurcharge(orderId);
            }
        }

        /// <summary>
        /// Optionally warns that the order contains deferred items. It then initializes the
        /// deferred-flow view model with the item, which is null when none is given, and only after
        /// that loads its modifier window.
        /// </summary>
        private void RunDeferredOrderItemsFlow(bool ShowMessageBox = false, OrderItem orderItem = null)
        {
            if (ShowMessageBox)
            {
                PosClientMessageBox.Show(UserMessages.OrderContainsDeferredItems);
            }

            _deferredFlowViewModel.Initialize(orderItem);
            _deferredFlowViewModel.LoadModifierWindow();
        }

        /// <summary>
        /// Operations for creating a new Future Order
        /// </summary>
        /// <returns>
        /// True if Future Order was updated
        /// False if not
        /// </returns>
        private bool ProcessFutureOrder(Order order, ClientInterface client)
        {
            // Gets the customer already assigned to the order. The result is null when no customer
            // is assigned or the lookup throws.
            Customer customer = AssignCustomerToFutureOrder(order);

            // Validation must pass before finalizing. Among other checks, it makes sure
            // order.FutureOrder is not null, and the next call reads phone, email and pickup time
            // from it.
            if (!DetermineIfFutureIsOrderReadyToSave(order, client, customer))
            {
                return false;
            }

            // The existing order name and future-order details are reused. Passing false for
            // showOrderScreenAfter sends the user to the default screen after saving.
            if (!FinalizeFutureOrder(order, client, order.Name, order.FutureOrder.CustomerPhone, order.FutureOrder.CustomerEmail, order.FutureOrder.PickupTime, customer, false))
            {
                return false;
            }

            // NONE is set only on success; a failed step leaves whatever result the helpers set.
            _lastFunctionResult = FunctionResult.NONE;
            return true;
        }

        /// <summary>
        /// Ensure Order is valid for future order save
        /// </summary>
        /// <param name="order"></param>
        /// <param name="client"></param>
        /// <param name="customer"></param>
        /// <returns></returns>
        private bool DetermineIfFutureIsOrderReadyToSave(Order order, ClientInterface client, Customer customer)
        {
            // The name is empty when pickup info was never entered, and this exit shows no
            // message.
            if (order.Name.IsNullOrEmpty())
            {
                //If they selected Save order without first editing the pickup info
                return false;
            }

            // A null client or a null destinations list also gives null here, which ends with the
            // DestinationRequired message.
            Destination destination = client?.Settings.Destinations?.GetById(order.DestinationId);

            // Will need destination to save a future order
            if (destination == null)
            {
                PosClientMessageBox.Show(UserMessages.DestinationRequired);
                return false;
            }

            // Ensure Destination is Added to Order If Needed
            if (!SetOrderDestination(destination))
            {
                // The checks stop at the first failure, so each attempt shows at most the one
                // message from the failing check.
                return false;
            }

            // Ensure Change has Been Given if Overpaid and Tender Change not Allowed
            if (IsOrderOverPaid(order))
            {
                return false;
            }

            // To save a Future Order, order must be paid or prepaid
            if (!CheckIfOrderPickupTimeIsForFutureDate(order, client))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set Order Destination When Destination Chosen
        /// </summary>
        /// <param name="destination"></param>
        /// <returns>
        /// True if Destination was Set
        /// </returns>
        private bool SetOrderDestination(Destination destination)
        {
            var destinationId = destination.Id;

            // The destination is applied to the OrderManager's current order, not to an order
            // passed in.
            Order orderToSet = OrderController.OrderManager.CurrentOrder;

            // When the current order already has this destination, no server call is made.
            if (destinationId == orderToSet.DestinationId)
            {
                return true;
            }

            try
            {
                // A ClientException from the server is shown, and the method reports false.
                ClientInterface.SetOrderDestination(orderToSet.Id, destinationId);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Operations for Payment validity for Orders.
        /// </summary>
        /// <returns>
        /// True if the order may be saved as a future order
        /// False if it has no future order details, or if a pickup on a future date has payments or lacks the required deposit
        /// </returns>
        private bool CheckIfOrderPickupTimeIsForFutureDate(Order order, ClientInterface client)
        {
            // Without future-order details the order cannot be saved as a future order.
            if (order?.FutureOrder == null)
            {
                return false;
            }

            // Payments and deposit are checked only for a pickup on a later date; a same-day
            // pickup passes straight through.
            if (client.RootObjectProvider.IsOrderPickupTimeForFutureDate(order.FutureOrder.PickupTime, false))
            {
                // No Tenders on Orders which don't pay required Deposit
                var orderHasValidPayment = DoesOrderHaveValidPayments(order, client);
                if (orderHasValidPayment)
                {
                    // Any live payment blocks saving, and the user has already been told to remove
                    // payments.
                    return false;
                }

                // Computed Order Deposit Values from Client Percent Setting for which Deposit Percent to Supply.
                var requiredDepositMet = IsRequiredDepositMet(order, client);
                // Deposits, not payments, must cover the required percentage of the balance.
                if (!requiredDepositMet)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks all Tenders, if any are payment tender then that indicates the order is paid in full or at least partial payment.
        /// </summary>
        /// <param name="order">The Order instance</param>
        /// <param name="client">The Client instance</param>
        /// <returns>Bool indicating value of validation check.</returns>
        private bool DoesOrderHaveValidPayments(Order order, ClientInterface client)
        {
            // Deleted payments are ignored when counting. When at least one live payment exists,
            // the loop shows RemovePayments once and returns true on its first pass.
            if (order.Payments.Where(i => !i.Deleted).Count() > 0)
            {
                foreach (IPayment payment in order.Payments)
                {
                    var tender = client.Settings.Tenders.GetById(payment.TenderId);

                    PosClientMessageBox.Show(UserMessages.RemovePayments);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This is a mandatory function for the order to be able to be saved to be a future order.
        /// </summary>
        /// <param name="order">The Order instance</param>
        /// <param name="client">The Client instance</param>
        /// <returns>True if the order has the required deposit, false otherwise.</returns>
        private bool IsRequiredDepositMet(Order order, ClientInterface client)
        {
            // The deposit percent is a whole number, truncated. For example, deposits of 20.00 on
            // a balance of 80.00 give 2000 / 80 = 25, and 29.99 on 100.00 gives 29, which fails a
            // 30 percent rule. A balance of 0.10 or less counts as 100 percent, so it meets any
            // requirement up to 100.
            var depositValue = order.Deposits.Sum(d => d.Amount);

            int depositPercent = order.Balance > 0.1m ? (int)((depositValue * 100) / order.Balance) : 100;

            if (depositPercent < client.Options.FutureOrdering.RequiredDepositPercent)
            {
                // The message states the amount needed. With 30 percent required on a balance of
                // 80.00, the total is 0.30 × 80.00 = 24.00, shown as currency after the percent
                // and the DepositRequired text.
                var total = Convert.ToDecimal(client.Options.FutureOrdering.RequiredDepositPercent / 100.0) * order.Balance;

                PosClientMessageBox.Show(client.Options.FutureOrdering.RequiredDepositPercent + UserMessages.DepositRequired + string.Format(" {0:C}.", total));
                return false;
            }

            return true;
        }
        /// <summary>
        /// This function determines whether an order is overpaid, and then verifies that each tender allows change
        /// Teller tenders are not allowed to be part of a future order unless they allow change
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        private bool IsOrderOverPaid(Order order)
        {
            // Only an order with a positive Overpayment is checked. For it, the first live payment
            // that carries change on a tender that does not allow change blocks the save, and the
            // message names that tender and the change amount. True means blocked.
            bool IsOverPaid = false;
            if(order.Overpayment > 0)
            {
                IsOverPaid = true;
            }
            
            if (IsOverPaid)
            {
                var settings = ClientInterface.Settings;
                foreach (var payment in order.Payments.Where(i => !i.Deleted))
                {
                    bool allowChange = settings.DoesTenderAllowChange(payment.TenderId);
                    if (payment.Change > 0.00m && !allowChange)
                    {
                        Tender tender = settings.Tenders.GetById(payment.TenderId);
                        PosClientMessageBox.Show(String.Format(UserMessages.OverpaidOrderRequiresAdjustment, tender.Name, payment.Change.ToString("C")));
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The main function that does the bulk of the order processing
        /// </summary>
        /// <param name="party"></param>
        /// <param name="client"></param>
        /// <param name="order"></param>
        /// <param name="customer"></param>
        /// <returns></returns>
        private bool CreateFutureOrder(Party party, ClientInterface client, Order order, Customer customer)
        {
            // Establish NewFutureOrder Window
            NewFutureOrderWindow window;
            // When the dialog is cancelled or returns no result, DisplayFutureOrderWindow has
            // already set CANCELLED, and false is returned.
            if (!DisplayFutureOrderWindow(party, client, order, customer, out window))
            {
                return false;
            }

            // Get information to form future order request.
            DateTime date = window.PickUpTime.ToUniversalTime();
            // The dialog's pickup time is converted to UTC before it is passed on.
            // DisplayFutureOrderWindow converts a stored time to location local time for display.
            string customerName = string.Empty;
            string customerPhone = string.Empty;
            string customerEmail = window.CustomerEmail;

            // Assign customer info from windows controls based on if they performed a search or provided manual info
            if (window.SelectedCustomer == null)
            {
                // For manual entry, the name and phone come from the dialog fields, and the passed
                // customer, which may be null, is kept.
                customerName = window.CustomerFullName;
                customerPhone = window.CustomerPhone;
            }
            else
            {
                // A customer chosen by search replaces the passed one and is added to the customer
                // cache. Its full name is used, but the phone always comes from the dialog field.
                customer = window.SelectedCustomer;
                CustomerService.AddToCache(customer);

                customerName = customer.FullName;
                customerPhone = window.CustomerPhone;
            }

            // Saves a new future order.
            if (SaveFutureOrderSelected(client, order, customer, window, customerName, customerPhone, customerEmail, date))
            {
                return true;
            }

            // Edits an existing future order.
            if (window.Result == NewFutureOrderWindow.NewFutureOrderWindowResult.EditOrder && EditFutureOrderSelected(client, order, customer, window, customerName, customerPhone, customerEmail, date))
            {
                return true;
            }
            // A SaveOrder result whose finalization fails, or an EditOrder result whose update
            // fails, ends here with false.
            return false;
        }

        /// <summary>
        /// True only when the dialog result is SaveOrder and FinalizeFutureOrder succeeds. Passing
        /// true for the last argument keeps the user on the order screen afterwards.
        /// </summary>
        private bool SaveFutureOrderSelected(ClientInterface client, Order order, Customer customer, NewFutureOrderWindow window, string customerName, string customerPhone, string customerEmail, DateTime pickupTime)
        {
            // Saves the future order
            if (window.Result == NewFutureOrderWindow.NewFutureOrderWindowResult.SaveOrder && FinalizeFutureOrder(order, client, customerName, customerPhone, customerEmail, pickupTime, customer, true))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the future-order details with the last flag true, assigns the customer, then shows
        /// the order screen. An exception from the update is shown and gives false. When the result
        /// is not EditOrder, nothing is done and true is returned, which is why CreateFutureOrder
        /// tests the result before calling.
        /// </summary>
        private bool EditFutureOrderSelected(ClientInterface client, Order order, Customer customer, NewFutureOrderWindow window, string customerName, string customerPhone, string customerEmail, DateTime pickupTime)
        {
            // Edits a future order before saving it.
            if (window.Result == NewFutureOrderWindow.NewFutureOrderWindowResult.EditOrder)
            {
                // Attempt to set the future Order;
                try
                {
                    client.SetFutureOrder(order.Id, customerName, customerPhone, customerEmail, pickupTime, client.Options.FutureOrdering.LaneId, true);
                }
                catch (Exception e1)
                {
                    PosClientMessageBox.Show(e1.Message);
                    return false;
                }

                // The customer is assigned only after the details were set. A failed assignment
                // records UNKNOWN_ERROR inside TryToAssignCustomer.
                if (!TryToAssignCustomer(order, customer))
                {
                    return false;
                }

                ShowOrderScreen();
            }

            return true;
        }

        /// <summary>
        /// Builds the dialog prefilled from the party name, the order's destination and the
        /// customer, and shows it modally. When it is not confirmed or returns None, the method
        /// sets _lastFunctionResult to CANCELLED and returns false.
        /// </summary>
        private bool DisplayFutureOrderWindow(Party party, ClientInterface client, Order order, Customer customer, out NewFutureOrderWindow window)
        {
            // NewFutureOrder Window Called to gather information
            window = new NewFutureOrderWindow(ClientInterface)
            {
                CustomerFullName = party.Name,
                Destination = new DestinationModel(client.Settings.Destinations.GetById(order.DestinationId)),
                Owner = this,
                SelectedCustomer = customer
            };

            // Set Fields for Window If Prior Future Order
            if (order.IsFutureOrder)
            {
                // The stored pickup time is converted to location local time before it is shown.
                window.PickUpTime = client.Settings.Options.Location.GetLocalTime(order.FutureOrder.PickupTime);
                window.CustomerEmail = order.FutureOrder.CustomerEmail;
                window.CustomerPhone = order.FutureOrder.CustomerPhone;
            }
            // New Future Order
            else
            {
                //Purposedly set to default so the check that the new future order window does not give the error that it is set in the past.
                window.PickUpTime = DateTime.MinValue;

                // For a new future order, the customer's email, full name and preferred phone
                // overwrite the party-name default; a missing preferred phone gives an empty
                // string.
                if (customer != null)
                {
                    window.CustomerEmail = customer.EmailAddress;
                    window.CustomerFullName = customer.FullName;
                    window.CustomerPhone = customer.PreferredPhoneNumber == null ? string.Empty : customer.PreferredPhoneNumber.FormattedPhoneNumberWithExtension;
                }
            }

            // Show Window to Capture user input
            var windowWasShownSuccessfully = (bool)window.ShowDialog();
            // Either a false dialog result or a None window result counts as cancellation.
            if (!windowWasShownSuccessfully || window.Result == NewFutureOrderWindow.NewFutureOrderWindowResult.None)
            {
                _lastFunctionResult = FunctionResult.CANCELLED;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The change due and whether to show it are read before anything changes. The customer is
        /// then assigned and the future order set, and only after that is the screen switched and
        /// change handled. Any exception, including one from SetFutureOrder, is shown as a message
        /// and returns false.
        /// </summary>
        private bool FinalizeFutureOrder(Order order, ClientInterface client, string customerName, string customerPhone, string customerEmail, DateTime pickupTime, Customer customer, bool showOrderScreenAfter)
        {
            // If order is stored in parked status, change is not calculated in order.Change.  Save here before we set the future order.
            decimal changeDue = order.Change;
            // Records whether any deposit tender allows change, before the order becomes a future
            // order.
            bool shouldShowChangeDue = CheckIfChangeIsDue(order, client);
            try
            {
                // Try to assign customer according to user input
                var isCustomerAssigned = TryToAssignCustomer(order, customer);

                // Attempt to set the future Order;
                client.SetFutureOrder(
                    order.Id,
                    customerName,
                    customerPhone,
                    customerEmail,
                    pickupTime,
                    client.Options.FutureOrdering.LaneId,
                    false);

                // This failure is found after SetFutureOrder has already run. The method logs a
                // warning with the order id, name and customer id (Guid.Empty when there is no
                // customer), returns false, and skips the screen change and change handling.
                if (!isCustomerAssigned)
                {
                    var customerId = customer?.Id ?? Guid.Empty;

                    Logger.LogWarning("Failed to assign customer in FinalizeFutureOrder with OrderId: {0} and CustomerName: {1}, and CustomerId:{2}", order.Id, customerName, customerId);
                    return false;
                }

                // Display the currently selected screen
                if (showOrderScreenAfter)
                {
                    ShowOrderScreen();
                }
                else
                {
                    ShowDefaultScreen();
                }

                var till = client.GetCurrentEmployeeTill();
                // When the current terminal is not a RegisterTerminal, this cast throws, and the
                // catch below turns that into a message and false.
                var settingsTerminal = (RegisterTerminal)client.Terminals.GetById(client.CurrentTerminalId);

                DisplayMessageIfChangeIsDue(client, till, changeDue, settingsTerminal, shouldShowChangeDue);

                return true;
            }
            catch (Exception ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }
        }

        private void DisplayMessageIfChangeIsDue(ClientInterface client, Till till, decimal changeDue, RegisterTerminal terminal, bool shouldShowChangeDue)
        {
            // Messaging for post save of future orders to alert employee that a customer requires a change
            if (till != null && changeDue > 0.00m)
            {
                // The change is split at the terminal's smallest bill, in cents. With
                // MinBillAmount 1.00, which is also the default when there is no terminal or
                // value, and changeDue 7.35, 735 % 100 = 35 cents go to the coin-dispense task.
                // With MinBillAmount 5.00, 735 % 500 = 235.
                int minBillAmount =
                    Convert.ToInt32((terminal?.MinBillAmount ?? 1) * 100);
                int coins = ((int)(changeDue * 100)) % minBillAmount;

                OrderingTaskFactory.CreateDispenseChangeTask(coins).Execute();

                string msg = UserMessages.CloseCashDrawer;
                
                // The cash drawer is looked up only when the till is assigned to one.
                var cashDrawer = !till.IsAssignedToCashDrawer ? null : client.CashDrawers.GetById(till.CashDrawerId);
                // When a deposit tender allows change, the change amount is shown and the drawer
                // opened only for a drawer that is not compulsory; the message times out after the
                // terminal's screen timeout, or 0 without a terminal. Otherwise the drawer is
                // opened with the CloseCashDrawer text.
                if (shouldShowChangeDue)
                {
                    int screenTimeoutSeconds = terminal == null ? 0 : terminal.ScreenTimeoutSeconds;
                    msg = string.Format("{0} {1:C}", EditorCaptions.ChangeDue2, changeDue);
                    if (cashDrawer != null && !cashDrawer.IsCompulsory)
                    {
                        OrderingClient.Instance.OpenCashDrawer(msg);
                        PosClientMessageBox.Show(msg, screenTimeoutSeconds);
                    }
                }
                else
                {
                    OrderingClient.Instance.OpenCashDrawer(msg);
                }
            }
        }

        private bool TryToAssignCustomer(Order order, Customer customer)
        {
            // Assignment is attempted only when a customer is given and differs from the order's.
            // A null or already-assigned customer counts as success, while a failed assignment
            // records UNKNOWN_ERROR.
            if (customer != null && order.CustomerId != customer.Id)
            {
                if (!AssignCustomer(order, customer, false))
                {
                    _lastFunctionResult = FunctionResult.UNKNOWN_ERROR;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check to see if any of the order's tenders allow change
        /// </summary>
        /// <param name="order"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        private static bool CheckIfChangeIsDue(Order order, ClientInterface client)
        {
            // Deposits whose tender is not found are skipped, and the first deposit tender that
            // allows change settles the answer.
            bool changeIsDue = false;
            foreach (OrderDeposit deposit in order.Deposits)
            {
                Tender tender = client.Settings.Tenders.GetById(deposit.TenderId);
                if (tender != null && tender.AllowChange)
                {
                    changeIsDue = true;
                    break;
                }
            }
            return changeIsDue;
        }

        private static Customer AssignCustomerToFutureOrder(Order order)
        {
            // Returns null when the order has no customer or when the lookup throws a
            // ClientException, whose message is shown; callers carry on with no customer.
            Customer customer = null;
            if (order.CustomerAssigned)
            {
                try
                {
                    customer = CustomerService.GetById(order.CustomerId, true, true);
                }
                catch (ClientException clientException)
                {
                    PosClientMessageBox.Show(clientException.Message);
                }
            }
            return customer;
        }

        private static bool ValidateFutureOrder(Order order, ClientInterface client, Party party)
        {
            // Runs the order, location and party checks in that order. The first failure shows its
            // own message and returns false.
            if (!IsOrderClosable(order))
            {
                return false;
            }

            if (!ValidateClientForFutureOrder(client))
            {
                return false;
            }

            if (!ValidateParty(party))
            {
                return false;
            }

            return true;
        }

        private static bool IsOrderClosable(Order order)
        {
            // The order is rejected when it is closed, a training order, already sent or a refund,
            // with one message for the first match.
            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.CannotModifyClosedOrder);
                return false;
            }
            else if (order.Training)
            {
                PosClientMessageBox.Show(UserMessages.TrainingOrdersCannotBeFutureOrders);
                return false;
            }

            if (order.Sent)
            {
                PosClientMessageBox.Show(UserMessages.OrderAlreadySent);
                return false;
            }

            if (order.Refund)
            {
                PosClientMessageBox.Show(UserMessages.RefundOrdersCannotBeSetFutureOrders);
                return false;
            }

            return true;
        }

        private static bool ValidateClientForFutureOrder(ClientInterface client)
        {
            // The location must have future ordering enabled and a non-empty list of future-order
            // destinations.
            if (!client.Options.FutureOrdering.Enabled)
            {
                PosClientMessageBox.Show(UserMessages.FutureOrdersNotEnabledForLocation);
                return false;
            }

            if (client.Options.FutureOrdering.Destinations.IsNullOrEmpty())
            {
                PosClientMessageBox.Show(UserMessages.NoFutureOrderDestinations);
                return false;
            }

            return true;
        }

        private static bool ValidateParty(Party party)
        {
            // The party must exist, have no sent items, hold a single order, and not be at a table
            // (TableId 0).
            if (party == null)
            {
                PosClientMessageBox.Show(UserMessages.PartyNotFound);
                return false;
            }

            if (party.HasSentItems)
            {
                PosClientMessageBox.Show(UserMessages.PartyAlreadySent);
                return false;
            }

            if (party.Orders.Count > 1)
            {
                PosClientMessageBox.Show(UserMessages.SplitOrderCannotBeFuture);
                return false;
            }

            if (party.TableId != 0)
            {
                PosClientMessageBox.Show(UserMessages.TableCannotBeFuture);
                return false;
            }

            return true;
        }

        public void SetLastFunctionResult(FunctionResult result)
        {
            // Lets scripts overwrite the value that LastFunctionResult reports.
            _lastFunctionResult = result;
        }

        public void SetLogin(string parametersText)
        {
            // When verification fails, the method returns silently. Otherwise the login type is
            // parsed from the parameter XML and passed to the virtual overload.
            if (!VerifyScriptParameters(parametersText)) return;

            var parameters = SetLoginParameters.FromXml(parametersText);
            SetLogin(parameters.Type);
        }

        public virtual void SetLogin(SetLoginType type)
        {
            // This version only reports that the terminal type does not support the behavior; a
            // subclass can override it.
            ReportUnsupportedBehavior();
        }

        private static void SetOldestPartyCurrent(Lane lane)
        {
            // Makes the oldest eligible party in the lane current. The current order is cleared
            // when the lane is null, has no parties, or none of its parties is accepted.
            bool shouldSetCurrentOrderNull = true;
            if (lane != null)
            {
                var client = PosWindowsClient.ClientInterface;
                var myTerminalId = client.CurrentTerminalId;
                // Parties are ordered by creation time, so the first one accepted below wins.
                PartyList parties = client.RootObjectProvider.GetLaneState(lane.Id).GetPartiesByCreatedTime();
                // The flag is the negation of the not-training check, so it is true for an
                // employee in training.
                bool employeeInTraining = !OrderingFunctionHelper.VerifyEmployeeIsNotTraining(client.CurrentEmployeeId, false);
                if (parties.Count != 0)
                {
                    foreach (Party p in parties)
                    {
                        // Closed parties are skipped, and so are new parties unless IsNew reports
                        // them as new on this terminal.
                        if (!p.Closed && (!p.New || p.IsNew(myTerminalId)))
                        {
                            // A party's training flag must match the employee's, so training
                            // parties go only to training employees. SetCurrent is called only on
                            // a match, and when it refuses, the loop moves on to the next party.
                            var canSetCurrent = (p.Training == employeeInTraining) && PartyController.SetCurrent(p, true);
                            if (canSetCurrent)
                            {
                                shouldSetCurrentOrderNull = false;
                                break;
                            }
                        }
                    }
                }
            }

            if (shouldSetCurrentOrderNull)
            {
                OrderController.SetCurrent(null, false);
            }
        }
    }
}
