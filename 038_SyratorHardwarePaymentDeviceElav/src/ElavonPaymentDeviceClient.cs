/*
 * Adapts the generic payment-device client contract to an Elavon device. Each supported request
 * has its parts null-checked and its device cast to a unified interface. The call is then
 * forwarded together with the current order from OrderController and with values that
 * PaymentDevicePacker pulls from the request's additional data. Card sales, refunds, sale voids
 * and gift refunds, sales and sale voids pass the device's receipt text to ProcessPrintData, which
 * prints draft copies. Sale voids are retried while the device answers Timeout, pausing through
 * the overridable Wait between attempts, and operations the device does not offer throw
 * NotSupportedException.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon
{
    using System;
    using System.Collections.Generic;
    using Syrator;
    using Syrator.Hardware.PaymentDevice.Core;
    using Syrator.Hardware.PaymentDevice.Elavon.Properties;
    using Syrator.Services;
    using Microsoft.Extensions.Logging;
    using Payment.Common;
    using Pos.Groups;
    using Pos.Ordering;
    using Pos.Settings;
    using Pos.State;
    using Pos.State.Ordering;
    using Pos.Utilities;
    using Pos.Windows;
    using Pos.Windows.Interfaces;
    using Order = Pos.State.Order;

    /// <summary>
    /// Serves both the card contract inherited from PaymentDeviceClient and the gift-card contract;
    /// both halves share ProcessPrintData and the base class's Settings and Print.
    /// </summary>
    public class ElavonPaymentDeviceClient : PaymentDeviceClient, IGiftCardPaymentDeviceClient
    {
        /// <summary>
        /// Counts retries after the first void attempt, so VoidWithRetries calls the device at most
        /// six times.
        /// </summary>
        internal const int RETRY_LIMIT = 5;
        /// <summary>
        /// Milliseconds slept after each timed-out void attempt, the sixth included, so six
        /// timeouts in a row add 30 seconds of sleep on top of the device calls.
        /// </summary>
        internal const int RETRY_INTERVAL = 5000;
        private ILogger _logger;

        public ElavonPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService)
            :base(clientInterface, locationSettings, orderingPrintService)
        {
            // LogInformation uses a null-conditional call on this logger, so a null logger only
            // silences logging.
            _logger = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true).CreateLogger(typeof(ElavonPaymentDeviceClient));
        }

        public override PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
        {
            // Validates the request and its parts; the device is not contacted here.
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            return null;
        }

        public override PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // BeginSession needs the concrete ElavonPaymentDevice, so any other device type fails
            // the cast with InvalidCastException; only the result code is carried over, with no
            // message.
            return new PaymentDeviceBeginSessionResult(((ElavonPaymentDevice)request.PaymentDevice).BeginSession(null).ResultCode, (string)null);
        }

        public override PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceCaptureCardDataResult CaptureCardData(PaymentDeviceCaptureCardDataRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // An empty packager's property bag is sent as input, and the device's result data is
            // wrapped in a second packager so fields can be unpacked by key.
            var result = request.PaymentDevice.CaptureCardData(new PaymentDevicePackager().PropertyBag);
            var captureCardDataPackager = new PaymentDevicePackager(result.ResultData);

            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                // The value unpacked from TokenizedCardNumber is handed back to the caller under
                // the AccountNumber key.
                var cardNumber = captureCardDataPackager.Unpack<string>(PaymentDeviceField.TokenizedCardNumber);

                NameValuePairs outputData = new NameValuePairs()
                {
                    { PaymentDeviceField.AccountNumber.ToString(), cardNumber },
                };

                return new PaymentDeviceCaptureCardDataResult(result.ResultCode, outputData);
            }
            else
            {
                // Every non-success code, Timeout included, becomes Error with no data, so the
                // caller cannot tell why capture did not succeed.
                return new PaymentDeviceCaptureCardDataResult(PaymentDeviceResultCode.Error, additionalData: null);
            }
        }

        public override PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
        {
            ((ElavonPaymentDevice)request.PaymentDevice).Initialize(Settings, ClientInterface);
            // Success is reported whenever the device's Initialize returns without throwing.
            return new PaymentDeviceInitializeResult(PaymentDeviceResultCode.Success, (string)null);
        }

        private void LogInformation(string orderId, string message)
        {
            long id;
            // Example: orderId "123" parses, so the prefix becomes "[123==" plus the id encoded by
            // OrderIdHelper plus "]"; a null or non-numeric id fails TryParse and leaves the
            // prefix empty.
            string idString = long.TryParse(orderId, out id)
                ? "[" + orderId + "==" + OrderIdHelper.ToString(id, new GroupSettings { EncodeOrderIds = true }) + "]"
                : string.Empty;

            _logger?.LogInformation($"Elavon {idString}: {message}{Environment.NewLine}");
        }

        public override PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
        {
            throw new NotSupportedException();
        }

        private void ProcessPrintData(string printData)
        {
            // Null, empty or whitespace-only print data prints nothing.
            if (!string.IsNullOrWhiteSpace(printData))
            {
                // Splitting on Environment.NewLine with RemoveEmptyEntries drops blank lines sent
                // by the device.
                var printLines = printData.Split(new [] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                // Each copy is laid out as the receipt title, a blank line, the device's lines, a
                // blank line, then the copy label passed in.
                Func<string, List<string>> AnnotatePrintData = i =>
                {
                    var result = new List<string>() { Resources.TransactionReceipt, string.Empty };
                    result.AddRange(printLines);
                    result.Add(string.Empty);
                    result.Add(i);
                    return result;
                };

                // Copies are numbered from 1 up to the configured DraftCopies; a setting of zero
                // or less prints nothing.
                for (int i = 1; i <= Settings.Options.Printing.Credit.DraftCopies; i++)
                {
                    // The copy label is right-aligned in 27 characters; a longer label is left as
                    // is, not cut.
                    List<string> message = AnnotatePrintData(GetDraftTextCopy(i).PadLeft(27));
                    Print(message);
                }
            }
        }

        public override PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            IUnifiedPaymentDevice unifiedPaymentDevice = (IUnifiedPaymentDevice)request.PaymentDevice;
            // The order comes from OrderController's current order, not from the request, so this
            // must run while the order being refunded is current.
            var order = OrderController.GetCurrent();

            var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            var manualEntry = PaymentDevicePacker.GetUseManualEntry(request.AdditionalData);
            var result = unifiedPaymentDevice.Refund(order, paymentType, request.Amount, manualEntry);
            // The receipt is printed whatever the result code is, before the result is returned.
            ProcessPrintData(result.PrintData);
            return result;
        }

        public override PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            IUnifiedPaymentDevice unifiedPaymentDevice = (IUnifiedPaymentDevice)request.PaymentDevice;
            var order = OrderController.GetCurrent();

            var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            var manualEntry = PaymentDevicePacker.GetUseManualEntry(request.AdditionalData);
            // Same flow as Refund: current order, payment type and manual-entry flag from
            // additional data, then the receipt is printed.
            var result = unifiedPaymentDevice.Sale(order, paymentType, request.Amount, manualEntry);
            ProcessPrintData(result.PrintData);
            return result;
        }

        public override PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request)
        {
            // Reports success with a zero and empty data without contacting the device.
            return new PaymentDeviceSummarizeBatchResult(PaymentDeviceResultCode.Success, 0, new NameValuePairs());
        }

        public override PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request)
        {
            // Reports success without contacting the device.
            return new PaymentDeviceVerifyRegistrationResult(PaymentDeviceResultCode.Success, null);
        }

        public override PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            IUnifiedPaymentDevice unifiedPaymentDevice = (IUnifiedPaymentDevice)request.PaymentDevice;

            // Refund voids run once through VoidRefund, with no retries and no receipt printing.
            if (request.IsRefund)
            {
                return VoidRefund(unifiedPaymentDevice, request);
            }

            // Sale voids go through the retry loop, and only the last attempt's print data is
            // printed.
            PaymentDeviceVoidResult result = VoidWithRetries(OrderController.GetCurrent(), unifiedPaymentDevice, request);
            ProcessPrintData(result.PrintData);
            return result;
        }

        private static PaymentDeviceVoidResult VoidRefund(IUnifiedPaymentDevice elavonPaymentDevice, PaymentDeviceVoidRequest request)
        {
            var orderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);
            var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            var accountNumber = PaymentDevicePacker.GetAccountNumber(request.AdditionalData);
            var expirationDate = PaymentDevicePacker.GetExpirationDate(request.AdditionalData);
            var referenceNumber = PaymentDevicePacker.GetReferenceNumber(request.AdditionalData);
            // The original refund reference is read straight from additional data under the
            // RefundIdRef key.
            var originalRefnum = request.AdditionalData.GetValue(PaymentDeviceField.RefundIdRef.ToString());
            // The tip is added to the voided amount: Amount 20.00 with TipAmount 3.00 sends 23.00.
            decimal totalPayment = request.Amount + request.TipAmount;

            return elavonPaymentDevice.VoidRefund(orderId, paymentType, totalPayment, accountNumber, expirationDate, referenceNumber, originalRefnum);
        }

        /// <summary>
        /// Internal and paired with the virtual Wait so the retry loop can be driven without real
        /// delays.
        /// </summary>
        internal PaymentDeviceVoidResult VoidWithRetries(Order order, IUnifiedPaymentDevice elavonPaymentDevice, PaymentDeviceVoidRequest request)
        {
            var orderId = PaymentDevicePacker.GetOrderId(request.AdditionalData);
            var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            var accountNumber = PaymentDevicePacker.GetAccountNumber(request.AdditionalData);
            var expirationDate = PaymentDevicePacker.GetExpirationDate(request.AdditionalData);
            // The sale's reference (field 7), which the additional-data builder keeps under PartialCardNumber.
            var referenceNumber = request.AdditionalData.GetValue(PaymentDeviceField.PartialCardNumber.ToString());
            // The retrieval reference is read straight from additional data under the
            // RetrievalRefNum key.
            var retrievalReferenceNumber = request.AdditionalData.GetValue(PaymentDeviceField.RetrievalRefNum.ToString());

            PaymentDeviceVoidResult result = null;
            var retryCounter = 0;
            bool isRetryNeeded = true;
            decimal totalPayment = request.Amount + request.TipAmount;

            // Example: timeouts on attempts 1 and 2 and success on 3 give three device calls and
            // two waits; constant timeouts end after attempt 6 and return that Timeout result.
            while (retryCounter < (RETRY_LIMIT + 1) && isRetryNeeded)
            {
                retryCounter++;

                var info = string.Format("Void attempt #{0}", retryCounter);
                this.LogInformation(orderId, info);

                result = elavonPaymentDevice.Void(order, paymentType, totalPayment, accountNumber, expirationDate, referenceNumber, retrievalReferenceNumber);

                // Only Timeout triggers a retry; a null result or any other code ends the loop and
                // is returned as is.
                isRetryNeeded = result != null && result.ResultCode == PaymentDeviceResultCode.Timeout;

                if (isRetryNeeded)
                {
                    this.Wait();
                }
            }

            return result;
        }

        protected virtual void Wait()
        {
            // Blocks the calling thread for RETRY_INTERVAL milliseconds.
            System.Threading.Thread.Sleep(ElavonPaymentDeviceClient.RETRY_INTERVAL);
        }

        #region Gift Functions

        public PaymentDeviceGiftCardResult Activate(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.GiftPaymentDevice, nameof(request.GiftPaymentDevice));

            // Gift calls cast to IUnifiedGiftCardPaymentDevice, so any other device type throws
            // InvalidCastException.
            var unifiedPaymentDevice = (IUnifiedGiftCardPaymentDevice)request.GiftPaymentDevice;
            var order = OrderController.GetCurrent();

            // Activation maps to the device's issue call; no receipt is printed.
            return unifiedPaymentDevice.GiftCardIssue(order, request.GiftCardNumber, request.Amount);
        }

        public PaymentDeviceGiftCardResult Adjust(PaymentDeviceGiftCardRequest request)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceGiftCardResult CashOut(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            var unifiedPaymentDevice = (IUnifiedGiftCardPaymentDevice)request.GiftPaymentDevice;
            var order = OrderController.GetCurrent();

            // Only the card number is sent; the request's amount is not passed.
            return unifiedPaymentDevice.GiftCardCashOut(order, request.GiftCardNumber);
        }

        public PaymentDeviceGiftCardResult CheckBalance(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.GiftPaymentDevice, nameof(request.GiftPaymentDevice));

            var unifiedPaymentDevice = (IUnifiedGiftCardPaymentDevice)request.GiftPaymentDevice;
            var order = OrderController.GetCurrent();

            return unifiedPaymentDevice.GiftCardCheckBalance(order, request.GiftCardNumber);
        }

        public PaymentDeviceGiftCardResult Refund(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.GiftPaymentDevice, nameof(request.GiftPaymentDevice));

            var unifiedPaymentDevice = (IUnifiedGiftCardPaymentDevice)request.GiftPaymentDevice;
            var order = OrderController.GetCurrent();

            // The amount is negated before the device call: 15.00 becomes -15.00.
            var refundAmount = request.Amount * -1;

            var result = unifiedPaymentDevice.GiftCardRefund(order, request.GiftCardNumber, refundAmount);
            ProcessPrintData(result.PrintData);
            return result;
        }

        public PaymentDeviceGiftCardResult Reload(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.GiftPaymentDevice, nameof(request.GiftPaymentDevice));

            var unifiedPaymentDevice = (IUnifiedGiftCardPaymentDevice)request.GiftPaymentDevice;
            var order = OrderController.GetCurrent();

            // Reload passes the amount as given and prints no receipt.
            return unifiedPaymentDevice.GiftCardReload(order, request.GiftCardNumber, request.Amount);
        }

        public PaymentDeviceGiftCardResult Sale(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.GiftPaymentDevice, nameof(request.GiftPaymentDevice));

            var unifiedPaymentDevice = (IUnifiedGiftCardPaymentDevice)request.GiftPaymentDevice;
            var order = OrderController.GetCurrent();

            var useManualEntry = PaymentDevicePacker.GetUseManualEntry(request.AdditionalData);

            // The gift sale passes the card number and amount, then prints the device's receipt.
            var result = unifiedPaymentDevice.GiftCardSale(order, request.GiftCardNumber, request.Amount);
            ProcessPrintData(result.PrintData);
            return result;
        }

        public PaymentDeviceGiftCardResult Void(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, nameof(request));
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            var unifiedPaymentDevice = (IUnifiedGiftCardPaymentDevice)request.GiftPaymentDevice;
            var order = OrderController.GetCurrent();

            var referenceNumber = PaymentDevicePacker.GetReferenceNumber(request.AdditionalData);
            var accountNumber = PaymentDevicePacker.GetAccountNumber(request.AdditionalData);

            // The command read from additional data picks which device void runs.
            var voidCommand = GetValue(request.AdditionalData, PaymentDeviceField.GiftCardVoidCommand);

            if (!string.IsNullOrWhiteSpace(voidCommand))
            {
                switch (voidCommand)
                {
                    case GiftTransactionData.Command.VoidIssue:
                        // Voids an issue with the request amount as given; no receipt is printed.
                        return unifiedPaymentDevice.GiftCardVoidIssue(order, accountNumber, request.Amount, referenceNumber);

                    case GiftTransactionData.Command.VoidReload:
                        return unifiedPaymentDevice.GiftCardVoidReload(order, accountNumber, request.Amount, referenceNumber);

                    case GiftTransactionData.Command.VoidCashOut:
                        // A cash-out void runs the device's sale void with the absolute amount:
                        // -10.00 becomes 10.00.
                        return unifiedPaymentDevice.GiftCardVoidSale(order, accountNumber, Math.Abs(request.Amount), referenceNumber);

                    case GiftTransactionData.Command.VoidSale:
                        // Of the four commands, only VoidSale prints a receipt.
                        var result = unifiedPaymentDevice.GiftCardVoidSale(order, accountNumber, request.Amount, referenceNumber);
                        ProcessPrintData(result.PrintData);
                        return result;
                }
            }

            // A blank or unrecognized command returns null without contacting the device.
            return null;
        }

        #endregion
    }
}
