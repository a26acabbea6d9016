/*
 * Builds the ordering main window's helpers and services, subscribes it to order, party, table and
 * payment-device events, and reacts to those events by refreshing the scripting host, the
 * on-screen order, the customer display and the payment device. The constructor creates helpers
 * and resolves the kitchen, order-status and payment-event services. InitializeMainView must run
 * next: it attaches the handlers, picks the screen and menu for the current terminal, and resolves
 * the payment services that later handlers reach through null-conditional calls.
 * AdjustTipAndSignature runs after payment to prompt for a tip on the last card payment and, if
 * the lane asks for it, for a receipt.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Integration.OrderEvents.Interfaces;
using Syrator.Integration.Queue.Interfaces;
using Syrator.Integration.Settings;
using Syrator.Services;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Payment;
using Payment.Common;
using Payment.Common.Interfaces;
using Payment.Common.Services.NonCashAdjustment;
using Payment.ExternalProcessor;
using Pos.Clients;
using Pos.CompCard.Core;
using Pos.Loyalty.Core;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;
using Pos.Windows.Interfaces.ViewModels;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.OperationHandlers;
using Pos.Windows.Ordering.OrderConfirmationDisplay;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using Pos.Windows.Ordering.Service;
using Pos.Windows.Ordering.ViewModels;
using Pos.Windows.Ordering.Windows;
using Pos.Windows.Service;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

#pragma warning disable SA1649 // File name should match first type name

namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        /// <summary>
        /// Set in InitializeMainView from the service locator, so it is only meaningful after that
        /// method has run.
        /// </summary>
        public IPaymentServiceRedirector PaymentServiceRedirector { get; private set; }

        public IPaymentDeviceService PaymentDeviceService { get; private set; }

        public IPaymentDeviceListenerService PaymentDeviceListenerService { get; private set; }

        /// <summary>
        /// Holds the payment device service only when that service also implements this interface;
        /// otherwise it is null.
        /// </summary>
        public INonCashAdjustmentServiceWrapper NonCashAdjustmentServiceWrapper { get; private set; }

        /// <summary>
        /// Holds the payment device service only when that service also implements this interface;
        /// otherwise it is null.
        /// </summary>
        public IRefundWithoutCardPaymentDevice RefundWithoutCardPaymentDevice { get; private set; }

        /// <summary>
        /// Created in the constructor and replaced with a new instance in InitializeMainView.
        /// </summary>
        internal RetryHelper RetryHelper { get; private set; }

        protected ScreenSaver ScreenSaver { get; set; }

        /// <summary>
        /// Backed by _screen, which InitializeMainView looks up from the current terminal's screen
        /// id.
        /// </summary>
        public Screen Screen
        {
            get { return _screen; }
        }

        public SelectionHelper SelectionHelper { get; }

        public ITokenizationService TokenizationService { get; private set; }

        protected FunctionResult LastFunctionResult
        {
            get { return _lastFunctionResult; }
            set { _lastFunctionResult = value; }
        }

        public event EventHandler OnDeviceArrived;

        public event EventHandler OnDeviceRemoved;

        /// <summary>
        /// Read by the Closing handler, which cancels any close while this is false.
        /// </summary>
        private bool _isAllowedToClose = true;
        private readonly object _lockObject = new object();
        private readonly Stack<IdList> _savedPanels = new Stack<IdList>();

        /// <summary>
        /// Starts empty; each display in it is refreshed whenever the current order changes to a
        /// non-null order.
        /// </summary>
        protected List<IInStoreOrderConfirmationDisplay> InStoreOrderConfirmationDisplays { get; private set; } = new List<IInStoreOrderConfirmationDisplay>();

        protected InvokeEventExtender InvokeEventExtender { get; } = new InvokeEventExtender();

        /// <summary>
        /// The helpers built here take Settings, DataSet and the client interface, so these must
        /// already be usable when the window is constructed.
        /// </summary>
        public OrderingMainView()
        {
            _scripting = new ScriptHost(this, LoggerFactory.CreateLogger<ScriptHost>());
            _itemComboOrderingTracker = new ItemComboOrderingTracker(Settings, DataSet);
            _itemPriceCalculator = new ItemPriceCalculator(PosWindowsClient.ClientInterface);
            SelectionHelper = new SelectionHelper(Settings);
            RetryHelper = new RetryHelper(LoggerFactory.CreateLogger<RetryHelper>());
            _integrationSettingsFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false);
            // The integration settings are initialized right after being resolved, before the
            // kitchen manager and the order-status processor are resolved.
            _integrationSettingsFactory.InitializeSettings();
            ExternalKitchenManager = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IExternalKitchenManager>(false);
            ExternalKitchenManager.Initialize(PosWindowsClient.ClientInterface, LoggerFactory.CreateLogger<IExternalKitchenManager>(), null, null, null, null, null, null);
            OrderStatusEventProcessor = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IOrderStatusEventProcessor>(false);
            // This listener is subscribed in InitializeMainView so that a payment success event
            // reaches the close-order handler.
            _paymentDeviceEventListener = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Pos.Windows.Eventing.IPaymentDeviceEventListener>(false);
            _conversationalOrderingHandler = new ConversationalOrderingHandler(Settings);
        }

        /// <summary>
        /// Wires up the controllers, resolves the services and selects the screen and menu of the current terminal.
        /// </summary>
        public virtual void InitializeMainView()
        {
            _instance = this;
            // Bindings resolve against this window's own properties because the window is its own
            // DataContext.
            DataContext = this;
            OrderController.OrderListSelectionChanged += OnOrderListSelectionChanged;
            _deferredFlowViewModel = new DeferredFlowViewModel();
            _orderConfirmationDisplayConfigurationViewModel = (IOrderConfirmationDisplayConfigurationViewModel)PosApp.ServiceProvider.GetService(typeof(IOrderConfirmationDisplayConfigurationViewModel));
            OrderController.CurrentOrderChanged += OrderController_CurrentOrderChanged;
            PartyController.CurrentPartyChanged += PartyController_CurrentPartyChanged;
            TableController.CurrentTableChanged += TableController_CurrentTableChanged;
            // If the constructor resolved no listener, this subscription throws
            // NullReferenceException and the rest of initialization does not run.
            _paymentDeviceEventListener.OnPaymentSuccessEventReceived += PaymentDeviceEventListener_CloseOrderEventReceived;
            Loaded += OnLoaded;
            Closed += OnMainWindowClosed;
            MouseLeftButtonDown += OrderingMainView_MouseLeftButtonDown;

            var settings = PosWindowsClient.ClientInterface;
            // The direct cast requires the current terminal to be an OrderingTerminal; any other
            // terminal type throws InvalidCastException here.
            var terminal = (OrderingTerminal)settings.Terminals.GetById(settings.CurrentTerminalId);
            _screen = settings.Screens.GetById(terminal.GetCurrentScreenId());

            // The server default menu is applied first and the terminal's menu second, so a
            // non-zero terminal menu wins and zero means unset. Example: default 5 and terminal 0
            // leave menu 5; default 5 and terminal 8 end on menu 8.
            if (settings.Options.Ordering.DefaultServerMenuId != 0)
                SetMenu(settings.Options.Ordering.DefaultServerMenuId);

            if (terminal.MenuId != 0)
                SetMenu(terminal.MenuId);

            // Cleared here; AdjustTipAndSignature sets it again after it has prompted for a
            // receipt.
            _isPromptedForReceipt = false;
            PaymentDeviceService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IPaymentDeviceService>(false);
            PaymentDeviceListenerService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IPaymentDeviceListenerService>(false);
            CreditCardService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ICreditCardService>(false);
            LoyaltyService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoyaltyService>(false);
            PaymentServiceRedirector = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IPaymentServiceRedirector>(false);
            PaymentService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IPaymentService>(false);
            GiftCardService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IGiftCardService>(false);
            ExternalPaymentService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IExternalPaymentService>(false);
            CompCardService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ICompCardService>(false);
            HeartbeatService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IHeartbeatService>(false);
            RetryHelper = new RetryHelper(LoggerFactory.CreateLogger<RetryHelper>());
            TokenizationService = new TokenizationService(LoggerFactory.CreateLogger<TokenizationService>());
            NonCashAdjustmentServiceWrapper = PaymentDeviceService as INonCashAdjustmentServiceWrapper;
            RefundWithoutCardPaymentDevice = PaymentDeviceService as IRefundWithoutCardPaymentDevice;

            // If the provider is missing or returns no queue service, StartProcessing throws
            // NullReferenceException. That exception is logged like any other start-up failure, so
            // initialization still completes.
            try
            {
                ((IIntegrationQueueService)PosApp.ServiceProvider?.GetService(typeof(IIntegrationQueueService))).StartProcessing();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error starting Queue processing.");
            }
        }

        /// <summary>
        /// Pushes the new order to the scripting host and the UI before touching the customer
        /// display, which is cleared when there is no order, left as it is for an order without
        /// entries, and otherwise shows the balance.
        /// </summary>
        private void OrderController_CurrentOrderChanged(object sender, CurrentOrderChangedEventArgs e)
        {
            var order = OrderController.GetCurrent();
            _scripting.SetCurrentOrder(order);
            UpdateOrder(false);
            UpdateButtonIndicators();
            UpdateItemsQuantityAvailable();

            if (order == null)
            {
                CustomerDisplayManager.ClearDisplay();
            }
            else if (order.Entries.Count != 0)
            {
                // A balance of zero or less is shown as change due, using its absolute value.
                // Example: a balance of -3.50 shows change due of 3.50, formatted as currency for
                // the current culture.
                CustomerDisplayManager.UpdateDisplay("", CustomerDisplayManager.FormatLeftRight(order.Balance <= 0m ? EditorCaptions.ChangeDue : EditorCaptions.BalanceDue, Math.Abs(order.Balance).ToString("C")));
            }

            Customer customer = null;
            if (order != null)
            {
                Task task;
                // When the order already has a customer, any pending device request for customer
                // information is cancelled and the customer is loaded directly. A ClientException
                // leaves customer null, so the scripting host then receives no customer.
                if (order.CustomerId != Guid.Empty)
                {
                    PaymentDeviceService?.CancelGetCustomerInformation(false);
                    try
                    {
                        customer = CustomerService.GetById(order.CustomerId, true, true);
                    }
                    catch (ClientException)
                    {
                    }

                    // A completed task lets this branch feed the same continuation chain as the
                    // device branch.
                    task = CreateCompletedTask();
                }
                else
                {
                    // Without a customer on the order, the device is asked for customer
                    // information, and the chain below waits for that task.
                    var actionType = PaymentDeviceHelper.GetCustomerInformationPaymentDeviceActionType();
                    task = ExecutePaymentDeviceAction(actionType, null);
                }

                // The device gets the order update after the customer step, and the item display
                // only after the update task ends. Plain ContinueWith runs even when the earlier
                // task faulted, and each continuation uses the current scheduler.
                task.ContinueWith(x => ExecutePaymentDeviceAction(PaymentDeviceActionType.UpdateOrder, order.Id)
                    .ContinueWith(y => ExecutePaymentDeviceAction(PaymentDeviceActionType.DisplayItems, order.Id), TaskScheduler.Current), TaskScheduler.Current);

                if (InStoreOrderConfirmationDisplays != null && InStoreOrderConfirmationDisplays.Any())
                {
                    foreach (var display in InStoreOrderConfirmationDisplays)
                    {
                        display.UpdateOnOrderRefreshed(order);
                    }
                }
            }

            _scripting.SetCurrentCustomer(customer);

            // The last order item id is reset to -1 when either order is null or the ids differ,
            // so it survives only a refresh of the same order.
            if (e.OldOrder == null || e.NewOrder == null || e.OldOrder.Id != e.NewOrder.Id)
                _lastOrderItemId = -1;

            UpdateCurrentPerson(order);
        }

        private void OrderingMainView_Closing(object sender, CancelEventArgs e)
        {
            // Closing is blocked while _isAllowedToClose is false.
            e.Cancel = !_isAllowedToClose;
        }

        private void OrderingMainView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a non-maximized window can be dragged. Presses that start on a scroll viewer or
            // a user-defined button return early, so those controls keep their own scrolling and
            // click behavior.
            if (WindowState != WindowState.Maximized)
            {
                var source = e.OriginalSource;
                if (source is PosScrollViewer || source is PosNoScrollViewer)
                    return;

                var element = source as FrameworkElement;
                if (element != null && element.DataContext is IUserDefinedButtonViewModel)
                    return;

                // DragMove is called from the left-button-down handler, which is the state
                // DragMove requires.
                DragMove();
            }
        }

        /// <summary>
        /// False when there is no current order or no client interface; otherwise true if the
        /// client reports at least one deferred item for the current order.
        /// </summary>
        private bool HasDeferredOrderItems
        {
            get
            {
                if (OrderController.GetCurrent() != null)
                {
                    var clientInterface = ClientInterface;
                    if (clientInterface == null)
                        return false;

                    return clientInterface.GetDeferredOrderItems(OrderController.GetCurrent()).Any();
                }

                return false;
            }
        }

        public IConversationalOrderingHandler ConversationalOrderingHandler
        {
            get { return _conversationalOrderingHandler; }
        }

        private void PartyController_CurrentPartyChanged(object sender, CurrentPartyChangedEventArgs e)
        {
            var party = PartyController.GetCurrent();
            _scripting.SetCurrentParty(party);
            UpdateLane();
        }

        private void TableController_CurrentTableChanged(object sender, CurrentTableChangedEventArgs e)
        {
            var table = TableController.GetCurrent();
            _scripting.SetCurrentTable(table);
        }

        /// <summary>
        /// Cancels the current main view behavior.
        /// </summary>
        public void AbortBehavior()
        {
            // Only sets the flag; nothing is stopped inside this method.
            _abortCurrentBehavior = true;
        }

        /// <summary>
        /// Prompts for a tip and signature on the last card payment of the order.
        /// </summary>
        /// <param name="order">The paid order.</param>
        public void AdjustTipAndSignature(Order order)
        {
            var settings = PosWindowsClient.ClientInterface;

            // With LimitByDestination on, only orders whose destination has the tip-and-signature
            // dialog enabled are prompted; any other order returns here.
            if (settings.Options.Payment.TipAndSignature.LimitByDestination)
            {
                if (!Settings.Destinations.Where(x => x.Value.TipAndSignatureDialogEnabled).Any(x => x.Key == order.DestinationId))
                { 
                    // do nothing because limit by destination is set to true and the order doesn't have a destination id which is enabled
                    return;
                }
            }

            // Only a register terminal whose dialog placement is not None gets the prompt; for any
            // other terminal the as-cast gives null and the method ends.
            var terminal = settings.CurrentTerminal as RegisterTerminal;
            if (terminal != null && terminal.DialogPlacementType != DialogPlacementType.None)
            {
                // The tip goes on the last active credit or debit payment; with no such payment
                // the method does nothing.
                var lastPayment = order.GetActivePayments()
                                       .Where(x => x.Type == PaymentType.CreditCard ||
                                                   x.Type == PaymentType.Debit)
                                       .LastOrDefault();

                if (lastPayment != null)
                {
                    var tender = settings.Tenders.GetById(lastPayment.TenderId);

                    if (!tender.AllowTips)
                        return;

                    // the payment device or the tender does not support adjusting the tip
                    if (PaymentDeviceService?.IsAdjustTipAmountSupported == false && lastPayment.Source == PaymentSource.PaymentController ||
                        (!Pos.State.Ordering.PaymentHelper.SupportsAdjustments(lastPayment.Type, tender) && lastPayment.Source == PaymentSource.WinePos))
                    {
                        PosClientMessageBox.Show(EditorCaptions.TipAndSigaturePromptPaymentDeviceNotSupportedErr);
                        return;
                    }

                    int timeoutSeconds;
                    var messageBoxWindow = WindowHelper.ActiveWindow<PosBaseWindow>();
                    var orderingWindow = messageBoxWindow;
                    // The dialog moves to the customer display window only when the graphical
                    // customer display is enabled, video display support is not disabled and the
                    // terminal places dialogs there. orderingWindow keeps the active window for
                    // the later receipt prompt.
                    if (settings.Options.CustomerDisplay.Graphical.Enabled && 
                        !DisableVideoDisplaySupport &&
                        terminal.DialogPlacementType == DialogPlacementType.CustomerDisplay)
                    {
                        messageBoxWindow = _customerDisplayWindow;
                        messageBoxWindow.Activate();
                        GreyOutMainWindow();
                    }

                    // For a partial payment, the tip base becomes the payment amount and the
                    // tippable total is scaled by the payment's share. Example: total 100, payment
                    // 40 and tippable total 90 give a base of 40, a share of 0.4 and a tippable
                    // total of 36. A zero order total gives a share of 0 instead of dividing by
                    // zero.
                    var tipableTotal = order.Total;
                    var orderTotal = order.GetTippableTotal(50.0160m);
                    if (lastPayment.Amount < order.Total)
                    {
                        tipableTotal = lastPayment.Amount;
                        var tipPercent = (order.Total == 0) ? 0 : (lastPayment.Amount / order.Total);
                        orderTotal = (orderTotal * tipPercent).Round();
                    }
                    var tipSettings = settings.Options.Payment.TipAndSignature;
                    var tipSigPrompt = new TipAndSignaturePrompt(tipableTotal, orderTotal, tipSettings, messageBoxWindow);
                    // A cancelled prompt, or one with no signature, greys out the main window and
                    // skips the tip, the receipt prompt and the completion message.
                    if (!tipSigPrompt.Show())
                    {
                        GreyOutMainWindow();
                        return;
                    }


                    if (tipSigPrompt.TipSignature == null) { GreyOutMainWindow(); return; }

                    // Add Tip to the order 
                    var tipAmount = tipSigPrompt.TipAmount.Round();
                    // Only a positive rounded tip goes to AdjustTip. A failure there is logged,
                    // and the method still continues to the receipt prompt.
                    if (tipAmount > 0)
                    {
                        var nvp = new Syrator.NameValuePairs();
                        var signature = tipSigPrompt.TipSignature;
                        nvp.Add(PaymentDeviceField.Signature.ToString(), Convert.ToBase64String(signature));
                        try
                        {
                            var viewModel = new Pos.Windows.Controls.Panels.AdjustTips.TippableSale
                            {
                                Amount = tipableTotal,
                                BusinessDate = settings.BusinessDate,
                                EmployeeId = settings.CurrentEmployeeId,
                                OrderId = order.Id,
                                PaymentId = lastPayment.Id,
                                TenderId = tender.Id,
                                Tip = tipAmount,
                            };
                            Pos.Windows.Controls.Panels.AdjustTipsUIPanel.Host.AdjustTip(viewModel, ref tipAmount);
                        }
                        catch (Exception ex)
                        {
                                Logger.LogError(ex, $"Error. Cannot adjust the order # {order.Id}. {ex.Message}");
                        }
                    }

                    // The receipt prompt runs only when the order's lane asks for it on close. The
                    // ordering window is activated first, so the prompt appears there even if the
                    // tip dialog used the customer display. The answers are stored in the
                    // close-time receipt fields.
                    var lane = settings.Lanes.GetById(order.LaneId);

                    if (lane != null &&
                        lane.PromptReceiptOnClose)
                    {
                        orderingWindow.Activate();
                        PromptForReceipt(out _printReceiptOnClose, out _electronicReceiptOnClose);
                        _isPromptedForReceipt = true;
                    }

                    // show the order complete message unless the dialog is placed on the customer display
                    var orderingTerminal = (RegisterTerminal)settings.Terminals.GetById(settings.CurrentTerminalId);
                    // If no register terminal is found, the completion message gets a timeout of
                    // 0.
                    timeoutSeconds = orderingTerminal == null ? 0 : orderingTerminal.ScreenTimeoutSeconds;
                    // The completion message appears only when dialogs are not placed on the
                    // customer display. When the customer display window was used,
                    // GreyOutMainWindow is called once more.
                    if (terminal.DialogPlacementType != DialogPlacementType.CustomerDisplay)
                    {
                        PosClientMessageBox.Show(messageBoxWindow, EditorCaptions.TipAndSigaturePromptOrderCompleteMsg, timeoutSeconds);
                    }
                    if (messageBoxWindow == _customerDisplayWindow)
                    {
                        GreyOutMainWindow();
                    }
                }
            }
        }

        /// <summary>
        /// Called around the customer display dialogs. It is empty here, so any greying out has to
        /// come from a derived window that overrides it.
        /// </summary>
        protected virtual void GreyOutMainWindow()
        {
            // do nothing
        }

        /// <summary>
        /// Returns if all the modifiers for all the items have been selected
        /// </summary>
        private bool AllItemModifiersHaveBeenSelected(Order order)
        {
            if (order.Source != OrderSource.PosBackOffice)
                return true;

            foreach (var item in order.Entries.Items.Where(x => !x.Deleted))
            {
                var menu = Settings.Items.GetById(item.ItemId);

                var modifierGroups = PosWindowsClient.ClientInterface.GetItemModifierGroups(menu);

                if (!OrderingUIHelper.AllItemModifiersHaveBeenSelected(modifierGroups, item))
                    return false;
            }

            return true;
        }
    }
}
