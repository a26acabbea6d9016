/*
 * Connects point-of-sale payment calls to a payment device. Each supported operation turns a
 * request and its AdditionalData into a property bag built with PaymentDevicePackager, passes it
 * to the request's IPaymentDevice, and turns the reply back into a typed result. On success, Sale,
 * Refund, AdjustInternal and VoidInternal copy the reply into NameValuePairs under the field names
 * that the adjust and void paths read from AdditionalData, so those names tie the methods
 * together. Adjust and Void choose a path from the payment type stored in AdditionalData: a gift
 * card adjust runs as a void followed by a sale, and a debit void runs as the opposite sale or
 * refund. SummarizeBatch stores device totals under one set of names, and CloseBatch reads those
 * names back and sends them under the device's names. The only instance state is the settings
 * object read in the constructor, and only Initialize needs it.
 */
using System;
using System.Collections.Generic;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Syrator.Services;
using Payment.Common;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;

namespace Syrator.Hardware.PaymentDevice.DatacapPdcx
{
    /// <summary>
    /// Apart from the settings field, nothing is kept between calls. The supported operations take
    /// the target device from each request rather than holding one, so one client can drive
    /// whichever IPaymentDevice a caller passes in. Operations this client does not offer throw
    /// NotSupportedException instead of returning a failure code.
    /// </summary>
    public class DatacapPdcxPaymentDeviceClient : PaymentDeviceClient
    {
        /// <summary>
        /// Resolved once in the constructor for the current terminal. Only Initialize reads it, and
        /// Initialize returns a failure result without calling the device when it is null.
        /// </summary>
        private DatacapPdcxPaymentDeviceSettings _datacapPdcxSettings;

        /// <summary>
        /// Looks the settings up through the factory by location and by the client interface's
        /// current terminal id. A client built for one terminal therefore keeps that terminal's
        /// port, host list and ids for its whole lifetime.
        /// </summary>
        public DatacapPdcxPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService, IIntegrationSettingsFactory integrationSettingsFactory)
            : base(clientInterface, locationSettings, orderingPrintService)
        {
            this._datacapPdcxSettings = integrationSettingsFactory.GetPaymentDeviceSettings<DatacapPdcxPaymentDeviceSettings>(locationSettings, clientInterface.CurrentTerminalId);
        }

