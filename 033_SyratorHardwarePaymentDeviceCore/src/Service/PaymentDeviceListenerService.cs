/*
 * Sends tip adjustments, voids and receipt prints to the pay-at-table device through the client
 * that PaymentDeviceListenerHelper holds. Initialize must run first: it creates the listener that
 * AdjustTip and Void pass into their requests and registers it with the UI helper. AdjustTip and
 * Void hold _lockObject and run the device call through PerformWaitAction, which shows a modal
 * progress dialog and marks the device busy until the call ends. For credit-card and voucher
 * payments they also open and finalize a card audit. Failures are logged and reported to the
 * caller as null or false instead of being thrown.
 */
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core.Helper;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Request;
using Syrator.Hardware.PaymentDevice.Core.Resources;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Syrator.TableService.Dto.PayAtTable.Requests;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Payment.Common.Interfaces;
using Payment.Common.Models;
using Payment.Common.Structures.PaymentDevice;
using Payment.Common.Structures.PaymentDeviceListener;
using Pos.Auditing;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Syrator.Hardware.PaymentDevice.Core.Service
{
    public class PaymentDeviceListenerService : IPaymentDeviceListenerService
    {
        #region Members
        private readonly ILogger<PaymentDeviceListenerService> _logger;
        private readonly ILoggerFactory _loggerFactory;

        private Syrator.Hardware.PaymentDevice.Core.Interfaces.IPaymentDeviceListener _paymentDeviceListener;
        private readonly ICreditCardServiceHelper _creditCardServiceHelper;

        private readonly IPaymentDeviceHelperWrapper _paymentDeviceHelperWrapper;
        private readonly IPaymentDeviceUIHelperWrapper _paymentDeviceUIHelperWrapper;

        private ClientInterface ClientInterface { get { return PosWindowsClient.ClientInterface; } }

        private readonly object _lockObject = new object();
        #endregion

        #region "Constructors"
        /// <summary>
        /// Only loggerFactory is checked. The credit card helper is always used with
        /// null-conditional calls, so passing null skips auditing.
        /// </summary>
        public PaymentDeviceListenerService(ILoggerFactory loggerFactory, ICreditCardServiceHelper creditCardServiceHelper, IPaymentDeviceHelperWrapper paymentDeviceHelper, IPaymentDeviceUIHelperWrapper paymentDeviceuiHelper)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _logger = _loggerFactory.CreateLogger<PaymentDeviceListenerService>();
            _creditCardServiceHelper = creditCardServiceHelper;
            _paymentDeviceHelperWrapper = paymentDeviceHelper;
            _paymentDeviceUIHelperWrapper = paymentDeviceuiHelper;
        }

        /// <summary>
        /// Convenience constructor that supplies the default credit card helper and both wrapper
        /// implementations.
        /// </summary>
        public PaymentDeviceListenerService(ILoggerFactory loggerFactory)
            : this(loggerFactory, new CreditCardServiceHelper(), new PaymentDeviceHelperWrapper(), new Helper.PaymentDeviceUIHelperWrapper())
        {
        }
        #endregion

        #region "Public Methods"
        /// <summary>
        /// Returns null for a gift card, a null payload, a device message or any caught exception.
        /// Only the New flow type sends a request; for other flow types adjustResult stays null and
        /// the message stays empty.
        /// </summary>
        public PaymentDeviceAdjustResult AdjustTip(AdjustPayload adjustPayload)
        {
            PaymentDeviceAdjustResult adjustResult = null;
            try
            {
                // This throw is caught by the handler below, so the caller gets null and an error
                // log entry, not an exception.
                if (adjustPayload == null) throw new System.InvalidOperationException($"{nameof(AdjustPayload)} parameter was null.");
                if (adjustPayload.Payment.Type == PaymentType.GiftCard)
                {
                    return null;
                }
                decimal amount = adjustPayload.Amount;
                decimal tipAmount = adjustPayload.TipAmount;

                IPayment payment = adjustPayload.Payment;
                // Audit total is the sale plus the tip, for example 20.00 + 3.00 = 23.00.
                decimal totalAmount = amount + tipAmount;
                long orderId = adjustPayload.OrderId;
                NameValuePairs additionalData = adjustPayload.AdditionalData;
                // PerformWaitAction takes the same lock again; Monitor locks are reentrant on one
                // thread, so this does not deadlock.
                lock (_lockObject)
                {
                    bool isCardPayment = adjustPayload.Payment.Type == PaymentType.CreditCard || adjustPayload.Payment.Type == PaymentType.Voucher;
                    // Pre-initialized because the out argument below is assigned only if the
                    // null-conditional call actually runs.
                    CreditCardTransactionInfo info = new CreditCardTransactionInfo();
                    string message = null;
                    CreditCardAudit creditCardAudit = isCardPayment ? this._creditCardServiceHelper?.GetAudit(CreditCardAuditEventType.Adjust, orderId, payment, totalAmount, out info) : null;
                    // The delegate runs on a background task, and PerformWaitAction waits for it,
                    // so adjustResult and message are set before the lines after this call read
                    // them.
                    this.PerformWaitAction(delegate
                    {
                        switch (this._paymentDeviceListener.FlowType)
                        {
                            case PaymentDeviceFlowType.New:
                                // Writes the order id into the payload's own additional-data
                                // collection before the request is built.
                                PaymentDevicePacker.SetOrderId(additionalData, orderId.ToString());
                                adjustResult = PaymentDeviceListenerHelper.CurrentPaymentDeviceListenerClient.AdjustTip(new AdjustTipRequest(this._paymentDeviceListener, amount, tipAmount, additionalData));
                                message = adjustResult.Message;
                                break;
                        }
                    });
                    // Any non-empty message from the device counts as failure here, whatever the
                    // result otherwise contains: the message is shown, the audit is finalized with
                    // an exception and null is returned.
                    if (!string.IsNullOrEmpty(message))
                    {
                        PosClientMessageBox.Show(message);
                        if (isCardPayment)
                        {
                            _creditCardServiceHelper?.FinalizeAudit(creditCardAudit, null, new Exception(message));
                        }
                        return null;
                    }
                    if (isCardPayment)
                    {
                        _creditCardServiceHelper?.FinalizeAudit(creditCardAudit, info);
                    }
                }
            }
            catch (Exception exception)
            {
                // Also catches exceptions that PerformWaitAction rethrows from the device call. If
                // the failure came after the call, for example in FinalizeAudit, the already-set
                // result is still returned.
                LogError(exception);
            }
            return adjustResult;
        }

        /// <summary>
        /// When settings do not call for a listener, this returns early and leaves
        /// _paymentDeviceListener null.
        /// </summary>
        public void Initialize()
        {
            try
            {
                if (!PaymentDeviceListenerHelper.ShouldCreatePaymentDeviceListenerBasedOnLocationSettings())
                {
                    _logger.LogInformation("PaymentDeviceListener is not being created based on current location settings.");
                    return;
                }

                _paymentDeviceListener = PaymentDeviceListenerHelper.CreatePaymentDeviceListener();
                
                // Reached when the settings check passed but the helper still returned null, for
                // example if settings resolution changed between the two calls.
                if (_paymentDeviceListener == null)
                {
                    _logger.LogWarning($"PaymentDeviceListener was null after creation and should have been created.");
                    PosClientMessageBox.Show(Messages.PaymentDeviceListenerInitializationFailed);
                    return;
                }
                // The UI helper is registered before the endpoint is logged, so a failure here
                // goes to the catch block and the listening message is not logged.
                _paymentDeviceUIHelperWrapper.Initialize(_paymentDeviceListener);
                _logger.LogInformation("PaymentDeviceListener is listening on " + _paymentDeviceListener.IpEndpoint.ToString() + " .");
            }
            catch (Exception exception)
            {
                PosClientMessageBox.Show(Messages.PaymentDeviceListenerInitializationFailed + exception.Message);
                _logger.LogCritical(exception, Messages.PaymentDeviceListenerInitializationFailed);
            }
        }

        /// <summary>
        /// CallerMemberName supplies the caller's name. For example, Void with no message logs
        /// "PaymentDeviceService error in Void".
        /// </summary>
        private void LogError(Exception exception, string message = null, [CallerMemberName] string callingMethod = "")
        {
            var logMessage =
                string.IsNullOrEmpty(message)
                    ? $"PaymentDeviceService error in {callingMethod}"
                    : $"{message}{Environment.NewLine}PaymentDeviceService error in {callingMethod}";
            _logger?.LogError(exception, logMessage);
        }

        /// <summary>
        /// Marks the device busy, runs the action as a task and blocks in a modal progress dialog.
        /// The continuation is registered on the calling thread's synchronization context, which
        /// TaskScheduler.FromCurrentSynchronizationContext requires to exist. It restores Ready and
        /// hides the dialog, ending ShowDialog. GetResult then rethrows the action's own exception
        /// rather than an AggregateException.
        /// </summary>
        private void PerformWaitAction(Action action)
        {
            lock (_lockObject)
            {
                _paymentDeviceHelperWrapper.Status = PaymentDeviceStatus.Busy;
                // The continuation runs even when the action throws. The exception is rethrown
                // after the dialog closes.
                Task task = Task.Factory.StartNew(action);
                task.ContinueWith(i =>
                    {
                        _paymentDeviceHelperWrapper.Status = PaymentDeviceStatus.Ready;
                        ProgressBarWindow.Hide(ProgressBarWindow.ProgressBarWindowType.HardwareDevice);
                    }, TaskScheduler.FromCurrentSynchronizationContext());

                PosBaseWindow ownerWindow = WindowController.GetOwnerWindow();
                ProgressBarWindow.ShowDialog(ownerWindow, Messages.ContactingPaymentDevice, null, true, ProgressBarWindow.ProgressBarWindowType.HardwareDevice);
                task.GetAwaiter().GetResult();
            }

        }

        /// <summary>
        /// Only a non-approved result with a non-empty message leads to false here; any caught
        /// exception also returns false after logging.
        /// </summary>
        public bool Void(VoidPayload voidPayload, PaymentType? paymentType)
        {
            try
            {
                lock (_lockObject)
                {
                    // A missing collection is replaced so that SetPaymentType and the request
                    // always get a collection.
                    var additionalData = voidPayload.AdditionalData ?? new NameValuePairs();
                    var amount = voidPayload.Amount;
                    var isRefund = voidPayload.IsRefund;
                    var orderId = voidPayload.OrderId;
                    var tipAmount = voidPayload.TipAmount;

                    CreditCardAudit audit = null;
                    // The audit records a refund or a post-transaction void, depending on the
                    // payload flag.
                    CreditCardAuditEventType auditEventType = isRefund
                        ? CreditCardAuditEventType.Refund
                        : CreditCardAuditEventType.VoidPostTransaction;
                    string message = null;
                    bool processAudit = false;
                    CreditCardTransactionInfo transactionInfo = new CreditCardTransactionInfo();

                    PerformWaitAction(() =>
                    {
                        if (paymentType.HasValue)
                        {
                            // The payment type is packed into the data sent to the device only
                            // when the caller supplied one.
                            PaymentDevicePacker.SetPaymentType(additionalData, paymentType);
                        }
                        if (isRefund)
                        {
                            //- Ensure the amount and tip are positive before the credit card refund.  Credit cards do not work with negative amounts.
                            if (amount < 0)
                            {
                                // Because the lambda captures amount, the audit below also records
                                // the absolute value: for example, -12.50 is sent and audited as
                                // 12.50.
                                amount = Math.Abs(amount);
                            }
                            if (tipAmount < 0)
                            {
                                tipAmount = Math.Abs(tipAmount);
                            }
                        }
                        var request = new VoidRequest(_paymentDeviceListener, isRefund, amount, tipAmount, additionalData);

                        var voidResult = PaymentDeviceListenerHelper.CurrentPaymentDeviceListenerClient.Void(request);

                        // A null paymentType compares false with both values, so no audit is
                        // created.
                        processAudit = paymentType == PaymentType.CreditCard || paymentType == PaymentType.Voucher;

                        if (processAudit)
                        {
                            var accountNumber = string.Empty;
                            var cardType = CardType.Unknown;
                            var cardholder = string.Empty;

                            // Card details come from the device data only on approval. Otherwise
                            // the empty account number, empty cardholder and Unknown card type are
                            // used, so a declined void is still audited.
                            var order = ClientInterface.Orders.GetById(orderId);
                            if (voidResult.ResultCode == PaymentDeviceResultCode.Approved)
                            {
                                accountNumber = PaymentDevicePacker.GetAccountNumber(voidResult.AdditionalData);
                                cardType = PaymentDevicePacker.GetCardType(voidResult.AdditionalData);
                                cardholder = PaymentDevicePacker.GetCardholder(voidResult.AdditionalData);

                                _creditCardServiceHelper?.SetTransactionInfo(transactionInfo, MerchantAccountType.None, cardType, false);
                                transactionInfo.AuthorizationCode = PaymentDevicePacker.GetAuthorizationCode(voidResult.AdditionalData);
                                transactionInfo.ReferenceNumber = PaymentDevicePacker.GetReferenceNumber(voidResult.AdditionalData);
                            }

                            // Unlike AdjustTip, the audit is created after the device call, inside
                            // the background task.
                            audit = _creditCardServiceHelper?.CreateAudit(order, cardType, accountNumber, cardholder, MerchantAccountType.None, auditEventType, amount, transactionInfo);
                        }

                        if (voidResult.ResultCode != PaymentDeviceResultCode.Approved)
                        {
                            message = voidResult.Message;
                        }
                    });

                    // This runs after PerformWaitAction returns, so the message box is shown on
                    // the calling thread once the progress dialog has closed.
                    if (!string.IsNullOrEmpty(message))
                    {
                        PosClientMessageBox.Show(message);

                        if (processAudit)
                        {
                            _creditCardServiceHelper?.FinalizeAudit(audit, null, new Exception(message));
                        }
                        return false;
                    }

                    if (processAudit)
                    {
                        _creditCardServiceHelper?.FinalizeAudit(audit, transactionInfo);
                    }
                    return true;
                }

            }
            catch (Exception exception)
            {
                LogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Runs outside the lock and without the progress dialog. Each payment has its own try
        /// block, so one failed print does not stop the remaining payments.
        /// </summary>
        public void PrintTransactionReceipt(long orderId, List<IPayment> payments)
        {
            foreach (var payment in payments)
            {
                try
                {
                    var wasPrinted = false;

                    // A missing or unparsable flag leaves wasPrinted false, so the receipt is
                    // printed. bool.TryParse ignores case, so "True" also counts as printed.
                    bool.TryParse(payment.AdditionalData.GetValue(PaymentDeviceField.PaymentPrinted.ToString()), out wasPrinted);

                    if (!wasPrinted)
                    {
                        var printPayload = new PrintPayload()
                        {
                            OrderId = orderId,
                            AdditionalData = payment.AdditionalData
                        };
                        PaymentDeviceListenerHelper.CurrentPaymentDeviceListenerClient.PrintTransactionReceipt(printPayload);
                        // The flag is added only after a successful print; a failed print leaves
                        // it unset, so a later call tries that payment again.
                        payment.AdditionalData.Add(PaymentDeviceField.PaymentPrinted.ToString(), "true");
                    }
                }
                catch (Exception exception)
                {
                    LogError(exception);
                }
            }
        }

        #endregion
    }
}
