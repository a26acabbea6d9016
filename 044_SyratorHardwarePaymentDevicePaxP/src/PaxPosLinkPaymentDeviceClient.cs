/*
 * Turns each generic payment-device request from the POS into a property bag of PaymentDeviceField
 * entries, calls the matching IPaymentDevice operation, and converts the device reply into the
 * typed result the POS expects. Device settings for the current terminal are loaded once in the
 * constructor and later supply the network address, port and tip prompt to Initialize. The factory
 * is kept for ProcessPrintData, which reads credit card options on each call. Successful Sale,
 * Refund and Adjust replies go through UnpackTransactionResultData. Most failed calls go through
 * the inherited ProcessUnsuccessfulResult. Email, phone number and Manage requests are not
 * supported and throw.
 */
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.PaxPosLink.Models;
using Syrator.Hardware.PaymentDevice.PaxPosLink.Properties;
using Syrator.Integration.Settings;
using Payment.Common;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;
using System;
using System.Collections.Generic;
using Service = Syrator.Services.ServiceProvider;

namespace Syrator.Hardware.PaymentDevice.PaxPosLink
{
    /// <seealso cref="Syrator.Hardware.PaymentDevice.Core.PaymentDeviceClient" />
    public class PaxPosLinkPaymentDeviceClient : PaymentDeviceClient
    {
        /// <summary>
        /// Resolved from the service locator and left null when no logger factory is available, so
        /// every use goes through the null-conditional operator.
        /// </summary>
        private ILogger _logger;
        /// <summary>
        /// Never null once construction succeeds. It supplies the device settings in the
        /// constructor and the credit card option settings in ProcessPrintData.
        /// </summary>
        public IIntegrationSettingsFactory _integrationSettingsFactory;
        /// <summary>
        /// Fetched once per instance for the terminal that was current at construction and not
        /// refreshed afterwards. Initialize is the only reader.
        /// </summary>
        private PaxPaymentDeviceSettings _paxPosLinkPaymentDeviceModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="PaxPosLinkPaymentDeviceClient" /> class.
        /// </summary>
        /// <param name="clientInterface">The POS client instance.</param>
        /// <param name="locationSettings">The POS location settings.</param>
        /// <param name="orderingPrintService">The Ordering Print Service.</param>
        public PaxPosLinkPaymentDeviceClient(
            IClientInterface clientInterface,
            ILocationSettings locationSettings,
            IOrderingPrintService orderingPrintService)
            : this(clientInterface, locationSettings, orderingPrintService, Service.Instance.ResolveInstance<IIntegrationSettingsFactory>(false))
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="PaxPosLinkPaymentDeviceClient" /> class.
        /// </summary>
        /// <param name="clientInterface">The POS client instance.</param>
        /// <param name="locationSettings">The POS location settings.</param>
        /// <param name="orderingPrintService">The Ordering Print Service.</param>
        /// <param name="integrationSettingsFactory">The integration settings factory</param>
        public PaxPosLinkPaymentDeviceClient(
            IClientInterface clientInterface,
            ILocationSettings locationSettings,
            IOrderingPrintService orderingPrintService,
            IIntegrationSettingsFactory integrationSettingsFactory)
            : base(clientInterface, locationSettings, orderingPrintService)
        {
            // Checked here because the shorter constructor passes whatever the service locator
            // returns, so a missing registration fails during construction and not on first use.
            _integrationSettingsFactory = integrationSettingsFactory ?? throw new ArgumentNullException("integrationSettingsFactory");
            // Settings are looked up by terminal ID, so two terminals at one location can point at
            // different devices. clientInterface must be non-null here.
            _paxPosLinkPaymentDeviceModel = _integrationSettingsFactory.GetPaymentDeviceSettings<PaxPaymentDeviceSettings>(locationSettings, clientInterface.CurrentTerminalId);
            // If Service.Instance or the resolved factory is null, _logger stays null and logging
            // is silently skipped.
            _logger = Service.Instance?.ResolveInstance<ILoggerFactory>(true)?.CreateLogger(typeof(PaxPosLinkPaymentDeviceClient));
        }
        #region Adjust
        /// <summary>
        /// Adjusts the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
        {
            // AdditionalData is required here because the invoice number, payment type and
            // transaction number are all read from it below.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            IPaymentDevice paymentDevice = request.PaymentDevice;
            // All three values come from the caller's additional data, not from the device. The
            // transaction number is also echoed back in the result.
            string externalReferenceOrder = GetValue<string>(request.AdditionalData, PaymentDeviceField.InvoiceNumber);
            string paymentType = GetValue<string>(request.AdditionalData, PaymentDeviceField.PaymentType);
            string externalTransaction = GetValue<string>(request.AdditionalData, PaymentDeviceField.TransactionNumber);
            PaymentDevicePaymentType paxEnum;
            // The success flag of TryParse is ignored. If the stored text is null or does not name
            // a member, paxEnum keeps default(PaymentDevicePaymentType), the enum's zero value,
            // and that value is what gets sent.
            Enum.TryParse(paymentType, out paxEnum);
            // The tip amount is the only value taken directly from the request object. The other
            // three fields come from the additional data read above.
            IDictionary<string, object> propertyBag = new PaymentDevicePackager()
                                                                                .Pack(PaymentDeviceField.InvoiceNumber, externalReferenceOrder)
                                                                                .Pack(PaymentDeviceField.PaymentType, paxEnum)
                                                                                .Pack(PaymentDeviceField.TransactionNumber, externalTransaction)
                                                                                .Pack(PaymentDeviceField.TipAmount, request.TipAmount)
                                                                                .PropertyBag;

            PaymentDeviceResult paymentDeviceResult
                = paymentDevice.Adjust(propertyBag);

            // Any code other than Okay counts as a failure, including codes that might only be
            // warnings.
            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Okay)
            {
                // The lambda lets the shared helper build the failure result type for this
                // operation. The adjust-specific data slot is passed as null. Transaction-type
                // methods pass true as the last argument, while Cancel and Initialize pass false.
                return ProcessUnsuccessfulResult(
                    paymentDevice,
                    paymentDeviceResult,
                    (i, j) => new PaymentDeviceAdjustResult(i, j, null),
                    true);
            }

