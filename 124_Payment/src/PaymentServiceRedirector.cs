/*
 * Routes the POS payment operations (adjusting a payment, voiding, refunding, gift card sale,
 * balance check, issue, reload and cash-out, and tendering through a payment device) to the right
 * backend. The choice depends on the tender type, the payment source and the configured gift card
 * processing mode. The backends are the external credit and gift card services, the payment device
 * service (and its gift card interface), and the pay-at-table listener. Device results are written
 * back to the order through PosWindowsClient.ClientInterface, with RetryHelper retrying the write.
 * If the write still fails after the device approved, the device transaction is voided so the card
 * is not charged without an order record. Most public methods catch every exception, log it
 * through LogError and return false (or -1), so callers see failures only as return values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Syrator;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Hardware.PaymentDevice.Core.Structures.Enums;
using Syrator.Integration.Settings;
using Syrator.Services;
using Syrator.TableService.Dto.PayAtTable.Requests;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Payment.Common.Interfaces;
using Payment.Common.Models;
using Payment.Common.Printing;
using Payment.Common.Services.NonCashAdjustment;
using Payment.Common.Services.RefundWithoutCard;
using Pos;
using Pos.Auditing;
using Pos.Loyalty.Fenletec;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.Utilies;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using PaymentType = Pos.State.Ordering.PaymentType;

namespace Payment
{
    public partial class PaymentServiceRedirector : IPaymentServiceRedirector
    {
        private readonly ICreditCardService _creditCardService;
        private readonly IGiftCardService _giftCardService;
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;
        private readonly ILogger<PaymentServiceRedirector> _logger;
        private readonly IOrderingFunctionHelper _orderingFunctionHelper;
        private readonly IOrderingValidationHelper _orderingValidationHelper;
        private readonly IPaymentDeviceService _paymentDeviceService;
        /// <summary>
        /// Assigned only by the constructor that takes a listener service; the other constructors
        /// leave it null. Only PayAtTable payments use it.
        /// </summary>
        private readonly IPaymentDeviceListenerService _paymentDeviceListenerService;
        /// <summary>
        /// Not injected separately: it is the payment device service itself cast to the gift card
        /// interface, so it is null when the device service does not implement that interface.
        /// </summary>
        private readonly IGiftPaymentDeviceService _giftPaymentDeviceService;
        private readonly IPaymentPrintHelper _paymentPrintHelper;
        /// <summary>
        /// Wraps each write of a device result to the order, so a transient client failure is
        /// retried before the device transaction is voided.
        /// </summary>
        private readonly RetryHelper _retryHelper;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IAppleVAS _appleVAS;
        private readonly IPaymentDeviceHelperWrapper _paymentDeviceHelperWrapper;
        private readonly INonCashAdjustmentService _nonCashAdjustmentService;
        private readonly IRefundWithoutCardPaymentDevice _refundWithoutCardPayment;
        private readonly IRefundWithoutCardPaymentService _refundWithoutCardPaymentService;

        /// <summary>
        ///     Use this constructor if you are using syrator-pos payments with different payment device
        /// </summary>
        /// <param name="orderingFunctionHelper"></param>
        /// <param name="orderingValidationHelper"></param>
        /// <param name="paymentPrintHelper"></param>
        /// <param name="paymentDeviceService"></param>
        public PaymentServiceRedirector(
            IOrderingFunctionHelper orderingFunctionHelper,
            IOrderingValidationHelper orderingValidationHelper,
            IPaymentPrintHelper paymentPrintHelper,
            IGiftCardService giftCardService,
            ICreditCardService creditCardService,
            IPaymentDeviceService paymentDeviceService,
            ILoggerFactory loggerFactory)
            : this(
                new AppleVAS(paymentDeviceService, loggerFactory),
                orderingFunctionHelper,
                orderingValidationHelper,
                paymentPrintHelper,
                giftCardService,
                creditCardService,
                paymentDeviceService,
                loggerFactory,
                new PaymentDeviceHelperWrapper(),
                new NonCashAdjustmentService(loggerFactory),
                new RefundWithoutCardPaymentService(loggerFactory, paymentDeviceService as IRefundWithoutCardPaymentDevice))
        {
        }

        /// <summary>
        ///     Use this constructor if you are using syrator-pos payments with VT+ as a payment device
        /// </summary>
        /// <param name="orderingFunctionHelper"></param>
        /// <param name="orderingValidationHelper"></param>
        /// <param name="paymentPrintHelper"></param>
        /// <param name="paymentDeviceService"></param>
        public PaymentServiceRedirector(
            IOrderingFunctionHelper orderingFunctionHelper,
            IOrderingValidationHelper orderingValidationHelper,
            IPaymentPrintHelper paymentPrintHelper,
            IGiftCardService giftCardService,
            ICreditCardService creditCardService,
            IPaymentDeviceService paymentDeviceService,
            IPaymentDeviceListenerService paymentDeviceListenerService,
            ILoggerFactory loggerFactory)
            : this(
                new AppleVAS(paymentDeviceService, loggerFactory),
                orderingFunctionHelper,
                orderingValidationHelper,
                paymentPrintHelper,
                giftCardService,
                creditCardService,
                paymentDeviceService,
                loggerFactory,
                new PaymentDeviceHelperWrapper(),
                new NonCashAdjustmentService(loggerFactory),
                new RefundWithoutCardPaymentService(loggerFactory, paymentDeviceService as IRefundWithoutCardPaymentDevice))
        {
            // Chains to the full constructor first, then adds the listener that the PayAtTable
            // branches of AdjustPayment and VoidPayment need. Passing null throws here rather than
            // failing later during a void or tip adjust.
            _paymentDeviceListenerService = paymentDeviceListenerService ?? throw new ArgumentNullException(nameof(paymentDeviceListenerService));
        }

        /// <summary>
        /// Full constructor that the other two chain to. Here the VAS service, the helper wrapper,
        /// the non-cash adjustment service and the refund-without-card service can be supplied from
        /// outside rather than built with defaults.
        /// </summary>
        public PaymentServiceRedirector(
            IAppleVAS appleVAS,
            IOrderingFunctionHelper orderingFunctionHelper, 
            IOrderingValidationHelper orderingValidationHelper, 
            IPaymentPrintHelper paymentPrintHelper,
            IGiftCardService giftCardService, 
            ICreditCardService creditCardService, 
            IPaymentDeviceService paymentDeviceService, 
            ILoggerFactory loggerFactory,
            IPaymentDeviceHelperWrapper paymentDeviceHelperWrapper,
            INonCashAdjustmentService nonCashAdjustmentService,
            IRefundWithoutCardPaymentService refundWithoutCardPaymentService)
        {
            _creditCardService = creditCardService ?? throw new ArgumentNullException();
            _giftCardService = giftCardService ?? throw new ArgumentNullException(nameof(giftCardService));
            // Resolved from the global service provider rather than injected. Every use below goes
            // through ?., so a missing factory just yields a null loyalty provider name.
            _integrationSettingsFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false);
            _orderingFunctionHelper = orderingFunctionHelper ?? throw new ArgumentNullException(nameof(orderingFunctionHelper));
            _orderingValidationHelper = orderingValidationHelper ?? throw new ArgumentNullException(nameof(orderingValidationHelper));
            _paymentDeviceService = paymentDeviceService ?? throw new ArgumentNullException(nameof(paymentDeviceService));
            // The as cast yields null instead of throwing when the device service has no gift card
            // support. The gift card device paths then depend on the processing mode routing them
            // elsewhere.
            _giftPaymentDeviceService = paymentDeviceService as IGiftPaymentDeviceService;
            // Stored as given without a null check; it is only passed on to printing, tendering
            // and refund calls.
            _paymentPrintHelper = paymentPrintHelper;

            // The logger factory and VAS service are checked after the earlier fields are
            // assigned. A throw here still aborts construction, so no half-built instance escapes.
            if (loggerFactory == null)
            {
                throw new ArgumentNullException(nameof(loggerFactory));
            }

            if (appleVAS == null)
            {
                throw new ArgumentNullException(nameof(appleVAS));
            }

            // The retry helper gets its own category logger, so retry attempts appear under
            // RetryHelper rather than under this class.
            _retryHelper = new RetryHelper(loggerFactory.CreateLogger<RetryHelper>());
            _logger = loggerFactory.CreateLogger<PaymentServiceRedirector>();
            _loggerFactory = loggerFactory;
            _appleVAS = appleVAS;

            // These three are stored without null checks. The refund-without-card service is only
            // reached through ?. or after an ?. check, while the wrapper and the non-cash
            // adjustment service are used directly.
            _paymentDeviceHelperWrapper = paymentDeviceHelperWrapper;
            _nonCashAdjustmentService = nonCashAdjustmentService;
            _refundWithoutCardPaymentService = refundWithoutCardPaymentService;
        }

        /// <summary>
        /// Returns true when the credit card payment was adjusted or nothing needed adjusting, and
        /// false when the backend refused or returned no change. On success, amount, tip and
        /// referenceNumber hold what the backend actually accepted.
        /// </summary>
        private bool AdjustCreditCardPayment(ref decimal amount, ref decimal tip, IPayment payment, Order order, Tender tender, out string referenceNumber, out short terminalTransactionNumber)
        {
            var creditCardPayment = (CreditCardPayment)payment;
            // The existing reference number is the default. A path that does not reach a backend,
            // such as an unsettled external payment, hands the original reference back unchanged.
            referenceNumber = creditCardPayment.ReferenceNumber;
            terminalTransactionNumber = 0;

            switch (payment.Source)
            {
                case PaymentSource.ExternalProcessor:
                    // Only settled payments on tenders that require authorization are
                    // re-authorized. Any other external payment is treated as adjusted locally and
                    // returns true with the values as passed in.
                    if (tender.RequiresAuthorization && creditCardPayment.IsSettled)
                    {
                        // Comparing the nullable result with false means a missing credit card
                        // service produces null, not false, and the adjustment counts as
                        // successful.
                        if (_creditCardService?.Adjust(creditCardPayment, amount, tip, order, out referenceNumber, out terminalTransactionNumber) == false)
                        {
                            return false;
                        }
                    }
                    break;

                case PaymentSource.PaymentDevice:
                    {
                        var result = _paymentDeviceService.Adjust(order.Id, payment, amount, tip, creditCardPayment.AdditionalData);
                        // An unchanged result counts as a failure. For example, with a payment of
                        // 20.00 plus 2.00 tip, a device reply of 20.00 and 2.00 means the
                        // adjustment did not take, so the method returns false.
                        if (result == null || (result.Amount == payment.Amount && result.TipAmount == payment.TipAmount))
                        {
                            return false;
                        }

                        // The ref parameters are overwritten with the device's figures, which may
                        // differ from what was requested, so the caller records what the device
                        // actually holds.
                        amount = result.Amount;
                        referenceNumber = result.ReferenceNumber;
                        tip = result.TipAmount;
                    }
                    break;

                case PaymentSource.PayAtTable:
                    {
                        // Ensures the payload always carries a collection, so the listener can
                        // attach or read keys without a null check.
                        creditCardPayment.AdditionalData ??= new NameValuePairs();
                        var adjustPayload = new AdjustPayload(payment, amount, tip, order.Id, creditCardPayment.AdditionalData);
                        var result = _paymentDeviceListenerService.AdjustTip(adjustPayload);
                        if (result == null || (result.Amount == payment.Amount && result.TipAmount == payment.TipAmount))
                        {
                            return false;
                        }

                        amount = result.Amount;
                        referenceNumber = result.ReferenceNumber;
                        tip = result.TipAmount;
                    }
                    break;

                default:
                    // Unknown sources throw; AdjustPayment catches the exception, logs it and
                    // returns false.
                    throw new NotImplementedException();
            }

            return true;
        }

        /// <summary>
        /// The gift card counterpart of AdjustCreditCardPayment. It also builds additionalInfo from
        /// the backend reply, and on a partial authorization from an external processor it splits
        /// the authorized total back into amount and tip.
        /// </summary>
        private bool AdjustGiftCardPayment(ref decimal amount, ref decimal tip, IPayment payment, Order order, Tender tender, out string referenceNumber, out short terminalTransactionNumber, out AdjustPaymentInfo additionalInfo)
        {
            var giftCardPayment = (GiftCardPayment)payment;
            referenceNumber = giftCardPayment.ReferenceNumber;
            additionalInfo = null;
            // Stays zero except on the external processor path, which copies the processor's
            // terminal transaction number.
            terminalTransactionNumber = 0;

            switch (payment.Source)
            {
                case PaymentSource.ExternalProcessor:
                    // Unlike credit cards, there is no settled check here: any authorizing gift
                    // card tender is re-authorized for the new total.
                    if (tender.RequiresAuthorization)
                    {
                        // The gift card service takes a single total. For example, an amount of
                        // 25.00 and a tip of 5.00 are sent as 30.00.
                        var amountToAdjust = amount + tip;
                        var giftCardResult = _giftCardService?.Adjust(giftCardPayment, amountToAdjust, order, _paymentPrintHelper);

                        // A null result covers both a refusal and a missing gift card service, and
                        // either stops the adjustment.
                        if (giftCardResult == null)
                        {
                            return false;
                        }

                        referenceNumber = giftCardResult.ReferenceNumber;
                        terminalTransactionNumber = giftCardResult.TerminalTransactionNumber;
                        additionalInfo = new AdjustGiftCardPaymentInfo(giftCardResult.AuthorizationCode, referenceNumber, terminalTransactionNumber, giftCardResult.AdditionalData);

                        // A card balance can cover less than was asked. For example, 30.00
                        // requested and 24.00 authorized makes AllocateAuthorizedAmount shrink tip
                        // and then amount by 6.00.
                        if (giftCardResult.AuthorizedAmount != amountToAdjust)
                        {
                            AllocateAuthorizedAmount(giftCardResult.AuthorizedAmount, ref amount, ref tip, payment);
                        }
                    }
                    break;

                case PaymentSource.PaymentDevice:
                    {
                        var result = _paymentDeviceService.Adjust(order.Id, payment, amount, tip, giftCardPayment.AdditionalData);
                        // Same no-change rule as the credit card device path: a reply equal to the
                        // stored amount and tip counts as a failure.
                        if (result == null || (result.Amount == payment.Amount && result.TipAmount == payment.TipAmount))
                        {
                            return false;
                        }

                        amount = result.Amount;
                        referenceNumber = result.ReferenceNumber;
                        tip = result.TipAmount;
                        // The device returns no authorization code, so the info carries null and
                        // the device's additional data instead.
                        additionalInfo = new AdjustGiftCardPaymentInfo(null, referenceNumber, terminalTransactionNumber, result.AdditionalData);
                    }
                    break;

                case PaymentSource.PayAtTable:
                    {
                        var adjustPayload = new AdjustPayload(payment, amount, tip, order.Id, giftCardPayment.AdditionalData);
                        // Pay-at-table tip adjusts go through the listener rather than the device
                        // service. The payload uses the gift card's additional data as it stands.
                        var result = _paymentDeviceListenerService.AdjustTip(adjustPayload);
                        if (result == null || (result.Amount == payment.Amount && result.TipAmount == payment.TipAmount))
                        {
                            return false;
                        }

                        amount = result.Amount;
                        referenceNumber = result.ReferenceNumber;
                        tip = result.TipAmount;
                        additionalInfo = new AdjustGiftCardPaymentInfo(null, referenceNumber, terminalTransactionNumber, result.AdditionalData);
                    }
                    break;

                default:
                    // As in the credit card path, an unknown source throws and is turned into
                    // false by AdjustPayment.
                    throw new NotImplementedException();
            }

            return true;
        }

        /// <summary>
        /// Public entry for tip and amount adjustments. Credit and gift card tenders each get their
        /// own handler; any other tender type throws NotSupportedException, which the catch turns
        /// into a logged false. The out values are set before the try so they are defined on every
        /// exit.
        /// </summary>
        public bool AdjustPayment(ref decimal amount, ref decimal tip, IPayment payment, Order order, Tender tender, out string referenceNumber, out short terminalTransactionNumber, out AdjustPaymentInfo additionalInfo)
        {
            referenceNumber = null;
            terminalTransactionNumber = 0;
            additionalInfo = null;
            try
            {
                if (tender.Type == TenderType.CreditCard)
                {
                    additionalInfo = null;
                    return AdjustCreditCardPayment(ref amount, ref tip, payment, order, tender, out referenceNumber, out terminalTransactionNumber);
                }

                if (tender.Type == TenderType.GiftCard)
                {
                    return AdjustGiftCardPayment(ref amount, ref tip, payment, order, tender, out referenceNumber, out terminalTransactionNumber, out additionalInfo);
                }

                // Debit, EBT and other tenders cannot be adjusted; the exception lands in the
                // catch below.
                throw new NotSupportedException();
            }
            catch (Exception exception)
            {
                // Any failure, including the NotImplementedException for unknown sources and an
                // invalid cast of the payment, is logged with this method's name and reported as
                // false.
                LogError(exception);
                return false;
            }
        }

        /// <summary>
        ///     If the amount and tip adjusted can't be authorized, work backwards through the fields to
        ///     determine a valid amount and tip combination.
        /// </summary>
        /// <param name="authorizedAmount"></param>
        /// <param name="amount"></param>
        /// <param name="tip"></param>
        /// <param name="payment"></param>
        private void AllocateAuthorizedAmount(decimal authorizedAmount, ref decimal amount, ref decimal tip, IPayment payment)
        {
            // Get amount orginal difference
            var amountDifference = amount - payment.Amount;
            // Differences are measured against the stored payment. Which of amount and tip changed
            // decides where the shortfall is taken from.
            var tipDifference = tip - payment.TipAmount;
            // Shortfall between the requested total and what was authorized. For example, a
            // request of 22.00 plus 5.00 against an authorization of 24.00 gives 3.00.
            var difference = (amount + tip) - authorizedAmount;

            // If the amount difference is zero, it means only the tip value is changed: response amount should be the same, adjust only tip
            if (amountDifference == decimal.Zero)
            {
                // Only the tip changed. For example, stored 20.00 plus 2.00, requested 20.00 plus
                // 6.00, authorized 24.00: the shortfall of 2.00 leaves the tip at 4.00.
                tip -= difference;
                return;
            }

            // If the tip difference is zero, it means only the amount value is changed: lower the amount
            if (tipDifference == decimal.Zero)
            {
                // Only the amount changed, so the full shortfall comes off the amount and the tip
                // keeps its stored value.
                amount -= difference;
                return;
            }

            // if tip difference, lower the tip by up to the difference amount
            if (tipDifference > decimal.Zero)
            {
                // Both changed, and the tip is taken down first, but never below its stored value.
                // For example, stored 20.00 plus 2.00, requested 25.00 plus 4.00, authorized
                // 24.00: the shortfall is 5.00, the tip drops by 2.00 to 2.00, and 3.00 remains.
                var newTipDifference = Math.Min(tipDifference, difference);
                tip -= newTipDifference;
                difference -= newTipDifference;
            }

            // if there is still difference, lower the amount
            if (difference > decimal.Zero)
            {
                // The rest of the shortfall comes off the amount. In the example, 25.00 becomes
                // 22.00, so 22.00 plus 2.00 equals the 24.00 authorized.
                amount -= difference;
            }
        }

        /// <summary>
        /// Records an approved device gift card sale on the order. If the retried write still
        /// fails, the user is told and the sale is voided on the device so the card is not left
        /// charged with no order record. Exceptions other than AggregateException are not caught
        /// here and reach the caller's handler.
        /// </summary>
        private void ApplyGiftCardPaymentToOrder(long orderId, int tenderId, int tillNumber, PaymentDeviceGiftCardResult paymentDeviceResult, ApplyGiftCardPaymentInfo additionalInfo)
        {
            try
            {
                // The order write is retried through RetryHelper. The payment is tagged with the
                // PaymentDevice source so later voids and adjustments route to the device.
                var paymentId = _retryHelper.Execute(
                () => PosWindowsClient.ClientInterface.ApplyPayment(orderId, tenderId, paymentDeviceResult.Amount, paymentDeviceResult.TipAmount, tillNumber, additionalInfo, PaymentSource.PaymentDevice), Properties.Resources.UpdatingPaymentOnTheOrder);
                // Runs only after the write returned, and passes the returned id so the surcharge
                // is cleaned up when the order did not take the payment.
                RemoveNonCashAdjustmentFromOrder(paymentId, paymentDeviceResult, orderId);
            }
            catch (AggregateException applyGiftCardPaymentAggEx)
            {
                PosClientMessageBox.Show(Properties.Resources.ErrorUpdatingPaymentOnTheOrder, MessageBoxButton.OK);
                _logger.LogCritical(applyGiftCardPaymentAggEx, Properties.Resources.ErrorUpdatingPaymentOnTheOrder);

                try
                {
                    // Reverses the device sale for the full amount the device charged. A failure
                    // here is only logged, since the user has already been told the order update
                    // failed.
                    _giftPaymentDeviceService.GiftCardVoid(orderId, paymentDeviceResult.Amount, GiftCardAuditEventType.VoidSale, paymentDeviceResult.AdditionalData);
                }
                catch (Exception ex)
                {
                    _logger.LogCritical(ex, ex.Message);
                }
            }
        }

        /// <summary>
        /// A gift card sale the order did not take (no payment id) leaves no non-cash adjustment
        /// behind: the surcharge line named in the device's data is removed.
        /// </summary>
        private void RemoveNonCashAdjustmentFromOrder(int paymentId, PaymentDeviceGiftCardResult paymentDeviceResult, long orderId)
        {
            // A positive id means the order recorded the payment, so its surcharge stays. For
            // example, an id of 0 or -1 goes on to remove the surcharge.
            if (paymentId > 0)
            {
                return;
            }

            // The surcharge id is read from the device's additional data, which links this sale to
            // the surcharge line added for it.
            var orderSurchargeId = _nonCashAdjustmentService.GetOrderSurchargeId(paymentDeviceResult.AdditionalData);
            _nonCashAdjustmentService.RemoveNonCashAdjustment(orderId, orderSurchargeId);
        }

        /// <summary>
        /// Writes an approved gift card refund to the order with a zero tip and the
        /// ExternalProcessor source. Returns true only if the write succeeds. If the retries fail,
        /// it runs the caller's reversal action, logs any exception from it, and returns false.
        /// </summary>
        private bool ApplyGiftCardRefundOnOrder(Order order, Tender tender, int tillNumber, Stopwatch sw, ApplyGiftCardPaymentInfo additionalInfo, decimal authorizedAmount, Action reverseGiftCardRefund)
        {
            try
            {
                _retryHelper.Execute(() => PosWindowsClient.ClientInterface.ApplyPayment(order.Id, tender.Id, authorizedAmount, 0, tillNumber, additionalInfo, PaymentSource.ExternalProcessor), Properties.Resources.UpdatingRefundOnTheOrder);
            }
            catch (AggregateException applyPaymentAggEx)
            {
                PosClientMessageBox.Show(Properties.Resources.ErrorUpdatingRefundOnTheOrder, MessageBoxButton.OK);
                _logger.LogCritical(applyPaymentAggEx, Properties.Resources.ErrorUpdatingRefundOnTheOrder);

                try
                {
                    // The caller decides how to reverse, either a device void or a gift card
                    // service void, so this method works for both refund paths in
                    // ProcessGiftCardRefund.
                    reverseGiftCardRefund();
                }
                catch (Exception ex)
                {
                    _logger.LogCritical(ex, ex.Message);
                }

                return false;
            }
            return true;
        }

        public bool CanCancelOrder(Order order)
        {
            // Whether an order can be cancelled is decided entirely by the payment device service.
            return _paymentDeviceService.CanCancelOrder(order);
        }

        /// <summary>
        /// Tenders a gift card against an order: it checks configuration, prefills a
        /// GiftCardWindow, and on confirmation either sells through the payment device or tenders
        /// through the gift card service. Returns false when processing is unconfigured, the
        /// service tender fails, or an exception occurs. It returns true otherwise, including when
        /// the dialog is cancelled or the amount is zero.
        /// </summary>
        public bool GiftCardSale(Tender tender, Order order, IOrderingMainView orderingMainView, decimal amount, string giftCardTrack2Data, decimal calculatedPaymentAmount, int tillNumber)
        {
            try
            {
                var clientInterface = PosWindowsClient.ClientInterface;
                // Blocks only when gift cards do not go through the device and the service
                // explicitly reports no processor. A null service gives null, not false, so the
                // dialog still opens.
                if (_paymentDeviceHelperWrapper.PaymentDeviceSettings?.GiftCardProcessingMode != GiftCardProcessingMode.PaymentDevice && _giftCardService?.IsProcessorConfigured == false)
                {
                    PosClientMessageBox.Show(Properties.Resources.GiftCardsNotConfigured);
                    return false;
                }

                //for fenletec, allow tender of a gift card if a fenletec card number is entered for the order account
                var cardNumber = "";
                // The loyalty provider name decides how the order's customer account number is
                // turned into a prefilled card number, here and again below.
                var loyaltyProvider = _integrationSettingsFactory?.GetLoyaltyProviderName(clientInterface);
                // For this provider, a customer account number that encodes a single scan token
                // yields a gift card number. Other lookup modes leave the card number empty.
                if (string.Equals(loyaltyProvider, LoyaltyProvider.Fenletec.ToString(), StringComparison.OrdinalIgnoreCase) && order.CustomerAssigned && order.CustomerAccountNumber != null)
                {
                    var uiTuple = FenletecHelper.GetUserLookupTuple(order.CustomerAccountNumber);
                    if (uiTuple.Mode == UserLookupMode.SingleScanToken)
                    {
                        cardNumber = FenletecHelper.GetGiftCardNumberFromUserLookupTuple(uiTuple);
                    }
                }

                // The dialog amount is the explicit amount when positive; otherwise it is the
                // calculated payment. For example, an amount of 0 with a calculated 12.50 opens at
                // 12.50.
                var giftCardWindow = new GiftCardWindow(_giftCardService, _orderingFunctionHelper, _orderingValidationHelper, _paymentDeviceService)
                {
                    AllowTips = tender.AllowTips,
                    AreVoiceApprovalsSupported = _creditCardService?.AreVoiceApprovalsSupported ?? false,
                    CardNumber = cardNumber,
                    IsTrack2Required = _creditCardService?.IsTrack2Required ?? false,
                    OrderTotal = order.Total,
                    OrderBalance = order.Balance,
                    Owner = WindowHelper.ActiveWindow<PosBaseWindow>(),
                    PaymentAmount = amount > 0 ? amount : calculatedPaymentAmount
                };


                //for fenletec, the card number is the fenletec card number
                //for OPI, the card number is the card pan stored on the order
                if (!string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    // For Fenletec and the OPI providers, the account number is not a card number,
                    // so only other providers copy it into the dialog.
                    if (!string.Equals(loyaltyProvider, LoyaltyProvider.Fenletec.ToString(), StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(loyaltyProvider, LoyaltyProvider.OpiColeman.ToString(), StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(loyaltyProvider, LoyaltyProvider.OpiGalaxy.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        // This overrides any earlier card number only for providers other than the
                        // three excluded, so the token-derived number set above survives for its
                        // provider.
                        giftCardWindow.CardNumber = order.CustomerAccountNumber;
                    }
                }

                if (!string.IsNullOrEmpty(giftCardTrack2Data))
                {
                    // Swiped track 2 data from the caller goes into the dialog, so the card does
                    // not have to be read again.
                    giftCardWindow.Track2Data = giftCardTrack2Data;
                }

                var cards = _orderingFunctionHelper.GetCardsOnFile(order.CustomerId, TenderType.GiftCard);
                if (cards.Count > 0)
                {
                    // Cards on file are offered only when the customer has any, so an empty list
                    // does not replace whatever the dialog would show by default.
                    giftCardWindow.CardsOnFile = cards;
                }

                // Card fields are made visible before the modal dialog opens.
                giftCardWindow.ShowCardData();

                // A cancelled dialog or a zero amount skips processing entirely, and the method
                // still returns true because nothing was charged.
                if (giftCardWindow.ShowDialog().Value && giftCardWindow.PaymentAmount != 0.0M)
                {
                    if (_paymentDeviceHelperWrapper.PaymentDeviceSettings?.GiftCardProcessingMode == GiftCardProcessingMode.PaymentDevice)
                    {
                        // In device mode, the amount, card number and security code entered in the
                        // dialog are sent straight to the device sale.
                        var paymentDeviceResult = _giftPaymentDeviceService.GiftCardSale(order.Id, giftCardWindow.PaymentAmount, giftCardWindow.CardNumber, giftCardWindow.SecurityCode);

                        // A null or unsuccessful device result applies nothing to the order.
                        // Control still reaches the tip and signature step and the method returns
                        // true.
                        if (paymentDeviceResult != null && paymentDeviceResult.ResultCode == PaymentDeviceResultCode.Success)
                        {
                            // Device sales carry an empty reference number and zero terminal and
                            // process times. The device's additional data and new balance go with
                            // the payment so later voids can find the transaction.
                            var applyGiftCardPaymentInfo = new ApplyGiftCardPaymentInfo(
                                merchantAccountType: MerchantAccountType.Credit,
                                cardNumber: paymentDeviceResult.AccountNumber,
                                cardPresent: true,
                                authorizationCode: paymentDeviceResult.AuthorizationCode,
                                referenceNumber: string.Empty,
                                additionalData: paymentDeviceResult.AdditionalData,
                                balance: paymentDeviceResult.NewBalance,
                                terminalTransactionNumber: 0, processTime: 0, cvv: null, expirationDate: null, securityCode: null);

                            ApplyGiftCardPaymentToOrder(order.Id, tender.Id, tillNumber, paymentDeviceResult, applyGiftCardPaymentInfo);
                        }
                    }
                    else
                    {
                        var giftCard = new GiftCard(giftCardWindow.CardNumber, giftCardWindow.ExpirationDate, giftCardWindow.Track1Data, giftCardWindow.Track2Data, giftCardWindow.CvvData, giftCardWindow.SecurityCode);
                        // A null service produces null rather than false here, so only an explicit
                        // refusal from the service returns false.
                        if (_giftCardService?.Tender(order, tender, giftCard, giftCardWindow.PaymentAmount, giftCardWindow.TipAmount, tillNumber, PrinterHelper.Instance, _paymentPrintHelper) == false)
                        {
                            return false;
                        }
                    }

                    // Runs after either processing path so the order's tip and signature state is
                    // refreshed for the new payment.
                    orderingMainView.AdjustTipAndSignature(order);
                }

                return true;
            }
            catch (Exception exception)
            {
                LogError(exception);
                return false;
            }
        }

        /// <summary>
        ///     Perform a void or "return" of a gift card
        /// </summary>
        /// <param name="order"></param>
        /// <param name="giftCard"></param>
        /// <returns></returns>
        public bool GiftCardVoid(Order order, OrderGiftCard giftCard)
        {
            try
            {
                // The gift card line's item decides which void event is recorded. An item that no
                // longer resolves cannot be voided and returns false.
                var item = PosWindowsClient.ClientInterface.Items.GetById(giftCard.ItemId);
                if (item == null)
                {
                    return false;
                }

                if (_paymentDeviceHelperWrapper.PaymentDeviceSettings?.GiftCardProcessingMode == GiftCardProcessingMode.PaymentDevice)
                {
                    // Issue, reload and cash-out lines map to their own void events; any other
                    // gift card item type is voided with None.
                    var giftCardEventType = GiftCardAuditEventType.None;
                    switch (item.GiftCardItemType)
                    {
                        case GiftCardItemType.Issue: giftCardEventType = GiftCardAuditEventType.VoidIssue; break;

                        case GiftCardItemType.Reload: giftCardEventType = GiftCardAuditEventType.VoidReload; break;

                        case GiftCardItemType.CashOut: giftCardEventType = GiftCardAuditEventType.VoidCashOut; break;
                    }

                    // The device void uses the line price and the additional data saved when the
                    // card was issued or reloaded.
                    if (!_giftPaymentDeviceService.GiftCardVoid(order.Id, giftCard.Price, giftCardEventType, giftCard.AdditionalData))
                    {
                        return false;
                    }
                }
                else if (_giftCardService?.Void(giftCard, order) == false)
                {
                    // As elsewhere, a missing gift card service produces null rather than false,
                    // so the void counts as done.
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                LogError(exception);
                return false;
            }
        }

        public bool CheckGiftCardBalance(Order order, BalanceDisplayType balanceDisplayType)
        {
            try
            {
                var clientInterface = PosWindowsClient.ClientInterface;
                // Uses the same configuration check as GiftCardSale: it blocks only when the
                // device does not handle gift cards and the service explicitly reports no
                // processor.
                if (_paymentDeviceHelperWrapper.PaymentDeviceSettings?.GiftCardProcessingMode != GiftCardProcessingMode.PaymentDevice && _giftCardService?.IsProcessorConfigured == false)
                {
                    PosClientMessageBox.Show(Properties.Resources.GiftCardsNotConfigured);
                    return false;
                }

                if (balanceDisplayType == BalanceDisplayType.Print || balanceDisplayType == BalanceDisplayType.Both)
                {
                    // The local printer is checked before any card is read, so a print request
                    // fails early without prompting for a card or querying the device.
                    if (!PrinterHelper.Instance.CheckLocalPrinter())
                    {
                        return false;
                    }
                }

                GiftCard giftCard = null;
                decimal balance = 0;
                string serializedData = string.Empty;


                // A null processing mode, such as when no device settings exist, falls through to
                // the default branch, which reads the card in a dialog and asks the gift card
                // service.
                switch (_paymentDeviceHelperWrapper.PaymentDeviceSettings?.GiftCardProcessingMode)
                {
                    case GiftCardProcessingMode.PosApp:
                        // When there is no order, card capture uses 1 as the order id.
                        var giftCardPaymentCaptureCardDataResult = _paymentDeviceService?.CaptureCardData(order?.Id ?? 1);
                        if (giftCardPaymentCaptureCardDataResult != null && giftCardPaymentCaptureCardDataResult.ResultCode == PaymentDeviceResultCode.Success)
                        {
                            // Card number and expiry are parsed from the captured track 2 data.
                            // Unparseable data leaves giftCard null, which fails the check below.
                            if (CardHelper.ParseTrack2Data(giftCardPaymentCaptureCardDataResult.Track2Data, out var cardNumber, out var expiration))
                            {
                                giftCard = new GiftCard(cardNumber, expiration, null, giftCardPaymentCaptureCardDataResult.Track2Data);
                            }
                        }

                        // In this mode the device only reads the card; the balance itself comes
                        // from the gift card service, which also returns the data used when
                        // printing.
                        if (giftCard == null || _giftCardService?.GetBalance(giftCard, out balance, out serializedData) == false)
                        {
                            return false;
                        }
                        break;

                    case GiftCardProcessingMode.PaymentDevice:
                        var giftCardWindow = new GiftCardWindow(_giftCardService, _orderingFunctionHelper, _orderingValidationHelper, _paymentDeviceService)
                        {
                            AreVoiceApprovalsSupported = _creditCardService?.AreVoiceApprovalsSupported ?? false,
                            IsTrack2Required = _creditCardService?.IsTrack2Required ?? false
                        };
                        // For a balance check the dialog shows only the card entry, with no amount
                        // fields.
                        giftCardWindow.HideAllAmounts();

                        string enteredCardNumber = string.Empty;
                        if (giftCardWindow.ShowDialog().Value)
                        {
                            enteredCardNumber = giftCardWindow.CardNumber;
                            var result = _giftPaymentDeviceService.GiftCardCheckBalance(enteredCardNumber);
                            // Only a successful result sets the card and balance. Any other
                            // result ends the check below.
                            if (result != null && result.ResultCode == PaymentDeviceResultCode.Success)
                            {
                                balance = result.NewBalance;
                                // Only the account number from the device is kept; serializedData
                                // stays empty, so a printed balance has no extra service data.
                                giftCard = new GiftCard(result.AccountNumber, string.Empty, string.Empty, string.Empty);
                            }

                            // A failed or missing device result ends the check here, before any
                            // display or printing.
                            if (result == null || result.ResultCode != PaymentDeviceResultCode.Success)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }

                        break;
                    case GiftCardProcessingMode.None:
                    default:
                        // Without device processing, one loyalty provider's customer account
                        // number is converted into a gift card number and prefilled in the dialog.
                        var loyaltyProviderName = _integrationSettingsFactory?.GetLoyaltyProviderName(clientInterface);
                        var customerAccountNumber = "";
                        // For Fenletec, the customer account number is converted to a gift card
                        // number and prefilled.
                        if (loyaltyProviderName?.ToLower() == LoyaltyProvider.Fenletec.ToString().ToLower())
                        {
                            customerAccountNumber = FenletecHelper.GetGiftCardNumberFromCustomerAccountNumber(order?.CustomerAccountNumber);
                        }

                        var giftCardAbstractWindow = new GiftCardWindow(_giftCardService, _orderingFunctionHelper, _orderingValidationHelper, _paymentDeviceService)
                        {
                            AreVoiceApprovalsSupported = _creditCardService?.AreVoiceApprovalsSupported ?? false,
                            CardNumber = customerAccountNumber,
                            DisplayCardNumber = customerAccountNumber,
                            IsTrack2Required = _creditCardService?.IsTrack2Required ?? false
                        };
                        giftCardAbstractWindow.ShowCardData();
                        giftCardAbstractWindow.HideAllAmounts();

                        // With no order there is no customer, so no cards on file are offered.
                        if (order != null)
                        {
                            var cardsOnFile = _orderingFunctionHelper.GetCardsOnFile(order.CustomerId, TenderType.GiftCard);
                            if (cardsOnFile.Count > 0)
                            {
                                giftCardAbstractWindow.CardsOnFile = cardsOnFile;
                            }
                        }

                        // A cancelled dialog leaves giftCard null, and the check below then
                        // returns false.
                        if (giftCardAbstractWindow.ShowDialog().Value)
                        {
                            giftCard = new GiftCard(giftCardAbstractWindow.CardNumber, giftCardAbstractWindow.ExpirationDate, giftCardAbstractWindow.Track1Data,
                                                        giftCardAbstractWindow.Track2Data, giftCardAbstractWindow.CvvData, giftCardAbstractWindow.SecurityCode);
                        }

                        // A missing gift card service produces null rather than false here, so
                        // balance stays 0 and the flow goes on to display it.
                        if (giftCard == null || _giftCardService?.GetBalance(giftCard, out balance, out serializedData) == false)
                        {
                            return false;
                        }
                        break;
                }

                switch (balanceDisplayType)
                {
                    case BalanceDisplayType.Print:
                        // Printing uses the card number, the balance and the data returned by the
                        // balance lookup.
                        new PrintGiftCardBalanceTask(_paymentPrintHelper, _giftCardService, giftCard.Number, balance, serializedData).Execute();
                        break;

                    case BalanceDisplayType.Display:
                        // The balance is formatted with the "C" currency format of the current
                        // culture. For example, 12.5 shows as 12.50 in a dollar culture.
                        PosClientMessageBox.Show(string.Format(Properties.Resources.GiftCardBalance, balance.ToString("C")), MessageBoxButton.OK);
                        break;

                    case BalanceDisplayType.Both:
                        new PrintGiftCardBalanceTask(_paymentPrintHelper, _giftCardService, giftCard.Number, balance, serializedData).Execute();
                        PosClientMessageBox.Show(string.Format(Properties.Resources.GiftCardBalance, balance.ToString("C")), MessageBoxButton.OK);
                        break;
                }

                return true;
            }
            catch (Exception exception)
            {
                LogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Returns the payment method to use without prompting when the device settings hold
        /// exactly one of the listed single methods. Otherwise it asks the user to pick from the
        /// configured flags and returns null when the user cancels.
        /// </summary>
        private PaymentMethod? GetSelectedPaymentMethod(IPaymentDeviceSettings paymentDeviceModel)
        {
            // A single listed value is used directly. A combination such as CreditCard with
            // DebitCard, or a single method not in this list, goes on to the selection dialog.
            if (paymentDeviceModel.PaymentMethods == PaymentMethod.CreditCard ||
                paymentDeviceModel.PaymentMethods == PaymentMethod.DebitCard ||
                paymentDeviceModel.PaymentMethods == PaymentMethod.CashCard ||
                paymentDeviceModel.PaymentMethods == PaymentMethod.EBTFood ||
                paymentDeviceModel.PaymentMethods == PaymentMethod.EBTCash ||
                paymentDeviceModel.PaymentMethods == PaymentMethod.GiftCard ||
                paymentDeviceModel.PaymentMethods == PaymentMethod.CTLSCreditCard ||
                paymentDeviceModel.PaymentMethods == PaymentMethod.PreAuth)
            {
                return paymentDeviceModel.PaymentMethods;
            }

            // The combined value is expanded into individual PaymentMethod values by GetFlags.
            // None is removed so it never appears as a choice.
            var availablePaymentMethods = paymentDeviceModel.PaymentMethods.GetFlags().Select(o => (PaymentMethod)o).ToList();
            availablePaymentMethods.Remove(PaymentMethod.None);
            var task = new SelectPaymentMethodTask(availablePaymentMethods, paymentDeviceModel);
            // A cancelled selection returns null, which callers treat like None and abort.
            if (task.Execute() == false)
            {
                return null;
            }

            return task.SelectedPaymentMethod;
        }

        /// <summary>
        /// CallerMemberName fills in the calling method, so LogError(exception) called from
        /// VoidPayment logs "PaymentServiceRedirector error in VoidPayment". A message, when given,
        /// comes first on its own line.
        /// </summary>
        private void LogError(Exception exception, string message = null, [CallerMemberName] string callingMethod = "")
        {
            string logMessage = string.IsNullOrEmpty(message)
                ? $"PaymentServiceRedirector error in {callingMethod}"
                : message + Environment.NewLine + $"PaymentServiceRedirector error in {callingMethod}";

            _logger?.LogError(exception, logMessage);
        }

        /// <summary>
        ///     Create a new gift card order and add it to the current order
        /// </summary>
        public int OrderGiftCard(Order order, Item item, GiftCard card, decimal amount, sbyte person)
        {
            // Returns the id from the client's OrderGiftCard call, or -1 when the item has no
            // description or price, the card operation fails, or a cash-out finds no balance.
            // ClientException is logged and then rethrown; every other exception is logged and
            // ends at -1.
            try
            {
                var priceValid = false;
                var description = _orderingFunctionHelper.GetItemDescription(item);
                // An item without a description is never priced, so it fails validation before any
                // card operation runs.
                if (description.Length > 0)
                {
                    // A null price for the order's destination makes the item invalid and the
                    // method returns -1.
                    var price = _orderingFunctionHelper.GetItemPrice(item, order.DestinationId, 0);
                    if (price != null)
                    {
                        priceValid = true;
                    }
                }

                if (priceValid)
                {
                    GiftCardResult giftCardResult = null;
                    PaymentDeviceGiftCardResult paymentDeviceResult = null;
                    // The settings are read once and decide, for each item type, whether the
                    // device or the gift card service performs the operation.
                    IPaymentDeviceSettings currentPaymentDeviceSettings = _paymentDeviceService.GetCurrentPaymentDeviceSettings();
                    switch (item.GiftCardItemType)
                    {
                        case GiftCardItemType.CashOut:
                            //if the payment device is configured, then there is no capture of the card details.  We have to get amount and balance from the PD.
                            if (currentPaymentDeviceSettings != null && currentPaymentDeviceSettings.GiftCardProcessingMode == GiftCardProcessingMode.PaymentDevice)
                            {
                                // The device path sends only the card number it was given. If the
                                // device has no gift card support, ?. leaves the result null and
                                // the method returns -1.
                                paymentDeviceResult = _giftPaymentDeviceService?.GiftCardCashOut(order.Id, card.Number);
                            }
                            else
                            {
                                //if serverless, card.Number should be null, because the client side asset sent it like that.
                                giftCardResult = _giftCardService?.CashOut(card, amount, order);
                            }

                            break;

                        case GiftCardItemType.Issue:
                            //if the payment device is configured, then there is no capture of the card details.  We have to get amount and balance from the PD.
                            if (currentPaymentDeviceSettings != null && currentPaymentDeviceSettings.GiftCardProcessingMode == GiftCardProcessingMode.PaymentDevice)
                            {
                                // Issue activates the card on the device for the requested amount.
                                // The amount and balance in the order then come from the device
                                // reply.
                                paymentDeviceResult = _giftPaymentDeviceService?.GiftCardActivate(order.Id, amount, card.Number);
                            }
                            else
                            {
                                giftCardResult = _giftCardService?.Issue(card, amount, order, false);
                            }

                            break;

                        case GiftCardItemType.Reload:
                            //if the payment device is configured, then there is no capture of the card details.  We have to get amount and balance from the PD.
                            if (currentPaymentDeviceSettings != null && currentPaymentDeviceSettings.GiftCardProcessingMode == GiftCardProcessingMode.PaymentDevice)
                            {
                                // Reload follows the same routing as issue: the device when it
                                // handles gift cards, otherwise the gift card service.
                                paymentDeviceResult = _giftPaymentDeviceService?.GiftCardReload(order.Id, amount, card.Number);
                            }
                            else
                            {
                            //if serverless, card.Number should be null, because the client side asset sent it like that.
                                giftCardResult = _giftCardService?.Reload(card, amount, order, false);
                            }

                            break;

                        default:
                            // Items that are not gift card issue, reload or cash-out get a zero
                            // result with no authorization, so they are still added to the order
                            // with a zero amount.
                            giftCardResult = new GiftCardResult(0.0M, string.Empty, string.Empty, 0.0M, CvvResult.None, null, 0, null, null, null, null);
                            break;
                    }

                    if (paymentDeviceResult != null && paymentDeviceResult.ResultCode == PaymentDeviceResultCode.Success)
                    {
                        // Device results are converted to the service result shape. A cash-out is
                        // stored as a negative amount, so a device cash-out of 15.00 is recorded
                        // as -15.00.
                        giftCardResult = new GiftCardResult(item.GiftCardItemType == GiftCardItemType.CashOut ? -paymentDeviceResult.Amount : paymentDeviceResult.Amount, paymentDeviceResult.AuthorizationCode, paymentDeviceResult.Invoice, paymentDeviceResult.NewBalance, CvvResult.None, string.Empty, 0, string.Empty, string.Empty, string.Empty, paymentDeviceResult.AdditionalData);
                        card = new GiftCard(paymentDeviceResult.MaskedCardNumber, string.Empty, string.Empty, string.Empty); //we only get a masked card number back.  But the order needs to be tagged if balance check requested.  Order tagging is with last 4 digits
                    }

                    if (giftCardResult == null)
                    {
                        // Reached when a service call returned null, or when a device call failed
                        // or returned null and so produced no converted result.
                        return -1;
                    }

                    // A cash-out of a card with nothing on it is stopped here with a message
                    // instead of adding a zero line. A negated zero from the device is still zero.
                    if (item.GiftCardItemType == GiftCardItemType.CashOut && giftCardResult.AuthorizedAmount == 0)
                    {
                        PosClientMessageBox.Show(Properties.Resources.GiftCardCashOutNoBalance, MessageBoxButton.OK);
                        return -1;
                    }
                    //the gift card number passed into this method is already encrypted.  So when we hit the service accessory  ReserveForCardNumberInd is set to false.  Then we encrypt again and call the service.
                    //serverless, the gift card asset will pass all the card details, and when we hit the service accessor, ReserveForCardNumberInd will be set to false, and we encrypt and call the service with encrypted values
                    //ServerLess with PD, the seed value is already in place for the cashout, refund, reload, activate, but will be the card pan for the OrderGiftCard call.  
                    //ServerBased ClientInterface is taken to and encrypting is done, similar to CC it seems.

                    return PosWindowsClient.ClientInterface.OrderGiftCard(order.Id, item.Id, MerchantAccountType.Credit, giftCardResult.AuthorizationCode, giftCardResult.ReferenceNumber, card, card.CVVData, card.SecurityCode, description, giftCardResult.AuthorizedAmount, person, giftCardResult.TerminalTransactionNumber, giftCardResult.AdditionalData);
                }
            }
            catch (Exception exception)
            {
                LogError(exception);
                // Client exceptions are rethrown after logging, so the caller can handle client
                // failures; every other exception falls through to -1.
                if (exception is ClientException)
                {
                    throw;
                }
            }

            return -1;
        }

        /// <summary>
        ///     Gets the proper settings to perform a sale, pre-auth or tender method
        /// </summary>
        /// <param name="order"></param>
        /// <param name="till"></param>
        /// <param name="amount"></param>
        /// <param name="parametersText"></param>
        /// <returns> true for succesfully payment device method, false to cancel it, null if something goes wrong</returns>
        public bool? PaymentDeviceButtonBehavior(Order order, Till till, decimal? amount, string parametersText, out PaymentMethod? selectedPaymentMethod)
        {
            // Set before the try so the out value is defined even when an exception ends the
            // method.
            selectedPaymentMethod = null;
            try
            {
                // The text parameters from the button can select which device settings apply.
                var paymentDeviceModel = _paymentDeviceService.GetCurrentPaymentDeviceSettings(parametersText);
                selectedPaymentMethod = PaymentMethod.None;
                // Method selection runs only when device settings exist and some method is
                // configured. Otherwise the method stays None and the generic tender path below
                // runs with None.
                if (paymentDeviceModel != null && paymentDeviceModel.PaymentMethods > 0)
                {
                    // If the payment has already been pre-authorized, we set the PaymentMethod to CreditCard.
                    var preAuthStatusValue = order.AdditionalData?.GetValue(PaymentDeviceField.PreAuthStatus.ToString());
                    // A pre-authorized order skips the selection prompt and is charged as a credit
                    // card, so the captured pre-auth is completed rather than started again.
                    selectedPaymentMethod = preAuthStatusValue == PreAuthStatus.PreAuthCaptured.ToString() ? PaymentMethod.CreditCard : GetSelectedPaymentMethod(paymentDeviceModel);

                    if (selectedPaymentMethod == null || selectedPaymentMethod == PaymentMethod.None)
                    {
                        // A cancelled selection returns null, meaning the button action was
                        // abandoned rather than failed.
                        return null;
                    }

                    if (selectedPaymentMethod == PaymentMethod.PreAuth)
                    {
                        // A pre-auth ends the button action here with the pre-auth result; no
                        // tender or VAS completion takes place.
                        return ApplyPreAuth(order, till);
                    }

                    if (_paymentDeviceService.IsSelectedPaymentMethodSupported(selectedPaymentMethod) == false)
                    {
                        string selectedPaymentMethodTranslatedName = selectedPaymentMethod.ToString();
                        PosClientMessageBox.Show(string.Format(Properties.Resources.PaymentMethodTypeNotSupported, selectedPaymentMethodTranslatedName));
                        // The method name from ToString is shown to the user as it is, without a
                        // translated name.
                        return null;
                    }
                }

                // A gift card method with device gift processing sells directly on the device and
                // writes the result to the order. Every other case goes through the device tender
                // below.
                if (selectedPaymentMethod == PaymentMethod.GiftCard && _paymentDeviceHelperWrapper.PaymentDeviceSettings?.GiftCardProcessingMode == GiftCardProcessingMode.PaymentDevice)
                {
                    string seed = string.Empty;

                    //for fenletec, allow tender of a gift card if a fenletec card number is entered for the order account
                    var loyaltyProvider = _integrationSettingsFactory?.GetLoyaltyProviderName(PosWindowsClient.ClientInterface).ToLower();
                    if (loyaltyProvider == LoyaltyProvider.Fenletec.ToString().ToLower())
                    {
                        var uiTuple = FenletecHelper.GetUserLookupTuple(order.CustomerAccountNumber);
                        if (uiTuple != null && uiTuple.Mode == UserLookupMode.SingleScanToken)
                        {
                            seed = FenletecHelper.GetGiftCardNumberFromUserLookupTuple(uiTuple); //this value is already in AdditionalData.  But for fenletec we need to check the 2nd part of the tuple to see if there's a fenletec GC number to use instead.
                        }
                    }

                    // The first tender of gift card type is used when the device sale is written
                    // to the order. Without one, the device is never called.
                    var giftCardTender = PosWindowsClient.ClientInterface.Tenders.Where(x => x.Value.Type == TenderType.GiftCard ).Select(x => x.Value).FirstOrDefault();
                    if (giftCardTender == null)
                    {
                        PosClientMessageBox.Show(Properties.Resources.InvalidGiftCardTenderType);
                        _logger.LogError(Properties.Resources.InvalidGiftCardTenderType);
                        return false;
                    }

                    // amount must have a value on this path. A null amount throws
                    // InvalidOperationException, which the catch turns into false.
                    var paymentDeviceResult = _giftPaymentDeviceService.GiftCardSale(order.Id, amount.Value, seed, "");
                    if (paymentDeviceResult == null)
                    {
                        return false;
                    }

                    // The device can return a tip even when the gift card tender forbids tips. In
                    // that case the sale is voided on the device and the method returns false, so
                    // no tip is recorded on a tender that does not allow one.
                    if (paymentDeviceResult.TipAmount != 0M && !giftCardTender.AllowTips)
                    {
                        PosClientMessageBox.Show(Common.Properties.Resources.TenderTipNotAllowed);
                        _logger.LogWarning(Common.Properties.Resources.TenderTipNotAllowed);

                        // Not wrapping this in a RetryHelper, as it may cause a null reference exception.
                        try
                        {
                            _giftPaymentDeviceService.GiftCardVoid(order.Id, paymentDeviceResult.Amount, GiftCardAuditEventType.VoidSale, paymentDeviceResult.AdditionalData);
                        }
                        catch (Exception ex)
                        {
                            // A failed void is logged and the method still returns false.
                            _logger.LogError(ex.ToString(), ex.Message);
                        }

                        return false;
                    }

                    if (paymentDeviceResult.ResultCode == PaymentDeviceResultCode.Success)
                    {
                        var applyGiftCardPaymentInfo = new ApplyGiftCardPaymentInfo(
                            merchantAccountType: MerchantAccountType.Credit,
                            cardNumber: paymentDeviceResult.AccountNumber,
                            cardPresent: true,
                            authorizationCode: paymentDeviceResult.AuthorizationCode,
                            referenceNumber: string.Empty,
                            additionalData: paymentDeviceResult.AdditionalData,
                            balance: paymentDeviceResult.NewBalance,
                            terminalTransactionNumber: 0, processTime: 0, cvv: null, expirationDate: null, securityCode: null);

                        // The payment is applied under the gift card tender found above, with the
                        // till's number. If the write fails, ApplyGiftCardPaymentToOrder voids the
                        // sale.
                        ApplyGiftCardPaymentToOrder(order.Id, giftCardTender.Id, till.Number, paymentDeviceResult, applyGiftCardPaymentInfo);
                    } 
                    else
                    {
                        //if for some reason authorized has succeeded, and something like tip not allowed had failed, we don't want the device controller to show an error message.  Do it in here ourselves.
                        if (!string.IsNullOrEmpty(paymentDeviceResult.Message))
                        {
                            // A declined device sale shows the device's own message when it has
                            // one, then reports false.
                            PosClientMessageBox.Show(paymentDeviceResult.Message);
                        }

                        return false;
                    }
                }
                else
                {
                    // With no amount given, zero is passed to the device tender.
                    var payAmount = amount ?? 0;
                    var savedPreAuthStatus = order.AdditionalData?.GetValue(PaymentDeviceField.PreAuthStatus.ToString());

                    // The VAS step runs before charging only when the device supports it and the
                    // order is not already pre-authorized, since a captured pre-auth is charged
                    // without it.
                    if (_paymentDeviceService.IsImplementAppleVas  && savedPreAuthStatus != PreAuthStatus.PreAuthCaptured.ToString())
                    {
                        if (!AppleVasFlow(order))
                        {
                            _logger?.LogWarning("Apple VAS work flow failed");
                            return false;
                        }

                        // The amount is capped at the order balance. For example, a balance of
                        // 18.00 and a requested 20.00 charges 18.00.
                        payAmount = order.Balance < payAmount ? order.Balance : payAmount;
                    }

                    if (order.Balance > 0)
                    {

                            // The contactless flag is true only when the chosen method is
                            // CTLSCreditCard; the chosen method is passed along as well.
                            var result = _paymentDeviceService.Tender(order, till.Number, payAmount, selectedPaymentMethod == PaymentMethod.CTLSCreditCard, _paymentPrintHelper, _orderingValidationHelper, selectedPaymentMethod);

                            // VAS tokens are cleared after every tender attempt, whatever its
                            // outcome, so they are not reused on a later attempt.
                            _appleVAS?.ClearTokens(order);

                            if (result.SaleRequestStatus == PaymentDeviceSaleRequestStatus.Failure)
                            {
                                // On a failed request, the VAS service is notified with false
                                // before returning false.
                                _logger?.LogWarning("payment trans request failed");

                                CloseAppleVASLoyaltyOrder(order, false);
                                return false;
                            }

                            // The device only read the card. An uncategorised card (CardType.None)
                            // is then tendered as a gift card through the gift card service; any
                            // other card type, or a missing tender, is rejected with a message and
                            // a null result.
                            if (result.SaleRequestStatus == PaymentDeviceSaleRequestStatus.CardDataCapture)
                            {
                                if (result.Tender?.CardType != CardType.None)
                                {
                                    PosClientMessageBox.Show(Properties.Resources.InvalidCardType);
                                    return null;
                                }

                                // The card number and expiry come from the track 2 data read by
                                // the device; data that cannot be parsed stops the tender with a
                                // message.
                                if (!CardHelper.ParseTrack2Data(result.CardTrack2Data, out var cardNumber, out var expiration))
                                {
                                    PosClientMessageBox.Show(Properties.Resources.CannotRecognizeCardData);
                                    return null;
                                }

                                var giftCard = new GiftCard(cardNumber, expiration, null, result.CardTrack2Data);

                                //when the credit card is used as a giftcard
                                if (_giftCardService?.Tender(order, result.Tender, giftCard, result.Amount, 0.0M, till.Number, PrinterHelper.Instance, _paymentPrintHelper) == false)
                                {
                                    return null;
                                }
                            }
                            else if (result.SaleRequestStatus == PaymentDeviceSaleRequestStatus.GiftCardProcessed)
                            {
                                // The device processed a gift card during the tender, so the
                                // result is written under the first gift card tender, just as in
                                // the direct device sale above.
                                var giftCardTender = PosWindowsClient.ClientInterface.Tenders.Where(x => x.Value.Type == TenderType.GiftCard).Select(x => x.Value).FirstOrDefault();
                                var applyGiftCardPaymentInfo = new ApplyGiftCardPaymentInfo(
                                    merchantAccountType: MerchantAccountType.Credit,
                                    cardNumber: result.GiftCardResult.AccountNumber,
                                    cardPresent: true,
                                    authorizationCode: result.GiftCardResult.AuthorizationCode,
                                    referenceNumber: string.Empty,
                                    additionalData: result.GiftCardResult.AdditionalData,
                                    balance: result.GiftCardResult.NewBalance,
                                    terminalTransactionNumber: 0, processTime: 0, cvv: null, expirationDate: null, securityCode: null);

                                ApplyGiftCardPaymentToOrder(order.Id, giftCardTender.Id, till.Number, result.GiftCardResult, applyGiftCardPaymentInfo);
                            }
                    }
                    else
                    {
                        // With a zero or negative balance, the device is still called with a zero
                        // amount; the reply is not used here.
                        var result = _paymentDeviceService.Tender(order, till.Number, 0.0M, selectedPaymentMethod == PaymentMethod.CTLSCreditCard, _paymentPrintHelper, _orderingValidationHelper, selectedPaymentMethod);
                    }                                 
                }

                // Every path that gets this far, including the gift card device sale and
                // card-capture tenders, reports the transaction to the VAS service as successful.
                CloseAppleVASLoyaltyOrder(order, true);

               return true;
            }
            catch (Exception exception)
            {
                LogError(exception);
                return false;
            }
        }

        /// <summary>
        ///     Perfoms a Pre-Auth transaction through the payment device and updates the order additionaldata with the
        ///     result of the operation
        /// </summary>
        /// <param name="order">Current order</param>
        /// <param name="till">Cashier till</param>
        /// <returns> true if Pre-Auth was done successfully, false otherwise</returns>
        private bool ApplyPreAuth(Order order, Till till)
        {
            // On success, the PreAuthStatus flag is written to the order's additional data. Later
            // calls to PaymentDeviceButtonBehavior read it to charge as a credit card and to skip
            // the VAS step.
            try
            {
                var preAuthResult = _paymentDeviceService.PreAuth(order, till);
                if (preAuthResult?.ResultCode == PaymentDeviceResultCode.Success)
                {
                    PosWindowsClient.ClientInterface.SetOrderAdditionalData(order.Id, PaymentDeviceField.PreAuthStatus.ToString(), PreAuthStatus.PreAuthCaptured.ToString());
                }

                // A null result or any other result code returns false, and the order is not
                // marked.
                return preAuthResult?.ResultCode == PaymentDeviceResultCode.Success;
            }
            catch (Exception exception)
            {
                LogError(exception);
                return false;
            }
        }

        /// <summary>
        ///     Sends the order closed notification specified by the result of the transaction
        /// </summary>
        /// <param name="order">Current order</param>
        /// <param name="isTransRequestSuccess">result of the transaction</param>
        private void CloseAppleVASLoyaltyOrder(Order order, bool isTransRequestSuccess)
        {
            // Devices without VAS support get no completion notice, so callers can call this
            // without checking.
            if (!_paymentDeviceService.IsImplementAppleVas)
            {
                return;
            }

            _logger?.LogInformation($"CloseAppleVASLoyaltyOrder: Executing OnTransactionCompleted and isTransRequestSuccess is {isTransRequestSuccess}");
            _appleVAS.OnTransactionCompleted(order, isTransRequestSuccess);
        }

        /// <summary>
        /// Refunds to a gift card using a dialog prefilled with the order balance. Only a negative
        /// amount goes on to a refund, through the device or the gift card service. The result is
        /// written to the order, and the refund is reversed if that write fails.
        /// </summary>
        public bool ProcessGiftCardRefund(Order order, Tender tender, int tillNumber, Window parentWindow)
        {
            Stopwatch sw;

            try
            {
                // Till 0 is rejected before any dialog opens.
                if (tillNumber == 0)
                {
                    return false;
                }

                var cards = _orderingFunctionHelper.GetCardsOnFile(order.CustomerId, TenderType.GiftCard);
                // For a refund order the balance is negative, for example -15.00. The base amount
                // is locked, and tips and CVV are hidden.
                var giftCardWindow = new GiftCardWindow(_giftCardService, _orderingFunctionHelper, _orderingValidationHelper, _paymentDeviceService)
                {
                    AllowTips = false,
                    AreVoiceApprovalsSupported = _creditCardService?.AreVoiceApprovalsSupported ?? false,
                    CanEditBaseAmount = false,
                    IsTrack2Required = _creditCardService?.IsTrack2Required ?? false,
                    OrderBalance = order.Balance,
                    OrderTotal = order.Balance,
                    Owner = parentWindow,
                    PaymentAmount = order.Balance,
                    ShowCVV = false
                };

                if (cards?.Count > 0)
                {
                    giftCardWindow.CardsOnFile = cards;
                }

                if (!giftCardWindow.ShowDialog().Value)
                {
                    return false;
                }

                // Zero and positive amounts both return true without refunding anything; only a
                // negative amount such as -15.00 reaches the refund branch.
                if (giftCardWindow.PaymentAmount == 0.0M)
                {
                    return true;
                }
                else if (giftCardWindow.PaymentAmount >= 0.0M)
                {
                    return true;
                }
                else
                {
                    sw = Stopwatch.StartNew();
                    ApplyGiftCardPaymentInfo paymentInfo = null;
                    var authorizedAmount = 0.0M;

                    if (_paymentDeviceHelperWrapper.PaymentDeviceSettings?.GiftCardProcessingMode == GiftCardProcessingMode.PaymentDevice)
                    {
                        sw.Stop();
                        // The device is sent the negative dialog amount and the card number typed
                        // or picked in the dialog.
                        var paymentDeviceResult = _giftPaymentDeviceService.GiftCardRefund(order.Id, giftCardWindow.PaymentAmount, giftCardWindow.CardNumber);
                        if (paymentDeviceResult != null && paymentDeviceResult.ResultCode == PaymentDeviceResultCode.Success)
                        {
                            // The recorded amount is forced negative whatever sign the device
                            // returns. For example, 15.00 becomes -15.00 and -15.00 stays as it
                            // is.
                            authorizedAmount = paymentDeviceResult.Amount > 0 ? -paymentDeviceResult.Amount : paymentDeviceResult.Amount;  //forcing this to negative.  Not sure if the PD will always do it.
                            paymentInfo = new ApplyGiftCardPaymentInfo(
                                merchantAccountType: MerchantAccountType.Credit,
                                cardNumber: paymentDeviceResult.AccountNumber,
                                cardPresent: true,
                                authorizationCode: paymentDeviceResult.AuthorizationCode,
                                referenceNumber: string.Empty,
                                additionalData: paymentDeviceResult.AdditionalData,
                                balance: paymentDeviceResult.NewBalance,
                                terminalTransactionNumber: 0, processTime: 0, cvv: null, expirationDate: null, securityCode: null);

                            // If the order write fails, the device refund is voided as a refund of
                            // the same gift card amount, using the device's additional data.
                            return ApplyGiftCardRefundOnOrder(order, tender, tillNumber, sw, paymentInfo, authorizedAmount,
                                () => 
                                {
                                    //void the gift card in the payment device.
                                    _paymentDeviceService.Void(order.Id, true, giftCardWindow.PaymentAmount, 0.0M, PaymentType.GiftCard, paymentDeviceResult.AdditionalData);
                                }
                            );
                        }

                        // A failed or missing device refund leaves the order untouched and returns
                        // false.
                        return false;
                    }

                    var card = new GiftCard(giftCardWindow.CardNumber, giftCardWindow.ExpirationDate, giftCardWindow.Track1Data, giftCardWindow.Track2Data, giftCardWindow.CvvData, giftCardWindow.SecurityCode);
                    // The stopwatch started before this call times the service refund, and the
                    // time is stored as the payment's process time.
                    var giftCardRefundResult = _giftCardService?.Refund(card, giftCardWindow.PaymentAmount, order);
                    sw.Stop();

                    if (giftCardRefundResult == null)
                    {
                        // A null result covers both a refusal and a missing gift card service.
                        return false;
                    }

                    authorizedAmount = giftCardRefundResult.AuthorizedAmount;
                    var additionalData = new NameValuePairs();
                    // The refund's additional data is copied entry by entry into a new collection
                    // for the order payment.
                    foreach (var nameValue in giftCardRefundResult.AdditionalData)
                    {
                        additionalData.Add(nameValue.Name, nameValue.Value);
                    }

                    // Card presence is derived from whether the card has track data, so a keyed
                    // card is recorded as not present.
                    paymentInfo = new ApplyGiftCardPaymentInfo(
                        MerchantAccountType.Credit,
                        card.Number,
                        card.HasTrackData(),
                        giftCardRefundResult.AuthorizationCode,
                        giftCardRefundResult.ReferenceNumber,
                        additionalData,
                        giftCardRefundResult.Balance,
                        giftCardRefundResult.TerminalTransactionNumber,
                        (int)sw.ElapsedMilliseconds,
                        card.CVVData,
                        card.Expiration,
                        card.SecurityCode);

                    // If the order write fails, a GiftCardPayment with id 0 is rebuilt from the
                    // refund result and voided through the gift card service, which reverses the
                    // refund with the processor.
                    return ApplyGiftCardRefundOnOrder(order, tender, tillNumber, sw, paymentInfo, authorizedAmount,
                        () =>
                        {   
                            //void the gift card in the payment service db.
                            var payment = new GiftCardPayment(
                                    id: 0,
                                    tenderId: tender.Id,
                                    tillNumber: tillNumber,
                                    amount: giftCardRefundResult.AuthorizedAmount,
                                    tipAmount: 0M,
                                    authorizationCode: giftCardRefundResult.AuthorizationCode,
                                    referenceNumber: giftCardRefundResult.ReferenceNumber,
                                    businessDate: PosWindowsClient.ClientInterface.BusinessDate,
                                    paymentTime: DateTime.UtcNow,
                                    cardNumber: card.Number,
                                    balanceRemaining: giftCardRefundResult.Balance,
                                    employeeId: PosWindowsClient.ClientInterface.CurrentEmployeeId,
                                    accountType: MerchantAccountType.Credit,
                                    cardPresent: card.HasTrackData(),
                                    processTime: (int)sw.ElapsedMilliseconds,
                                    additionalData: giftCardRefundResult.AdditionalData,
                                    cvv: card.CVVData,
                                    expirationDate: card.Expiration,
                                    securityCode: card.SecurityCode,
                                    source: PaymentSource.ExternalProcessor
                                    );

                            _giftCardService?.Void(payment, order, tillNumber);
                        } 
                        
                    );
                }
            }
            catch (Exception exception)
            {
                LogError(exception);
                return false;
            }
        }

        public bool RefundThroughPaymentDevice(Order order, int tillNumber, Window parentWindow)
        {
            try
            {
                // Till 0 is rejected before the user is asked anything.
                if (tillNumber == 0)
                {
                    return false;
                }

                PaymentType? paymentType = null;

                // When refund-without-card suppresses the prompt, paymentType stays null and the
                // device refund decides the type itself. A user who cancels the payment type
                // prompt gets false.
                if (!SuppressPaymentTypeForRefundWithoutCard(order) && _paymentDeviceService?.GetPaymentTypeForRefund(out paymentType) == false)
                {
                    return false;
                }

                var currentPaymentDeviceSettings = _paymentDeviceService?.GetCurrentPaymentDeviceSettings();

                // Checks if the gift card must be processed through PAX
                PaymentMethod? selectedPaymentMethod = PaymentMethod.None;
                // For the device model compared here, the user picks a method from the configured
                // flags and the whole order balance is refunded with that method.
                if (currentPaymentDeviceSettings?.Model == PaymentDeviceModel.PaxPosLink.ToString() && currentPaymentDeviceSettings != null && currentPaymentDeviceSettings.PaymentMethods > 0)
                {
                    selectedPaymentMethod = GetSelectedPaymentMethod(currentPaymentDeviceSettings);

                    if (selectedPaymentMethod == null || selectedPaymentMethod == PaymentMethod.None)
                    {
                        return false;
                    }

                    // A null device service counts as a failed refund here.
                    if ((_paymentDeviceService?.Refund(order, tillNumber, order.Balance, selectedPaymentMethod, _paymentPrintHelper) ?? false) == false)
                    {
                        return false;
                    }
                }

                // Local giftcard
                else if ((currentPaymentDeviceSettings?.GiftCardProcessingMode == GiftCardProcessingMode.PosApp) && paymentType == PaymentType.GiftCard)
                {
                    // A local gift card refund (PosApp mode with GiftCard chosen) needs a gift
                    // card tender to record against; without one the refund is refused.
                    var giftCardTender = PosWindowsClient.ClientInterface.Tenders.Where(x => x.Value.Type == TenderType.GiftCard).Select(x => x.Value).FirstOrDefault();
                    if (giftCardTender == null)
                    {
                        return false;
                    }

                    // The local refund opens the gift card dialog with the caller's window as
                    // owner.
                    if (ProcessGiftCardRefund(order, giftCardTender, tillNumber, parentWindow) == false)
                    {
                        return false;
                    }
                }
                else if ((_paymentDeviceService?.Refund(order, tillNumber, order.Balance, paymentType, _paymentPrintHelper) ?? false) == false)
                {
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                LogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Voids one payment, routed first by tender type and then by payment source. Tender types
        /// other than credit, debit, gift card and EBT return true without any action. An unknown
        /// source throws, and the exception is caught and returned as false.
        /// </summary>
        public bool VoidPayment(Order order, Tender tender, IPayment payment, int tillNumber)
        {
            try
            {
                if (tender.Type == TenderType.CreditCard)
                {
                    var creditCardPayment = (CreditCardPayment)payment;
                    switch (payment.Source)
                    {
                        case PaymentSource.ExternalProcessor:
                            // Only authorizing tenders are voided with the processor;
                            // non-authorizing external payments count as voided.
                            if (tender.RequiresAuthorization && _creditCardService.Void(creditCardPayment, order) == false)
                            {
                                return false;
                            }

                            break;

                        case PaymentSource.PaymentDevice:
                            // Refund-without-card rules can turn the void into a refund or skip
                            // it. Failure aborts. Refund runs a device refund and flags the order.
                            // Any other value except None ends the case without a device void.
                            var authorizationType = CheckTransactionOptions(order, payment);
                            if (authorizationType == RefundVoidTransactionType.Failure)
                            {
                                return false;
                            }

                            if (authorizationType == RefundVoidTransactionType.Refund)
                            {
                                if (RefundThroughPaymentDevice(order, tillNumber, null))
                                {
                                    // The flag is set on the local order object only after the
                                    // refund succeeds.
                                    order.SetAdditionalDataValue(PaymentDeviceField.IsRefundWithoutCardTransaction.ToString(), true.ToString());
                                    return true;
                                }

                                return false;
                            }

                            if (authorizationType != RefundVoidTransactionType.None)
                            {
                                break;
                            }

                            // The void is sent as a refund when the order is a refund or, with
                            // refund-without-card enabled, when the payment itself is a refund.
                            var isRefund = IsRefundPayment(order, payment);
                            if (_paymentDeviceService.Void(
                                    order.Id, 
                                    isRefund, 
                                    payment.Amount, 
                                    payment.TipAmount, 
                                    payment.Type, 
                                    creditCardPayment.AdditionalData) == false)
                            {
                                return false;
                            }
                            break;

                        case PaymentSource.PayAtTable:
                            // Pay-at-table payments follow the same refund-without-card decision
                            // as device payments before the listener is asked to void.
                            var deviceListenerAuthorizationType = CheckTransactionOptions(order, payment);
                            if (deviceListenerAuthorizationType == RefundVoidTransactionType.Failure)
                            {
                                return false;
                            }

                            if (deviceListenerAuthorizationType == RefundVoidTransactionType.Refund)
                            {
                                if (RefundThroughPaymentDevice(order, tillNumber, null))
                                {
                                    order.SetAdditionalDataValue(PaymentDeviceField.IsRefundWithoutCardTransaction.ToString(), true.ToString());
                                    return true;
                                }

                                return false;
                            }

                            if (deviceListenerAuthorizationType != RefundVoidTransactionType.None)
                            {
                                break;
                            }

                            if (creditCardPayment.AdditionalData == null)
                            {
                                creditCardPayment.AdditionalData = new NameValuePairs();
                            }

                            // The listener identifies the transaction by these three keys: the
                            // payment's reference number, its acquirer reference data, and the
                            // order id as text.
                            creditCardPayment.AdditionalData.SetPayAtTableNumber(creditCardPayment.ReferenceNumber);
                            creditCardPayment.AdditionalData.SetOriginTransactionId(creditCardPayment.AcquirerReferenceData);
                            creditCardPayment.AdditionalData.SetOrderId(order.Id.ToString());

                            var @void = new VoidPayload
                            {
                                AdditionalData = creditCardPayment.AdditionalData,
                                Amount = payment.Amount,
                                IsRefund = IsRefundPayment(order, payment),
                                OrderId = order.Id,
                                TipAmount = payment.TipAmount
                            };
                            // Voiding goes through the listener, not the device service; a false
                            // reply aborts.
                            if (_paymentDeviceListenerService.Void(@void, payment.Type) == false)
                            {
                                return false;
                            }
                            break;

                        default:
                            throw new NotImplementedException();
                    }
                }

                if (tender.Type == TenderType.Debit)
                {
                    var debitPayment = (DebitPayment)payment;
                    switch (payment.Source)
                    {
                        case PaymentSource.PaymentDevice:
                            // Debit voids use only the order's refund flag, not the per-payment
                            // refund check used for credit cards.
                            if (_paymentDeviceService.Void(order.Id, order.Refund, payment.Amount, payment.TipAmount, payment.Type, debitPayment.AdditionalData) == false)
                            {
                                return false;
                            }
                            break;

                        case PaymentSource.PayAtTable:
                            // Pay-at-table debit voids go through the device service, with an
                            // empty collection created first so the call never receives null.
                            if (debitPayment.AdditionalData == null)
                            {
                                debitPayment.AdditionalData = new NameValuePairs();
                            }

                            if (_paymentDeviceService.Void(order.Id, order.Refund, payment.Amount, payment.TipAmount, payment.Type, debitPayment.AdditionalData) == false)
                            {
                                return false;
                            }
                            break;

                        default:
                            throw new NotImplementedException();
                    }
                }

                if (tender.Type == TenderType.GiftCard)
                {
                    var giftCardPayment = (GiftCardPayment)payment;
                    switch (payment.Source)
                    {
                        case PaymentSource.ExternalProcessor:
                            // A missing gift card service produces null rather than false, so the
                            // void counts as done.
                            if (tender.RequiresAuthorization && _giftCardService?.Void(giftCardPayment, order, tillNumber) == false)
                            {
                                return false;
                            }

                            break;

                        case PaymentSource.PaymentDevice:
                            // Device and pay-at-table gift card payments are both voided on the
                            // gift card device interface as a voided sale.
                            if (_giftPaymentDeviceService.GiftCardVoid(order.Id, payment.Amount, GiftCardAuditEventType.VoidSale, payment.AdditionalData) == false)
                            {
                                return false;
                            }

                            break;

                        case PaymentSource.PayAtTable:
                            if (_giftPaymentDeviceService.GiftCardVoid(order.Id, payment.Amount, GiftCardAuditEventType.VoidSale, payment.AdditionalData) == false)
                            {
                                return false;
                            }

                            break;

                        default:
                            throw new NotImplementedException();
                    }
                }

                if (tender.Type == TenderType.Ebt)
                {
                    var ebtCardPayment = (EbtCardPayment)payment;
                    // EBT payments are voided on the device whatever their source, using the
                    // order's refund flag.
                    if (_paymentDeviceService.Void(order.Id, order.Refund, payment.Amount, payment.TipAmount, payment.Type, ebtCardPayment.AdditionalData) == false)
                    {
                        return false;
                    }
                }

               return true;
            }
            catch (Exception exception)
            {
                LogError(exception);
                return false;
            }
        }

        public bool CheckForDonationRoundUp(Order order)
        {
            // Donation round-up is decided entirely by the payment device service.
            return _paymentDeviceService.CheckForDonationRoundUp(order);
        }

        /// <summary>
        /// Executes Apple VAS work flow.
        /// After this method, your payment flow will be able to call Payment Device APIs for Payments and Refunds.
        /// </summary>
        /// <param name="order">Current order</param>
        /// <returns>true if tokens are successefully added to order, false otherwise</returns>
        private bool AppleVasFlow(Order order)
        {
            // With no VAS service, vas is null, the pattern does not match and the flow counts as
            // successful.
            var vas = _appleVAS?.Process(order);
            // Only Failure and ConnectionLost stop the payment and show the service's message;
            // every other result code lets the tender go ahead.
            if (vas?.ResultCode is PaymentDeviceResultCode.Failure or PaymentDeviceResultCode.ConnectionLost)
            {
                PosClientMessageBox.Show(vas.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method determines the RefundVoidTransactionType based on the RefundWithoutCard settings and the setting value of IsNonCashAdjustmentEnabled field.
        /// </summary>
        /// <param name="order"></param>
        /// <param name="payment"></param>
        protected RefundVoidTransactionType CheckTransactionOptions(Order order, IPayment payment)
        {
            // None is returned when the refund-without-card service is missing or disabled, which
            // makes VoidPayment do a normal void.
            var refundWithoutCardOption = RefundVoidTransactionType.None;
            if (_refundWithoutCardPaymentService?.IsRefundWithoutCardEnabled == true)
            {
                // The non-cash adjustment flag is read from the current device client when it
                // exposes those settings; otherwise it is false.
                var isNonCashAdjustmentEnabled = (_paymentDeviceHelperWrapper.CurrentPaymentDeviceClient as INonCashAdjustmentSettings)?.IsNonCashAdjustmentEnabled == true;
                refundWithoutCardOption = _refundWithoutCardPaymentService.GetRefundWithoutCardTransactionType(order, payment, isNonCashAdjustmentEnabled);
            }
            return refundWithoutCardOption;
        }

        private bool SuppressPaymentTypeForRefundWithoutCard(Order order)
        {
            // Suppression applies only when refund-without-card is enabled and the service reports
            // it for this order; a missing service never suppresses.
            return _refundWithoutCardPaymentService?.IsRefundWithoutCardEnabled == true
                && _refundWithoutCardPaymentService.SuppressPaymentTypeForRefundWithoutCard(order);
        }

        /// <summary>
        /// Determines if the payment is a refund. If the order is a refund or the payment is a refund return true.
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        private bool IsRefundPayment(Order order, IPayment payment)
        {
            // if refund without card feature is enabled and payment is a refund, or the order is a refund
            if (_refundWithoutCardPaymentService?.IsRefundWithoutCardEnabled == true)
            {
                // With the feature enabled, a refund-flagged payment is voided as a refund even on
                // a sale order. With it disabled, only the order's own refund flag counts.
                return _refundWithoutCardPaymentService.IsRefundPayment(payment) || order.Refund;
            }
            return order.Refund;
        }
    }
}
