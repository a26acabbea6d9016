/*
 * Drives the ordering screen's button states and the handling of unsolicited card swipes. Button
 * refreshes walk every user-defined button in the panel container and change its enabled state,
 * visibility, images, counts or caption from the current order, item stock and
 * order-confirmation-display claims. A swipe passes a chain of checks (card type, swipe settings,
 * processor, tender, external payment, training, till, order state, optional pre-process script)
 * before the credit service charges the order and the order is closed if possible. The inactivity
 * timer and its global activity hook are created together and started or stopped under
 * `_lockObject`, and the screen saver is hidden through the dispatcher. `_lastFunctionResult` is
 * shared state: the swipe path sets and reads it, and a configured script can change it to abort a
 * swipe.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Syrator.Windows;
using Syrator.Credit;
using Syrator.Foundation;
using Syrator.Hardware.BarCodeReader;
using Syrator.FeatureFlags;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Syrator.Utilities.Common;
using Pos.Clients;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Hardware.Devices;
using Pos.PrepaidItems;
using Pos.Security;
using Pos.Settings;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.Ordering;
using Pos.State;
using Pos.State.Events;
using Payment;
using Payment.Common;
using Pos.Historical;
using Pos.InStoreClientService;
using Pos.CompCard.Core;
using Pos.Windows.Resources;
using Pos.Windows.CustomControls;
using Pos.Windows.Enums;
using Pos.Windows.Controls;
using Pos.Loyalty.Core;
using Pos.State.Processing;
using Pos.Windows.Ordering.Resources;
using UserMessages = Pos.Windows.Ordering.Resources.UserMessages;
using Pos.Windows.Ordering.Service;
using Keyboard = System.Windows.Input.Keyboard;
using Point = System.Windows.Point;
using Pos.Windows.Ordering.Scripting;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using EventBase = Pos.State.Events.EventBase;
using Microsoft.Extensions.Logging;
using Payment.ExternalProcessor;
using Pos.Windows.Interfaces.Controls;
using Pos.Windows.Interfaces.ViewModels;
using Pos.Geocoding;
using Microsoft.Extensions.DependencyInjection;
using Pos.Windows.Validation;
using Debug = System.Diagnostics.Debug;
using Pos.Windows.Common;
using LocationSettings = Pos.Settings.LocationSettings;

namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView : PosMainWindow, Pos.Windows.Interfaces.IOrderingMainView, Pos.Windows.Interfaces.IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        /// <summary>
        /// Clears the sticky selection of every QuantitySet button whose configured quantity
        /// differs from `OrderQuantity`, so only the matching button can stay selected. For
        /// example, with OrderQuantity 3, a button for 2 is deselected and a button for 3 is left
        /// as it was. It never sets a selection, and it parses each button's XML parameters on
        /// every call.
        /// </summary>
        private void SetQuantityButtonState()
        {
            // `Cast<UIPanel>` throws InvalidCastException if any child of PanelContainer is not a
            // UIPanel, so the container must hold only panels.
            var buttons = from uiPanel in PanelContainer.Children.Cast<UIPanel>()
                from button in uiPanel.UIControls.OfType<UserDefinedButtonControl>()
                let buttonViewModel = (IUserDefinedButtonViewModel) ((FrameworkElement) button).DataContext
                    where buttonViewModel.ActionType == ButtonBehavior.QuantitySet 
                          && QuantityParameters.FromXml(buttonViewModel.ActionParameters).Quantity != OrderQuantity
                select buttonViewModel;

            foreach (var button in buttons)
            {
                button.IsStickySelected = false;
            }
        }

        /// <summary>
        /// Chooses the menu scheduled for the current employee's job at the location's current
        /// time. It returns with the menu unchanged when there is no employee, no current job or no
        /// scheduled menu.
        /// </summary>
        private void SetJobMenu()
        {
            var lc = PosWindowsClient.ClientInterface;
            var employee = lc.CurrentEmployeeState;
            if (employee?.CurrentJob == null)
            {
                return;
            }

            var job = lc.CurrentEmployeeCurrentJob;
            if (job == null)
            {
                return;
            }

            // A menu id of 0 means no menu is scheduled for this time, so the current menu is
            // kept.
            var n = job.Menus.GetMenuForTime(lc.Options.Location.GetCurrentTime());
            if (n != 0)
            {
                SetMenu(n);
            }
        }

        /// <summary>
        /// Ignores id 0, unknown ids and deleted menus, so `_menu` is replaced, and UpdateMenu
        /// runs, only for a menu that exists and is live.
        /// </summary>
        private void SetMenu(int menuId)
        {
            if (menuId == 0)
            {
                return;
            }

            var menu = PosWindowsClient.ClientInterface.Menus.GetById(menuId);
            if (menu == null || menu.IsDeleted)
            {
                return;
            }

            _menu = menu;
            UpdateMenu();
        }

        /// <summary>
        /// The base view reports this behavior as unsupported. Derived views override it to provide
        /// the action.
        /// </summary>
        public virtual void SetSection(string parametersText)
        {
            ReportUnsupportedBehavior();
        }

        public virtual void SetTaxExempt()
        {
            ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Check if external payment integration is configured and active as default payment
        /// </summary>
        /// <param name="order"></param>
        /// <param name="tenderType"></param>
        /// <returns></returns>
        private bool ShouldInterceptTenderForExternalPayment(Order order, TenderType tenderType)
        {
            // The `== true` comparison makes a null ExternalPaymentService count as "no
            // interception". Gift card tenders are never redirected, even when the external
            // service can run the sale.
            return ExternalPaymentService?.CanRunSale(order) == true && tenderType != TenderType.GiftCard;
        }

        /// <summary>
        /// Handles a card swiped while no payment dialog is open. The inactivity timer is stopped
        /// during processing and restarted on each exit except when the credit service returns no
        /// result. The checks run in a fixed order, and each failure ends the swipe without
        /// charging. A card with no known card type is tried as a loyalty card instead of a
        /// payment.
        /// </summary>
        public void ShowCreditCardDialog(string track1, string track2, Order order)
        {
            // Swipes that arrive while this window is not active are ignored, and the timer is
            // left as it was.
            if(!IsActive) return;

            StopInactivityTimer();

            var success = CardHelper.ParseTrackData(track1, track2, out var account, out _, out _, true);

            if (!success)
            {
                StartInactivityTimer();
                return;
            }

            var cardType = CardHelper.GetTypeFromNumber(account);
            // An account number that matches no card type may be a loyalty card. If the loyalty
            // data cannot be parsed either, the swipe is dropped silently.
            if (cardType == CardType.Unknown)
            {
                if (OrderingUIHelper.ParseLoyaltyCardData(track1, track2, out var name, out _, out var number))
                {
                    ProcessLoyaltyCard(name, order, true);
                }

                StartInactivityTimer();
                return;
            }

            // See if card types from the MSR match any of our configured tenders,
            // and see if any of those tenders is configured for unsolicited swipes.
            
            var integrationSettings = _integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(PosWindowsClient.ClientInterface.Settings);

            // Unsolicited swipes must be enabled in the credit card integration settings,
            // otherwise the swipe is ignored without a message.
            if (!integrationSettings.AllowUnsolicitedSwipes)
            {
                StartInactivityTimer();
                return;
            }

            // Only an explicit false stops here. With no CreditCardService the check passes, and
            // the null-conditional swipe call further down yields null.
            if (CreditCardService?.IsCreditProcessorInitialized == false)
            {
                StartInactivityTimer();
                return;
            }

            var paymentSettings = PosWindowsClient.ClientInterface.Options.Payment;

            var tender = PosWindowsClient.ClientInterface.Tenders.GetByCardType(cardType);

            // The tender is looked up by the card type detected from the account number. With no
            // tender configured for that type, the swipe is ignored.
            if (tender == null)
            {
                StartInactivityTimer();
                return;
            }

            // When an external processor can run the sale, the user confirms a redirect. OK
            // tenders the whole balance through Tender with this tender's id, and Cancel does
            // nothing. Either way the normal card flow does not run.
            if (ShouldInterceptTenderForExternalPayment(order, TenderType.CreditCard))
            {
                var result = PosClientMessageBox.Show(UserMessages.RedirectingToTenderWithLevelUp, MessageBoxButtonType.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    Tender(tender.Id, order.Balance, true);
                }

                StartInactivityTimer();
                return;
            }

            if (!OrderingFunctionHelper.ValidateTender(tender))
            {
                StartInactivityTimer();
                return;
            }

            // Training orders cannot take card payments, so the user is told and the swipe ends.
            if (order.Training)
            {
                PosClientMessageBox.Show(UserMessages.NoCreditCardPaymentForTrainingOrders);
                StartInactivityTimer();
                return;
            }
            
            // even though this may not be required. This also validates
            // the till needed for this function.
            if (!ClientInterface.TryGetTillForTender(EmployeeTillOptions.Credit, order, out var till))
            {
                // The failure is recorded in `_lastFunctionResult` so callers of the function
                // framework see that the till check did not pass.
                _lastFunctionResult = FunctionResult.Failure;
                StartInactivityTimer();
                return;
            }

            // The till number is captured here and passed to the credit service later, which ties
            // the payment to the till validated for credit.
            var tillNumber = till.Number;
            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.CannotApplyPaymentToClosedOrder);
                _lastFunctionResult = FunctionResult.Failure;
                StartInactivityTimer();
                return;
            }
            
            // A zero or negative balance (for example an already paid order) leaves nothing to
            // charge.
            if (order.Balance <= 0)
            {
                PosClientMessageBox.Show(UserMessages.NoBalanceDue);
                StartInactivityTimer();
                return;
            }

            var script = paymentSettings.CreditCard.CardSwipePreProcessScript;
            if (!string.IsNullOrEmpty(script))
            {
                // The reset must come before the script runs. The script signals "abort" by
                // changing `_lastFunctionResult`, and any value other than Normal afterwards
                // cancels the swipe.
                _lastFunctionResult = FunctionResult.Normal;
                // Execute the script within the pre process.
                _scripting.ExecuteScript(script);
                if (_lastFunctionResult != FunctionResult.Normal)
                {
                    StartInactivityTimer();
                    return;
                }
            }
            
            // The last argument is true only when the script, if any, left the result at Normal. A
            // null result (no credit service) returns at once and does not restart the inactivity
            // timer.
            var swipeResult = CreditCardService?.UnsolicitedCardSwipe(order, tender, this, _scripting, tillNumber, track1, track2, _lastFunctionResult == FunctionResult.Normal);

            if (swipeResult == null)
            {
                return;
            }
            
            StartInactivityTimer();

            // False means the payment was not completed, so the order is left open with its
            // balance.
            if (!swipeResult.Value)
            {
                return;
            }

            // On a successful payment the result is marked Normal, and the order is closed when
            // possible, for example once the balance reaches zero.
            _lastFunctionResult = FunctionResult.Normal;

            CloseOrderIfPossible(order);
        }

        /// <summary>
        /// Opens the cash drawer and displays the message.
        /// </summary>
        /// <param name="order"></param>
        /// <param name="closeDrawerMessage"></param>
        /// <param name="tillNumber"></param>
        /// <returns></returns>
        private bool OpenCashDrawerOnClose(Order order, string closeDrawerMessage, int tillNumber)
        {
            // Training orders will not open a till
            if (order.Training)
            {
                return true;
            }

            if (tillNumber == 0)
            {
                return true;
            }

            var lc = PosWindowsClient.ClientInterface;
            // The terminal is cast directly to RegisterTerminal. When no terminal is found, the
            // message box timeout falls back to 0.
            var registerTerminal = (RegisterTerminal) lc.Terminals.GetById(lc.CurrentTerminalId);
            var terminalScreenTimeoutSeconds = registerTerminal?.ScreenTimeoutSeconds ?? 0;

            // Get the till from the till number
            var till = lc.Tills.GetByNumber(tillNumber);
            if (!till.IsAssignedToCashDrawer)
            {
                if (!string.IsNullOrEmpty(closeDrawerMessage))
                {
                    PosClientMessageBox.Show(closeDrawerMessage, terminalScreenTimeoutSeconds);
                }
                return true;
            }

            // A drawer id with no cash drawer record opens nothing, and no message is shown.
            var cashDrawer = lc.CashDrawers.GetById(till.CashDrawerId);
            if (cashDrawer != null && !order.Training)
            {
                // The drawer opens only when the order's tenders call for it under the tender
                // settings. Otherwise nothing opens and no message appears.
                if (order.CashDrawerIsHandledByTender(lc.Settings.Tenders))
                {
                    OrderingClient.Instance.OpenCashDrawer(closeDrawerMessage);
                    if (!string.IsNullOrEmpty(closeDrawerMessage))
                    {
                        // For a compulsory drawer the message box is not shown after opening, even
                        // when a message is supplied.
                        if (!cashDrawer.IsCompulsory)
                        {
                            PosClientMessageBox.Show(closeDrawerMessage, terminalScreenTimeoutSeconds);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Decides whether an event touches the current order, which decides if the order list
        /// refreshes. It returns false when there is no current order. The checks run top to bottom
        /// and the first matching type decides, so the specific events above take precedence over
        /// the IOrderEvent and IPartyEvent fallbacks. For example, a MoveItemsEvent from order 5 to
        /// order 9, with current order 9, returns true.
        /// </summary>
        private static bool ShouldRefreshOrderListOnEvent(EventBase eventBase)
        {
            var currentOrder = OrderController.GetCurrent();
            if (currentOrder == null)
            {
                return false;
            }

            if (eventBase is CombineOrdersEvent)
            {
                var combineEvent = eventBase as CombineOrdersEvent;
                return combineEvent.SourceOrderId == currentOrder.Id || 
                       combineEvent.OrderId == currentOrder.Id;
            }

            if (eventBase is MoveItemsEvent)
            {
                var moveEvent = eventBase as MoveItemsEvent;
                return moveEvent.FromOrderId == currentOrder.Id || moveEvent.ToOrderId == currentOrder.Id;
            }

            if (eventBase is ReplaceItemEvent)
            {
                var replaceEvent = eventBase as ReplaceItemEvent;
                return replaceEvent.OrderId == currentOrder.Id;
            }

            if (eventBase is TransferItemsEvent)
            {
                var transferEvent = eventBase as TransferItemsEvent;
                return transferEvent.FromOrderId == currentOrder.Id || transferEvent.ToOrderId == currentOrder.Id;
            }

            if (eventBase is TransferPartiesEvent)
            {
                var transferEvent = eventBase as TransferPartiesEvent;
                // Party transfers carry a list of party ids, so a match is membership of the
                // current order's PartyId in that list.
                return transferEvent.PartyIds.Contains(currentOrder.PartyId);
            }

            if (eventBase is CancelTransferringPartiesEvent)
            {
                var cancelTransferEvent = eventBase as CancelTransferringPartiesEvent;
                return cancelTransferEvent.PartyIds.Contains(currentOrder.PartyId);
            }

            if (eventBase is IOrderEvent)
            {
                var orderEvent = eventBase as IOrderEvent;
                // Receipt, print and reminder email events never refresh the list, even when they
                // name the current order.
                if (!(eventBase is ElectronicReceiptEvent) &&
                    !(eventBase is PrintOrderEvent) &&
                    !(eventBase is SendReminderEmailEvent))
                {
                    return orderEvent.OrderId == currentOrder.Id;
                }

                return false;
            }

            if (eventBase is IPartyEvent)
            {
                var partyEvent = eventBase as IPartyEvent;
                return partyEvent.PartyId == currentOrder.PartyId;
            }

            return false;
        }

        public void ShowMain(bool isLoggingIn = false)
        {
            ShowMainCore(isLoggingIn);
        }

        /// <summary>
        /// The order of steps is: job menu first, then a lane change notification if the current
        /// lane exists, then the current order check, stock refresh and lane update. `isLoggingIn`
        /// is passed only to CheckCurrentOrder.
        /// </summary>
        protected virtual void ShowMainCore(bool isLoggingIn)
        {
            var lc = PosWindowsClient.ClientInterface;
            
            SetJobMenu();

            // Update the menu for the lane in which we're logging in on. The
            // main view will set the menu based on ALL lanes, but we only
            // want to set the menu based on the current lane here.
            if (lc.Lanes.GetById(lc.CurrentLaneId) != null)
            {
                lc.OnLaneChanged();
            }

            CheckCurrentOrder(isLoggingIn);
            UpdateItemsQuantityAvailable();
            
            UpdateLane();
        }

        public virtual void ToggleShowEmployeeNames()
        {
            ReportUnsupportedBehavior();
        }

        public virtual void ToggleOrderListSelection()
        {
            ReportUnsupportedBehavior();
        }

        public virtual void TransferItems()
        {
            ReportUnsupportedBehavior();
        }

        public virtual void TransferParty()
        {
            ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Shows the new customer window prefilled with the account number; Returns false if cancel was pressed and no order was assigned
        /// </summary>
        /// <param name="accountNumber"></param>
        /// <returns></returns>
        private bool ShowNewCustomerWindow(string accountNumber, bool cardSwiped, out Customer customer)
        {
            // Returns true only when the dialog is confirmed, it produced a customer, and
            // AssignCustomer accepted that customer for the current order. If assignment fails,
            // the new customer is not returned, and `customer` stays null.
            customer = null;
            var dlg = new EditCustomer();
            dlg.Owner = this;
            dlg.AccountNumber = accountNumber;
            var result = dlg.ShowDialog();
            if(result.Value && dlg.Customer != null && AssignCustomer(OrderController.GetCurrent(), dlg.Customer, cardSwiped))
            {
                customer = dlg.Customer;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing when the screen timeout is 0 or less. The timer and the activity hook are
        /// created together under the lock, so `_activityHook` is set whenever `_inactivityTimer`
        /// is. A running timer is restarted, which resets the countdown, for example back to a full
        /// 60 seconds. The hook is started only when the timer was stopped and the hook is not
        /// already running.
        /// </summary>
        protected internal void StartInactivityTimer()
        {
            if (_screenTimeoutSeconds <= 0) return;

            if (ScreenSaver.Visibility == Visibility.Visible)
            {
                // BeginInvoke queues the hide on the dispatcher, so callers on other threads can
                // call this safely and the screen saver is not touched inline.
                DispatcherService.BeginInvoke(() => ScreenSaver.Hide());
            }

            lock (_lockObject)
            {
                if (_inactivityTimer == null)
                {
                    _inactivityTimer = new DispatcherTimer();
                    _inactivityTimer.Tick += OnUpdateInactivityTimerTick;
                    // For example, a 90-second timeout gives an interval of 90000 ms.
                    _inactivityTimer.Interval = TimeSpan.FromMilliseconds(_screenTimeoutSeconds * 1000);
                    
                    _activityHook = new UserActivityHook(LoggerFactory.CreateLogger<UserActivityHook>());
                    _activityHook.OnMouseActivity += OnHookMouseMoved;
                    _activityHook.KeyDown += OnHookKeyDown;
                }

                if (_inactivityTimer.IsEnabled)
                {
                    // Stopping and starting a DispatcherTimer starts the interval over, which is
                    // how each user action postpones the screen saver.
                    _inactivityTimer.Stop();
                    _inactivityTimer.Start();
                }
                else
                {
                    _inactivityTimer.Start();
                    if (!_activityHook.IsRunning)
                    {
                        _activityHook.Start();
                    }
                }
            }
        }

        protected internal void StopInactivityTimer(bool unhookActivity = true)
        {
            // Acts only when the timer exists and is running. `wasVisible` records that the timer
            // was running, not the screen saver's state. The screen saver is hidden only in that
            // case, and outside the lock.
            bool wasVisible = false;

            lock (_lockObject)
            {
                if (_inactivityTimer != null && _inactivityTimer.IsEnabled)
                {
                    _inactivityTimer.Stop();
                    // Passing false stops the countdown but leaves the global input hook
                    // installed.
                    if (unhookActivity)
                    {
                        try
                        {
                            _activityHook.Stop();
                        }
                        catch (Win32Exception ex)
                        {
                            // Any other native error code is rethrown with its original stack, so
                            // only this one case is tolerated.
                            if (ex.NativeErrorCode != 1404) //ERROR_INVALID_HOOK_HANDLE
                                throw;
                        }
                    }

                    wasVisible = true;
                }
            }

            if (wasVisible && ScreenSaver.Visibility == Visibility.Visible)
            {
                DispatcherService.BeginInvoke(() => ScreenSaver.Hide());
            }
        }

        private bool TryGetItemBySKU(ILocationSettings client, string sku, out Item foundItem)
        {
            // Deleted items are excluded. If no item is found, a message is shown and the method
            // returns false. If one item is found, it is returned directly. If several share the
            // SKU, the user picks one from buttons sorted by name. For example, "Cola" and "Ale"
            // sharing a SKU appear as Ale, then Cola.
            foundItem = null;

            //Find the item specified by the SKU
            var items = client.Items.GetBySKU(sku).Where(i => !i.IsDeleted);
            if (items.Count() == 0)
            {
                //Show a message to the user that the SKU they entered could not be found
                PosClientMessageBox.Show(UserMessages.ItemNotFound);
                return false;
            }

            if (items.Count() == 1)
            {
                foundItem = items.First();
                return true;
            }

            // more than one item with the same sku
            var dlg = new ButtonChooserDlg
            {
                ShowOKButton = false,
                Title = UserMessages.SelectItem
            };
            foreach (var i in items.OrderBy(i => i.Name))
            {
                var choice = new ButtonChoice
                {
                    Label = i.NameAndPrice,
                    Tag = i.Id
                };
                dlg.ButtonChoices.Add(choice);
            }

            // Returns false when the chooser is dismissed or the selection's tag is not an int
            // item id. The chosen item is then fetched again by id.
            if (dlg.Show() && dlg.SelectedItem != null && dlg.SelectedItem is int)
            {
                foundItem = client.Items.GetById((int)dlg.SelectedItem);
                return true;
            }

            return false;
        }

        public virtual void UndoCheckout()
        {
            ReportUnsupportedBehavior();
        }

        public bool UnregisterHandle()
        {
            // Returns whatever Win32Usb reports for unregistering the handle stored in
            // `_usbEventHandle`.
            return Win32Usb.UnregisterForUsbEvents(_usbEventHandle);
        }

        /// <summary>
        /// Updates the cash tender button with the default amount if specified.
        /// </summary>
        /// <param name="buttonViewModel"></param>
        private void UpdateCashTender(IUserDefinedButtonViewModel buttonViewModel)
        {
            // Only TenderAmount buttons bound to a cash tender are changed. Unparsable parameters,
            // unknown tenders and a missing order leave the caption as it was.
            if (buttonViewModel.ActionType != ButtonBehavior.TenderAmount)
            {
                // Only concerned with tender behavior
                return;
            }

            //Get the tender from the settings
            TenderParameters tenderAmountParams = null;
            try
            {
                tenderAmountParams = TenderParameters.FromXml(buttonViewModel.ActionParameters);
            }
            catch
            {
                return;
            }

            if(tenderAmountParams == null) return;

            var tender = PosWindowsClient.ClientInterface.Tenders.GetById(tenderAmountParams.TenderId);
            if (tender == null || tender.Type != TenderType.Cash)
            {
                return;
            }

            var order = OrderController.GetCurrent();
            if (order == null)
            {
                // Cannot preview the default amount without an order
                return;
            }

            // If this tender has no default amount, we need to calculate
            if (tender.DefaultAmount < 0)
            {
                var amount = PaymentHelper.GetDefaultPaymentAmount(tender, order);
                buttonViewModel.SetContentText(amount.ToString("C"));
            }
        }

        private void UpdateButtonForQuantityAvailable(IUserDefinedButtonControl userDefinedButtonControl)
        {
            var lc = PosWindowsClient.ClientInterface;
            var viewModel = (IUserDefinedButtonViewModel)userDefinedButtonControl.DataContext;
            var userDefinedButtonParameters = viewModel.ActionParametersModel;
            var buttonBehavior = viewModel.ActionType;

            // Behaviors other than the cases below leave the button unchanged.
            switch (buttonBehavior)
            {
                case ButtonBehavior.TenderAmount:
                    // See if this tender should display a default amount
                    UpdateCashTender(viewModel);
                    break;
                case ButtonBehavior.OrderItem:
                case ButtonBehavior.ConversationalOrdering:
                    var orderItemParams = userDefinedButtonParameters as OrderItemParameters;

                    if (orderItemParams == null)
                    {
                        return;
                    }

                    Item item;
                    // For ConversationalOrdering the parameter's ItemId is a menu item id, which
                    // is resolved to its underlying item. For OrderItem it is the item id itself.
                    if (viewModel.ActionType == ButtonBehavior.ConversationalOrdering)
                    {
                        var menuItem = lc.MenuItems.GetById(orderItemParams.ItemId);

                        if (menuItem == null)
                        {
                            return;
                        }

                        item = lc.Items.GetById(menuItem.ItemId);
                    }
                    else
                    {
                        item = lc.Items.GetById(orderItemParams.ItemId);
                    }

                    if (item == null)
                    {
                        return;
                    }

                    var itemState = lc.GetItemState(item.Id);

                    if (!item.Active)
                    {
                        // An inactive item is Hidden, so it keeps its layout space. Its IsEnabled
                        // value from earlier refreshes is kept.
                        userDefinedButtonControl.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        userDefinedButtonControl.IsEnabled = IsItemAvailable(item, lc.BusinessDate, itemState);
                        viewModel.IsItemUnavailable = itemState.Unavailable;

                        // Untracked stock (QuantityAvailable 0 or less) shows as int.MaxValue. For
                        // example, QuantityAvailable 10 with 3 remaining gives 3, and
                        // QuantityAvailable 0 gives int.MaxValue.
                        viewModel.AvailableQuantity = itemState.QuantityAvailable > 0 ? itemState.QuantityRemaining : int.MaxValue;
                    }

                    if (lc.Options.Ordering.ShowItemQuantityOnButton)
                    {
                        var order = OrderController.GetCurrent();
                        if (order == null)
                        {
                            return;
                        }
                        // Counts non-deleted order lines for this item, not their summed
                        // quantities. For example, two lines of the item show 2, whatever each
                        // line's quantity.
                        viewModel.OrderQuantity = order.Entries.Items
                                    .Count(orderItem => !orderItem.Deleted && orderItem.ItemId == item.Id);
                    }

                    break;

                case ButtonBehavior.ModifierItem:
                case ButtonBehavior.DynamicModifierItem:
                    var includedItemId = 0;

                    // Dynamic buttons resolve their item from the position of an included
                    // modifier. Plain modifier buttons carry the item id directly.
                    if (viewModel.ActionType == ButtonBehavior.DynamicModifierItem)
                    {
                        var dynamicIncModifParams = userDefinedButtonParameters as DynamicIncludedModifierParameters;
                        if (dynamicIncModifParams == null)
                        {
                            return;
                        }

                        includedItemId = GetIncludedModifierItemIdByPosition(dynamicIncModifParams.Position);
                    }
                    else if (viewModel.ActionType == ButtonBehavior.ModifierItem)
                    {
                        var orderModifierParams = userDefinedButtonParameters as OrderModifierParameters;
                        if (orderModifierParams == null)
                        {
                            return;
                        }

                        includedItemId = orderModifierParams.ItemId;
                    }

                    var includedItem = lc.Items.GetById(includedItemId);
                    if (includedItem == null)
                    {
                        // When no item resolves, for example a position with no included modifier,
                        // the button is forced visible and its enabled state is not changed.
                        userDefinedButtonControl.Visibility = Visibility.Visible;
                        return;
                    }

                    var includedItemState = lc.GetItemState(includedItem.Id);

                    if (!includedItem.Active)
                    {
                        userDefinedButtonControl.Visibility = Visibility.Collapsed;
                        return;
                    }

                    userDefinedButtonControl.IsEnabled = IsItemAvailable(includedItem, lc.BusinessDate, includedItemState);
                    // Unavailable modifiers are collapsed rather than greyed out, unlike order
                    // item buttons, which stay visible but disabled.
                    userDefinedButtonControl.Visibility = userDefinedButtonControl.IsEnabled 
                        ? Visibility.Visible 
                        : Visibility.Collapsed;
                    break;

                case ButtonBehavior.SmartItem:
                    var availableItemCount = 0;
                    var smartSelectParams = userDefinedButtonParameters as SmartItemParameters;

                    if (smartSelectParams == null)
                    {
                        return;
                    }

                    // The default item is always a candidate. Smart items are added only when
                    // their id is positive.
                    var itemIds = new IdList {smartSelectParams.DefaultItemId};
                    smartSelectParams.SmartItems.ForEach(smartItem =>
                    {
                        if (smartItem.ItemId > 0)
                        {
                            itemIds.Add(smartItem.ItemId);
                        }
                    });

                    foreach (var smItid in itemIds)
                    {
                        var smItem = lc.Items.GetById(smItid);
                        if (smItem == null)
                        {
                            continue;
                        }

                        var itmState = lc.GetItemState(smItem.Id);

                        if (!IsItemAvailable(smItem, lc.BusinessDate, itmState))
                        {
                            continue;
                        }

                        // Counts an item when its stock is not tracked (QuantityAvailable of 0 or
                        // less) or stock remains. It is not counted when a tracked quantity has run out.
                        if (itmState.QuantityAvailable <= 0 || itmState.QuantityRemaining > 0)
                        {
                            availableItemCount++;
                        }
                    }

                    // The button stays visible while any candidate can be sold. For example, an
                    // unavailable default item, a tracked item with 0 remaining and an untracked
                    // available item give a count of 1, so the button is enabled and visible.
                    userDefinedButtonControl.IsEnabled = availableItemCount > 0;
                    userDefinedButtonControl.Visibility = userDefinedButtonControl.IsEnabled 
                                                                ? Visibility.Visible 
                                                                : Visibility.Collapsed;
                    break;
            }
        }

        private void UpdateButtonIndicators()
        {
            // The whole refresh is skipped until OrderList exists.
            if (OrderList != null)
            {
                UpdateConversationalOrderingButtons();
                UpdateDynamicIncludedModifierButtons();
                UpdateSmartSelectButtons();
                UpdateItemsQuantityAvailable();
                UpdateOrderConfirmationDisplayButtons();
            }
        }

        /// <summary>
        /// Updates the state of the Order Confirmation Display buttons. Sets the buttons to enabled or disabled.
        /// </summary>
        private void UpdateOrderConfirmationDisplayButtons()
        {
            // A claim button is enabled only when its display exists, is not yet claimed, and
            // lists this terminal as claimable. For example, display 4, claimable by terminals 2
            // and 3 and unclaimed, is enabled on terminal 3. Once any terminal claims it, the
            // button is disabled everywhere. All panels are scanned, including hidden ones.
            var lane = PosWindowsClient.ClientInterface;
            var orderConfirmationDisplays = lane.GetOrderConfirmationDisplays();
            foreach (var uiControls in PanelContainer.Children.OfType<UIPanel>())
            foreach (var button in uiControls.UIControls.OfType<UserDefinedButtonControl>())
            {
                var buttonViewModel = (IUserDefinedButtonViewModel)button.DataContext;
                if (buttonViewModel.ActionType != ButtonBehavior.ClaimOrderConfirmationDisplay) continue;

                var parameters = ClaimOrderConfirmationDisplayParameters.FromXml(buttonViewModel.ActionParameters);
                if (!orderConfirmationDisplays.Any(ocd => ocd.Id == parameters.OrderConfirmationDisplayOptionsId))
                {
                    buttonViewModel.IsButtonEnabled = false;
                    continue;
                }

                // First cannot throw here, because the Any check above guarantees a match.
                var ocd = orderConfirmationDisplays.First(o => o.Id == parameters.OrderConfirmationDisplayOptionsId);

                //Determines if the button should be enabled/disabled
                if (!ocd.ClaimedTerminalId.HasValue && ocd.ClaimableTerminalIds.Contains(lane.CurrentTerminalId))
                {
                    buttonViewModel.IsButtonEnabled = true;
                }
                else
                {
                    buttonViewModel.IsButtonEnabled = false;
                }
            }
        }

        private void UpdateItemsQuantityAvailable()
        {
            // Only visible panels are refreshed. Buttons on hidden panels keep their earlier state
            // until a later refresh while their panel is visible. Controls that are not
            // IUserDefinedButtonControl are skipped.
            foreach (var childView in PanelContainer.Children.OfType<UIPanel>().Where(i => i.IsVisible))
            {
                foreach (var button in childView.UIControls)
                {
                    if (!(button is IUserDefinedButtonControl userDefinedButtonControl)) continue;

                    UpdateButtonForQuantityAvailable(userDefinedButtonControl);
                }
            }
        }

        /// <summary>
        /// Retry removing the sale from the House Account
        /// </summary>
        /// <param name="order"></param>
        /// <param name="exception"></param>
        private void RemoveHouseAccountSale(Order order, AggregateException exception)
        {
            // The error is shown and logged first, then removal of the house account sale is
            // attempted with the potential payment id. A failure during removal is only logged and
            // not rethrown, so the caller continues in either case.
            PosClientMessageBox.Show(UserMessages.ErrorUpdatingPaymentOnTheOrder);
            Logger.LogCritical(exception, UserMessages.ErrorUpdatingPaymentOnTheOrder);

            try
            {
                var paymentId = HouseAccountService.GetPotentialPaymentId(order);
                HouseAccountService.RemoveSale(order.Id, paymentId);
            }
            catch (Exception ex)
            {
                Logger.LogCritical(ex, ex.Message);
            }
        }

        /// <summary>
        /// Remove all Conversational Ordering indicators from buttons.
        /// </summary>
        private void RemoveIncludedButtonIndicators()
        {
            // Clears the conversational, included-modifier and no-quantity images only on dynamic
            // component or modifier buttons in visible panels. Other buttons and hidden panels are
            // not touched.
            foreach (var childView in PanelContainer.Children.OfType<UIPanel>().Where(i => i.IsVisible))
            {
                foreach (var button in childView.UIControls.OfType<UserDefinedButtonControl>())
                {
                    var viewModel = (IUserDefinedButtonViewModel)button.DataContext;

                    if (IsDynamicComponentItemOrModifierButtonBehavior(viewModel.ActionType))
                    {
                        viewModel.ShowConversationalNotApplicableImage = false;
                        viewModel.ShowIncludedModifierSelectedImage = false;
                        viewModel.ShowNoQuantityAvailableImage = false;
                    }
                }
            }
        }
    }
}
