namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using Syrator.Credit;
    using Syrator.Hardware.PaymentDevice.Core;
    using Syrator.Hardware.PaymentDevice.Core.Resources;
    using Syrator.Hardware.PaymentDevice.TenderRetail.Request;
    using Microsoft.Extensions.Logging;
    using Payment.Common;

    /// <summary>
    /// Retail Payment Device class for HID
    /// </summary>
    /// <seealso cref="Syrator.Hardware.PaymentDevice.Core.PaymentDevice" />
    public class TenderRetailMerchantConnectMultiPaymentDevice : PaymentDevice, IGiftCardPaymentDevice
    {
        /// <summary>
        /// The device name
        /// </summary>
        private const string DeviceName = "TenderRetail.MerchantConnectMulti";

        /// <summary>
        /// The invoice number
        /// </summary>
        private string _invoiceNumber;

        /// <summary>
        /// The hardware client
        /// </summary>
        private readonly TenderRetailMerchantConnectMultiPaymentDeviceHardwareClient _client;

        /// <summary>
        /// The payment device manager
        /// </summary>
        private readonly TenderRetailMerchantConnectMultiPaymentDeviceManager _manager;

        /// <summary>
        /// Gets a value indicating whether device supports adjust base amount.
        /// </summary>
        /// <value>
        /// <c>true</c> if device supports adjust base amount; otherwise, <c>false</c>.
        /// </value>
        public override bool IsAdjustBaseAmountSupported => false;

        /// <summary>
        /// Gets a value indicating whether device supports adjust tip amount.
        /// </summary>
        /// <value>
        /// <c>true</c> if device supports adjust tip amount; otherwise, <c>false</c>.
        /// </value>
        public override bool IsAdjustTipAmountSupported => false;

        /// <summary>
        /// Gets a value indicating whether device supports cancellation.
        /// </summary>
        /// <value>
        /// <c>true</c> if device supports cancellation; otherwise, <c>false</c>.
        /// </value>
        public override bool IsCancelSupported => false;

        /// <summary>
        /// Gets a value indicating whether device requires an draft be created.
        /// </summary>
        /// <value>
        /// <c>true</c> if device requires an draft be created; otherwise, <c>false</c>.
        /// </value>
        public override bool IsDraftRequired => false;

        /// <summary>
        /// Gets a value indicating whether device supports gathering customer email address.
        /// </summary>
        /// <value>
        /// <c>true</c> if device supports gathering customer email address; otherwise, <c>false</c>.
        /// </value>
        public override bool IsGetCustomerEmailAddressSupported => false;

        /// <summary>
        /// Gets a value indicating whether device supports gathering customer phone number.
        /// </summary>
        /// <value>
        /// <c>true</c> if device supports gathering customer phone number; otherwise, <c>false</c>.
        /// </value>
        public override bool IsGetCustomerPhoneNumberSupported => false;

        /// <summary>
        /// Gets a value indicating whether device requires a payment amount value to function.
        /// </summary>
        /// <value>
        /// <c>true</c> if device requires a payment amount value to function; otherwise, <c>false</c>.
        /// </value>
        public override bool IsPaymentAmountRequired => true;

        /// <summary>
        /// Gets a value indicating whether device requires a refund payment type to function.
        /// </summary>
        /// <value>
        /// <c>true</c> if device requires a refund payment type to function; otherwise, <c>false</c>.
        /// </value>
        public override bool IsRefundPaymentTypeRequired => false;

        /// <summary>
        /// Gets a value indicating whether device requires a sale payment type to function.
        /// </summary>
        /// <value>
        /// <c>true</c> if device requires a sale payment type to function; otherwise, <c>false</c>.
        /// </value>
        public override bool IsSalePaymentTypeRequired => false;

        /// <summary>
        /// Gets a reference to the IPaymentDeviceManager for this PaymentDevice.
        /// </summary>
        /// <value>
        /// The Manager.
        /// </value>
        public override IPaymentDeviceManager Manager => _manager;

        /// <summary>
        /// Gets the payment types the terminal reads: credit and debit cards, and gift cards
        /// through the gift card operations.
        /// </summary>
        public override IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes => new[]
        {
            PaymentDevicePaymentType.Credit, PaymentDevicePaymentType.Debit, PaymentDevicePaymentType.Gift
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="TenderRetailMerchantConnectMultiPaymentDevice"/> class.
        /// </summary>
        /// <param name="loggerFactory">The logger factory.</param>
        public TenderRetailMerchantConnectMultiPaymentDevice(ILoggerFactory loggerFactory)
            : base(loggerFactory.CreateLogger<TenderRetailMerchantConnectMultiPaymentDevice>())
        {
            _client = new TenderRetailMerchantConnectMultiPaymentDeviceHardwareClient(
                loggerFactory.CreateLogger<TenderRetailMerchantConnectMultiPaymentDeviceHardwareClient>());
            _manager = new TenderRetailMerchantConnectMultiPaymentDeviceManager(
                this, 
                loggerFactory.CreateLogger<TenderRetailMerchantConnectMultiPaymentDeviceManager>());
        }

        #region Methods

        /// <summary>
        /// Forces a new session to be in place for devices which rely on static identification numbers for distinguishing
        /// consecutive transactions.
        /// </summary>
        /// <param name="propertyBag">The dictionary containing all of the values needed to create a new session.</param>
        /// <returns>
        /// The <see cref="PaymentDeviceResult" /> indicating the session was successfully created and carrying back any
        /// key data from the operation in the ResultData property.
        /// </returns>
        protected override PaymentDeviceResult ForceNewSessionForNewInvoice(IDictionary<string, object> propertyBag)
        {
            Parameters parameters = UnpackParameters(propertyBag,
                PaymentDeviceField.Invoice);

            // The invoice is only stored here and stamped onto later financial and gift card
            // results, so results packed before this call carry a null invoice.
            _invoiceNumber = parameters.Invoice;

            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Sends a cancel command to the payment device to cancel any operation currently in progress.
        /// </summary>
        /// <param name="propertyBag">The dictionary containing all of the values needed to cancel current operation.</param>
        /// <returns>
        /// The PaymentDeviceResult indicating the cancellation attempt has been silently received and can be ignored.
        /// </returns>
        public override PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag)
        {
            Parameters parameters = UnpackParameters(propertyBag,
                PaymentDeviceField.TerminalId);

            Cancel cancelCommand = new Cancel
            {
                TerminalId = parameters.TerminalId
            };

            // The terminal sends no reply to a cancel, so the result is reported as Success
            // whether or not the cancel took effect.
            string rawRequest = cancelCommand.ToString();

            // Won't get a response, but we'll send it anyway
            _client.SendRequest(rawRequest, false);

            return new PaymentDeviceManagerResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Attempts to cancel the prompt for customer data when prompting the user for email or phone is supported
        /// on the device.
        /// </summary>
        /// <param name="propertyBag">The dictionary containing the values necessary to cancel getting the customer information.</param>
        /// <returns>The result of performing the cancellation of requesting customer information.</returns>
        public override PaymentDeviceResult CancelGetCustomerInformation(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Attempts to Capture the Card information for Card based gift cards
        /// </summary>
        public override PaymentDeviceResult CaptureCardData(IDictionary<string, object> propertyBag)
        {
            Parameters parameters = UnpackParameters(propertyBag,
                PaymentDeviceField.TerminalId);

            Request.CardSwipe cardSwipeCommand = new Request.CardSwipe
            {
                TerminalId = parameters.TerminalId
            };

            string rawRequest = cardSwipeCommand.ToString();
            // This goes through GetResponse so the request and reply are logged with card number
            // and track data hidden.
            string rawResponse = GetResponse(rawRequest, "CaptureCardData");

            FinancialResponse fourDigitResponse = new FinancialResponse(rawResponse);
            // A captured card is always reported as a Sale, because this device has no separate
            // capture transaction type.
            return ProcessFinancialResult(fourDigitResponse, PaymentTransactionType.Sale);
        }

        /// <summary>
        /// Sends a request to close current batch of transactions.
        /// </summary>
        /// <param name="propertyBag">The dictionary containing all of the values necessary to calculate this operation.</param>
        /// <returns>
        /// The PaymentDeviceResult indicating if the close batch is successful or including any failure data in the
        /// ResultData property.
        /// </returns>
        public override PaymentDeviceResult CloseBatch(IDictionary<string, object> propertyBag)
        {
            Parameters parameters = this.UnpackParameters(propertyBag,
                PaymentDeviceField.TerminalId);

            Request.CloseBatch closeBatchCommand = new Request.CloseBatch
            {
                TerminalId = parameters.TerminalId
            };

            string rawRequest = closeBatchCommand.ToString();
            string rawResponse = this.GetResponse(rawRequest, "CloseBatch");

            return ProcessBatchResult(new BatchSummary(rawResponse));
        }

        /// <summary>
        /// Method for pasting strings in the *nix style
        /// </summary>
        /// <param name="left">The string on the left.</param>
        /// <param name="right">The string on the right.</param>
        /// <returns>The string.</returns>
        private static string CreatePaddedLineForReceipt(string left, string right)
        {
            // Right-aligns the value on a 36-character line. For example, right "12.50" (5 chars)
            // pads left to 31, giving a 36-character line. When right is 36 or more chars, the pad
            // width is 1, so left is not padded but printed as it is, straight before right. A
            // null left becomes empty through the concatenation; a null right throws.
            int padAmount = right.Length < 36 ? 36 - right.Length : 1;
            return (string.Empty + left).PadRight(padAmount) + right;
        }

        /// <summary>
        /// Sends a request to end the current transaction session initiated through StartSession().
        /// </summary>
        /// <param name="propertyBag">The dictionary containing all of the values necessary to calculate this operation.</param>
        /// <returns>
        /// The PaymentDeviceResult indicating if the end session is successful or including any failure data in the
        /// ResultData property.
        /// </returns>
        protected override PaymentDeviceResult EndSessionInternal(IDictionary<string, object> propertyBag)
        {
            // Need to stub in case the client starts a session, since we're just faking it, just return Success.

            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Attempts to request the customer email address when prompting the user for email is supported on the device.
        /// </summary>
        /// <param name="propertyBag">The dictionary containing all of the values necessary to get the customer email address.</param>
        /// <returns>The result of performing the operation of requesting the customer email address.</returns>
        public override PaymentDeviceResult GetCustomerEmailAddress(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Attempts to request the customer phone number when prompting the user for phone is supported on the device.
        /// </summary>
        /// <param name="propertyBag">The dictionary containing all of the values necessary to get the customer phone number.</param>
        /// <returns>The result of performing the operation of requesting the customer phone number.</returns>
        public override PaymentDeviceResult GetCustomerPhoneNumber(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Method for getting the entry type, localized for the receipt
        /// </summary>
        /// <param name="entryType">Type of the entry.</param>
        /// <returns>The localized value of the entry type.</returns>
        private static string GetEntryTypeStringForReceipt(string entryType)
        {
            string entryTypeReceipt = string.Empty;
            switch (entryType)
            {
                // These keys must match the terminal's entry-type text exactly, including the
                // bracketed code. Anything unmatched gives an empty string, which prints as a
                // label with no value.
                case "MANUAL[48]":
                    entryTypeReceipt = "Manual";
                    break;
                case "SWIPED[49]":
                    entryTypeReceipt = "Swipe";
                    break;
                case "TAP[50]":
                case "ICC TAP[51]":
                    entryTypeReceipt = "Contactless";
                    break;
                case "SCANNED[54]":
                    entryTypeReceipt = "Scanner";
                    break;
                case "ICC[53]":
                    entryTypeReceipt = "Chip";
                    break;
            }

            return entryTypeReceipt;
        }

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="transactionName">Name of the transaction.</param>
        /// <returns>The response.</returns>
        public string GetResponse(string request, string transactionName)
        {
            // Both sides are masked before logging so that card numbers and track 2 never reach
            // the log.
            LogInformation(DeviceName + " Raw " + transactionName + " Request: " + MaskSensitiveData(request));
            // The false argument is passed the same way as in Cancel; whether a reply is read is
            // decided by the client.
            string rawResponse = this._client.SendRequest(request, false);
            LogInformation(DeviceName + " Raw " + transactionName + " Response: " + MaskSensitiveData(rawResponse));
            return rawResponse;
        }

        /// <summary>
        /// Hides card numbers and track data in a raw message before it is logged.
        /// </summary>
        /// <param name="rawMessage">The raw message.</param>
        /// <returns>The message with sensitive values hidden.</returns>
        private static string MaskSensitiveData(string rawMessage)
        {
            // Keeps the tag and replaces the rest of that line with ****. For example,
            // "TR2:;123=45\r\n" is logged as "TR2:****\r\n". Null and empty input is returned
            // unchanged, because Regex.Replace throws on null.
            return string.IsNullOrEmpty(rawMessage) ? rawMessage : Regex.Replace(rawMessage, "(CRN:|TR2:)[^\r\n]*", "$1****");
        }

        /// <summary>
        /// Method for getting the transaction type, localized for the receipt
        /// </summary>
        /// <param name="transactionType">Type of the transaction.</param>
        /// <returns>The localized value of the transaction type.</returns>
        private string GetTransactionTypeStringForReceipt(int transactionType)
        {
            string transactionTypeString;
            switch (transactionType)
            {
                    // Adjust is -1 so it cannot collide with the positive codes for the other
                    // transaction types.
                    case PaymentTransactionType.Adjust:
                    transactionTypeString = "Adjustment";
                    break;
                    case PaymentTransactionType.Refund:
                    transactionTypeString = "Return";
                    break;
                    case PaymentTransactionType.Sale:
                    transactionTypeString = "Sale";
                    break;
                    case PaymentTransactionType.Void:
                    transactionTypeString = "Void";
                    break;
                default:
                    transactionTypeString = "Unknown";
                    break;
            }

            return transactionTypeString;
        }

        /// <summary>
        /// Method to call from POS to initalize the pin pad if and when needed
        /// </summary>
        /// <returns>The responses result</returns>
        public PaymentDeviceResult InitializePinPad()
        {
            // The terminal id comes from the client here, not from a property bag, so this call
            // can be made outside of a transaction.
            InitializePinPad initializePinPadCommand = new InitializePinPad
            {
                TerminalId = _client.TerminalId
            };

            string rawRequest = initializePinPadCommand.ToString();
            BaseTenderRetailResponse response = new BaseTenderRetailResponse(GetResponse(rawRequest, "InitializePinPad"));

            // We need to verify they returned success
            if (!_client.IsRequestSuccessful(response.StatusValue))
            {
                return ProcessResponseExceptionResult(response);
            }

            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// A method for Logging Dictionary Data
        /// </summary>
        /// <param name="data">The entire dictionary</param>
        /// <param name="header">The header to title the log string</param>
        /// <param name="extendedData">The entire dictionary</param>
        private void LogDictionaryData(IDictionary<string, object> data, string header, string extendedData = "")
        {
            StringBuilder logger = new StringBuilder().AppendLine(header);
            foreach (KeyValuePair<string, object> pair in data)
            {
                // Values are logged through their ToString output, so whatever a value holds is
                // written as is; callers must not pass unmasked card data.
                logger.AppendLine(string.Format(" - {0}: {1}", pair.Key, pair.Value));
            }

            if (!string.IsNullOrEmpty(extendedData))
            {
                logger.AppendLine(" - Extended Data: " + extendedData);
            }

            LogInformation(logger.ToString());
        }

        /// <summary>
        /// Handles the batch result.
        /// </summary>
        /// <param name="batchSummary">The batch response.</param>
        /// <returns>The ProcessBatchResult.</returns>
        private PaymentDeviceResult ProcessBatchResult(BatchSummary batchSummary)
        {
            PaymentDeviceResult result = new PaymentDeviceResult(PaymentDeviceResultCode.Success);

            // We need to verify they returned success.
            if (_client.IsRequestSuccessful(batchSummary.StatusValue))
            {
                new PaymentDevicePackager(result.ResultData)
                    .Pack(PaymentDeviceField.BatchId, batchSummary.BatchNumber)
                    .Pack(PaymentDeviceField.RefundAmount, batchSummary.RefundAmount)
                    .Pack(PaymentDeviceField.RefundCount, batchSummary.RefundCount)
                    .Pack(PaymentDeviceField.SaleAmount, batchSummary.SalesAmount)
                    .Pack(PaymentDeviceField.BatchTotalSaleCount, batchSummary.SalesCount)
                    .Pack(PaymentDeviceField.BatchTotalTransactionCount, batchSummary.TransactionCount)
                    // The terminal's summary gives sales and refunds only: no declined or voided totals.
                    .Pack(PaymentDeviceField.DeclinedCount, 0u)
                    .Pack(PaymentDeviceField.VoidCount, 0u)
                    .Pack(PaymentDeviceField.VoidAmount, 0m);
            }
            else
            {
                result = ProcessResponseExceptionResult(batchSummary);
            }

            return result;
        }

        /// <summary>
        /// Handles the financial result.
        /// </summary>
        /// <param name="financialResponse">The financial response.</param>
        /// <param name="transactionType">Type of the transaction.</param>
        /// <returns>The ProcessFinancialResult.</returns>
        private PaymentDeviceResult ProcessFinancialResult(FinancialResponse financialResponse, int transactionType)
        {
            PaymentDeviceResult result = new PaymentDeviceResult(PaymentDeviceResultCode.Success);

            // We need to verify they returned success
            if (this._client.IsRequestSuccessful(financialResponse.StatusValue))
            {
                decimal resultBalance;
                // A balance that is missing or not numeric is packed as 0.
                decimal.TryParse(financialResponse.Balance, NumberStyles.Number, CultureInfo.InvariantCulture, out resultBalance);
                new PaymentDevicePackager(result.ResultData)
                    .Pack(PaymentDeviceField.AccountNumber, financialResponse.AccountNumber)
                    .Pack(PaymentDeviceField.Amount, financialResponse.ApprovedAmount)
                    .Pack(PaymentDeviceField.AuthorizationCode, financialResponse.AuthorizationCode)
                    .Pack(PaymentDeviceField.AvailableBalance, resultBalance)
                    .Pack(PaymentDeviceField.Cardholder, financialResponse.CardHolder)
                    .Pack(PaymentDeviceField.CardNumber, financialResponse.Track2)
                    .Pack(PaymentDeviceField.CardAccountNumber, financialResponse.Track2)
                    .Pack(PaymentDeviceField.CardType, financialResponse.CardType)
                    .Pack(PaymentDeviceField.Invoice, _invoiceNumber)
                    .Pack(PaymentDeviceField.PaymentType, financialResponse.PaymentType)
                    .Pack(PaymentDeviceField.RecordNumber, financialResponse.TokenRecordNumber)
                    .Pack(PaymentDeviceField.RetrievalReferenceNumber, financialResponse.ReferenceNumber)
                    .Pack(PaymentDeviceField.PromptResponse, null)
                    .Pack(PaymentDeviceField.TipAmount, financialResponse.TipAmount)
                    .Pack(PaymentDeviceField.JournalPrint, financialResponse.DraftContents);
            }
            else
            {
                result = ProcessResponseExceptionResult(financialResponse);
            }

            return result;
        }
        
        /// <summary>
        /// Handles the print data for draft printing
        /// </summary>
        /// <param name="paymentResponse">The financial response.</param>
        /// <param name="transactionType">Type of the transaction.</param>
        /// <param name="result">The result.</param>
        private void ProcessPrintData(FinancialResponse paymentResponse, int transactionType, PaymentDeviceResult result)
        {
            if (paymentResponse == null)
            {
                return;
            }

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return;
            }

            string titleKey;
            string resultKeyString;

            // Start adding all of the header information
            List<string> printData = new List<string>();

            // Date of purchase
            string dateString = paymentResponse.TransactionDate + " " + paymentResponse.TransactionTime;
            // dateString always holds at least the joining space, so this test is always true. If
            // TryParseExact fails, dateOffset stays default, which prints the minimum date.
            if (!string.IsNullOrEmpty(dateString))
            {
                DateTimeOffset dateOffset;
                // The expected format is "yy/MM/dd HH:mm:ss", for example "24/03/05 14:07:09". It
                // has no offset, so the value is read as local time.
                DateTimeOffset.TryParseExact(dateString, "yy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateOffset);
                titleKey = dateOffset.LocalDateTime.ToShortDateString();
                resultKeyString = dateOffset.LocalDateTime.ToLongTimeString();
                printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));
            }

            // Transaction Type
            titleKey = string.Format("{0} {1}:", paymentResponse.PaymentType, this.GetTransactionTypeStringForReceipt(transactionType));
            printData.Add(CreatePaddedLineForReceipt(titleKey, string.Empty));

            // Invoice ID, Transaction Number
            titleKey = "Transaction #:";
            resultKeyString = paymentResponse.Invoice;
            printData.Add("\n");
            printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));
            printData.Add("\n");
            
            // Card Type
            if (!string.IsNullOrEmpty(paymentResponse.CardType.ToString()))
            {
                titleKey = "Card Type:";
                resultKeyString = paymentResponse.CardType.ToString();
                printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));
            }

            // Account
            titleKey = "Account:";
            // AccountNumber is already masked when it is parsed; here the mask is applied a second
            // time.
            resultKeyString = CardHelper.MaskNumber(paymentResponse.AccountNumber);
            printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));

            // Entry Type
            titleKey = "Entry";
            resultKeyString = GetEntryTypeStringForReceipt(paymentResponse.CardInputMethod);
            printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));

            decimal amount = paymentResponse.ApprovedAmount;

            titleKey = "Amount:";
            resultKeyString = "$" + amount.ToString("N2");
            printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));
            printData.Add("\n");

            // PaymentDeviceField.ReferenceNumber
            resultKeyString = paymentResponse.ReferenceNumber;
            if (!string.IsNullOrEmpty(resultKeyString))
            {
                titleKey = "Ref. Number:";
                printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));
            }

            // PaymentDeviceField.ApprovalCode
            resultKeyString = paymentResponse.AuthorizationCode;
            if (!string.IsNullOrEmpty(resultKeyString))
            {
                titleKey = "Auth Code:";
                printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));
            }

            // Response Message
            resultKeyString = paymentResponse.ReceiptMessage;
            if (!string.IsNullOrEmpty(paymentResponse.ReceiptMessage))
            {
                titleKey = "Response:";
                printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));
                printData.Add("\n");
            }

            // Transaction Request Cryptogram
            resultKeyString = paymentResponse.Trc;
            if (!string.IsNullOrEmpty(resultKeyString))
            {
                titleKey = "TC:";
                printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));
            }

            // Application Request Cryptogram (AKA "Cryptogram")
            resultKeyString = paymentResponse.Arqc;
            if (!string.IsNullOrEmpty(resultKeyString))
            {
                titleKey = "ARQC:";
                printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));
            }

            // Terminal Verification Results
            resultKeyString = paymentResponse.Tvr;
            if (!string.IsNullOrEmpty(resultKeyString))
            {
                titleKey = "TVR:";
                printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));
            }

            // The Product's Application Identifier
            resultKeyString = paymentResponse.Aid;
            if (!string.IsNullOrEmpty(resultKeyString))
            {
                titleKey = "AID:";
                printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));
            }

            // Remaining balance on card
            dateString = paymentResponse.Balance;
            // The balance is printed as the raw RBA text, unformatted, unlike the amount line.
            if (!string.IsNullOrEmpty(dateString))
            {
                titleKey = "Remaining Balance:";
                printData.Add(CreatePaddedLineForReceipt(titleKey, dateString));
            }

            // Cardholder Transaction Status Information
            resultKeyString = paymentResponse.Tsi;
            if (!string.IsNullOrEmpty(resultKeyString))
            {
                titleKey = "TSI:";
                printData.Add(CreatePaddedLineForReceipt(titleKey, resultKeyString));
            }

            // Adding a place for the signature
            if (paymentResponse.PaymentType == PaymentDevicePaymentType.Credit)
            {
                printData.Add("\n");
                printData.Add("X...................................\n");
                printData.Add("              SIGNATURE            \n");
            }

            // All done
            printData.Add("\n");

            new PaymentDevicePackager(result.ResultData)
                .Pack(PaymentDeviceField.PrintData, printData);
        }

        /// <summary>
        /// Handles the response exception result.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The ProcessResponseExceptionResult.</returns>
        private PaymentDeviceResult ProcessResponseExceptionResult(IBaseTenderRetailResponse response)
        {
            return ProcessResponseExceptionResult(response, new PaymentDevicePackager());
        }

        /// <summary>
        /// Handles the response exception result.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="packer">The packer.</param>
        /// <returns>The ProcessResponseExceptionResult.</returns>
        private PaymentDeviceResult ProcessResponseExceptionResult(IBaseTenderRetailResponse response, PaymentDevicePackager packer)
        {
            // ReceiptMessage is trimmed before the check, so a null value throws here. A blank
            // message is replaced by the generic unspecified-error text.
            string clientMessageString = string.IsNullOrEmpty(response.ReceiptMessage.Trim()) ? Messages.UnspecifiedErrorReturned : response.ReceiptMessage;
            string clientMessageCompleteString = response.DisplayMessage + "\r\n " + clientMessageString + "\r\n";
            // The trailing space is part of the packed error string, so callers comparing it must
            // allow for it.
            string errorString = response.StatusValue + " ";

            IDictionary<string, object> failureResult = packer
                .Pack(PaymentDeviceField.ClientMessage, clientMessageCompleteString)
                .Pack(PaymentDeviceField.ErrorString, errorString)
                .Pack(PaymentDeviceField.JournalPrint, response.DraftContents)
                .Pack(PaymentDeviceField.CardInputMethod, response.CardInputMethod)
                .PropertyBag;

            LogDictionaryData(failureResult, DeviceName + " Response: Exception, ");

            return new PaymentDeviceResult(PaymentDeviceResultCode.Exception, failureResult);
        }

        /// <summary>
        /// Handles the value link response exception result.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The ProcessValueLinkResponseExceptionResult.</returns>
        private PaymentDeviceResult ProcessValueLinkResponseExceptionResult(BaseValueLinkResponse response)
        {
            PaymentDevicePackager packer = new PaymentDevicePackager();
            // The account and card identifiers are packed before the shared exception fields, so
            // the failure result still names the card that was used.
            packer.Pack(PaymentDeviceField.AccountNumber, response.AccountNumber)
                .Pack(PaymentDeviceField.Invoice, response.Invoice)
                .Pack(PaymentDeviceField.MaskCardNumber, response.MaskedCardNumber);
            return ProcessResponseExceptionResult(response, packer);
        }

        /// <summary>
        /// Sends a request to register the payment device with the remote server (if applicable), performing any
        /// necessary operations to prepare the device for receiving payment operation requests.
        /// </summary>
        /// <param name="propertyBag">The dictionary containing all of the values needed to perform this operation.</param>
        /// <returns>
        /// The PaymentDeviceResult indicating if the registration is successful or including any failure data in the
        /// ResultData property.
        /// </returns>
        public override PaymentDeviceResult Register(IDictionary<string, object> propertyBag)
        {
            // Client does not support Register() so just return Success
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Sends a request to request a summary of current batch of transactions.
        /// </summary>
        /// <param name="propertyBag">The dictionary containing all of the values necessary to calculate this operation.</param>
        /// <returns>
        /// The PaymentDeviceResult indicating if the batch summary is successful or including any failure data in the
        /// ResultData property.
        /// </returns>
        public override PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag)
        {
            Parameters parameters = this.UnpackParameters(propertyBag,
                PaymentDeviceField.TerminalId);

            // The terminal id is cut to its first 12 characters for the summary request only; the
            // other commands send it in full.
            string terminalId = parameters.TerminalId.Length > 12 ? parameters.TerminalId.Substring(0, 12) : parameters.TerminalId;

            Request.SummarizeBatch batchCommand = new Request.SummarizeBatch
            {
                TerminalId = terminalId
            };

            // Send RAW command to TenderRetail
            string rawRequest = batchCommand.ToString();
            string rawResponse = this.GetResponse(rawRequest, "BatchSummarize");

            BatchSummary batchSummary = new BatchSummary(rawResponse);
            return this.ProcessBatchResult(batchSummary);
        }

        /// <summary>
        /// Sends a request to remove this hardware's registration with the remote host (if applicable).
        /// </summary>
        /// <param name="propertyBag">The dictionary containing all of the values needed to perform this operation.</param>
        /// <returns>
        /// The PaymentDeviceResult indicating if the operation is successful or including any failure data in the
        /// ResultData property.
        /// </returns>
        public override PaymentDeviceResult Unregister(IDictionary<string, object> propertyBag)
        {
            // There is no Unregister option so just return Success
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Sends a request to verify the payment device is registered with the remote server (if applicable).
        /// </summary>
        /// <param name="propertyBag">The dictionary containing all of the values necessary to verify payment device registration.</param>
        /// <returns>
        /// The PaymentDeviceResult indicating if the device is registered or not with the remote server (if applicable).
        /// </returns>
        public override PaymentDeviceResult VerifyRegistration(IDictionary<string, object> propertyBag)
        {
            // There is no verification so just return Success
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Handles the financial result.
        /// </summary>
        /// <param name="giftCardSaleResponse">The financial response.</param>
        /// <returns>The ProcessFinancialResult.</returns>
        private PaymentDeviceResult ProcessGiftCardResult(BaseValueLinkResponse giftCardSaleResponse)
        {
            PaymentDeviceResult result = new PaymentDeviceResult(PaymentDeviceResultCode.Success);

            // We need to verify they returned success
            if (this._client.IsRequestSuccessful(giftCardSaleResponse.StatusValue))
            {
                new PaymentDevicePackager(result.ResultData)
                    .Pack(PaymentDeviceField.AccountNumber, giftCardSaleResponse.AccountNumber)
                    .Pack(PaymentDeviceField.Amount, giftCardSaleResponse.Amount)
                    .Pack(PaymentDeviceField.AuthorizationCode, giftCardSaleResponse.AuthorizationNumber)
                    .Pack(PaymentDeviceField.AvailableBalance, giftCardSaleResponse.NewBalance)
                    .Pack(PaymentDeviceField.GiftCardBalance, giftCardSaleResponse.NewBalance.ToString(CultureInfo.InvariantCulture))
                    .Pack(PaymentDeviceField.LastFour, giftCardSaleResponse.MaskedCardNumber.Length < 4 ? giftCardSaleResponse.MaskedCardNumber : giftCardSaleResponse.MaskedCardNumber.Substring(giftCardSaleResponse.MaskedCardNumber.Length - 4))
                    .Pack(PaymentDeviceField.ShowAmount, giftCardSaleResponse.Amount)
                    .Pack(PaymentDeviceField.CardInputMethod, giftCardSaleResponse.CardInputMethod)
                    .Pack(PaymentDeviceField.CardData, giftCardSaleResponse.Track2)
                    .Pack(PaymentDeviceField.Invoice, _invoiceNumber)
                    .Pack(PaymentDeviceField.MaskCardNumber, giftCardSaleResponse.MaskedCardNumber)
                    .Pack(PaymentDeviceField.PaymentType, PaymentDevicePaymentType.Gift)
                    .Pack(PaymentDeviceField.PreviousBalance, giftCardSaleResponse.PreviousBalance)
                    .Pack(PaymentDeviceField.JournalPrint, giftCardSaleResponse.DraftContents)
                    .Pack(PaymentDeviceField.TipAmount, giftCardSaleResponse.TipAmount)
                    .Pack(PaymentDeviceField.TransactionType, giftCardSaleResponse.TransactionType)
                    .Pack(PaymentDeviceField.TerminalId, giftCardSaleResponse.TerminalId)
                    .Pack(PaymentDeviceField.ErrorString, giftCardSaleResponse.ReceiptMessage);
            }
            else
            {
                // Gift card failures go through the ValueLink handler so the card and invoice ids
                // are kept in the failure data.
                result = this.ProcessValueLinkResponseExceptionResult(giftCardSaleResponse);
            }

            return result;
        }

        /// <summary>
        /// Adjustments are not offered on this terminal (see IsAdjustBaseAmountSupported and
        /// IsAdjustTipAmountSupported).
        /// </summary>
        public override PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Points the hardware client at the terminal of the device settings. Nothing is sent to
        /// the terminal here; each request opens its own connection.
        /// </summary>
        /// <param name="propertyBag">The dictionary containing the IPAddress, Port and TerminalId.</param>
        /// <returns>The PaymentDeviceResult indicating Success.</returns>
        public override PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag)
        {
            PaymentDevicePackager packager = new PaymentDevicePackager(propertyBag);

            // A port left unset is packed as null and falls back to the client's default port.
            _client.Initialize(
                packager.Unpack<string>(PaymentDeviceField.IPAddress),
                packager.Unpack<ushort?>(PaymentDeviceField.Port) ?? 0,
                packager.Unpack<string>(PaymentDeviceField.TerminalId));

            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Sends a card sale of the transaction amount. Without a credit or debit payment type
        /// (the gift card read sends none) the terminal prompts for the card.
        /// </summary>
        /// <param name="propertyBag">The dictionary containing the TerminalId, TransactionAmount and, optionally, PaymentType and ManualEntry.</param>
        /// <returns>The financial result of the sale.</returns>
        public override PaymentDeviceResult Sale(IDictionary<string, object> propertyBag)
        {
            Parameters parameters = UnpackParameters(propertyBag,
                PaymentDeviceField.TerminalId,
                PaymentDeviceField.TransactionAmount);
            PaymentDevicePackager packager = new PaymentDevicePackager(propertyBag);
            PaymentDevicePaymentType paymentType = propertyBag.ContainsKey(PaymentDeviceField.PaymentType.ToString())
                ? packager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType)
                : PaymentDevicePaymentType.None;

            CardSale saleCommand = new CardSale
            {
                Amount = parameters.TransactionAmount,
                Invoice = _invoiceNumber ?? string.Empty,
                PaymentType = paymentType,
                PromptUserForPaymentType = paymentType != PaymentDevicePaymentType.Credit && paymentType != PaymentDevicePaymentType.Debit,
                TerminalId = parameters.TerminalId,
                UseManualEntry = propertyBag.ContainsKey(PaymentDeviceField.ManualEntry.ToString()) && packager.Unpack<bool>(PaymentDeviceField.ManualEntry)
            };

            FinancialResponse saleResponse = new FinancialResponse(GetResponse(saleCommand.ToString(), "Sale"));
            return ProcessFinancialResult(saleResponse, PaymentTransactionType.Sale);
        }

        /// <summary>
        /// Sends a card refund of the transaction amount for the original invoice.
        /// </summary>
        /// <param name="propertyBag">The dictionary containing the Invoice, PaymentType, TerminalId and TransactionAmount.</param>
        /// <returns>The financial result of the refund.</returns>
        public override PaymentDeviceResult Refund(IDictionary<string, object> propertyBag)
        {
            Parameters parameters = UnpackParameters(propertyBag,
                PaymentDeviceField.Invoice,
                PaymentDeviceField.PaymentType,
                PaymentDeviceField.TerminalId,
                PaymentDeviceField.TransactionAmount);

            CardRefund refundCommand = new CardRefund
            {
                Amount = parameters.TransactionAmount,
                Invoice = parameters.Invoice ?? string.Empty,
                PaymentType = parameters.PaymentType,
                PromptUserForPaymentType = parameters.PaymentType != PaymentDevicePaymentType.Credit && parameters.PaymentType != PaymentDevicePaymentType.Debit,
                TerminalId = parameters.TerminalId
            };

            FinancialResponse refundResponse = new FinancialResponse(GetResponse(refundCommand.ToString(), "Refund"));
            return ProcessFinancialResult(refundResponse, PaymentTransactionType.Refund);
        }

        /// <summary>
        /// Voids the sale (or, with IsRefund, the refund) of the original invoice and authorization.
        /// </summary>
        /// <param name="propertyBag">The dictionary containing the AuthorizationCode, Invoice, IsRefund, PaymentType, TerminalId and TransactionAmount.</param>
        /// <returns>The financial result of the void.</returns>
        public override PaymentDeviceResult Void(IDictionary<string, object> propertyBag)
        {
            Parameters parameters = UnpackParameters(propertyBag,
                PaymentDeviceField.AuthorizationCode,
                PaymentDeviceField.Invoice,
                PaymentDeviceField.IsRefund,
                PaymentDeviceField.PaymentType,
                PaymentDeviceField.TerminalId,
                PaymentDeviceField.TransactionAmount);

            CardVoid voidCommand = new CardVoid
            {
                Amount = parameters.TransactionAmount,
                AuthorizationNumber = parameters.AuthorizationCode,
                Invoice = parameters.Invoice ?? string.Empty,
                IsRefund = parameters.IsRefund,
                PaymentType = parameters.PaymentType,
                TerminalId = parameters.TerminalId
            };

            FinancialResponse voidResponse = new FinancialResponse(GetResponse(voidCommand.ToString(), "Void"));
            return ProcessFinancialResult(voidResponse, PaymentTransactionType.Void);
        }

        public PaymentDeviceResult GiftCardActivate(IDictionary<string, object> propertyBag)
        {
            return SendGiftCardRequest(new ValueLinkGiftCardActivateRequest(), propertyBag, "GiftCardActivate");
        }

        /// <summary>
        /// Gift card adjustments are not offered on this terminal.
        /// </summary>
        public PaymentDeviceResult GiftCardAdjust(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult GiftCardCashOut(IDictionary<string, object> propertyBag)
        {
            return SendGiftCardRequest(new ValueLinkGiftCardCashOutRequest(), propertyBag, "GiftCardCashOut");
        }

        public PaymentDeviceResult GiftCardCheckBalance(IDictionary<string, object> propertyBag)
        {
            return SendGiftCardRequest(new ValueLinkGiftCardCheckBalanceRequest(), propertyBag, "GiftCardCheckBalance");
        }

        public PaymentDeviceResult GiftCardRefund(IDictionary<string, object> propertyBag)
        {
            return SendGiftCardRequest(new ValueLinkGiftCardRefundRequest(), propertyBag, "GiftCardRefund");
        }

        public PaymentDeviceResult GiftCardReload(IDictionary<string, object> propertyBag)
        {
            return SendGiftCardRequest(new ValueLinkGiftCardReloadRequest(), propertyBag, "GiftCardReload");
        }

        public PaymentDeviceResult GiftCardSale(IDictionary<string, object> propertyBag)
        {
            return SendGiftCardRequest(new ValueLinkGiftCardSaleRequest(), propertyBag, "GiftCardSale");
        }

        public PaymentDeviceResult GiftCardVoid(IDictionary<string, object> propertyBag)
        {
            ValueLinkGiftCardVoidRequest voidCommand = new ValueLinkGiftCardVoidRequest
            {
                OriginalTransactionType = new PaymentDevicePackager(propertyBag).Unpack<string>(PaymentDeviceField.OriginalTransactionType)
            };

            return SendGiftCardRequest(voidCommand, propertyBag, "GiftCardVoid");
        }

        /// <summary>
        /// Fills the gift card request from the property bag (the amount only where one is given:
        /// cash out and balance checks carry none), sends it and handles the gift card result.
        /// </summary>
        private PaymentDeviceResult SendGiftCardRequest(BaseValueLinkRequest giftCardCommand, IDictionary<string, object> propertyBag, string transactionName)
        {
            Parameters parameters = UnpackParameters(propertyBag,
                PaymentDeviceField.AccountNumber,
                PaymentDeviceField.Invoice,
                PaymentDeviceField.TerminalId);

            giftCardCommand.GiftCardNumber = parameters.AccountNumber;
            giftCardCommand.InvoiceNumber = parameters.Invoice;
            giftCardCommand.TerminalId = parameters.TerminalId;
            if (propertyBag.ContainsKey(PaymentDeviceField.TransactionAmount.ToString()))
            {
                giftCardCommand.Amount = new PaymentDevicePackager(propertyBag).Unpack<decimal>(PaymentDeviceField.TransactionAmount);
            }

            string rawResponse = GetResponse(giftCardCommand.ToString(), transactionName);
            return ProcessGiftCardResult(new BaseValueLinkResponse(rawResponse));
        }

        #endregion
    }
}