        /// <summary>
        /// Takes the settings factory from the shared service provider and delegates to the main
        /// constructor. The settings lookup therefore happens at construction time, not when
        /// Initialize runs.
        /// </summary>
        public DatacapPdcxPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService)
            : this(clientInterface, locationSettings, orderingPrintService, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false))
        {
        }

        /// <summary>
        /// Picks the path from the payment type stored in AdditionalData. Gift cards are adjusted
        /// by voiding and re-running the sale, and every other type, including a missing one, goes
        /// to the device's own adjust call. request.AdditionalData is read here before any guard,
        /// so a null request fails with a null reference rather than through AdjustInternal's
        /// ArgumentNotNull checks.
        /// </summary>
        public override PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
        {
            PaymentType? paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            if (paymentType.HasValue && paymentType.Value == PaymentType.GiftCard)
            {
                return this.AdjustGift(request);
            }
            return this.AdjustInternal(request);
        }

        /// <summary>
        /// Replaces a gift card charge with a new one for base plus tip, because this path does not
        /// use the device adjust. The original charge is voided first for its stored
        /// AmountAuthorized, and the new sale runs only if that void succeeds. The new authorized
        /// amount is then split into a base part capped at request.Amount and a remainder.
        /// </summary>
        private PaymentDeviceAdjustResult AdjustGift(PaymentDeviceAdjustRequest request)
        {
            // Reads the text saved under AmountAuthorized, which Sale writes from the device's
            // authorized amount, and converts it to decimal.
            decimal amountAuthorized = this.GetValue<decimal>(request.AdditionalData, PaymentDeviceField.AmountAuthorized);
            // Void dispatches on this same AdditionalData, so a gift card goes to VoidInternal and
            // not VoidDebit.
            PaymentDeviceVoidRequest voidRequest = new PaymentDeviceVoidRequest(request.PaymentDevice, false, amountAuthorized, 0M, request.AdditionalData);
            PaymentDeviceVoidResult paymentDeviceVoidResult = this.Void(voidRequest);
            // A failed void stops the method before any new charge. The original charge stays in
            // place, and the void's code, message and data come back as an adjust result.
            if (paymentDeviceVoidResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                return new PaymentDeviceAdjustResult(paymentDeviceVoidResult.ResultCode, paymentDeviceVoidResult.Message, paymentDeviceVoidResult.AdditionalData);
            }
            // Example: a base of 20.00 with a tip of 5.00 asks the card for 25.00.
            decimal saleAmount = request.Amount + request.TipAmount;
            PaymentDeviceSaleRequest saleRequest = new PaymentDeviceSaleRequest(request.PaymentDevice, saleAmount, request.AdditionalData);
            // Goes through this class's Sale, which sends the stored AccountNumber and the mapped
            // payment type with this new amount.
            PaymentDeviceSaleResult paymentDeviceSaleResult = this.Sale(saleRequest);
            if (paymentDeviceSaleResult.ResultCode == PaymentDeviceResultCode.Success)
            {
                // maxGiftAmount becomes the base part of the result and olfGiftAmount the part
                // above the base. Both start at zero.
                decimal maxGiftAmount = default(decimal);
                decimal olfGiftAmount = default(decimal);
                // When the card covers no more than the base, the whole amount counts as base and
                // nothing is left over. Example: 18.00 authorized on a 20.00 base gives 18.00 and
                // 0.00, while 25.00 authorized on a 20.00 base gives 20.00 and 5.00.
                if (paymentDeviceSaleResult.Amount <= request.Amount)
                {
                    maxGiftAmount = paymentDeviceSaleResult.Amount;
                }
                else
                {
                    maxGiftAmount = request.Amount;
                    olfGiftAmount = paymentDeviceSaleResult.Amount - maxGiftAmount;
                }
                // Uses the same constructor shape as AdjustInternal's success result. The base
                // share sits in the amount position, an empty string in the transaction id
                // position, and the remainder in the tip position. The pairs come from the new
                // sale.
                return new PaymentDeviceAdjustResult(paymentDeviceSaleResult.ResultCode, maxGiftAmount, string.Empty, olfGiftAmount, paymentDeviceSaleResult.AdditionalData);
            }
            // Reached when the sale fails after the void has succeeded. The code and message
            // returned are the sale's, and no new charge replaces the voided one.
            return new PaymentDeviceAdjustResult(paymentDeviceSaleResult.ResultCode, paymentDeviceSaleResult.Message, paymentDeviceSaleResult.AdditionalData);
        }

        /// <summary>
        /// Runs the device's adjust on a stored transaction. The identifiers come from
        /// AdditionalData and the new base and tip come from the request. The reply is rebuilt into
        /// the same field layout that Sale writes, and the returned base is derived as the device's
        /// authorized total minus its tip.
        /// </summary>
        private PaymentDeviceAdjustResult AdjustInternal(PaymentDeviceAdjustRequest request)
        {
            // These three guards run only on this path, since AdjustGift has no checks of its own.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            // Each GetValue reads a field by its stored name. The packing below sends several of
            // them under different device names: AcqRefData as AcquirerReferenceData,
            // InvoiceNumber as Invoice, the stored record field as RecordNumber, and TransactionID
            // as ReferenceNumber.
            string accountNumber = this.GetValue(request.AdditionalData, PaymentDeviceField.AccountNumber);
            string acquirerReferenceData = this.GetValue(request.AdditionalData, PaymentDeviceField.AcqRefData);
            string authorizationCode = this.GetValue(request.AdditionalData, PaymentDeviceField.AuthorizationCode);
            string expirationDate = this.GetValue(request.AdditionalData, PaymentDeviceField.ExpirationDate);
            string invoiceNumber = this.GetValue(request.AdditionalData, PaymentDeviceField.InvoiceNumber);
            string paymentTypeText = this.GetValue(request.AdditionalData, PaymentDeviceField.PaymentType);
            string customerReceiptText = this.GetValue(request.AdditionalData, PaymentDeviceField.CustomerReceiptText);
            string datacapRecord = this.GetValue(request.AdditionalData, PaymentDeviceField.DatacapRecord);
            string transactionId = this.GetValue(request.AdditionalData, PaymentDeviceField.TransactionID);
            string processData = this.GetValue(request.AdditionalData, PaymentDeviceField.ProcessData);
            PaymentDevicePaymentType devicePaymentType;
            // If the stored PaymentType text does not parse, the result is ignored and devicePaymentType
            // keeps the enum's default value. That default is then sent to the device and written
            // back into the returned fields.
            Enum.TryParse<PaymentDevicePaymentType>(paymentTypeText, out devicePaymentType);
            // Base and tip go to the device as separate fields, whereas VoidInternal and
            // AdjustGift send their sum. AccountNumber and ExpirationDate are not sent here; they
            // are only copied back into the result.
            IDictionary<string, object> inputData = new PaymentDevicePackager().Pack(PaymentDeviceField.AcquirerReferenceData, acquirerReferenceData).Pack(PaymentDeviceField.AuthorizationCode, authorizationCode).Pack(PaymentDeviceField.Invoice, invoiceNumber).Pack(PaymentDeviceField.PaymentType, devicePaymentType).Pack(PaymentDeviceField.CustomerReceiptText, customerReceiptText).Pack(PaymentDeviceField.RecordNumber, datacapRecord).Pack(PaymentDeviceField.ReferenceNumber, transactionId)
                .Pack(PaymentDeviceField.ProcessData, processData)
                .Pack(PaymentDeviceField.TipAmount, request.TipAmount)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult = paymentDevice.Adjust(inputData);
            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                // A failure goes to the base ProcessUnsuccessfulResult with the device, the raw
                // result, true, and a factory that builds an adjust result from a code and a
                // message with no data.
                return base.ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (PaymentDeviceResultCode i, string j) => new PaymentDeviceAdjustResult(i, j, null), true);
            }
            // Values are unpacked from the reply by device field names. They replace the stored
            // identifiers, so the result reflects the device's state after the adjust.
            PaymentDevicePackager paymentDevicePackager = new PaymentDevicePackager(paymentDeviceResult.ResultData);
            acquirerReferenceData = paymentDevicePackager.Unpack<string>(PaymentDeviceField.AcquirerReferenceData);
            // Treated as the total including the tip, since the base below is taken as this amount
            // minus the tip.
            decimal authorizedAmount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.AuthorizationAmount);
            authorizationCode = paymentDevicePackager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            decimal balanceAmount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.BalanceAmount);
            CardType cardType = paymentDevicePackager.Unpack<CardType>(PaymentDeviceField.CardType);
            invoiceNumber = paymentDevicePackager.Unpack<string>(PaymentDeviceField.InvoiceNumber);
            // The PDCX reply carries no receipt text, so the one stored with the payment is kept.
            customerReceiptText = paymentDeviceResult.ResultData.TryGetValue(PaymentDeviceField.CustomerReceiptText.ToString(), out var receiptText) ? (string)receiptText : customerReceiptText;
            datacapRecord = paymentDevicePackager.Unpack<string>(PaymentDeviceField.RecordNumber);
            transactionId = paymentDevicePackager.Unpack<string>(PaymentDeviceField.ReferenceNumber);
            decimal tipAmount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.TipAmount);
            // Example: 33.00 authorized with a 5.00 tip gives a base of 28.00. Both numbers come
            // from the reply, not from the request.
            decimal baseAmount = authorizedAmount - tipAmount;
            // The result pairs use the stored names (AmountAuthorized, AvailableBalance,
            // TransactionID and the record field), so a later void or adjust can read them back
            // with GetValue. Decimals are written with decimal.ToString(), which follows the
            // current culture.
            NameValuePairs nameValuePairs = new NameValuePairs();
            nameValuePairs.Add(PaymentDeviceField.AccountNumber.ToString(), accountNumber);
            nameValuePairs.Add(PaymentDeviceField.AcqRefData.ToString(), acquirerReferenceData);
            nameValuePairs.Add(PaymentDeviceField.AmountAuthorized.ToString(), authorizedAmount.ToString());
            nameValuePairs.Add(PaymentDeviceField.AuthorizationCode.ToString(), authorizationCode);
            nameValuePairs.Add(PaymentDeviceField.AvailableBalance.ToString(), balanceAmount.ToString());
            nameValuePairs.Add(PaymentDeviceField.CardType.ToString(), cardType.ToString());
            nameValuePairs.Add(PaymentDeviceField.ExpirationDate.ToString(), expirationDate);
            nameValuePairs.Add(PaymentDeviceField.InvoiceNumber.ToString(), invoiceNumber);
            // Written from the parsed device type, so text that failed to parse is replaced here
            // by the default type's name.
            nameValuePairs.Add(PaymentDeviceField.PaymentType.ToString(), devicePaymentType.ToString());
            nameValuePairs.Add(PaymentDeviceField.CustomerReceiptText.ToString(), customerReceiptText);
            nameValuePairs.Add(PaymentDeviceField.DatacapRecord.ToString(), datacapRecord);
            nameValuePairs.Add(PaymentDeviceField.TransactionID.ToString(), transactionId);
            nameValuePairs.Add(PaymentDeviceField.TipAmount.ToString(), tipAmount.ToString());
            // Process data is taken from the reply. The account number and expiration date keep
            // their stored values because they are not unpacked.
            nameValuePairs.Add(PaymentDeviceField.ProcessData.ToString(), paymentDevicePackager.Unpack<string>(PaymentDeviceField.ProcessData));
            // Maps the device type back to the POS PaymentType for SetPaymentType. If these pairs
            // are later passed back as AdditionalData, Adjust and Void dispatch on that value.
            PaymentType? paymentType = PaymentDeviceClient.GetPaymentType(devicePaymentType);
            PaymentDevicePacker.SetAccountNumber(nameValuePairs, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(nameValuePairs, authorizationCode);
            PaymentDevicePacker.SetAvailableBalance(nameValuePairs, balanceAmount);
            PaymentDevicePacker.SetCardType(nameValuePairs, cardType);
            PaymentDevicePacker.SetExpirationDate(nameValuePairs, expirationDate);
            PaymentDevicePacker.SetPaymentType(nameValuePairs, paymentType);
            // The transaction id in the result is the ReferenceNumber from the reply, and the tip
            // is the reply's tip rather than the requested one.
            return new PaymentDeviceAdjustResult(paymentDeviceResult.ResultCode, baseAmount, transactionId, tipAmount, nameValuePairs);
        }

        /// <summary>
        /// Opens a session on the device with an empty bag. No settings or request data are sent,
        /// and a success carries no message.
        /// </summary>
        public override PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            IDictionary<string, object> inputData = new PaymentDevicePackager().PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult = paymentDevice.BeginSession(inputData);
            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (PaymentDeviceResultCode i, string j) => new PaymentDeviceBeginSessionResult(i, j), true);
            }
            return new PaymentDeviceBeginSessionResult(paymentDeviceResult.ResultCode, (string)null);
        }

        /// <summary>
        /// Sends a cancel with an empty bag. A failure takes the same ProcessUnsuccessfulResult
        /// route as BeginSession.
        /// </summary>
        public override PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            IDictionary<string, object> inputData = new PaymentDevicePackager().PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult = paymentDevice.Cancel(inputData);
            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (PaymentDeviceResultCode i, string j) => new PaymentDeviceCancelResult(i, j), true);
            }
            return new PaymentDeviceCancelResult(paymentDeviceResult.ResultCode, (string)null);
        }

        /// <summary>
        /// Sends batch totals to the device to close the batch. The values are read from
        /// AdditionalData under the names SummarizeBatch writes and packed under the device names
        /// SummarizeBatch unpacks. The pairs from a summary result can therefore be passed back as
        /// this call's AdditionalData, and the two methods must change together.
        /// </summary>
        public override PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            // GetValue<T> converts the stored text to the numeric type. The uint counts and the
            // ulong overall count match the types SummarizeBatch unpacks.
            uint batchNumber = this.GetValue<uint>(request.AdditionalData, PaymentDeviceField.BatchNumber);
            decimal debitNetBatchTotal = this.GetValue<decimal>(request.AdditionalData, PaymentDeviceField.DebitNetBatchTotal);
            uint creditSaleCount = this.GetValue<uint>(request.AdditionalData, PaymentDeviceField.CreditSaleCount);
            decimal creditSaleAmount = this.GetValue<decimal>(request.AdditionalData, PaymentDeviceField.CreditSaleAmount);
            uint creditRefundCount = this.GetValue<uint>(request.AdditionalData, PaymentDeviceField.CreditRefundCount);
            decimal creditRefundAmount = this.GetValue<decimal>(request.AdditionalData, PaymentDeviceField.CreditRefundAmount);
            uint debitSaleCount = this.GetValue<uint>(request.AdditionalData, PaymentDeviceField.DebitSaleCount);
            decimal debitSaleAmount = this.GetValue<decimal>(request.AdditionalData, PaymentDeviceField.DebitSaleAmount);
            uint debitRefundCount = this.GetValue<uint>(request.AdditionalData, PaymentDeviceField.DebitRefundCount);
            decimal amountOriginalDemanded = this.GetValue<decimal>(request.AdditionalData, PaymentDeviceField.AmountOriginalDemanded);
            ulong transactionCount = this.GetValue<ulong>(request.AdditionalData, PaymentDeviceField.NumberOfTransactionsInBatch);
            // Name mapping: DebitNetBatchTotal goes out as DebitRefundAmount,
            // AmountOriginalDemanded as TransactionAmount, and NumberOfTransactionsInBatch as
            // TransactionCount. The other fields keep their names.
            IDictionary<string, object> inputData = new PaymentDevicePackager().Pack(PaymentDeviceField.BatchNumber, batchNumber).Pack(PaymentDeviceField.DebitRefundAmount, debitNetBatchTotal).Pack(PaymentDeviceField.CreditSaleCount, creditSaleCount).Pack(PaymentDeviceField.CreditSaleAmount, creditSaleAmount).Pack(PaymentDeviceField.CreditRefundCount, creditRefundCount).Pack(PaymentDeviceField.CreditRefundAmount, creditRefundAmount).Pack(PaymentDeviceField.DebitSaleCount, debitSaleCount).Pack(PaymentDeviceField.DebitSaleAmount, debitSaleAmount).Pack(PaymentDeviceField.DebitRefundCount, debitRefundCount).Pack(PaymentDeviceField.TransactionAmount, amountOriginalDemanded)
                .Pack(PaymentDeviceField.TransactionCount, transactionCount)
                .PropertyBag;
            // A failed close is not routed through ProcessUnsuccessfulResult. The device's code is
            // returned directly with no message.
            PaymentDeviceResult result = request.PaymentDevice.CloseBatch(inputData);
            return new PaymentDeviceCloseBatchResult(result.ResultCode, (string)null);
        }

        /// <summary>
        /// Callers receive a NotSupportedException here rather than a failure code. The same holds
        /// for the phone number and Manage calls.
        /// </summary>
        public override PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Configures the device from the terminal settings. Missing settings end the call with a
        /// failure before the device is touched.
        /// </summary>
        public override PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            // Null when the constructor's lookup returned nothing. The message is fixed text and
            // does not come from the device.
            if (this._datacapPdcxSettings == null)
            {
                return new PaymentDeviceInitializeResult(PaymentDeviceResultCode.Failure, "Error retrieving settings");
            }
            // Only these four settings are sent, and the bag keys are device field names.
            IDictionary<string, object> inputData = new PaymentDevicePackager().Pack(PaymentDeviceField.ComPort, this._datacapPdcxSettings.ComPort).Pack(PaymentDeviceField.HostList, this._datacapPdcxSettings.HostList).Pack(PaymentDeviceField.MerchantId, this._datacapPdcxSettings.MerchantId).Pack(PaymentDeviceField.TerminalId, this._datacapPdcxSettings.TerminalId)
                .PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult = paymentDevice.Initialize(inputData);
            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (PaymentDeviceResultCode i, string j) => new PaymentDeviceInitializeResult(i, j), true);
            }
            return new PaymentDeviceInitializeResult(paymentDeviceResult.ResultCode, (string)null);
        }

        public override PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Refunds request.Amount using the payment type mapped from AdditionalData. Only that type
        /// and the amount are sent; no stored transaction identifiers go with them. The reply is
        /// turned into the same stored field layout that Sale produces.
        /// </summary>
        public override PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            // The mapped device type is also what gets written back under PaymentType. The result
            // therefore carries the type that was sent, not one read from the reply.
            PaymentType? paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            PaymentDevicePaymentType paymentDevicePaymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(paymentType);
            IDictionary<string, object> inputData = new PaymentDevicePackager().Pack(PaymentDeviceField.PaymentType, paymentDevicePaymentType).Pack(PaymentDeviceField.TransactionAmount, request.Amount).PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult = paymentDevice.Refund(inputData);
            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (PaymentDeviceResultCode i, string j) => new PaymentDeviceRefundResult(i, j, null, null), true);
            }
            PaymentDevicePackager paymentDevicePackager = new PaymentDevicePackager(paymentDeviceResult.ResultData);
            string accountNumber = paymentDevicePackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            string acqRefData = paymentDevicePackager.Unpack<string>(PaymentDeviceField.AcquirerReferenceData);
            decimal amountAuthorized = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.AuthorizationAmount);
            string authorizationCode = paymentDevicePackager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            decimal availableBalance = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.BalanceAmount);
            CardType cardType = paymentDevicePackager.Unpack<CardType>(PaymentDeviceField.CardType);
            string expirationDate = paymentDevicePackager.Unpack<string>(PaymentDeviceField.ExpirationDate);
            string invoiceNumber = paymentDevicePackager.Unpack<string>(PaymentDeviceField.InvoiceNumber);
            // Receipt text is optional in the reply. TryGetValue leaves it null when the key is
            // absent, and a present value is cast straight to string.
            string customerReceiptText = paymentDeviceResult.ResultData.TryGetValue(PaymentDeviceField.CustomerReceiptText.ToString(), out var receiptText) ? (string)receiptText : null;
            string datacapRecord = paymentDevicePackager.Unpack<string>(PaymentDeviceField.RecordNumber);
            string transactionID = paymentDevicePackager.Unpack<string>(PaymentDeviceField.ReferenceNumber);
            // Uses the same keys and order as Sale's result, so a stored refund can be adjusted or
            // voided through the same GetValue reads.
            NameValuePairs nameValuePairs = new NameValuePairs();
            nameValuePairs.Add(PaymentDeviceField.AccountNumber.ToString(), accountNumber);
            nameValuePairs.Add(PaymentDeviceField.AcqRefData.ToString(), acqRefData);
            nameValuePairs.Add(PaymentDeviceField.AmountAuthorized.ToString(), amountAuthorized.ToString());
            nameValuePairs.Add(PaymentDeviceField.AuthorizationCode.ToString(), authorizationCode);
            nameValuePairs.Add(PaymentDeviceField.AvailableBalance.ToString(), availableBalance.ToString());
            nameValuePairs.Add(PaymentDeviceField.CardType.ToString(), cardType.ToString());
            nameValuePairs.Add(PaymentDeviceField.ExpirationDate.ToString(), expirationDate);
            nameValuePairs.Add(PaymentDeviceField.InvoiceNumber.ToString(), invoiceNumber);
            nameValuePairs.Add(PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString());
            nameValuePairs.Add(PaymentDeviceField.CustomerReceiptText.ToString(), customerReceiptText);
            nameValuePairs.Add(PaymentDeviceField.DatacapRecord.ToString(), datacapRecord);
            nameValuePairs.Add(PaymentDeviceField.TransactionID.ToString(), transactionID);
            nameValuePairs.Add(PaymentDeviceField.ProcessData.ToString(), paymentDevicePackager.Unpack<string>(PaymentDeviceField.ProcessData));
            // Reassigns paymentType from the device type that was sent. That value, not the one
            // read from AdditionalData, is the one stored with SetPaymentType.
            paymentType = PaymentDeviceClient.GetPaymentType(paymentDevicePaymentType);
            PaymentDevicePacker.SetAccountNumber(nameValuePairs, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(nameValuePairs, authorizationCode);
            PaymentDevicePacker.SetAvailableBalance(nameValuePairs, availableBalance);
            PaymentDevicePacker.SetCardType(nameValuePairs, cardType);
            PaymentDevicePacker.SetExpirationDate(nameValuePairs, expirationDate);
            PaymentDevicePacker.SetPaymentType(nameValuePairs, paymentType);
            // The amount reported is the device's authorized amount, not request.Amount, and the
            // final argument is null.
            return new PaymentDeviceRefundResult(paymentDeviceResult.ResultCode, amountAuthorized, nameValuePairs, null);
        }

        /// <summary>
        /// Registers the device with an empty bag and reports only its result code. A failure is
        /// returned directly rather than through ProcessUnsuccessfulResult.
        /// </summary>
        public override PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            IDictionary<string, object> inputData = new PaymentDevicePackager().PropertyBag;
            return new PaymentDeviceRegisterResult(request.PaymentDevice.Register(inputData).ResultCode, (string)null);
        }

        /// <summary>
        /// Charges request.Amount. Only the stored AccountNumber, the mapped payment type and the
        /// amount are sent, and everything else in the result comes from the reply. AdjustGift and
        /// VoidDebit also call this, with amounts taken from stored data.
        /// </summary>
        public override PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            // The account number from the earlier pairs is reused when AdjustGift or VoidDebit
            // call Sale with their AdditionalData.
            string requestAccountNumber = this.GetValue(request.AdditionalData, PaymentDeviceField.AccountNumber);
            PaymentType? paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            PaymentDevicePaymentType paymentDevicePaymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(paymentType);
            IDictionary<string, object> inputData = new PaymentDevicePackager().Pack(PaymentDeviceField.AccountNumber, requestAccountNumber).Pack(PaymentDeviceField.PaymentType, paymentDevicePaymentType).Pack(PaymentDeviceField.TransactionAmount, request.Amount).PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult = paymentDevice.Sale(inputData);
            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (PaymentDeviceResultCode i, string j) => new PaymentDeviceSaleResult(i, j, null, null), true);
            }
            // From here on, the account number is the one in the reply, replacing the one that was
            // sent.
            PaymentDevicePackager paymentDevicePackager = new PaymentDevicePackager(paymentDeviceResult.ResultData);
            string accountNumber = paymentDevicePackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            string acqRefData = paymentDevicePackager.Unpack<string>(PaymentDeviceField.AcquirerReferenceData);
            decimal amountAuthorized = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.AuthorizationAmount);
            string authorizationCode = paymentDevicePackager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            decimal availableBalance = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.BalanceAmount);
            CardType cardType = paymentDevicePackager.Unpack<CardType>(PaymentDeviceField.CardType);
            string expirationDate = paymentDevicePackager.Unpack<string>(PaymentDeviceField.ExpirationDate);
            string invoiceNumber = paymentDevicePackager.Unpack<string>(PaymentDeviceField.InvoiceNumber);
            string customerReceiptText = paymentDeviceResult.ResultData.TryGetValue(PaymentDeviceField.CustomerReceiptText.ToString(), out var receiptText) ? (string)receiptText : null;
            string datacapRecord = paymentDevicePackager.Unpack<string>(PaymentDeviceField.RecordNumber);
            string transactionID = paymentDevicePackager.Unpack<string>(PaymentDeviceField.ReferenceNumber);
            NameValuePairs nameValuePairs = new NameValuePairs();
            nameValuePairs.Add(PaymentDeviceField.AccountNumber.ToString(), accountNumber);
            nameValuePairs.Add(PaymentDeviceField.AcqRefData.ToString(), acqRefData);
            nameValuePairs.Add(PaymentDeviceField.AmountAuthorized.ToString(), amountAuthorized.ToString());
            nameValuePairs.Add(PaymentDeviceField.AuthorizationCode.ToString(), authorizationCode);
            nameValuePairs.Add(PaymentDeviceField.AvailableBalance.ToString(), availableBalance.ToString());
            nameValuePairs.Add(PaymentDeviceField.CardType.ToString(), cardType.ToString());
            nameValuePairs.Add(PaymentDeviceField.ExpirationDate.ToString(), expirationDate);
            nameValuePairs.Add(PaymentDeviceField.InvoiceNumber.ToString(), invoiceNumber);
            nameValuePairs.Add(PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString());
            nameValuePairs.Add(PaymentDeviceField.CustomerReceiptText.ToString(), customerReceiptText);
            nameValuePairs.Add(PaymentDeviceField.DatacapRecord.ToString(), datacapRecord);
            nameValuePairs.Add(PaymentDeviceField.TransactionID.ToString(), transactionID);
            nameValuePairs.Add(PaymentDeviceField.ProcessData.ToString(), paymentDevicePackager.Unpack<string>(PaymentDeviceField.ProcessData));
            paymentType = PaymentDeviceClient.GetPaymentType(paymentDevicePaymentType);
            PaymentDevicePacker.SetAccountNumber(nameValuePairs, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(nameValuePairs, authorizationCode);
            PaymentDevicePacker.SetAvailableBalance(nameValuePairs, availableBalance);
            PaymentDevicePacker.SetCardType(nameValuePairs, cardType);
            PaymentDevicePacker.SetExpirationDate(nameValuePairs, expirationDate);
            PaymentDevicePacker.SetPaymentType(nameValuePairs, paymentType);
            // Returns the device's authorized amount, with 0 in the next position and null as the
            // final argument. AdjustGift compares this amount against the requested base.
            return new PaymentDeviceSaleResult(paymentDeviceResult.ResultCode, amountAuthorized, 0m, nameValuePairs, null);
        }

        /// <summary>
        /// Asks the device for the open batch totals with an empty bag and stores them under the
        /// names CloseBatch reads.
        /// </summary>
        public override PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            IDictionary<string, object> inputData = new PaymentDevicePackager().PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult = paymentDevice.SummarizeBatch(inputData);
            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (PaymentDeviceResultCode i, string j) => new PaymentDeviceSummarizeBatchResult(i, j), true);
            }
            // Counts are unpacked as uint and the batch transaction count as ulong, matching what
            // CloseBatch converts back.
            PaymentDevicePackager paymentDevicePackager = new PaymentDevicePackager(paymentDeviceResult.ResultData);
            uint batchNumber = paymentDevicePackager.Unpack<uint>(PaymentDeviceField.BatchNumber);
            decimal debitRefundAmount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.DebitRefundAmount);
            uint creditSaleCount = paymentDevicePackager.Unpack<uint>(PaymentDeviceField.CreditSaleCount);
            decimal creditSaleAmount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.CreditSaleAmount);
            uint creditRefundCount = paymentDevicePackager.Unpack<uint>(PaymentDeviceField.CreditRefundCount);
            decimal creditRefundAmount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.CreditRefundAmount);
            uint debitSaleCount = paymentDevicePackager.Unpack<uint>(PaymentDeviceField.DebitSaleCount);
            decimal debitSaleAmount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.DebitSaleAmount);
            uint debitRefundCount = paymentDevicePackager.Unpack<uint>(PaymentDeviceField.DebitRefundCount);
            decimal transactionAmount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.TransactionAmount);
            ulong transactionCount = paymentDevicePackager.Unpack<ulong>(PaymentDeviceField.TransactionCount);
            NameValuePairs nameValuePairs = new NameValuePairs();
            nameValuePairs.Add(PaymentDeviceField.BatchNumber.ToString(), batchNumber.ToString());
            // Stored under DebitNetBatchTotal although it was unpacked from DebitRefundAmount.
            // CloseBatch reverses this pairing.
            nameValuePairs.Add(PaymentDeviceField.DebitNetBatchTotal.ToString(), debitRefundAmount.ToString());
            nameValuePairs.Add(PaymentDeviceField.CreditSaleCount.ToString(), creditSaleCount.ToString());
            nameValuePairs.Add(PaymentDeviceField.CreditSaleAmount.ToString(), creditSaleAmount.ToString());
            nameValuePairs.Add(PaymentDeviceField.CreditRefundCount.ToString(), creditRefundCount.ToString());
            nameValuePairs.Add(PaymentDeviceField.CreditRefundAmount.ToString(), creditRefundAmount.ToString());
            nameValuePairs.Add(PaymentDeviceField.DebitSaleCount.ToString(), debitSaleCount.ToString());
            nameValuePairs.Add(PaymentDeviceField.DebitSaleAmount.ToString(), debitSaleAmount.ToString());
            nameValuePairs.Add(PaymentDeviceField.DebitRefundCount.ToString(), debitRefundCount.ToString());
            // TransactionAmount is stored as AmountOriginalDemanded and TransactionCount as
            // NumberOfTransactionsInBatch, the inverse of CloseBatch's packing.
            nameValuePairs.Add(PaymentDeviceField.AmountOriginalDemanded.ToString(), transactionAmount.ToString());
            nameValuePairs.Add(PaymentDeviceField.NumberOfTransactionsInBatch.ToString(), transactionCount.ToString());
            // The transaction count appears both as a typed value in the result and as text in the
            // pairs.
            return new PaymentDeviceSummarizeBatchResult(paymentDeviceResult.ResultCode, transactionCount, nameValuePairs);
        }

        /// <summary>
        /// Checks registration with an empty bag and returns only the result code, with no message
        /// and no failure routing.
        /// </summary>
        public override PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            IDictionary<string, object> inputData = new PaymentDevicePackager().PropertyBag;
            return new PaymentDeviceVerifyRegistrationResult(request.PaymentDevice.VerifyRegistration(inputData).ResultCode, null);
        }

        /// <summary>
        /// Debit payments are voided by running the opposite transaction, and every other type,
        /// including a missing one, uses the device's void. request.AdditionalData is read before
        /// any guard runs.
        /// </summary>
        public override PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request)
        {
            PaymentType? paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            if (paymentType.HasValue && paymentType == PaymentType.Debit)
            {
                return this.VoidDebit(request);
            }
            return this.VoidInternal(request);
        }

        /// <summary>
        /// Reverses a debit by issuing the opposite transaction for the stored AmountAuthorized: a
        /// refund is undone with a new Sale, and a sale with a Refund. Both go through this class's
        /// public methods, so their failure handling and result pairs apply. The void result reuses
        /// that result's code, message and data.
        /// </summary>
        private PaymentDeviceVoidResult VoidDebit(PaymentDeviceVoidRequest request)
        {
            // request.Amount and request.TipAmount are not used on this path; the reversal amount
            // is the stored total.
            decimal amountAuthorized = this.GetValue<decimal>(request.AdditionalData, PaymentDeviceField.AmountAuthorized);
            PaymentDeviceBaseResult paymentDeviceBaseResult;
            // The stored AdditionalData is passed on unchanged. Sale therefore reuses its
            // AccountNumber, and both Sale and Refund read its payment type, which is Debit on
            // this path.
            if (request.IsRefund)
            {
                PaymentDeviceSaleRequest saleRequest = new PaymentDeviceSaleRequest(request.PaymentDevice, amountAuthorized, request.AdditionalData);
                paymentDeviceBaseResult = this.Sale(saleRequest);
            }
            else
            {
                PaymentDeviceRefundRequest refundRequest = new PaymentDeviceRefundRequest(request.PaymentDevice, amountAuthorized, request.AdditionalData);
                paymentDeviceBaseResult = this.Refund(refundRequest);
            }
            return new PaymentDeviceVoidResult(paymentDeviceBaseResult.ResultCode, paymentDeviceBaseResult.Message, paymentDeviceBaseResult.AdditionalData, null);
        }

        /// <summary>
        /// Voids a stored transaction on the device. The identifiers come from AdditionalData, the
        /// request's IsRefund flag is passed through, and the amount is the request's base plus
        /// tip. The reply is rebuilt into the stored field layout without receipt text or process
        /// data.
        /// </summary>
        private PaymentDeviceVoidResult VoidInternal(PaymentDeviceVoidRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            string accountNumber = this.GetValue(request.AdditionalData, PaymentDeviceField.AccountNumber);
            string acquirerReferenceData = this.GetValue(request.AdditionalData, PaymentDeviceField.AcqRefData);
            string authorizationCode = this.GetValue(request.AdditionalData, PaymentDeviceField.AuthorizationCode);
            string expirationDate = this.GetValue(request.AdditionalData, PaymentDeviceField.ExpirationDate);
            string invoiceNumber = this.GetValue(request.AdditionalData, PaymentDeviceField.InvoiceNumber);
            string paymentTypeText = this.GetValue(request.AdditionalData, PaymentDeviceField.PaymentType);
            string customerReceiptText = this.GetValue(request.AdditionalData, PaymentDeviceField.CustomerReceiptText);
            string datacapRecord = this.GetValue(request.AdditionalData, PaymentDeviceField.DatacapRecord);
            string transactionId = this.GetValue(request.AdditionalData, PaymentDeviceField.TransactionID);
            string processData = this.GetValue(request.AdditionalData, PaymentDeviceField.ProcessData);
            // The parsed type is both sent to the device and mapped back with GetPaymentType for
            // the stored result.
            PaymentDevicePaymentType devicePaymentType;
            Enum.TryParse<PaymentDevicePaymentType>(paymentTypeText, out devicePaymentType);
            // The void is sized as base plus tip. For example, 25.00 plus 5.00 sends 30.00 as
            // TransactionAmount.
            decimal voidAmount = request.Amount + request.TipAmount;
            // Unlike AdjustInternal, this also sends the account number and the IsRefund flag, and
            // the amount is the combined voidAmount.
            IDictionary<string, object> inputData = new PaymentDevicePackager().Pack(PaymentDeviceField.AccountNumber, accountNumber).Pack(PaymentDeviceField.AcquirerReferenceData, acquirerReferenceData).Pack(PaymentDeviceField.AuthorizationCode, authorizationCode).Pack(PaymentDeviceField.Invoice, invoiceNumber).Pack(PaymentDeviceField.IsRefund, request.IsRefund).Pack(PaymentDeviceField.PaymentType, devicePaymentType).Pack(PaymentDeviceField.CustomerReceiptText, customerReceiptText).Pack(PaymentDeviceField.RecordNumber, datacapRecord)
                .Pack(PaymentDeviceField.ReferenceNumber, transactionId)
                .Pack(PaymentDeviceField.ProcessData, processData)
                .Pack(PaymentDeviceField.TransactionAmount, voidAmount)
                .PropertyBag;
            IPaymentDevice paymentDevice = request.PaymentDevice;
            PaymentDeviceResult paymentDeviceResult = paymentDevice.Void(inputData);
            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (PaymentDeviceResultCode i, string j) => new PaymentDeviceVoidResult(i, j, null, null), true);
            }
            // The account number and expiration date are not unpacked, so they keep their stored
            // values.
            PaymentDevicePackager paymentDevicePackager = new PaymentDevicePackager(paymentDeviceResult.ResultData);
            acquirerReferenceData = paymentDevicePackager.Unpack<string>(PaymentDeviceField.AcquirerReferenceData);
            decimal authorizedAmount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.AuthorizationAmount);
            authorizationCode = paymentDevicePackager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            decimal balanceAmount = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.BalanceAmount);
            CardType cardType = paymentDevicePackager.Unpack<CardType>(PaymentDeviceField.CardType);
            invoiceNumber = paymentDevicePackager.Unpack<string>(PaymentDeviceField.InvoiceNumber);
            datacapRecord = paymentDevicePackager.Unpack<string>(PaymentDeviceField.RecordNumber);
            transactionId = paymentDevicePackager.Unpack<string>(PaymentDeviceField.ReferenceNumber);
            // Uses the same keys as Sale's result except CustomerReceiptText and ProcessData,
            // which this result does not carry.
            NameValuePairs nameValuePairs = new NameValuePairs();
            nameValuePairs.Add(PaymentDeviceField.AccountNumber.ToString(), accountNumber);
            nameValuePairs.Add(PaymentDeviceField.AcqRefData.ToString(), acquirerReferenceData);
            nameValuePairs.Add(PaymentDeviceField.AmountAuthorized.ToString(), authorizedAmount.ToString());
            nameValuePairs.Add(PaymentDeviceField.AuthorizationCode.ToString(), authorizationCode);
            nameValuePairs.Add(PaymentDeviceField.AvailableBalance.ToString(), balanceAmount.ToString());
            nameValuePairs.Add(PaymentDeviceField.CardType.ToString(), cardType.ToString());
            nameValuePairs.Add(PaymentDeviceField.ExpirationDate.ToString(), expirationDate);
            nameValuePairs.Add(PaymentDeviceField.InvoiceNumber.ToString(), invoiceNumber);
            nameValuePairs.Add(PaymentDeviceField.PaymentType.ToString(), devicePaymentType.ToString());
            nameValuePairs.Add(PaymentDeviceField.DatacapRecord.ToString(), datacapRecord);
            nameValuePairs.Add(PaymentDeviceField.TransactionID.ToString(), transactionId);
            PaymentType? paymentType = PaymentDeviceClient.GetPaymentType(devicePaymentType);
            PaymentDevicePacker.SetAccountNumber(nameValuePairs, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(nameValuePairs, authorizationCode);
            PaymentDevicePacker.SetAvailableBalance(nameValuePairs, balanceAmount);
            PaymentDevicePacker.SetCardType(nameValuePairs, cardType);
            PaymentDevicePacker.SetExpirationDate(nameValuePairs, expirationDate);
            PaymentDevicePacker.SetPaymentType(nameValuePairs, paymentType);
            // No amount is returned; the result holds the code, the pairs and null.
            return new PaymentDeviceVoidResult(paymentDeviceResult.ResultCode, nameValuePairs, null);
        }
    }
}
