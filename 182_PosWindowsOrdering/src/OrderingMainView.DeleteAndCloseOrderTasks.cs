/*
 * Ends the current order in the ordering window's nested tasks: voiding items that were already
 * sent, closing a sale or a refund, and handling a scanned loyalty account number. Each task
 * derives from OrderingMainViewTask, which takes the window's client interface and task factory
 * when it is built, so every task reads the same current order from OrderController and reports
 * its outcome by writing the window's last function result. Closing runs as a chain. Execute calls
 * CanCloseOrder to run the checks and pick a till, then ProcessUnsentItems for a sale, then
 * CloseRefundOrder or CloseOrder, and finally any configured close-order script. Most failing
 * steps show a message box and return false, and Execute turns that false into a Cancelled result.
 */
namespace Pos.Windows.Ordering
{
    using Syrator.Foundation;
    using Syrator.Services;
    using Microsoft.Extensions.Logging;
    using Pos.State;
    using Pos.State.Data;
    using Pos.State.Ordering;
    using Pos.Windows.Common;
    using Pos.Windows.Enums;
    using Pos.Windows.Exceptions;
    using Pos.Windows.Interfaces;
    using Pos.Windows.Ordering.OrderConfirmationDisplay;
    using Pos.Windows.Ordering.Resources;
    using Pos.Windows.Ordering.Scripting;
    using Pos.Windows.Ordering.Service;
    using Pos.Windows.Ordering.Tasks;
    using Pos.Windows.Service;
    using Pos.Windows.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CompCard.Core;
    using Loyalty.Core;
    using Payment;
    using Payment.Common;
    using Payment.ExternalProcessor;
    using Pos.Client;
    using Pos.Clients;
    using Pos.Hardware;
    using Pos.Geocoding;
    using Pos.InStoreClientService.Hosting;
    using Pos.Loyalty;
    using Pos.PrepaidItems;
    using Pos.Settings;
    using Pos.Windows.CustomControls.Converters;
    using Pos.Windows.Ordering.Printing;
    using System.Windows.Interop;

