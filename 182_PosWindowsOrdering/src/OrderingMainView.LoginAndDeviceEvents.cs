/*
 * Holds the ordering main window's unsupported-function stubs, party moves, window start-up and
 * shutdown, integration event fan-out and hardware input handling. OnLoaded wires the window
 * message hook, the card, barcode and fingerprint readers, the payment, loyalty and display
 * services and the inactivity timer, then forces a full UI refresh. OnMainWindowClosed stops the
 * timer, detaches the payment success listener and terminates scripting. Each integration event
 * goes in turn to the order confirmation displays, the external kitchen manager, the drive-thru
 * timer handler and the order status processor. Barcode and cash drawer callbacks, and card reads
 * made while an order is current, are queued onto the UI dispatcher before they touch the screen.
 * Keyboard and mouse hooks restart the inactivity timer, and its tick closes child windows and
 * shows the screensaver.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using Syrator.Credit.Core;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Hardware.BarCodeReader;
using Syrator.Hardware.Interfaces;
using Syrator.Integration.OrderEvents;
using Syrator.Integration.Settings;
using Syrator.Sms.Core;
using Syrator.Utilities.Common;
using Syrator.Windows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Payment;
using Payment.Common;
using Payment.ExternalProcessor;
using Pos;
using Pos.Clients;
using Pos.CompCard.Core;
using Pos.DataStructures;
using Pos.Geocoding;
using Pos.Groups;
using Pos.Hardware.Devices;
using Pos.Loyalty.Core;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Events;
using Pos.State.Interfaces;
using Pos.State.Ordering;
using Pos.State.Processing;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.CustomControls;
using Pos.Windows.Eventing;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.OrderConfirmationDisplay;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using static Pos.Windows.Ordering.Resources.UserMessages;

namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        /// <summary>
        /// True only for the Condiment and Modifier behaviors; every other behavior counts as a
        /// regular button.
        /// </summary>
        private bool IsModifierButtonBehavior(ButtonBehavior buttonBehavior) => 
            buttonBehavior == ButtonBehavior.Condiment || buttonBehavior == ButtonBehavior.Modifier;

        /// <summary>
        /// A destination is usable only when it exists, is active and is not deleted, so null,
        /// inactive or deleted entries all give false.
        /// </summary>
        private bool IsValidDestination(Destination destination) => 
            destination != null && destination.Active && !destination.IsDeleted;

        /// <summary>
        /// The base window does not support this function and only reports it; a subclass must
        /// override it to provide the behavior. Login, Logout, ManageDrawers and ManageFutureOrders
        /// below follow the same pattern.
        /// </summary>
        public virtual void ItemAvailability()
        {
            this.ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Writes a debug entry with a fixed class prefix, and does nothing when the base logger is
        /// null.
        /// </summary>
        private void LogDiagnostic(string message)
        {
            ILogger logger = base.Logger;
            if (logger != null)
            {
                logger.LogDebug("OrderingMainView:  " + message);
            }
        }

        public virtual void Login()
        {
            this.ReportUnsupportedBehavior();
        }

        public virtual void Logout()
        {
            this.ReportUnsupportedBehavior();
        }

        public virtual void ManageDrawers()
        {
            this.ReportUnsupportedBehavior();
        }

        public virtual void ManageFutureOrders()
        {
            this.ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Walks every table in the location settings and keeps only those flagged Selected;
        /// deleted or inactive tables are not filtered out here. Returns an empty collection when
        /// none are selected.
        /// </summary>
        protected Tables GetSelectedTables()
        {
            Tables tables = new Tables();
            foreach (Table table in ((Pos.Settings.LocationSettings)PosWindowsClient.ClientInterface).Tables.Values)
            {
                if (table.Selected)
                {
                    tables.Add(table);
                }
            }
            return tables;
        }

        /// <summary>
        /// Moves the current party to one table chosen from a button dialog. LastFunctionResult
        /// starts as Failure and becomes Success only after the client accepts the move, so a
        /// missing party, a cancelled dialog or a client error all leave it at Failure.
        /// </summary>
        public void MoveParty()
        {
            ClientInterface clientInterface;

            LastFunctionResult = FunctionResult.Failure;

            clientInterface = PosWindowsClient.ClientInterface;

            Pos.State.Party current = PartyController.GetCurrent();
            if (current == null)
            {
                PosClientMessageBox.Show(UserMessages.NoCurrentParty);
            }
            else
            {
                // Zero doubles as "nothing chosen", since it stays 0 unless the dialog returns an
                // int tag.
                int id = 0;
                ButtonChooserDlg buttonChooserDlg = new ButtonChooserDlg();
                buttonChooserDlg.ShowOKButton = false;
                buttonChooserDlg.Title = UserMessages.DestinationSelectTableButtonTitle;
                buttonChooserDlg.HasGroupDescription = true;
                // Only active, non-deleted tables are offered, in the order TableHelper sorts
                // them; each button carries the table id as its tag and is grouped under its
                // section name when the section can be found.
                foreach (Table sortedTable in TableHelper.SortTables((from t in ((Pos.Settings.LocationSettings)clientInterface).Tables.Values
                                                                      where !t.IsDeleted && t.IsActive
                                                                      select t).ToList()))
                {
                    ButtonChoice buttonChoice = new ButtonChoice();
                    buttonChoice.Label = sortedTable.Name;
                    buttonChoice.Tag = sortedTable.Id;
                    Section section = ((Pos.Settings.LocationSettings)clientInterface).Sections.GetById(sortedTable.SectionId);
                    if (section != null)
                    {
                        buttonChoice.GroupName = section.Name;
                    }
                    buttonChooserDlg.ButtonChoices.Add(buttonChoice);
                }
                // The selection is used only when the dialog reports a choice and the selected
                // item is an int table id; anything else falls through with id still 0.
                if (buttonChooserDlg.Show() && buttonChooserDlg.SelectedItem != null && buttonChooserDlg.SelectedItem is int)
                {
                    id = (int)buttonChooserDlg.SelectedItem;
                }

                if (id == 0)
                {
                    return;
                }

                IdList tableIds = new IdList
                {
                    id
                };
                try
                {
                    // The client expects a list of table ids, so the single chosen id is wrapped
                    // in an IdList. A ClientException shows its message and returns before the
                    // result is set to Success.
                    PosWindowsClient.ClientInterface.MoveParty(current.Id, tableIds);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                    return;
                }
                LastFunctionResult = FunctionResult.Success;
            }
        }

        /// <summary>
        /// Runs the four integration handlers in a fixed order. The drive-thru, kitchen manager and
        /// order status handlers each catch their own errors, but an exception escaping the
        /// confirmation display step reaches this catch and the handlers after it do not run for
        /// that event.
        /// </summary>
        protected override void IntegrationEventCapture(PosEventArgs eventArgs)
        {
            try
            {
                OrderConfirmationDisplayEventCapture(eventArgs.EventData);
                ExternalKitchenManagerEventCapture(eventArgs.EventData, eventArgs.PreModifiedState);
                DriveThruTimerEventCapture(eventArgs.EventData);
                OrderStatusEventCapture(eventArgs.EventData);
            }
            catch (Exception ex)
            {
                Exception exception = ex;
                base.Logger.LogError(exception, string.Concat(new string[] { "Error while handling IntegrationEventCapture event ", eventArgs.EventData.Type.ToString(), ". Error was ", exception.Message }));
            }
        }

        /// <summary>
        /// Failures here are logged at information level only, so a drive-thru timer error never
        /// stops other event processing.
        /// </summary>
        private void DriveThruTimerEventCapture(EventBase eventBase)
        {
            try
            {
                this.InStoreDriveThruTimerEventHandler?.UpdateOnEventProcessed(eventBase);
            }
            catch (Exception ex)
            {
                this.Logger.LogInformation(ex, string.Concat(new string[] { "Error while handling DriveThruTimerEvent ", eventBase.Type.ToString(), ". Error was ", ex.Message }));
            }
        }

        /// <summary>
        /// Displays are updated only for events raised by this terminal, and each display's error
        /// is caught and logged so one failing display does not stop the rest. The button state is
        /// refreshed for every event whenever at least one display is configured, whatever terminal
        /// raised it.
        /// </summary>
        private void OrderConfirmationDisplayEventCapture(EventBase eventBase)
        {
            ClientInterface clientInterface = Pos.Windows.PosWindowsClient.ClientInterface;
            if (InStoreOrderConfirmationDisplays != null && InStoreOrderConfirmationDisplays.Count != 0)
            {
                if (eventBase.TerminalId == clientInterface.CurrentTerminalId)
                {
                    foreach (IInStoreOrderConfirmationDisplay inStoreOrderConfirmationDisplay in InStoreOrderConfirmationDisplays)
                    {
                        try
                        {
                            inStoreOrderConfirmationDisplay.UpdateOnEventProcessed(eventBase);
                        }
                        catch (Exception ex)
                        {
                            base.Logger.LogInformation(ex, string.Format("OrderConfirmationDisplay {0}: Error displaying {1}. Error was {2}", inStoreOrderConfirmationDisplay.Id, eventBase.Type, ex.Message));
                        }
                    }
                }
                UpdateOrderConfirmationDisplayButtons();
            }
        }

        /// <summary>
        /// The data set is fetched for every event, even when no kitchen manager is set, and is
        /// handed over along with the state as it was before the event changed it.
        /// </summary>
        private void ExternalKitchenManagerEventCapture(EventBase eventBase, IState preModifiedState)
        {
            try
            {
                DataSet dataSet = Pos.Windows.PosWindowsClient.ClientInterface.GetDataSet();
                ExternalKitchenManager?.ProcessEvent(eventBase, dataSet, preModifiedState);
                
            }
            catch (Exception ex)
            {
                Exception exception = ex;
                base.Logger.LogError(exception, string.Concat(new string[] { "Error while handling ExternalKitchenManagerEventCaptureEvent ", eventBase.Type.ToString(), ". Error was ", exception.Message }));
            }
        }

        /// <summary>
        /// Does nothing when no order status processor is set; errors are logged and swallowed.
        /// </summary>
        private void OrderStatusEventCapture(EventBase eventBase)
        {
            try
            {
                this.OrderStatusEventProcessor?.ProcessEvent(eventBase);
                
            }
            catch (Exception ex)
            {
                Exception exception = ex;
                base.Logger.LogError(exception, string.Concat(new string[] { "Error while handling OrderEventStatus ", eventBase.Type.ToString(), ". Error was ", exception.Message }));
            }
        }

        /// <summary>
        /// Extension point called before a UI refresh; the base implementation does nothing.
        /// </summary>
        protected virtual void OnBeforeRefreshUI(bool needsInitialization)
        {

        }

        /// <summary>
        /// Any key press seen by the hook counts as activity and restarts the inactivity countdown;
        /// OnHookMouseMoved does the same for mouse movement.
        /// </summary>
        public void OnHookKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            this.StartInactivityTimer();
        }

        public void OnHookMouseMoved(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.StartInactivityTimer();
        }

        /// <summary>
        /// Start-up sequence for the window. The order quantity is cleared first and the Closing
        /// handler attached, and the Win32 message hook is added through the HwndSource for this
        /// window's handle before the device managers that follow are initialized.
        /// </summary>
        protected virtual void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.OrderQuantity = 0;
            ClientInterface clientInterface = Pos.Windows.PosWindowsClient.ClientInterface;
            base.Closing += new CancelEventHandler(this.OrderingMainView_Closing);

            // A failed scripting start only leaves the event unhandled; start-up continues with
            // the rest of the steps.
            if (!this._scripting.Initialize())
            {
                e.Handled = false;
            }
            
            System.Windows.Interop.HwndSource hwndSourceFromHwnd = System.Windows.Interop.HwndSource.FromHwnd((new System.Windows.Interop.WindowInteropHelper(this)).Handle);
            hwndSourceFromHwnd.AddHook(new System.Windows.Interop.HwndSourceHook(this.WndProc));
            this.RegisterHandle(hwndSourceFromHwnd.Handle);
            CallerIdManager.Initialize();
            this.InitializeCardReader();
            this.InitializeBarCodeReader();
            FingerPrintReaderManager.Initialize();
            this.InitializeInactivityTimer();
            
            // The current terminal is looked up by id and cast to OrderingTerminal; a null result
            // skips the cursor change and makes the drive-thru timer lookup below use -1 as the
            // terminal id.
            OrderingTerminal terminal = (OrderingTerminal)(clientInterface.Terminals.GetById(clientInterface.CurrentTerminalId));
            if (terminal != null && !terminal.ShowMousePointer)
            {
                // When the terminal hides the mouse pointer, the application-wide cursor is
                // replaced with a cursor file embedded in this assembly, loaded through a pack URI
                // built from the assembly name.
                System.Windows.Input.Mouse.OverrideCursor = new System.Windows.Input.Cursor(System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/" + typeof(OrderingMainView).Assembly.GetName().Name + ";component/Resources\\PointCursor.cur", UriKind.Absolute)).Stream);
            }
            CreditCardService?.Initialize();
            base.Logger.LogInformation("Initialization: CreditCardService has initialized.");
            ExternalPaymentService?.Initialize();
            GiftCardService?.Initialize();
            LoyaltyService?.Initialize();
            CompCardService?.Initialize();
            // Pager and SMS providers are stored on OrderingClient; the SMS provider is built from
            // the SMS section of the integration settings.
            OrderingClient.PagerTransmitter = PagerManager.Initialize();
            OrderingClient.Sms = new SmsProviderFactory(base.LoggerFactory).CreateSmsProvider(this._integrationSettingsFactory.GetSmsSettings(base.Settings));
            // Stored card tokenization is set up only when the credit card options allow stored
            // cards, and it is set up again each time the group settings change.
            if (this._integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(base.Settings).EnableStoredCreditCards)
            {
                this.InitializeTokenization();
                PosWindowsClient.Instance.OnGroupSettingsChanged += new EventHandler((object a, EventArgs c) => this.InitializeTokenization());
            }
            // _needsInitialization is set before RefreshUI so this first refresh runs the full
            // initialization path; the inactivity timer is started on both sides of the refresh.
            this.StartInactivityTimer();
            this._needsInitialization = true;
            this.RefreshUI();
            this.StartInactivityTimer();
            // The graphical customer display window is opened only when enabled in options and
            // video display support is not disabled.
            if (clientInterface.Options.CustomerDisplay.Graphical.Enabled && !this.DisableVideoDisplaySupport)
            {
                this._customerDisplayWindow = new CustomerDisplayWindow(clientInterface);
                this._customerDisplayWindow.Show();
                // Message boxes are owned by the active window unless that window is the customer
                // display, in which case this window owns them, so prompts stay on the operator
                // screen.
                PosClientMessageBox.GetOwnerOverride = () =>
                {
                    return WindowHelper.ActiveWindow<PosBaseWindow>() != this._customerDisplayWindow ? WindowHelper.ActiveWindow<PosBaseWindow>() : this;
                };
            }
            this._smartSelectController = new SmartSelectController(this.PanelContainer);
            DeviceManager.SubscribeCashDrawerStatusChanges(this, new Action<ICashDrawerStatusChange>(this.OnCashDrawerStatusChange));
            // The pay-at-table config file is brought up to date before the payment device service
            // and its listener are initialized.
            Pos.Windows.Ordering.Helper.PaymentDeviceListenerConfigFileHelper.UpdatePayAtTableConfigFile(this.Logger, this.ClientInterface);
            PaymentDeviceService?.Initialize(this, Printing.OrderingPrintHelper.ServiceInstance, this._screenTimeoutSeconds);
            PaymentDeviceListenerService?.Initialize();
            this.InitializeGeoCodingProvider();
            this.InitializeOrderConfirmationDisplays();
            // A drive-thru timer handler exists only when the factory returns a timer for this
            // terminal; otherwise DriveThruTimerEventCapture finds the handler null and skips.
            IDriveThruTimer driveThruTimer = Syrator.Hardware.DriveThruTimerFactory.GetDriveThruTimer(base.Settings, terminal?.Id ?? -1);
            if (driveThruTimer != null)
            {
                this.InStoreDriveThruTimerEventHandler = new Syrator.Hardware.DriveThruTimerEventHandler(PosWindowsClient.ClientInterface, driveThruTimer, base.LoggerFactory);
            }
            
            ExternalKitchenManager.Initialize(PosWindowsClient.ClientInterface, this.LoggerFactory.CreateLogger<IExternalKitchenManager>(), null, null, null, null, null, null);
        }

        /// <summary>
        /// Raised with the order number when the payment device reports success. The result is set
        /// to Success before closing, and the order is closed with the electronic receipt choice
        /// held in _electronicReceiptOnClose.
        /// </summary>
        private void PaymentDeviceEventListener_CloseOrderEventReceived(object sender, string orderNumber)
        {
            Logger.LogInformation("PaymentDeviceEventListener_CloseOrderEventReceived: Close order is calling for order number : " + orderNumber + ".");

            this.SetLastFunctionResult(FunctionResult.Success);

            this.CloseOrder(false, true, _electronicReceiptOnClose);
        }

        /// <summary>
        /// For each configured display option, the factory device is added to OrderingClient's
        /// device list and wrapped for this window, filling the InStoreOrderConfirmationDisplays
        /// collection that event capture iterates. Nothing is created when the settings are null or
        /// empty.
        /// </summary>
        private void InitializeOrderConfirmationDisplays()
        {
            List<OrderConfirmationDisplayOptions> orderConfirmationDisplaySettings = PosWindowsClient.ClientInterface.GetOrderConfirmationDisplaySettings();
            if (orderConfirmationDisplaySettings == null || orderConfirmationDisplaySettings.Count == 0)
            {
                return;
            }
            foreach (OrderConfirmationDisplayOptions orderConfirmationDisplayOption in orderConfirmationDisplaySettings)
            {
                Syrator.Hardware.Interfaces.IOrderConfirmationDisplay orderConfirmationDisplay = Syrator.Hardware.OrderConfirmationDisplayFactory.GetOrderConfirmationDisplay(base.Settings, orderConfirmationDisplayOption);
                OrderingClient.OrderConfirmationDisplayDevices.Add(orderConfirmationDisplay);
                InStoreOrderConfirmationDisplay inStoreOrderConfirmationDisplay = new InStoreOrderConfirmationDisplay(PosWindowsClient.ClientInterface, orderConfirmationDisplay);
                this.InStoreOrderConfirmationDisplays.Add(inStoreOrderConfirmationDisplay);
            }
        }

        /// <summary>
        /// Shutdown mirrors start-up: the inactivity timer stops, the payment success handler is
        /// detached from the listener and scripting is terminated.
        /// </summary>
        private void OnMainWindowClosed(object sender, EventArgs e)
        {
            this.StopInactivityTimer(true);
            this._paymentDeviceEventListener.OnPaymentSuccessEventReceived -= new EventHandler<string>(this.PaymentDeviceEventListener_CloseOrderEventReceived);
            this._scripting.Terminate();
        }

        protected void OnCashDrawerStatusChange(ICashDrawerStatusChange data)
        {
            this.ProcessCashDrawerStatusChange(data);
        }

        /// <summary>
        /// Updates the item selection panel only when exactly one order item is selected; with none
        /// or several selected the panels are left as they are.
        /// </summary>
        private void OnOrderItemSelectedUpdatePanels()
        {
            OrderItems selectedItems = this.GetSelectedItems();
            if (selectedItems.Count != 1)
            {
                return;
            }
            this.AddItemSelectionPanelToScreen(base.Settings.Items.GetById(selectedItems[0].ItemId));
        }

        internal void OnReadBarcode(IBarcodeData data)
        {
            this.ProcessBarcodeData(data);
        }

        /// <summary>
        /// Only the three track strings are passed on; ProcessCardData decides whether they are
        /// used.
        /// </summary>
        internal void OnReadMagStripe(IMagStripeData data)
        {
            this.ProcessCardData(data.Track1, data.Track2, data.Track3);
        }

        /// <summary>
        /// Returns early while the screensaver or a progress bar is showing, leaving the timer
        /// running. Otherwise the timer is stopped before the close-drawer check, so while that
        /// window is open the timer stays stopped until ProcessCashDrawerStatus restarts it after
        /// the dialog closes.
        /// </summary>
        protected virtual void OnUpdateInactivityTimerTick(object sender, EventArgs e)
        {
            this.Logger.LogDebug("Inactivity:  Timer triggered");
            if (this.ScreenSaver.Visibility != Visibility.Hidden || ProgressBarWindow.IsVisible())
            {
                this.Logger.LogDebug("Inactivity:  Screensaver already visible");
                return;
            }
            this.StopInactivityTimer(false);
            if (this.IsCloseDrawerWindowVisible())
            {
                this.Logger.LogDebug("Inactivity: CloseDrawerWindow is visible stop inactivity timer and stop closing child windows");
                return;
            }
            this.Logger.LogDebug("Inactivity:  Closing child windows");
            // Child windows are closed before the screensaver is shown, so no dialog remains open
            // behind it.
            this.CloseChildWindows();
            this.Logger.LogDebug("Inactivity:  Closing child windows closed");
            this.ScreenSaver.Show();
        }

        private void OnOrderListSelectionChanged(object sender, EventArgs e)
        {
            this.OnOrderItemSelectedUpdatePanels();
            this.UpdateButtonIndicators();
        }

        private void OrderCompCard(Pos.Item item)
        {
            int orderItemId;
            Order current = OrderController.GetCurrent();
            OrderCompCardOperationHandler orderCompCardOperationHandler = new OrderCompCardOperationHandler(this, current, item, this.CurrentPerson, this.CompCardService, OrderingValidationHelper.Instance, OrderingFunctionHelperProxy.Instance, Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true));
            // orderItemId receives the new order item id even when Execute fails, and it is stored either
            // way. OrderQuantity is reset so the next order starts fresh.
            if (orderCompCardOperationHandler.Execute(out orderItemId))
            {
                this._lastFunctionResult = FunctionResult.Success;
            }
            else
            {
                this._lastFunctionResult = FunctionResult.Failure;
            }
            this._lastOrderItemId = orderItemId;
            this.OrderQuantity = 0;
        }

        /// <summary>
        /// Same pattern as OrderCompCard, except the current OrderQuantity is passed to the handler
        /// before it is reset to 0, and the payment device service and redirector are supplied for
        /// the card transaction.
        /// </summary>
        private void OrderGiftCard(Pos.Item item)
        {
            int orderItemId;
            Order current = OrderController.GetCurrent();
            OrderGiftCardOperationHandler orderGiftCardOperationHandler = new OrderGiftCardOperationHandler(this, current, item, this.OrderQuantity, this.CurrentPerson, this.GiftCardService, OrderingFunctionHelperProxy.Instance, OrderingValidationHelper.Instance, this.PaymentDeviceService, this.PaymentServiceRedirector);
            if (orderGiftCardOperationHandler.Execute(out orderItemId))
            {
                this._lastFunctionResult = FunctionResult.Success;
            }
            else
            {
                this._lastFunctionResult = FunctionResult.Failure;
            }
            this._lastOrderItemId = orderItemId;
            this.OrderQuantity = 0;
        }

        /// <summary>
        /// Returns the first non-deleted round-up charity whose non-revenue item id equals itemId,
        /// or null when there is none.
        /// </summary>
        public Charity GetRoundUpCharity(int itemId)
            => base.Settings.Charities.Values.FirstOrDefault(i => !i.IsDeleted && i.RoundUp && i.NonRevenueItemId == itemId);

        /// <summary>
        /// Builds one claimed-terminal model per display, pairing its id with the terminal that
        /// claimed it. The claimable-terminal collection is returned as created, with no entries
        /// added here.
        /// </summary>
        public static void CreateUpdateOcdModels(IOrderConfirmationDisplays ocds, out IOrderConfirmationDisplaysClaimableTerminalModels ocdClaimableTerminalModels, out IOrderConfirmationDisplaysClaimedTerminalModels ocdClaimedTerminalModels)
        {
            var claimableTerminalModels = new OrderConfirmationDisplaysClaimableTerminalModels();

            var claimedModels = new OrderConfirmationDisplaysClaimedTerminalModels();
            foreach (var ocd in ocds)
            {
                claimedModels.Add(new OrderConfirmationDisplayClaimedTerminalModel
                {
                    OcdId = ocd.Id,
                    TerminalId = ocd.ClaimedTerminalId
                });
            }

            ocdClaimableTerminalModels = claimableTerminalModels;
            ocdClaimedTerminalModels = claimedModels;
        }

        /// <summary>
        /// Tries to match the scanned text in a fixed order and stops at the first match: an
        /// existing order id, an active barcode promotion, a loyalty card, a single-use promotion,
        /// a customer GUID and finally an item SKU.
        /// </summary>
        public void ProcessBarCode(string data, Order order)
        {
            Pos.Item scannedItem;
            this.Logger.LogInformation("Begin processing barcode scan");
            // Scanners may append line endings, so CR and LF are removed before matching; for
            // example "10452\r\n" becomes "10452".
            if (data.Contains<char>('\r'))
            {
                data = data.Replace("\r", "");
            }
            if (data.Contains<char>('\n'))
            {
                data = data.Replace("\n", "");
            }
            this.Logger.LogInformation("Checking if barcode is an Order.");
            // Each order is compared using its id formatted with the group settings, so the scan
            // must equal that formatted text; a match becomes the current order and processing
            // stops.
            foreach (Order existingOrder in base.DataSet.Orders.Values)
            {
                if (existingOrder.GetIdFormatted(base.ClientInterface.GroupSettings) != data)
                {
                    continue;
                }
                OrderController.SetCurrent(existingOrder, false);
                return;
            }
            this.Logger.LogInformation("Checking if barcode is a Promotion.");
            Promotion promotion = base.Settings.Promotions.LookupPromotionByBarCode(data);
            if (promotion != null && promotion.Active)
            {
                this.Promotion(promotion);
                return;
            }
            this.Logger.LogInformation("Checking if barcode is a Loyalty Card.");
            // A BadLoyaltyQRCodeException is only logged and the remaining checks still run, while
            // a LoyaltyException shows its message and ends processing.
            try
            {
                if (this.ProcessLoyaltyCard(data, order))
                {
                    this.Logger.LogInformation("Loyalty Card processed successfully");
                    this.ProcessLoyaltyCardPostOperation(order);
                    return;
                }
            }
            catch (BadLoyaltyQRCodeException badLoyaltyQRCodeException)
            {
                this.Logger.LogError(badLoyaltyQRCodeException, "BadLoyaltyQRCodeException thrown while processing barcode");
            }
            catch (LoyaltyException loyaltyException)
            {
                PosClientMessageBox.Show(loyaltyException.Message);
                this.Logger.LogError(loyaltyException, "LoyaltyException thrown while processing barcode");
                return;
            }
            this.Logger.LogInformation("Checking if barcode is a Single-Use Promotion");
            // Every single-use processor except None is tried in turn; an already redeemed code,
            // an unconfigured processor or a client error just moves on to the next processor, and
            // so does a promotion that is missing or inactive.
            foreach (SingleUsePromotionProcessor value in Enum.GetValues(typeof(SingleUsePromotionProcessor)))
            {
                if (value == SingleUsePromotionProcessor.None)
                {
                    continue;
                }
                SingleUsePromotionId singleUsePromotionByCode;
                try
                {
                    singleUsePromotionByCode = this.ClientInterface.GetSingleUsePromotionByCode(data, value);
                }
                catch (SingleUsePromotionCodeAlreadyRedeemedException)
                {
                    continue;
                }
                catch (SingleUsePromotionNotConfiguredException)
                {
                    continue;
                }
                catch (ClientException)
                {
                    continue;
                }
                if (singleUsePromotionByCode != null && singleUsePromotionByCode.PromotionId.HasValue)
                {
                    Promotion singleUsePromotion = base.Settings.Promotions.GetById(singleUsePromotionByCode.PromotionId.Value);
                    if (singleUsePromotion != null && singleUsePromotion.Active)
                    {
                        this.Promotion(singleUsePromotion, data, value, singleUsePromotionByCode.ExternalId);
                        return;
                    }
                }
            }
            this.Logger.LogInformation("Checking if barcode is a Customer.");
            string loyaltyProviderName = this.LoyaltyService?.LoyaltyProviderName?.ToLower();
            LoyaltyProvider syratorLoyalty = LoyaltyProvider.Syrator;
            // A GUID is treated as a customer id only when the loyalty provider name matches
            // SyratorLoyalty, ignoring case.
            if (loyaltyProviderName == syratorLoyalty.ToString().ToLower() && Guid.TryParse(data, out var guid))
            {
                this.ProcessCustomerId(guid, order);
                return;
            }
            this.Logger.LogInformation("Checking if barcode is an Item.");
            // When the SKU lookup reports failure the scan ends with no message and without the
            // end log entry; a successful lookup with a null item shows the not-found message with
            // the scanned text.
            if (!TryGetItemBySKU(this.Settings, data, out scannedItem))
            {
                return;
            }
            if (scannedItem == null)
            {
                PosClientMessageBox.Show(string.Concat(UserMessages.NoItemFoundForSKU, " ", data), 0);
                return;
            }
            try
            {
                this.OrderItem(scannedItem.Id, 0, null, data);
            }
            catch (ClientException clientException)
            {
                PosClientMessageBox.Show(clientException.Message, 0);
            }
            this.Logger.LogInformation("End processing barcode scan");
        }

        /// <summary>
        /// Scans are ignored when there is no current order; otherwise processing is queued on the
        /// UI dispatcher with the order that was current when the scan arrived.
        /// </summary>
        public void ProcessBarcodeData(IBarcodeData barcodeData)
        {
            Order order = OrderController.GetCurrent();
            if (order != null)
            {
                Pos.Common.Mvvm.Dispatcher.DispatcherService.BeginInvoke(new ProcessBarCodeDelegate(this.ProcessBarCode), new object[] { barcodeData.Data, order });
            }
        }

        /// <summary>
        /// Device status callbacks are queued onto the UI dispatcher because the handler opens a
        /// modal window.
        /// </summary>
        public void ProcessCashDrawerStatusChange(ICashDrawerStatusChange data)
        {
            Pos.Common.Mvvm.Dispatcher.DispatcherService.BeginInvoke(new ProcessCashDrawerStatusChangedDelegate(this.ProcessCashDrawerStatus), data);
        }

        /// <summary>
        /// Reacts only to compulsory changes whose status is Closed; the timer is stopped while the
        /// modal close-drawer window is open and restarted once it is dismissed.
        /// </summary>
        private void ProcessCashDrawerStatus(ICashDrawerStatusChange data)
        {
            if (data.IsCompulsory && data.Status == (int)Syrator.Hardware.CashDrawerStatus.Closed)
            {
                this.StopInactivityTimer(true);
                (new CloseDrawerWindow()
                {
                    Owner = this,
                    Message = UserMessages.CloseCashDrawer
                }).ShowDialog();
                this.StartInactivityTimer();
            }
        }

        /// <summary>
        /// Card data is used only while an order is current. A read with an empty track 2 is
        /// dropped when the credit processor is initialized and requires track 2; if no credit
        /// service is set, both checks are false and the read still goes to the dialog.
        /// </summary>
        public void ProcessCardData(string track1, string track2, string track3)
        {
            Order order = OrderController.GetCurrent();
            if (order != null)
            {
                if ((this.CreditCardService?.IsCreditProcessorInitialized ?? false) && (this.CreditCardService?.IsTrack2Required ?? false) && string.IsNullOrEmpty(track2))
                {
                    return;
                }
                Pos.Common.Mvvm.Dispatcher.DispatcherService.BeginInvoke(new ShowCreditCardDelegate(this.ShowCreditCardDialog), new object[] { track1, track2, order });
            }
        }


    }
}