            // Unpacking happens only on success, because a failed reply may lack the fields that
            // the unpacker reads without a fallback.
            NameValuePairs resultData = UnpackTransactionResultData(paymentDeviceResult.ResultData);
            decimal paymentAmount = GetValue<decimal>(resultData, PaymentDeviceField.Amount);
            decimal tipAmount = GetValue<decimal>(resultData, PaymentDeviceField.TipAmount);
            // The device reports the total including the tip. For example, an Amount of 25.00 with
            // a TipAmount of 5.00 gives a sale amount of 20.00.
            decimal saleAmount = paymentAmount - tipAmount;
            // The transaction number returned is the one the caller supplied, not any number found
            // in the device reply.
            return new PaymentDeviceAdjustResult(paymentDeviceResult.ResultCode, saleAmount, externalTransaction, tipAmount, resultData);
        }
        #endregion Adjust
        #region BeginSession
        /// <summary>
        /// Begins the session.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            // The invoice number must not be its type's default value, because it is the only data
            // sent to open the session.
            Guard.ArgumentNotDefault(request.InvoiceNumber, "request.InvoiceNumber");
            // Only the invoice number is packed. The device receives nothing else when a session
            // begins.
            IDictionary<string, object> propertyBag = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.InvoiceNumber, request.InvoiceNumber)
                .PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult
                = paymentDevice.BeginSession(propertyBag);

            // On success the result carries only the code. There is no result data to unpack for a
            // session start.
            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Okay)
            {
                return ProcessUnsuccessfulResult(
                    paymentDevice,
                    paymentDeviceResult,
                    (i, j) => new PaymentDeviceBeginSessionResult(i, j),
                    true);
            }

            return new PaymentDeviceBeginSessionResult(paymentDeviceResult.ResultCode);
        }
        #endregion BeginSession
        #region Cancel
        /// <summary>
        /// Cancels the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Cancel sends an empty bag. The device needs no identifying data to cancel its
            // current operation.
            IDictionary<string, object> propertyBag = new PaymentDevicePackager()
                .PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult
                = paymentDevice.Cancel(propertyBag);

            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Okay)
            {
                // Unlike the transaction methods, Cancel passes false as the helper's last
                // argument, as Initialize does.
                return ProcessUnsuccessfulResult(
                    paymentDevice,
                    paymentDeviceResult,
                    (i, j) => new PaymentDeviceCancelResult(i, j),
                    false);
            }

            return new PaymentDeviceCancelResult(paymentDeviceResult.ResultCode);
        }
        #endregion Cancel
        #region CloseBatch
        /// <summary>
        /// Closes the batch.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Batch figures are read from the caller's additional data and forwarded with the same
            // types: counts as uint and amounts as decimal.
            uint batchNumber = GetValue<uint>(request.AdditionalData, PaymentDeviceField.BatchNumber);
            decimal debitAmount = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.BatchDebit);
            uint totalDebits = GetValue<uint>(request.AdditionalData, PaymentDeviceField.BatchDebitCount);
            decimal totalAmount = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.BatchTotal);
            uint totalTransactions = GetValue<uint>(request.AdditionalData, PaymentDeviceField.BatchTransactionCount);
            IDictionary<string, object> propertyBag = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.BatchNumber, batchNumber)
                .Pack(PaymentDeviceField.BatchDebit, debitAmount)
                .Pack(PaymentDeviceField.BatchDebitCount, totalDebits)
                .Pack(PaymentDeviceField.BatchTotal, totalAmount)
                .Pack(PaymentDeviceField.BatchTransactionCount, totalTransactions)
                .PropertyBag;
            // There is no failure branch here. The device's result code is wrapped directly,
            // without going through ProcessUnsuccessfulResult.
            return new PaymentDeviceCloseBatchResult(request.PaymentDevice
                .CloseBatch(propertyBag)
                .ResultCode);
        }
        #endregion CloseBatch
        #region GetCustomerEmailAddress
        /// <summary>
        /// Gets the customer's email address.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request)
        {
            // Every call throws, whatever the request. Callers must be ready for
            // NotSupportedException from this client.
            throw new NotSupportedException();
        }
        #endregion GetCustomerEmailAddress
        #region GetCustomerPhoneNumber
        /// <summary>
        /// Gets the customer's phone number.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request)
        {
            // Every call throws NotSupportedException, as GetCustomerEmailAddress does.
            throw new NotSupportedException();
        }
        #endregion GetCustomerPhoneNumber
        #region Initialize
        /// <summary>
        /// Initialize the device
        /// </summary>
        public override PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
        {
            // Only the request and its device are checked. Connection values come from the stored
            // settings, not from the request.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // An unset PromptForTip means prompt. Only an explicit false turns the tip prompt off.
            bool promptForTip = _paxPosLinkPaymentDeviceModel.PromptForTip ?? true;

            // The address and port come from the per-terminal settings read in the constructor. A
            // wrong entry there shows up only as an unsuccessful Initialize result.
            IDictionary<string, object> propertyBag = new PaymentDevicePackager()
                                                                                .Pack(PaymentDeviceField.TcpIpAddress, _paxPosLinkPaymentDeviceModel.TcpIpAddress)
                                                                                .Pack(PaymentDeviceField.Port, _paxPosLinkPaymentDeviceModel.Port)
                                                                                .Pack(PaymentDeviceField.PromptForTip, promptForTip)
                                                                                .PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult
                = paymentDevice.Initialize(propertyBag);

            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Okay)
            {
                // A failed initialization goes through the helper with false as its last argument,
                // matching Cancel.
                return ProcessUnsuccessfulResult(
                    paymentDevice,
                    paymentDeviceResult,
                    (i, j) => new PaymentDeviceInitializeResult(i, j),
                    false);
            }

            return new PaymentDeviceInitializeResult(paymentDeviceResult.ResultCode);
        }
        #endregion Initialize
        #region Manage
        /// <summary>
        /// Manages the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
        {
            // Every call throws NotSupportedException. This client does not implement device
            // management.
            throw new NotSupportedException();
        }
        #endregion Manage
        #region Refund
        /// <summary>
        /// Refunds the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // The invoice number is passed through unchanged. It is not guarded, so it may be null
            // if the additional data lacks it.
            string externalReferenceOrder = GetValue<string>(request.AdditionalData, PaymentDeviceField.InvoiceNumber);
            // Two steps take the POS-level payment type from the additional data and map it onto
            // the device's own enum. Sale and Void use the same mapping.
            PaymentDevicePaymentType paymentType =
                PaymentDeviceHelper.GetPaymentDevicePaymentType(
                    PaymentDevicePacker.GetPaymentType(request.AdditionalData));
            // The refund amount is taken from the request, not from the additional data.
            IDictionary<string, object> propertyBag = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.InvoiceNumber, externalReferenceOrder)
                .Pack(PaymentDeviceField.PaymentType, paymentType)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult
                = paymentDevice.Refund(propertyBag);

            // Printing runs before the result check, so a draft can print for a non-Okay reply as
            // long as the device returned PrintData.
            ProcessPrintData(paymentDeviceResult);

            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Okay)
            {
                return ProcessUnsuccessfulResult(
                    paymentDevice,
                    paymentDeviceResult,
                    (i, j) => new PaymentDeviceRefundResult(i, j, null, null),
                    true);
            }

            // The total comes from the device reply, so the result shows what the device actually
            // refunded rather than the requested amount.
            NameValuePairs resultData = UnpackTransactionResultData(paymentDeviceResult.ResultData);
            decimal totalAmount = GetValue<decimal>(resultData, PaymentDeviceField.Amount);

            return new PaymentDeviceRefundResult(paymentDeviceResult.ResultCode, totalAmount, resultData);

        }
        #endregion Refund
        #region Register
        /// <summary>
        /// Registers the payment device.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Registration sends the same empty bag to the device's VerifyRegistration operation
            // that VerifyRegistration below sends. Only the result code is returned.
            IDictionary<string, object> propertyBag = new PaymentDevicePackager()
                .PropertyBag;
            return new PaymentDeviceRegisterResult(request.PaymentDevice
                .VerifyRegistration(propertyBag)
                .ResultCode);
        }
        #endregion Register
        #region Sale
        /// <summary>
        /// Sales the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request)
        {

            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Requires the additional data to carry a payment type that the helper can map.
            PaymentDevicePaymentType paymentType =
                PaymentDeviceHelper.GetPaymentDevicePaymentType(
                    PaymentDevicePacker.GetPaymentType(request.AdditionalData));

            // Only the payment type and amount are sent. No tip is packed, so any tip is read back
            // from the device reply.
            IDictionary<string, object> propertyBag = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.PaymentType, paymentType)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult
                = paymentDevice.Sale(propertyBag);

            // As in Refund, drafts may print before a failure is detected.
            ProcessPrintData(paymentDeviceResult);

            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Okay)
            {
                return ProcessUnsuccessfulResult(
                    paymentDevice,
                    paymentDeviceResult,
                    (i, j) => new PaymentDeviceSaleResult(i, j, null, null),
                    true);
            }

            // The amount and tip read next come from this unpacked data, which contains the
            // device's Amount and TipAmount as strings.
            NameValuePairs resultData = UnpackTransactionResultData(paymentDeviceResult.ResultData);

            decimal totalAmount = GetValue<decimal>(resultData, PaymentDeviceField.Amount);
            decimal tipAmount = GetValue<decimal>(resultData, PaymentDeviceField.TipAmount);
            decimal paidAmount = request.Amount;
            // The request amount is kept unless the device total does not exceed it. Request 20.00
            // with device total 18.00 and tip 0 gives 18.00 paid. Request 20.00 with total 23.00
            // and tip 3.00 keeps 20.00, because 23.00 is greater than 20.00.
            if (totalAmount <= request.Amount)
            {
                paidAmount = totalAmount - tipAmount;
            }
            // The tip is reported separately from the paid amount. The full unpacked data goes
            // along for receipts and records.
            return new PaymentDeviceSaleResult(paymentDeviceResult.ResultCode, paidAmount, tipAmount, resultData);
        }


        #endregion Sale
        #region SummarizeBatch
        /// <summary>
        /// Summarizes the batch.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            // No parameters are sent. The device reports totals for its current batch.
            IDictionary<string, object> propertyBag = new PaymentDevicePackager()
                .PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult
                = paymentDevice.SummarizeBatch(propertyBag);

            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Okay)
            {
                return ProcessUnsuccessfulResult(
                    paymentDevice,
                    paymentDeviceResult,
                    (i, j) => new PaymentDeviceSummarizeBatchResult(i, j),
                    true);
            }

            // Batch replies are unpacked directly here, not through UnpackTransactionResultData,
            // because they carry batch totals rather than card transaction fields.
            var paymentDevicePackagerResult = new PaymentDevicePackager(paymentDeviceResult.ResultData);
            uint batchNumber = paymentDevicePackagerResult.Unpack<uint>(PaymentDeviceField.BatchNumber);
            decimal creditAmount = paymentDevicePackagerResult.Unpack<decimal>(PaymentDeviceField.BatchCredit);
            uint totalCredits = paymentDevicePackagerResult.Unpack<uint>(PaymentDeviceField.BatchCreditCount);
            decimal debitAmount = paymentDevicePackagerResult.Unpack<decimal>(PaymentDeviceField.BatchDebit);
            uint totalDebits = paymentDevicePackagerResult.Unpack<uint>(PaymentDeviceField.BatchDebitCount);
            decimal refundAmount = paymentDevicePackagerResult.Unpack<decimal>(PaymentDeviceField.BatchRefund);
            uint totalRefunds = paymentDevicePackagerResult.Unpack<uint>(PaymentDeviceField.BatchRefundCount);
            decimal totalAmount = paymentDevicePackagerResult.Unpack<decimal>(PaymentDeviceField.BatchTotal);
            uint totalTransactions = paymentDevicePackagerResult.Unpack<uint>(PaymentDeviceField.BatchTransactionCount);
            // The captured time is read as a ulong. It is returned both as its own result value
            // and as a string in the result data.
            ulong batchCapturedTime = paymentDevicePackagerResult.Unpack<ulong>(PaymentDeviceField.BatchCapturedTime);
            // Each value is stored as text through ToString(), so decimal amounts are formatted
            // with the current culture's separators.
            NameValuePairs resultData = new NameValuePairs
            {
                { PaymentDeviceField.BatchNumber.ToString(),batchNumber.ToString()},
                { PaymentDeviceField.BatchCredit.ToString(),creditAmount.ToString()},
                { PaymentDeviceField.BatchCreditCount.ToString(),totalCredits.ToString()},
                { PaymentDeviceField.BatchDebit.ToString(),debitAmount.ToString()},
                { PaymentDeviceField.BatchDebitCount.ToString(),totalDebits.ToString()},
                { PaymentDeviceField.BatchRefund.ToString(),refundAmount.ToString()},
                { PaymentDeviceField.BatchRefundCount.ToString(),totalRefunds.ToString()},
                { PaymentDeviceField.BatchTotal.ToString(),totalAmount.ToString()},
                { PaymentDeviceField.BatchTransactionCount.ToString(),totalTransactions.ToString()},
                { PaymentDeviceField.BatchCapturedTime.ToString(),batchCapturedTime.ToString()}
            };

            return new PaymentDeviceSummarizeBatchResult(paymentDeviceResult.ResultCode, batchCapturedTime, resultData);
        }
        #endregion SummarizeBatch
        #region UnpackTransactionResultData
        /// <summary>
        /// Converts the result of a transaction into the needed result data.
        /// </summary>
        /// <param name="resultData">The result data.</param>
        private NameValuePairs UnpackTransactionResultData(IDictionary<string, object> resultData)
        {
            // Wraps the raw device reply so fields can be read by PaymentDeviceField with type
            // conversion. Sale, Refund and Adjust use this method on success.
            PaymentDevicePackager paymentDevicePackager
                = new PaymentDevicePackager(resultData);
            string accountNumber = paymentDevicePackager.Unpack<string>(PaymentDeviceField.Account);
            decimal amount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.Amount);
            string authCode = paymentDevicePackager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            string cardholder = paymentDevicePackager.Unpack<string>(PaymentDeviceField.Cardholder);
            CardType cardType = paymentDevicePackager.Unpack<CardType>(PaymentDeviceField.CardType);
            string externalReferenceOrder = paymentDevicePackager.Unpack<string>(PaymentDeviceField.InvoiceNumber);
            PaymentDevicePaymentType paymentType = paymentDevicePackager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            string externalTransaction = paymentDevicePackager.Unpack<string>(PaymentDeviceField.TransactionNumber);
            decimal tipadjustAmount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.TipAmount);
            // Starts as an empty string, so the ApplicationIdentifier entry is always present even
            // when the reply has no such field.
            string applicationID = "";
            try
            {
                // Only this field is guarded. If any earlier Unpack throws, the exception reaches
                // the caller of Sale, Refund or Adjust.
                applicationID = paymentDevicePackager.Unpack<string>(PaymentDeviceField.ApplicationIdentifier);
            }
            catch (KeyNotFoundException exception)
            {
                // A missing application identifier is logged and otherwise ignored, and the
                // transaction still succeeds with an empty value.
                _logger?.LogError("PaxPosLinkPaymentDeviceClient AID error: " + exception);
            }
            // The cardholder is left out of these string entries. It reaches the result only
            // through SetCardholder below.
            NameValuePairs nameValuePairs =
                new NameValuePairs
                {
                    { PaymentDeviceField.Account.ToString(), accountNumber},
                    { PaymentDeviceField.Amount.ToString(), amount.ToString()},
                    { PaymentDeviceField.AuthorizationCode.ToString(), authCode},
                    { PaymentDeviceField.CardType.ToString(), cardType.ToString()},
                    { PaymentDeviceField.InvoiceNumber.ToString(), externalReferenceOrder},
                    { PaymentDeviceField.PaymentType.ToString(), paymentType.ToString()},
                    { PaymentDeviceField.TransactionNumber.ToString(), externalTransaction},
                    { PaymentDeviceField.TipAmount.ToString(), tipadjustAmount.ToString()},
                    { PaymentDeviceField.ApplicationIdentifier.ToString(), applicationID}
                };
            // Maps the device's payment type back to the POS payment type. The nullable result is
            // passed to SetPaymentType as it is.
            PaymentType? clientPayType = GetPaymentType(paymentType);
            // Account, authorization code, card type, mapped payment type and cardholder are also
            // recorded through the Set helpers on top of the keyed entries above.
            nameValuePairs.SetAccountNumber(accountNumber);
            nameValuePairs.SetAuthorizationCode(authCode);
            nameValuePairs.SetCardType(cardType);
            nameValuePairs.SetPaymentType(clientPayType);
            nameValuePairs.SetCardholder(cardholder);
            return nameValuePairs;
        }
        #endregion UnpackTransactionResultData
        #region VerifyRegistration
        /// <summary>
        /// Verifies the registration of the payment device.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            IDictionary<string, object> propertyBag = new PaymentDevicePackager()
                .PropertyBag;
            return new PaymentDeviceVerifyRegistrationResult(request.PaymentDevice
                .VerifyRegistration(propertyBag)
                .ResultCode);
        }
        #endregion VerifyRegistration
        #region Process Void
        /// <summary>
        /// Processes the void
        /// </summary>
        /// <param name="request">the void request</param>
        public override PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            // AdditionalData is required because the account, expiration date, payment type and
            // transaction number are all read from it.
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Account and expiration date are never sent to the device. They are copied from the
            // request straight into the result data.
            string accoundNumber = GetValue<string>(request.AdditionalData, PaymentDeviceField.Account);
            string expirationDate = GetValue<string>(request.AdditionalData, PaymentDeviceField.ExpirationDate);
            PaymentType? paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            // The transaction number is read as a uint and sent as text in the ReferenceNumber
            // field, so it must be numeric in the additional data.
            uint transactionNumber = GetValue<uint>(request.AdditionalData, PaymentDeviceField.TransactionNumber);
            PaymentDevicePaymentType paxEnum = PaymentDeviceHelper.GetPaymentDevicePaymentType(paymentType);

            IDictionary<string, object> propertyBag = new PaymentDevicePackager()
                                                                                .Pack(PaymentDeviceField.PaymentType, paxEnum)
                                                                                .Pack(PaymentDeviceField.ReferenceNumber, transactionNumber.ToString())
                                                                                .PropertyBag;
            PaymentDeviceResult paymentDeviceResult =
                request.PaymentDevice.Void(propertyBag);

            // Void prints before the result check too, so a draft can appear for a failed void if
            // PrintData was returned.
            ProcessPrintData(paymentDeviceResult);

            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Okay)
            {
                return ProcessUnsuccessfulResult(
                    request.PaymentDevice,
                    paymentDeviceResult,
                    (i, j) => new PaymentDeviceVoidResult(i, j, null, null),
                    true);
            }

            // Void replies are unpacked here rather than through UnpackTransactionResultData,
            // because they add AvailableBalance and omit tip and invoice fields.
            var paymentDevicePackagerResult =
                new PaymentDevicePackager(paymentDeviceResult.ResultData);
            decimal amount = paymentDevicePackagerResult.Unpack<decimal>(PaymentDeviceField.Amount);
            string approved = paymentDevicePackagerResult.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            decimal balance = paymentDevicePackagerResult.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
            string cardholder = paymentDevicePackagerResult.Unpack<string>(PaymentDeviceField.Cardholder);
            CardType cardType = paymentDevicePackagerResult.Unpack<CardType>(PaymentDeviceField.CardType);
            // paxEnum is overwritten with the device's reported type, so the payment type in the
            // result follows the device, not the request.
            paxEnum = paymentDevicePackagerResult.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            string resultTransactionNumber = paymentDevicePackagerResult.Unpack<string>(PaymentDeviceField.TransactionNumber);
            // The result mixes request values (account and expiration date) with device values
            // (amount, approval, balance, cardholder, card type, type and transaction number).
            NameValuePairs resultData = new NameValuePairs
            {
                 { PaymentDeviceField.Account.ToString(), accoundNumber},
                    { PaymentDeviceField.Amount.ToString(), amount.ToString()},
                    { PaymentDeviceField.AuthorizationCode.ToString(), approved},
                    { PaymentDeviceField.AvailableBalance.ToString(), balance.ToString()},
                    { PaymentDeviceField.Cardholder.ToString(), cardholder},
                    { PaymentDeviceField.CardType.ToString(), cardType.ToString()},
                    { PaymentDeviceField.ExpirationDate.ToString(), expirationDate},
                    { PaymentDeviceField.PaymentType.ToString(), paxEnum.ToString()},
                    { PaymentDeviceField.TransactionNumber.ToString(), resultTransactionNumber}
            };
            PaymentType? clientPayType = GetPaymentType(paxEnum);

            resultData.SetAccountNumber(accoundNumber);
            resultData.SetAuthorizationCode(approved);
            resultData.SetAvailableBalance(balance);
            resultData.SetCardholder(cardholder);
            resultData.SetCardType(cardType);
            resultData.SetExpirationDate(expirationDate);
            resultData.SetPaymentType(clientPayType);

            // Only the code and data are returned. The amount stays in the result data as text.
            return new PaymentDeviceVoidResult(paymentDeviceResult.ResultCode, resultData);
        }
        #endregion Process Void

        #region Process Print
        #region ProcessPrintData
        /// <summary>
        /// Processes the print data.
        /// </summary>
        /// <param name="result">The result.</param>
        private void ProcessPrintData(PaymentDeviceResult result)
        {
            // No PrintData key means the device produced no receipt lines, and nothing is printed.
            if (!result.ResultData.ContainsKey(PaymentDeviceField.PrintData.ToString()))
            {
                return;
            }

            PaymentDevicePackager paymentDevicePackager
                = new PaymentDevicePackager(result.ResultData);
            // The amount read here is compared against the signature ceiling below.
            List<string> printData = paymentDevicePackager.Unpack<List<string>>(PaymentDeviceField.PrintData);
            decimal amount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.Amount);
            // Credit card options are fetched on every call through the factory with the current
            // Settings, so changes take effect without rebuilding this client.
            CreditCardOptionsSettings settings = _integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(Settings);
            // Printing is skipped when the ceiling applies and the amount is below it, or when
            // there are no lines. With a ceiling of 25.00 applied, 10.00 prints nothing while
            // 30.00 prints. With the ceiling off, any non-empty data prints.
            if ((settings.ApplyCeilingToSwipedCards && settings.SignatureRequiredCeiling > amount) || (printData == null || printData.Count == 0))
            {
                return;
            }
            string header = Resources.TransactionReceipt;
            // Each copy is the receipt header, a blank line, the device lines, another blank line,
            // then that copy's draft label.
            Action<string> printDraft = draft =>
            {
                List<string> lines = new List<string> { header, string.Empty };
                lines.AddRange(printData);
                lines.Add(string.Empty);
                lines.Add(draft);
                Print(lines);
            };
            // Copies are numbered from 1 so each one can get its own label. A DraftCopies value of
            // 0 or less prints nothing.
            for (int copy = 1; copy <= Settings.Options.Printing.Credit.DraftCopies; copy++)
            {
                string draft = GetDraftTextCopy(copy);
                // PadLeft(27) right-aligns the label in 27 characters. A 10-character label gets
                // 17 leading spaces, and labels of 27 or more characters are left as they are.
                printDraft(draft.PadLeft(27));
            }
        }
        #endregion ProcessPrintData
        #endregion Process Print
    }
}