    /// <summary>
    /// Interaction logic for OrderingMainView.xaml
    /// </summary>
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {

        protected partial class DeleteTask : OrderingMainViewTask
        {
            #region Constructors

            internal DeleteTask(OrderingMainView window,
                                ILoyaltyService loyaltyService, IPaymentService paymentService, IExternalPaymentService externalPaymentService, ICompCardService compCardService,
                                IPaymentServiceRedirector paymentServiceRedirector, IExternalKitchenManager externalKitchenManager,
                                ILogger<DeleteTask> logger) :
                base(window, logger)
            {
                _loyaltyService = loyaltyService;
                // The payment service is the only constructor argument checked for null. The other
                // services are stored as given and may be null, which is why DeleteSentItems
                // reaches the kitchen manager through a null-conditional call.
                _paymentService = paymentService ?? throw new ArgumentNullException("paymentService");
                _externalPaymentService = externalPaymentService;
                _compCardService = compCardService;
                _paymentServiceRedirector = paymentServiceRedirector;
                _externalKitchenManager = externalKitchenManager;
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Runs three checks in turn and, as a side effect, stores the current order in _order.
            /// DeleteSentItems reads that field, so it relies on this method having returned true
            /// first.
            /// </summary>
            private bool CanExecute()
            {
                //verify current order
                if (Window.VerifyCurrentOrder(false) == false)
                {
                    return false;
                }

                // A window with no order list is treated the same as having no current order, and
                // OrderController is not read in that case.
                if (Window.OrderList == null)
                {
                    PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder, MessageBoxButtonType.Ok);
                    return false;
                }

                // _order is replaced on each call, so a later DeleteSentItems acts on the order
                // read here rather than on any earlier one.
                _order = OrderController.GetCurrent();
                //if there's no current order, we can't do anything
                if (_order == null)
                {
                    PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder, MessageBoxButtonType.Ok);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Voids the loyalty activation of each combo group entry first, then asks the client
            /// to void all the listed items under the given reason, approver and item data changes.
            /// The kitchen manager and the confirmation displays are told only after the client
            /// accepts. The method returns false only when the client throws a ClientException.
            /// </summary>
            private bool DeleteSentItems(IdList itemsToRemove, int voidReasonId, OrderItemAdditionalDataChange[] orderItemChanges)
            {
                foreach (var itemId in itemsToRemove)
                {
                    // Only entries of type ComboGroup get a loyalty activation void, and the cast
                    // to OrderItem assumes such an entry is an OrderItem.
                    var item = _order.Entries.GetById(itemId, 50.0160m, false);
                    if (item.Type == OrderEntryType.ComboGroup)
                    {
                        OrderingFunctionHelper.VoidLoyaltyActivation((OrderItem)item);
                    }
                }

                // The loyalty voids above are not undone if this call throws. The method then
                // shows the client's message and returns false, skipping the kitchen and display
                // updates.
                try
                {
                    ClientInterface.VoidItems(_order.Id, voidReasonId, _approverEmployeeId, itemsToRemove, orderItemChanges);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message, MessageBoxButtonType.Ok);
                    return false;
                }

                // Send delete notification to kitchen manager
                _externalKitchenManager?.DeleteItems(ClientInterface.GetDataSet(), _order, itemsToRemove);

                // Each confirmation display is refreshed with the same _order object read in
                // CanExecute. That order is not reloaded after the void.
                if (Window.InStoreOrderConfirmationDisplays != null)
                {
                    foreach (var orderConfirmationDisplay in Window.InStoreOrderConfirmationDisplays)
                    {
                        orderConfirmationDisplay.UpdateOnOrderRefreshed(_order);
                    }
                }

                return true;
            }

            #endregion Methods

            #region Fields

            private int _approverEmployeeId;
            /// <summary>
            /// Set by CanExecute and read by DeleteSentItems.
            /// </summary>
            private Order _order;
            private readonly IExternalKitchenManager _externalKitchenManager;
            private readonly ILoyaltyService _loyaltyService;
            private readonly IPaymentService _paymentService;
            private readonly IExternalPaymentService _externalPaymentService;
            private readonly ICompCardService _compCardService;
            private readonly IPaymentServiceRedirector _paymentServiceRedirector;
            #endregion Fields
        }

        /// <summary>
        /// Closes the current order, either as a sale or as a refund, for the window it was built
        /// with. The receipt flags start from the constructor arguments, but the receipt prompt can
        /// overwrite them while the order is closing.
        /// </summary>
        protected class CloseOrderTask : OrderingMainViewTask
        {
            #region Constructors
            /// <summary>
            /// Gift card, credit card, comp card and redirector services are required, and a null
            /// one throws ArgumentNullException. Tokenization, loyalty, external payment and
            /// kitchen manager may be null. The four flags control the receipt prompt, printing,
            /// the electronic receipt and the change-due message.
            /// </summary>
            public CloseOrderTask(OrderingMainView window, ITokenizationService tokenizationService,
                                  bool promptReceipt, bool printReceipt, bool electronicReceipt, bool showChangeDue,
                                  IGiftCardService giftCardService, ICreditCardService creditCardService, ICompCardService compCardService, ILoyaltyService loyaltyService,
                                  IPaymentServiceRedirector paymentServiceRedirector, IExternalPaymentService externalPaymentService, IExternalKitchenManager externalKitchenManager,
                                  ILogger<CloseOrderTask> logger) :
                base(window, logger)
            {
                _tokenizationService = tokenizationService;
                _giftCardService = giftCardService ?? throw new ArgumentNullException("giftCardService");
                _creditCardService = creditCardService ?? throw new ArgumentNullException("creditCardService");
                _compCardService = compCardService ?? throw new ArgumentNullException("compCardService");
                _loyaltyService = loyaltyService;
                _paymentServiceRedirector = paymentServiceRedirector ?? throw new ArgumentNullException("paymentServiceRedirector");
                _externalPaymentService = externalPaymentService;
                _externalKitchenManager = externalKitchenManager;

                _promptReceipt = promptReceipt;
                _printReceipt = printReceipt;
                _electronicReceipt = electronicReceipt;
                _showChangeDue = showChangeDue;

                // Limits which tenders CloseRefundOrder offers for a refund. Under the default
                // payment source, a chosen tender whose type has no case there gets the
                // refunds-not-supported message.
                _supportedRefundTenderTypes = new List<TenderType>
                {
                    TenderType.Cash,
                    TenderType.CreditCard,
                    TenderType.GiftCard,
                    TenderType.PinPad
                };
            }

            #endregion Constructors

            #region Methods
            /// <summary>
            /// Runs the activation task under the window's wait action with the prepaid-processor
            /// message, then copies its results into an array. CloseOrder checks each result for
            /// failure and also passes the array to GetOrderItemAdditionalDataChanges.
            /// </summary>
            private ActivatePrepaidItemsOnOrderTask.Result[] ActivatePrepaidItems()
            {
                var activatePrepaidItemsTask = OrderingTaskFactory.CreateActivatePrepaidItemsOnOrderTask(_order);
                WindowController.PerformWaitAction(UserMessages.ContactingPrepaidItemProcessor, activatePrepaidItemsTask.Execute);

                return activatePrepaidItemsTask.Results.ToArray();
            }

            /// <summary>
            /// Applies a cash payment of exactly the amount given, on the current order and till.
            /// CloseOrder passes the negative balance, so a balance of -3.00 applies a cash payment
            /// of -3.00.
            /// </summary>
            private void AddCashPaymentForChangeDue(decimal changeDue, int tillNumber)
            {
                int cashTenderId = Settings.Tenders.GetCashTenderId();

                ClientInterface.ApplyPayment(_order.Id, cashTenderId, changeDue, Decimal.Zero, tillNumber, null, PaymentSource.Default, false);
            }

            /// <summary>
            /// True only when State is present, the lookup returns a sequence and that sequence has
            /// at least one item. A null State or a null result counts as no deferred items.
            /// </summary>
            private bool HasDeferredOrderItems => State?.GetDeferredOrderItems(_order)?.Any() == true;

            /// <summary>
            /// Runs the close checks in a fixed order, and the first one that fails returns false.
            /// Several checks have side effects: the external payment service may close the order,
            /// the permission check sets _approvingEmployeeId, and comp cards are loaded and
            /// activated. A later check can therefore refuse after an earlier step has already
            /// acted.
            /// </summary>
            private bool CanCloseOrder(out int tillNumberToUse)
            {
                // The out value must be set on every path. It stays 0 for an empty order, and
                // CloseRefundOrder treats a till of 0 as a cancelled cash refund.
                tillNumberToUse = 0;

                //verify current order
                if (!Window.VerifyCurrentOrder(false))
                {
                    return false;
                }

                // The current order is re-read before the combo check, so the check runs on the
                // order being closed.
                _order = OrderController.GetCurrent();

                if (!Window.VerifyAllCombosAreFulfilled(_order, true))
                {
                    return false;
                }

                if (HasDeferredOrderItems)
                {
                    PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.OrderContainsDeferredItems);
                    return false;
                }

                // An empty order skips till verification, so tillNumberToUse stays 0 for it.
                if (!_order.IsEmpty())
                {
                    //User must be assigned to a till:
                    if (OrderingFunctionHelper.VerifyEmployeeTillToApplyTender(EmployeeTillOptions.VerifyAll, _order, out tillNumberToUse) == false)
                    {
                        return false;
                    }
                }

                //External Loyalty allows closing the order without attempting to actually redeem the loyalty balance   
                if (_loyaltyService?.UsingExternalLoyaltyProvider() == true)
                {
                    // With the external loyalty provider in use, the external payment branch below
                    // is not evaluated. A false from the provider stops the close without a
                    // message here, and a LoyaltyException is shown before stopping.
                    try
                    {
                        if (_loyaltyService?.CanCloseOrder(_order) == false)
                        {
                            return false; 
                        }
                    }
                    catch (LoyaltyException ex)
                    {
                        PosClientMessageBox.Show(ex.Message, MessageBoxButtonType.Ok);
                        return false;
                    }
                }
                //External Payment registers the order / closes the order without an actual capture
                else if (_externalPaymentService?.CanCloseOrder(_order) == false)
                {
                    // The external payment service's own CloseOrder is tried, with the till picked
                    // above, only when that service says it cannot close the order. A failure
                    // stops the close. A null service makes both comparisons false, so the branch
                    // is skipped.
                    if (_externalPaymentService?.CloseOrder(_order, tillNumberToUse) == false)
                    {
                        return false;
                    }
                }

                // The closed check runs after the till, loyalty and external payment steps, so
                // those steps still run for an order that is already closed.
                if (_order.Closed)
                {
                    PosClientMessageBox.Show(UserMessages.OrderAlreadyClosed, MessageBoxButtonType.Ok);
                    return false;
                }

                int currentEmployeeId = ClientInterface.CurrentEmployeeId;
                EmployeeState currentEmployeeState = ClientInterface.CurrentEmployeeState;
                // The job comes from the employee's current job id. Its CannotClose flag blocks
                // closing any order, and the job's name appears in the message.
                Job currentEmployeeJob = Settings.Jobs.GetById(currentEmployeeState.CurrentJob.JobId);
                if (currentEmployeeJob.CannotClose)
                {
                    PosClientMessageBox.Show(String.Format(UserMessages.JobCannotCloseOrders, currentEmployeeJob.Name), MessageBoxButtonType.Ok);
                    return false;
                }

                if (OrderingUIHelper.CanModifyOrder(_order) == false)
                {
                    return false;
                }

                // Only when the location type is None is a still-new order refused.
                if (ClientInterface.CurrentLocationType == LocationType.None && _order.IsNewOrder)
                {
                    PosClientMessageBox.Show(UserMessages.CannotCloseNewOrder, MessageBoxButtonType.Ok);
                    return false;
                }

                // The condition short-circuits, so a manager PIN is asked for only when another
                // employee owns the order and that owner is currently a delivery driver. For
                // example, with current employee 3 and driver 7 as owner, a PIN is requested and a
                // non-approved result blocks the close. Otherwise _approvingEmployeeId keeps
                // whatever value it held.
                if (currentEmployeeId != _order.OwnerId && State.IsEmployeeCurrentlyDeliveryDriver(_order.OwnerId) &&
                    OrderingFunctionHelper.CheckForPermission(SecurityLevelType.CloseSomeoneElsesOrder, UserMessages.EnterManagerPinCloseOrderPrompt, out _approvingEmployeeId) != CheckForPermissionResult.Approved)
                {
                    PosClientMessageBox.Show(String.Format(UserMessages.JobCannotCloseDeliveryDriverOrders, currentEmployeeJob.Name), MessageBoxButtonType.Ok);
                    return false;
                }

                // The future-order checks apply only to non-empty orders. A future order being
                // edited cannot close, and one not yet fired that has any unvoided item cannot
                // close.
                if (_order.FutureOrder != null && !_order.IsEmpty())
                {
                    if (_order.FutureOrder.IsBeingEdited)
                    {
                        PosClientMessageBox.Show(UserMessages.CannotCloseFutureOrder, MessageBoxButtonType.Ok);
                        return false;
                    }

                    if (!_order.IsFired && _order.GetUnVoidedItemCount() > 0)
                    {
                        PosClientMessageBox.Show(UserMessages.UnsentFutureOrderCannotBeClosed, MessageBoxButtonType.Ok);
                        return false;
                    }
                }

                // For an empty order, a redirector that refuses to cancel it stops the close
                // without a message here. Non-empty orders skip this check.
                if ((_order.IsEmpty() && _paymentServiceRedirector != null) && !_paymentServiceRedirector.CanCancelOrder(_order))
                {
                    return false;
                }

                // Comp card loading comes last, so it runs only when every other check has passed.
                // Its failure sets Cancelled here, and Execute sets Cancelled again when this
                // method returns false.
                if (!LoadAndActivateCompCard())
                {
                    SetLastFunctionResult(FunctionResult.Cancelled);
                    return false;
                }

                return true;
            }

            // This method resets triggers for an order or cash
            private static void ResetTriggers(CashDrawerState cds)
            {
                cds.OrderFrequencyCount = 1;
                cds.CashOverflowFlag = true;
            }

            /// <summary>
            /// Finds the destination whose key matches the order's destination id and negates its
            /// AutoCloseFutureOrders flag. When no destination matches, FirstOrDefault yields
            /// false, so the method returns true.
            /// </summary>
            private bool isNotAutoOrder(Order order, Destinations destinations)
            {
                return !(from d in destinations
                         where d.Key == order.DestinationId
                         select d.Value.AutoCloseFutureOrders).FirstOrDefault();
            }

            /// <summary>
            /// Pays back a negative balance through a tender the user selects, or through cash when
            /// the order is not flagged as a refund. It then closes the order on the client, tells
            /// the kitchen, prints, dispenses change for cash and opens the drawer.
            /// </summary>
            private bool CloseRefundOrder(int tillNumber)
            {
                if (_order.Balance > decimal.Zero)
                {
                    PosClientMessageBox.Show(string.Format(UserMessages.OrderHasBalanceDue, _order.Balance.ToString("C")), MessageBoxButtonType.Ok);
                    return false;
                }

                // Prevent refund with deferred item(s).
                if (State.GetDeferredOrderItems(_order).Any())
                {
                    PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.OrderContainsDeferredItems);
                    return false;
                }

                // changeDue keeps the sign of the balance, so negative means money owed back. A
                // balance of -5.00 gives -5.00, and a zero balance skips the payment block and
                // goes straight to closing.
                var changeDue = _order.Balance;
                TenderType tenderType = TenderType.None;

                if (changeDue < 0.0m)
                {
                    PaymentSource paymentSource = PaymentSource.Default;
                    int tenderId = 0;

                    if (_order.Refund)
                    {
                        // The select task is told whether the credit processor is initialized.
                        // Only active, non-deleted tenders of the supported refund types are
                        // offered, and a cancelled selection stops the refund.
                        var selectTenderTask = OrderingTaskFactory.CreateSelectTenderTask(
                            UserMessages.SelectPaymentType, _creditCardService?.IsCreditProcessorInitialized == true);

                        var availableTenders =
                            Settings.Tenders.Values.Where(i => i.Active && !i.IsDeleted && _supportedRefundTenderTypes.Contains(i.Type));
                        if (!selectTenderTask.Execute(availableTenders))
                        {
                            return false;
                        }
                        paymentSource = selectTenderTask.PaymentSource;
                        tenderId = selectTenderTask.TenderId;
                    }
                    else
                    {
                        tenderId = Settings.Tenders.GetCashTenderId();
                    }

                    // The source stays Default when cash was chosen without the dialog.
                    // PaymentDevice hands the whole refund to the redirector without any tender
                    // lookup, and any other source throws NotSupportedException.
                    switch (paymentSource)
                    {
                        case PaymentSource.Default:
                            // A tender id of 0 means nothing usable was selected, so the refund
                            // stops without a message.
                            if (tenderId == 0)
                            {
                                return false;
                            }
                            var tender = Settings.Tenders.GetById(tenderId);
                            if (tender == null)
                            {
                                return false;
                            }
                            tenderType = tender.Type; //Need this value below for the drawer closing
                            switch (tender.Type)
                            {
                                case TenderType.Cash:
                                    try
                                    {
                                        if (tillNumber == 0)
                                        {
                                            return false; //No till selected, user cancelled the dialog
                                        }
                                        // Adds the rounding amount computed from the configured
                                        // rounding option, then applies the result as a negative
                                        // cash payment. The adjusted changeDue is also what the
                                        // dispense amount and drawer message use below.
                                        changeDue = (changeDue + Pos.State.Ordering.PaymentHelper.CalculateRoundingAmount(changeDue, Settings.Options.Payment.Rounding));
                                        ClientInterface.ApplyPayment(_order.Id, tenderId, changeDue, Decimal.Zero, tillNumber, null, PaymentSource.Default, false);
                                    }
                                    catch (ClientException ex)
                                    {
                                        PosClientMessageBox.Show(ex.Message, MessageBoxButtonType.Ok);
                                        return false;
                                    }
                                    break;
                                case TenderType.CreditCard:
                                    // Only an explicit false from the credit card service stops
                                    // the refund. The service carries out the card refund itself
                                    // with the window and the till.
                                    if (_creditCardService?.Refund(_order, tender, Window, tillNumber) == false)
                                    {
                                        return false;
                                    }
                                    break;

                                case TenderType.GiftCard:
                                    if (_paymentServiceRedirector?.ProcessGiftCardRefund(_order, tender, tillNumber, Window) == false)
                                    {
                                        return false;
                                    }
                                    break;
                                default:

                                    PosClientMessageBox.Show(string.Format(UserMessages.RefundsNotSupportedForTender, tender.Name), MessageBoxButtonType.Ok);
                                    return false;
                            }
                            break;
                        case PaymentSource.PaymentDevice: // Handle Refund on PinPad

                            if (_paymentServiceRedirector?.RefundThroughPaymentDevice(_order, tillNumber, Window) == false)
                            {
                                return false;
                            }
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                }

                // The receipt prompt may overwrite both receipt flags, so it has to run before the
                // electronic receipt check and the printing below.
                VerifyReceiptOptions();
                if (Settings.Options.Printing.ElectronicReceipt.Enabled && _electronicReceipt)
                {
                    Window.ElectronicReceipt();
                }

                try
                {
                    // Passes the approver from the delivery-driver permission check. If this
                    // throws, the refund payments applied above remain and the method returns
                    // false.
                    ClientInterface.CloseOrder(State.CurrentEmployeeId, _order.Id, tillNumber, _approvingEmployeeId);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message, MessageBoxButtonType.Ok);
                    return false;
                }

                // The kitchen is told only after the client has closed the order.
                _externalKitchenManager?.CloseOrder(_order);

                if (_printReceipt && OrderingUIHelper.CheckLocalPrinter())
                {
                    OrderingPrintHelper.PrintReceipt(_order);
                }

                // Self-banking employees get an empty drawer message, and others get the
                // close-drawer prompt.
                string closeDrawerMessage = new EmployeeHelper(State, Settings).IsEmployeeSelfBanking(ClientInterface.CurrentEmployeeId) ? String.Empty : UserMessages.CloseCashDrawer;

                decimal? minBillAmount = (Settings.Terminals.GetById(ClientInterface.CurrentTerminalId) as RegisterTerminal)?.MinBillAmount;
                // The denomination is the terminal's minimum bill in cents, falling back to 1.00
                // (100 cents) when the terminal is not a RegisterTerminal or has no value. A 5.00
                // minimum bill gives 500.
                int denomination = Convert.ToInt32((minBillAmount ?? 1) * 100);
                if (tenderType == TenderType.Cash && changeDue < 0.0m) //cash
                {
                    // The amount is converted to whole cents by truncation, and the remainder
                    // below one denomination is dispensed. For a -12.37 refund with a 500
                    // denomination this is 1237 % 500 = 237 cents, and with the default of 100 it
                    // is 37 cents.
                    var difference = Math.Abs((int)(changeDue * 100)) % denomination;
                    OrderingTaskFactory.CreateDispenseChangeTask(difference).Execute();

                    // For a cash refund the drawer message shows the absolute refund amount,
                    // replacing the earlier message.
                    closeDrawerMessage = "Refund: " + Math.Abs(changeDue).ToString("C");
                }

                // The order is already closed on the client at this point. A false here restarts
                // the inactivity timer and skips the order controller update.
                if (!Window.OpenCashDrawerOnClose(_order, closeDrawerMessage, tillNumber))
                {
                    Window.StartInactivityTimer();
                    return false;
                }

                // Updating the order controller is the last step and is reached only when the
                // drawer step succeeds.
                Window.UpdateOrderControllerForOrderClose(_order);
                return true;
            }

            /// <summary>
            /// Closes a sale with no balance left: an overpaid balance is paid back in cash, prepaid
            /// items are activated, the order is closed on the client, and the receipt, change due
            /// and cash drawer follow, as for a refund.
            /// </summary>
            private bool CloseOrder(int tillNumber)
            {
                if (_order.Balance > decimal.Zero)
                {
                    PosClientMessageBox.Show(string.Format(UserMessages.OrderHasBalanceDue, _order.Balance.ToString("C")), MessageBoxButtonType.Ok);
                    return false;
                }

                // For an overpaid order the change is the overpayment, otherwise the order's
                // Change value. A balance of -3.00 gives 3.00, and a zero balance with Change of
                // 1.25 gives 1.25.
                decimal changeDue = _order.Balance < decimal.Zero ? -_order.Balance : _order.Change;
                try
                {
                    if (_order.Balance < decimal.Zero)
                    {
                        // The negative balance is passed as is, so the cash payment applied is the
                        // overpayment with a minus sign.
                        AddCashPaymentForChangeDue(_order.Balance, tillNumber);
                    }
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message, MessageBoxButtonType.Ok);
                    return false;
                }

                // Activation runs after the cash payback, so a failed activation returns false
                // with that payment already applied. Only the first failing result is reported,
                // and an empty result array counts as success.
                var activationResults = ActivatePrepaidItems();
                var failedActivation = activationResults.FirstOrDefault(r => r.ProcessorResult.ResultCode != PrepaidItemProcessorResultCode.Success);
                if (failedActivation != null)
                {
                    PosClientMessageBox.Show(PrepaidItemHelper.GetUserErrorMessage(Settings.Options.PrepaidItem.Processor, failedActivation.ProcessorResult), MessageBoxButtonType.Ok);
                    return false;
                }

                VerifyReceiptOptions();
                if (Settings.Options.Printing.ElectronicReceipt.Enabled && _electronicReceipt)
                {
                    Window.ElectronicReceipt();
                }

                try
                {
                    // The item data produced by prepaid activation goes along with the close, so
                    // the client stores each activated item's updated additional data.
                    ClientInterface.CloseOrder(State.CurrentEmployeeId, _order.Id, tillNumber, _approvingEmployeeId, null, GetOrderItemAdditionalDataChanges(activationResults));
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message, MessageBoxButtonType.Ok);
                    return false;
                }

                _externalKitchenManager?.CloseOrder(_order);

                if (_printReceipt && OrderingUIHelper.CheckLocalPrinter())
                {
                    OrderingPrintHelper.PrintReceipt(_order);
                }

                string closeDrawerMessage = new EmployeeHelper(State, Settings).IsEmployeeSelfBanking(ClientInterface.CurrentEmployeeId) ? String.Empty : UserMessages.CloseCashDrawer;
                // The change-due text replaces the drawer message only when that option is on and
                // the change is positive.
                if (_showChangeDue && changeDue > decimal.Zero)
                {
                    closeDrawerMessage = string.Format("{0} {1:C}", EditorCaptions.ChangeDue2, changeDue);
                }

                if (!Window.OpenCashDrawerOnClose(_order, closeDrawerMessage, tillNumber))
                {
                    Window.StartInactivityTimer();
                    return false;
                }

                Window.UpdateOrderControllerForOrderClose(_order);
                return true;
            }

            /// <summary>
            /// Reads the current order again instead of using _order. A missing or invalid comp
            /// card service counts as success. Any exception is logged and treated as failure, so a
            /// comp card error blocks the close.
            /// </summary>
            private bool LoadAndActivateCompCard()
            {
                try
                {
                    Order order = OrderController.GetCurrent();
                    if (_compCardService?.IsValid() != true)
                    {
                        Logger.LogDebug("No comp card service detected");
                        return true;
                    }

                    if (_compCardService.LoadAndActivate(order) == false)
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex.Message, ex);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Pre-auth orders return at once without setting any function result. After a
            /// successful close, a configured script runs, and a result other than Normal left by
            /// it is kept. Otherwise the result becomes Normal at the end.
            /// </summary>
            public void Execute()
            {
                if (OrderingFunctionHelper.IsPreAuthOrder())
                {
                    return;
                }

                if (!CanCloseOrder(out var tillNumberToUse))
                {
                    SetLastFunctionResult(FunctionResult.Cancelled);
                    return;
                }

                // Order aren't closed if not completed 
                // (this function doesn't have the option to suspend order, unlike back and forward)
                if (!_order.Refund && !ProcessUnsentItems())
                {
                    SetLastFunctionResult(FunctionResult.Cancelled);
                    return;
                }

                // Refund orders skip unsent-item processing and go through CloseRefundOrder, while
                // sales go through CloseOrder.
                if (_order.Refund)
                {
                    if (!CloseRefundOrder(tillNumberToUse))
                    {
                        SetLastFunctionResult(FunctionResult.Cancelled);
                        return;
                    }
                }
                else
                {
                    if (!CloseOrder(tillNumberToUse))
                    {
                        SetLastFunctionResult(FunctionResult.Cancelled);
                        return;
                    }
                }

                // The script is run only after the order has been closed, so a script failure
                // leaves the order closed and only changes the reported result.
                string CloseOrderScript = Settings.Options.Ordering.Scripting.CloseOrderScript;
                if (!String.IsNullOrEmpty(CloseOrderScript))
                {
                    Window._scripting.ExecuteScript(CloseOrderScript);
                    if (Window._lastFunctionResult != FunctionResult.Normal)
                        return;
                }

                //After close order and all normal post Close Order is complete, finally update the last function result, just as Back/Forward/Escape do
                SetLastFunctionResult(FunctionResult.Normal);
            }

            /// <summary>
            /// Builds one change per activation result, pairing the item's id with its
            /// AdditionalData as it stands after activation. An empty result array gives an empty
            /// array.
            /// </summary>
            private OrderItemAdditionalDataChange[] GetOrderItemAdditionalDataChanges(ActivatePrepaidItemsOnOrderTask.Result[] activationResults)
            {
                var itemIdsAndAdditionalDataChanges =
                    activationResults.Select(i => i.OrderItem)
                        .Select(i => new OrderItemAdditionalDataChange(i.Id, i.AdditionalData));
                return itemIdsAndAdditionalDataChanges.ToArray();
            }

            /// <summary>
            /// Deferred items stop the close without a message. Otherwise the entries are scanned
            /// for blocking held items while noting whether any item still needs sending, and the
            /// order is sent when one does.
            /// </summary>
            private bool ProcessUnsentItems()
            {
                if (State.GetDeferredOrderItems(_order).Any()) { return false; }

                bool itemToAccept = false;

                foreach (var entry in _order.Entries.Items)
                {
                    // Only a held item with no delay that is not cleared, deleted or voided blocks
                    // closing. A held item with a delay, such as 10 minutes, does not.
                    if (entry.Held && entry.DelayMinutes == 0 && !entry.Cleared && !entry.Deleted && !entry.Voided)
                    {
                        PosClientMessageBox.Show(UserMessages.CannotCloseOrderWithHeldItems);
                        return false;
                    }

                    // Any sendable item that is not held is enough to trigger a send of the order.
                    if (entry.CanSend(50.0160m) && !entry.Held) { itemToAccept = true; }
                }

                if (!_order.Refund && itemToAccept)
                {
                    Window.SendOrder();
                }

                // Reads the window's last result even when no send happened, so a Cancelled
                // already stored there also stops the close.
                if (Window._lastFunctionResult == FunctionResult.Cancelled)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// With prompting on, the user's answers replace both receipt flags, and they stay
            /// replaced for later closes by the same task.
            /// </summary>
            private void VerifyReceiptOptions()
            {
                if (_promptReceipt)
                {
                    Window.PromptForReceipt(out _printReceipt, out _electronicReceipt);
                }
            }
            #endregion

            #region Fields

            /// <summary>
            /// Set by the delivery-driver permission check and passed to the client when the order
            /// closes.
            /// </summary>
            int _approvingEmployeeId;
            ICreditCardService _creditCardService;
            /// <summary>
            /// Mutable because the receipt prompt overwrites it, together with _printReceipt.
            /// </summary>
            bool _electronicReceipt;
            readonly IExternalKitchenManager _externalKitchenManager;
            ILoyaltyService _loyaltyService;
            readonly IPaymentServiceRedirector _paymentServiceRedirector;
            IExternalPaymentService _externalPaymentService;
            IGiftCardService _giftCardService;
            Order _order;
            bool _printReceipt;
            readonly bool _promptReceipt;
            readonly bool _showChangeDue;
            readonly ITokenizationService _tokenizationService;
            readonly ICompCardService _compCardService;
            IEnumerable<TenderType> _supportedRefundTenderTypes;
            #endregion
        }
        private partial class ProcessLoyaltyAccountDataTask : OrderingMainViewTask
        {
            #region Methods

            /// <summary>
            /// Returns false only when the account data is not a loyalty card, so the caller can
            /// try other handling. Every other outcome returns true, whether a customer was
            /// assigned, the user declined or an error was shown. With a data center connection or
            /// a healthy heartbeat the customer is looked up online, and otherwise a local choice
            /// is offered.
            /// </summary>
            private bool ProcessForSyrator()
            {
                // check to see if this is a loyalty card
                LoyaltyCard card = Settings.LoyaltyCards.GetLoyaltyCardFromAccountNumber(_accountData);
                if (card == null)
                {
                    return false;
                }

                // ok, we're working with a loyalty card!
                Customer customer = null;
                bool assigned = false;

                // if the company card is of a type which can be edited in POS, attempt to retrieve the customer id
                if ((((PosWindowsClient)OrderingClient.Instance).PrimaryConnection.IsConnectedToDataCenter || (Syrator.Services.ServiceProvider.Instance.GetService<IHeartbeatService>()?.IsHealthy ?? false)))
                {
                    // see if we can find the customer
                    try
                    {
                        // A ClientException is shown and the data still counts as handled, so true
                        // is returned.
                        customer = CustomerService.GetByAccountNumber(_accountData, true);
                    }
                    catch (ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message, MessageBoxButtonType.Ok);
                        return true;
                    }

                    // With no customer on this account, the user may enroll one. A customer saved
                    // from the new-customer window counts as assigned, while declining or
                    // cancelling returns true with nothing assigned.
                    if (customer == null)
                    {
                        // not assigned to a customer, ask to create new
                        if (PosClientMessageBox.Show(UserMessages.CardNotEnrolled, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes)
                        {
                            // we saved the customer, now let's go assign it as well
                            if (Window.ShowNewCustomerWindow(_accountData, true, out var customerFromWindow))
                            {
                                customer = customerFromWindow;
                                assigned = true;
                            }
                            else
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else if (_order.CustomerId == customer.Id)
                    {
                        // customer is already assigned
                        PosClientMessageBox.Show(customer.FullName + " " + UserMessages.AlreadyAssigned);
                        return true;
                    }

                    // assign the customer if it isn't done yet
                    if (!assigned)
                    {
                        // Reached for an existing customer who is not yet on the order. assigned
                        // takes AssignCustomer's result, so a failed assignment skips the final
                        // message.
                        assigned = Window.AssignCustomer(_order, customer, true);
                    }
                }
                else
                {
                    // Answering No assigns the account number to the order directly through the
                    // client as a scanned barcode. Answering Yes opens the new-customer window
                    // instead.
                    if (PosClientMessageBox.Show(UserMessages.NewLoyaltyCard, MessageBoxButtonType.YesNo, MessageBoxIconType.Question) == MessageBoxResult.No)
                    {
                        //Only the server is authorized to update the order
                        try
                        {
                            PosWindowsClient.ClientInterface.AssignCustomer(_order.Id, _accountData, CustomerIdentificationMethod.ScannedBarcode);
                        }
                        catch (ClientException ex)
                        {
                            PosClientMessageBox.Show(ex.Message, MessageBoxButtonType.Ok);
                            return true;
                        }
                        assigned = true;
                    }
                    else
                    {
                        // not assigned to a customer, ask to create new
                        if (Window.ShowNewCustomerWindow(_accountData, true, out var customerFromWindow))
                        {
                            customer = customerFromWindow;
                            assigned = true;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }

                if (assigned)
                {
                    // After a direct assignment there is no Customer object, so the generic
                    // customer word is shown instead of a name.
                    PosClientMessageBox.Show((customer == null ? UserMessages.Customer : customer.FullName) + " " + UserMessages.HasBeenAssigned);
                }

                return true;
            }

            #endregion Methods
        }

        /// <summary>
        /// Base of the nested tasks. The client interface and task factory are taken from the
        /// window once, in the constructor, while State and Settings are read through the client
        /// interface on each access.
        /// </summary>
        protected class OrderingMainViewTask
        {
            protected IClientInterface ClientInterface { get; }
            protected Order CurrentOrder { get; private set; }

            protected IState State => ClientInterface.State;

            protected ILogger Logger { get; }
            protected IOrderingTaskFactory OrderingTaskFactory { get; }
            protected ILocationSettings Settings => ClientInterface.Settings;
            protected OrderingMainView Window { get; }

            protected OrderingMainViewTask(OrderingMainView window, ILogger logger)
            {
                Window = window;

                ClientInterface = Window.ClientInterface;
                OrderingTaskFactory = Window.OrderingTaskFactory;
                // A null logger throws. The window is not checked here, but a null window fails on
                // the line that reads its client interface.
                Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            }

            /// <summary>
            /// Updates CurrentOrder only when a current order exists, so a false result leaves the
            /// previous value in place.
            /// </summary>
            protected bool EnsureCurrentOrder()
            {
                var currentOrder = OrderController.GetCurrent();
                if (currentOrder == null)
                {
                    return false;
                }

                CurrentOrder = currentOrder;
                return true;
            }

            /// <summary>
            /// Writes the window's shared last-result field, which Execute, ProcessUnsentItems and
            /// the close-order script check all read.
            /// </summary>
            protected void SetLastFunctionResult(FunctionResult result)
            {
                Window._lastFunctionResult = result;
            }
        }
    }
}
