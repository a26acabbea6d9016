/*
 * Drives a PAX terminal through a POSLink hardware client to meet the shared payment-device
 * contract. Each operation stages a request on the client, runs it with ProcessTransaction, and
 * then reads the matching payment, batch, report or manage response. A reply counts as good only
 * when the transport step neither errored nor timed out and the reply's result code is "000000".
 * Otherwise the result becomes a Failure that carries the terminal's error code and text. Amounts
 * travel to and from the terminal as whole cents. Besides the client, the only state kept across
 * calls is the session invoice and the tip-prompt flag.
 */
namespace Syrator.Hardware.PaymentDevice.PaxPosLink
{
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using Syrator.Credit;
    using Syrator.Hardware.PaymentDevice.Core;
    using Payment.Common;

    public class PaxPosLinkPaymentDevice : Core.PaymentDevice
    {
        /// <summary>
        /// Result code of a successful terminal reply; every response handler compares against it
        /// before treating a reply as good.
        /// </summary>
        internal const string OkResultCode = "000000";
        /// <summary>
        /// Accepted as success, alongside OkResultCode, only by the store-and-forward upload and
        /// delete replies.
        /// </summary>
        internal const string NotFoundResultCode = "100023";
        private const string DeviceName = "PaxPosLink";
        private readonly IPaxPosLinkPaymentDeviceHardwareClient _client;
        /// <summary>
        /// Invoice for the current session. It is set by ForceNewSessionForNewInvoice, cleared by
        /// EndSessionInternal, and sent with each Sale, Refund and Void. It is null outside a
        /// session.
        /// </summary>
        private string _invoiceNumber;
        /// <summary>
        /// Set by Initialize; only Sale passes it on, and every other payment request sends false.
        /// </summary>
        private bool _promptForTip;

        public override bool IsAdjustBaseAmountSupported
        {
            get { return false; }
        }

        public override bool IsAdjustTipAmountSupported
        {
            get { return true; }
        }

        public override bool IsCancelSupported
        {
            get { return false; }
        }

        public override bool IsDraftRequired
        {
            get { return false; }
        }

        public override bool IsGetCustomerEmailAddressSupported
        {
            get { return false; }
        }

        public override bool IsGetCustomerPhoneNumberSupported
        {
            get { return false; }
        }

        public override bool IsPaymentAmountRequired
        {
            get { return true; }
        }

        public override bool IsRefundPaymentTypeRequired
        {
            get { return true; }
        }

        public override bool IsSalePaymentTypeRequired
        {
            get { return true; }
        }

        public override IPaymentDeviceManager Manager
        {
            get { return null; }
        }

        public override IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes
        {
            get
            {
                return new[] { PaymentDevicePaymentType.Credit, PaymentDevicePaymentType.Debit };
            }
        }

        public PaxPosLinkPaymentDevice(ILoggerFactory loggerFactory, IPaxPosLinkPaymentDeviceHardwareClient client) : base(loggerFactory.CreateLogger<PaxPosLinkPaymentDevice>())
        {
            _client = client;
        }

        /// <summary>
        /// Builds the concrete hardware client with its own logger from the same factory; the other
        /// constructor accepts any implementation of the client interface.
        /// </summary>
        public PaxPosLinkPaymentDevice(ILoggerFactory loggerFactory)
            : this(loggerFactory, new PaxPosLinkPaymentDeviceHardwareClient(loggerFactory.CreateLogger<PaxPosLinkPaymentDeviceHardwareClient>()))
        {
        }

        /// <summary>
        /// Starts a new invoice by storing the bag's Invoice value for the following Sale, Refund
        /// and Void requests. Nothing is sent to the terminal, and a later call overwrites the
        /// stored value.
        /// </summary>
        protected override PaymentDeviceResult ForceNewSessionForNewInvoice(IDictionary<string, object> propertyBag)
        {
            var parameters = UnpackParameters(propertyBag, PaymentDeviceField.Invoice);

            _invoiceNumber = parameters.Invoice;

            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Asks the client to cancel the request in progress and reports Success without reading
        /// any terminal reply.
        /// </summary>
        public override PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag)
        {
            LogInformation("PaxPosLink Cancel: Request, ");

            _client.CancelRequest();

            LogInformation("PaxPosLink Cancel: Completed");

            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        public override PaymentDeviceResult CancelGetCustomerInformation(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adjusts the tip of an earlier sale: the tip, in cents like Sale's amount, is sent as an
        /// adjust of the transaction number the client read from the stored payment.
        /// </summary>
        public override PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag)
        {
            LogDictionaryData(propertyBag, "PaxPosLink Adjust: Request, ");

            var packager = new PaymentDevicePackager(propertyBag);
            // The tip is converted to cents and rendered with no decimals, so 2.50 becomes 250.00
            // and then "250"; digits past the cent are rounded away by the f0 format.
            var tip = (packager.Unpack<decimal>(PaymentDeviceField.TipAmount) * 100).ToString("f0");

            // Unlike Sale, the invoice here comes from the bag rather than the session field and
            // the tip prompt is off. The final argument names the earlier transaction to adjust.
            _client.PaymentRequest(
                tip,
                packager.Unpack<string>(PaymentDeviceField.InvoiceNumber),
                false,
                GetTenderType(packager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType)),
                PaymentTransactionType.Adjust,
                packager.Unpack<string>(PaymentDeviceField.TransactionNumber));

            return ProcessPaymentResponse(PaymentTransactionType.Adjust);
        }

        /// <summary>
        /// Runs the store-and-forward upload and delete before the close. The close is sent
        /// whatever those steps return, since their result is not checked here.
        /// </summary>
        public override PaymentDeviceResult CloseBatch(IDictionary<string, object> propertyBag)
        {
            ManageBatchStoreAndForward();

            LogInformation("PaxPosLink CloseBatch: Request, ");

            _client.BatchRequest(BatchTransactionType.BatchClose, SAFIndicator.None);

            return ProcessBatchResponse();
        }

        /// <summary>
        /// Right-aligns the right text in a 36-column receipt line by padding the left text.
        /// Example: left "Amount:" and right "$12.34" give a pad width of 36 - 6 = 30, so "Amount:"
        /// plus 23 spaces, then "$12.34". A right part of 36 or more characters leaves a width of
        /// 1. A left part longer than the width is not cut, so the line then runs past 36 columns.
        /// </summary>
        private static string CreatePaddedLineForReceipt(string left, string right)
        {
            var spaceBy = right.Length < 36 ? 36 - right.Length : 1;
            // Concatenating with the empty string turns a null left part into an empty string
            // before padding.
            var leftString = string.Empty + left;
            return leftString.PadRight(spaceBy) + right;
        }

        /// <summary>
        /// Ends the session by re-sending the terminal's Init and forgetting the invoice. Later
        /// payments then carry a null invoice until a new one is forced.
        /// </summary>
        protected override PaymentDeviceResult EndSessionInternal(IDictionary<string, object> propertyBag)
        {
            InitializePosLinkTransaction();

            _invoiceNumber = null;

            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Runs the local detail report only to learn the current batch number. It returns 0 when
        /// the reply is not OK or carries no batch number.
        /// </summary>
        private uint GetBatchNumberFromDetailReport()
        {
            var note = "Note: GetBatchNumberFromDetailReport request retrieves batch number for SummarizeBatch";

            LogInformation($"PaxPosLink GetBatchNumberFromDetailReport: Request, Tender Type: All, {note}");

            // A tender of 0 matches TenderType.All, and SAFIndicator.None leaves store-and-forward
            // records out of this request.
            _client.ReportRequest(ReportTransactionType.LocalDetailReport, 0, SAFIndicator.None);

            var batchNumber = 0u;

            var reportResult = ProcessReportResponse();

            if (reportResult.ResultData.ContainsKey(PaymentDeviceField.BatchNumber.ToString()))
            {
                // ProcessReportResponse packs the batch number as a uint, so its text form parses
                // back here.
                batchNumber = uint.Parse(reportResult.ResultData[PaymentDeviceField.BatchNumber.ToString()].ToString());
            }

            LogInformation($"{DeviceName} GetBatchNumberFromDetailReport: Response, Batch Number: {batchNumber}");

            return batchNumber;
        }

        /// <summary>
        /// Maps the terminal's card-type text to the shared card type, ignoring case. Null, empty
        /// or unlisted names give Undefined, which ProcessPaymentResponse then treats as debit.
        /// </summary>
        private Syrator.Credit.CardType GetCardType(string cardTypeText)
        {
            if (string.IsNullOrEmpty(cardTypeText))
            {
                return Syrator.Credit.CardType.Undefined;
            }

            switch (cardTypeText.ToUpper())
            {
                case PaxPosLinkPaymentDevice.CardType.AmericanExpress:
                    return Syrator.Credit.CardType.AmericanExpress;

                case PaxPosLinkPaymentDevice.CardType.Diners:
                    return Syrator.Credit.CardType.Diners;

                case PaxPosLinkPaymentDevice.CardType.Discover:
                    return Syrator.Credit.CardType.Discover;

                case PaxPosLinkPaymentDevice.CardType.Enroute:
                    return Syrator.Credit.CardType.Enroute;

                case PaxPosLinkPaymentDevice.CardType.JCB:
                    return Syrator.Credit.CardType.JCB;

                case PaxPosLinkPaymentDevice.CardType.MasterCard:
                    return Syrator.Credit.CardType.MasterCard;

                case PaxPosLinkPaymentDevice.CardType.RevolutionCard:
                    return Syrator.Credit.CardType.RevolutionCard;

                case PaxPosLinkPaymentDevice.CardType.Visa:
                    return Syrator.Credit.CardType.Visa;

                default:
                    return Syrator.Credit.CardType.Undefined;
            }
        }

        public override PaymentDeviceResult GetCustomerEmailAddress(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceResult GetCustomerPhoneNumber(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns an "AID: " line ending in a newline when the EMV data carries an application
        /// identifier. Otherwise, including for null data, it returns an empty string.
        /// </summary>
        public override string ExtractEMVData(NameValuePairs emvData)
        {
            var result = new StringBuilder();
            if (emvData != null)
            {
                if (!string.IsNullOrEmpty(emvData.GetValue(PaymentDeviceField.ApplicationIdentifier.ToString())))
                {
                    result.AppendLine("AID: " + emvData.GetValue(PaymentDeviceField.ApplicationIdentifier.ToString()));
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Turns the terminal's numeric entry-mode code into receipt text. Codes outside "0" to "5"
        /// give an empty string, so the Entry line still prints with a blank value.
        /// </summary>
        private string GetEntryTypeStringForReceipt(string entryType)
        {
            var result = string.Empty;
            switch (entryType)
            {
                case "0":
                    result = "Manual";
                    break;

                case "1":
                    result = "Swipe";
                    break;

                case "2":
                    result = "Contactless";
                    break;

                case "3":
                    result = "Scanner";
                    break;

                case "4":
                    result = "Chip";
                    break;

                case "5":
                    result = "Chip Fall Back Swipe";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Classifies card-type text as Credit for any known card brand and as Debit only for
        /// "DEBIT". Anything else, including null or empty text, is None.
        /// </summary>
        private PaymentDevicePaymentType GetPaymentType(string cardTypeText)
        {
            if (string.IsNullOrEmpty(cardTypeText))
            {
                return PaymentDevicePaymentType.None;
            }

            switch (cardTypeText.ToUpper())
            {
                case PaxPosLinkPaymentDevice.CardType.AmericanExpress:
                case PaxPosLinkPaymentDevice.CardType.Visa:
                case PaxPosLinkPaymentDevice.CardType.Diners:
                case PaxPosLinkPaymentDevice.CardType.Discover:
                case PaxPosLinkPaymentDevice.CardType.Enroute:
                case PaxPosLinkPaymentDevice.CardType.JCB:
                case PaxPosLinkPaymentDevice.CardType.MasterCard:
                case PaxPosLinkPaymentDevice.CardType.RevolutionCard:
                    return PaymentDevicePaymentType.Credit;

                case PaxPosLinkPaymentDevice.PaymentType.Debit:
                    return PaymentDevicePaymentType.Debit;

                default:
                    return PaymentDevicePaymentType.None;
            }
        }

        /// <summary>
        /// Maps the shared payment type to the terminal's tender code. Credit, Debit and Gift are
        /// the only mapped types, so any other value, such as None, throws NotSupportedException
        /// before a request is sent.
        /// </summary>
        private int GetTenderType(PaymentDevicePaymentType paymentType)
        {
            switch (paymentType)
            {
                case PaymentDevicePaymentType.Credit:
                    return PaxPosLinkPaymentDevice.TenderType.Credit;

                case PaymentDevicePaymentType.Debit:
                    return PaxPosLinkPaymentDevice.TenderType.Debit;

                case PaymentDevicePaymentType.Gift:
                    return PaxPosLinkPaymentDevice.TenderType.Gift;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Receipt label for a payment transaction code; codes not listed in PaymentTransactionType
        /// print as Unknown.
        /// </summary>
        private string GetTransactionTypeStringForReceipt(int transactionType)
        {
            string result;
            switch (transactionType)
            {
                case PaymentTransactionType.Sale:
                    result = "Sale";
                    break;
                case PaymentTransactionType.Void:
                    result = "Void";
                    break;
                case PaymentTransactionType.Return:
                    result = "Return";
                    break;
                case PaymentTransactionType.Adjust:
                    result = "Adjustment";
                    break;
                default:
                    result = "Unknown";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Looks only at direct children of the root element and returns the first whose name
        /// matches exactly, or an empty string when none does. Nested tags are not searched, unlike
        /// the GetElementsByTagName lookups in ProcessPaymentResponse.
        /// </summary>
        private string GetXmlNodeValueForReceipt(string node, XmlDocument extData)
        {
            foreach (XmlElement n in extData.DocumentElement.ChildNodes)
            {
                if (n.Name == node)
                {
                    return n.InnerText;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Sends the terminal's Init using the client's request, process and response sequence. The
        /// outcomes of ProcessTransaction and ManageResponse are not inspected, so the success
        /// message is logged whatever the terminal answers.
        /// </summary>
        private void InitializePosLinkTransaction()
        {
            LogInformation($"{DeviceName} Manage: Request, ManageTransactionType: Init = {ManageTransactionType.Init}");

            _client.ManageRequest(ManageTransactionType.Init);

            _client.ProcessTransaction();

            _client.ManageResponse();

            LogInformation("PaxPosLink Manage: Response, Successful");
        }

        /// <summary>
        /// Points the POSLink client at the terminal the client's settings name, keeps the tip
        /// prompt for sales and sends the terminal its Init.
        /// </summary>
        public override PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag)
        {
            LogDictionaryData(propertyBag, "PaxPosLink Initialize: Request, ");

            var packager = new PaymentDevicePackager(propertyBag);
            _promptForTip = packager.Unpack<bool>(PaymentDeviceField.PromptForTip);
            // The address and port come from the request bag, and the client is pointed at them
            // before the Init below is sent.
            _client.Initialize(packager.Unpack<string>(PaymentDeviceField.TcpIpAddress), packager.Unpack<ushort>(PaymentDeviceField.Port));

            InitializePosLinkTransaction();

            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Logs the header, then one " - key: value" line per bag entry, plus an extended-data line
        /// when one is given. It serves both for incoming request bags and for packed response
        /// data.
        /// </summary>
        private void LogDictionaryData(IDictionary<string, object> data, string header, string extendedData = "")
        {
            var sb = new StringBuilder().AppendLine(header);

            foreach (var item in data)
            {
                sb.AppendLine($" - {item.Key}: {item.Value}");
            }

            if (!string.IsNullOrEmpty(extendedData))
            {
                sb.AppendLine(" - Extended Data: " + extendedData);
            }

            LogInformation(sb.ToString());
        }

        /// <summary>
        /// Uploads all store-and-forward transactions. The terminal's store-and-forward file is
        /// deleted only when the upload result is Success, so no delete is sent after a failed
        /// upload.
        /// </summary>
        private void ManageBatchStoreAndForward()
        {
            var result = SendSAFUploadCommand();
            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                SendDeleteSAFFileCommand();
            }
        }

        /// <summary>
        /// Completes a batch close. After a good transport step and an OK reply, it packs the batch
        /// number and the credit and debit totals. A non-OK reply replaces the result with a
        /// Failure that carries the code and text.
        /// </summary>
        private PaymentDeviceResult ProcessBatchResponse()
        {
            var result = ProcessPosLinkTransaction();

            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                var batchNumber = 0;

                var response = _client.BatchReponse();

                if (response.ResultCode == OkResultCode)
                {
                    if (response.BatchNum != null)
                    {
                        // A missing batch number stays 0. A present one must be an integer string,
                        // or int.Parse throws.
                        batchNumber = int.Parse(response.BatchNum);
                    }

                    // Totals and counts are packed as the strings the reply carries, without the
                    // cents-to-units division that ProcessReportResponse applies.
                    var packager = new PaymentDevicePackager(result.ResultData)
                        .Pack(PaymentDeviceField.BatchNumber, batchNumber)
                        .Pack(PaymentDeviceField.CreditSaleTotalAmount, response.CreditAmount)
                        .Pack(PaymentDeviceField.CreditSaleTotalCount, response.CreditCount)
                        .Pack(PaymentDeviceField.DebitSaleTotalAmount, response.DebitAmount)
                        .Pack(PaymentDeviceField.DebitSaleTotalCount, response.DebitCount);

                    LogDictionaryData(result.ResultData, "PaxPosLink CloseBatch: Response, ", $"< extData >{response.ExtData}</ extData >");
                }
                else
                {
                    result = ProcessResponseExceptionResult(response.ResultCode, response.ResultTxt);
                }
            }

            return result;
        }

        /// <summary>
        /// Shared tail of Sale, Refund, Void and Adjust. It runs the staged payment request and, on
        /// an OK reply, fills the result with the parsed payment fields and the receipt lines.
        /// </summary>
        private PaymentDeviceResult ProcessPaymentResponse(int transactionType)
        {
            var result = ProcessPosLinkTransaction();

            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                var response = _client.PaymentResponse();

                if (response.ResultCode == OkResultCode)
                {
                    ProcessPaymentResponse(response, result, transactionType);
                }
                else
                {
                    result = ProcessResponseExceptionResult(response.ResultCode, response.ResultTxt);
                }
            }

            return result;
        }

        /// <summary>
        /// Parses a successful payment reply into the result. Amounts arrive in cents and are
        /// divided by 100, and missing or unparsable amounts become 0. Values found only in the
        /// reply's extra XML are read by tag name.
        /// </summary>
        private void ProcessPaymentResponse(PaxPosLinkPaymentResponse paymentResponse, PaymentDeviceResult result, int transactionType)
        {
            var extData = new XmlDocument();
            // The extra data is a run of sibling elements, so it is wrapped in one root to make it
            // loadable. Text that is not well-formed XML makes LoadXml throw.
            extData.LoadXml("<extData>" + paymentResponse.ExtData + "</extData>");

            decimal.TryParse(paymentResponse.ApprovedAmount, out var amount);
            // Example: an approved amount of "1234" parses to 1234 and becomes 12.34.
            amount = amount / 100;

            decimal.TryParse(paymentResponse.RemainingBalance, out var balance);
            balance = balance / 100;

            // GetElementsByTagName returns an empty list for a missing tag, and that list's
            // indexer yields null. These lookups therefore give null rather than throwing.
            var batchNumString = extData.GetElementsByTagName("BatchNum")?[0]?.InnerText;

            var cardHolder = extData.GetElementsByTagName("PLNameOnCard")?[0]?.InnerText;

            var cardType = GetCardType(paymentResponse.CardType);
            var cardTypeText = paymentResponse.CardType;
            // Any unrecognised or empty card type is treated as debit. This makes the packed
            // payment type Debit and drops the signature lines from the receipt.
            if (cardType == Syrator.Credit.CardType.Undefined)
            {
                cardTypeText = PaxPosLinkPaymentDevice.PaymentType.Debit;
            }

            // The AuthCode field receives the host code text, while the terminal's authorisation
            // code goes into AuthorizationCode.
            var hostInfo = $"HostCode: {paymentResponse.HostCode}";

            var invoiceNumber = extData.GetElementsByTagName("ECRRefNum")?[0]?.InnerText;

            var accountNumber = CardHelper.MaskNumber(paymentResponse.BogusAccountNum);

            var paymentType = GetPaymentType(cardTypeText);

            decimal.TryParse(extData.GetElementsByTagName("TipAmount")?[0]?.InnerText, out var tipAmount);
            tipAmount = tipAmount / 100;

            var aid = extData.GetElementsByTagName("AID")?[0]?.InnerText;

            // BatchNumber is packed here as the raw tag text, whereas report results pack it as a
            // uint.
            var packager = new PaymentDevicePackager(result.ResultData)
                .Pack(PaymentDeviceField.Account, accountNumber)
                .Pack(PaymentDeviceField.Amount, amount)
                .Pack(PaymentDeviceField.AuthCode, hostInfo)
                .Pack(PaymentDeviceField.AuthorizationCode, paymentResponse.AuthCode)
                .Pack(PaymentDeviceField.AvailableBalance, balance)
                .Pack(PaymentDeviceField.BatchNumber, batchNumString)
                .Pack(PaymentDeviceField.Cardholder, cardHolder)
                .Pack(PaymentDeviceField.CardType, cardType)
                .Pack(PaymentDeviceField.InvoiceNumber, invoiceNumber)
                .Pack(PaymentDeviceField.PaymentType, paymentType)
                .Pack(PaymentDeviceField.TransactionNumber, paymentResponse.RefNum)
                .Pack(PaymentDeviceField.TipAmount, tipAmount)
                .Pack(PaymentDeviceField.ApplicationIdentifier, aid);

            LogDictionaryData(result.ResultData, "PaxPosLink Payment: Response,", extData.OuterXml);

            // Receipt lines are built last, from the same reply and parsed extra data. They use
            // the derived payment type for their heading and for the signature decision.
            ProcessPrintData(paymentResponse, extData, transactionType, paymentType, result);
        }

        /// <summary>
        /// Runs the staged request. Only Error and Timeout count as failure, so OK or any other
        /// client code gives Success, and the caller then reads the typed response.
        /// </summary>
        private PaymentDeviceResult ProcessPosLinkTransaction()
        {
            var result = _client.ProcessTransaction();

            return new PaymentDeviceResult(
                result.Code == ProcessTransactionResultCode.Error || result.Code == ProcessTransactionResultCode.Timeout ?
                PaymentDeviceResultCode.Failure :
                PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Builds printable receipt lines and stores them under PrintData, which the client
        /// prints. Nothing is added unless the reply's result code is OK.
        /// </summary>
        private void ProcessPrintData(PaxPosLinkPaymentResponse paymentResponse, XmlDocument extData, int transactionType,
            object paymentType, PaymentDeviceResult result)
        {
            if (paymentResponse == null || paymentResponse.ResultCode != OkResultCode)
            {
                return;
            }

            string leftString, rightString;

            var lines = new List<string>();

            // NOTE: unfortunately, because both date and time are on the same 'line' of the output request, 
            // and they are padded and spaced, there's no simple/easy way to organize them into columns
            var timestamp = paymentResponse.Timestamp;
            if (!string.IsNullOrEmpty(timestamp))
            {
                DateTimeOffset parsedTimestamp;
                // The terminal time is parsed in the yyyyMMddHHmmss layout, which has no offset,
                // so it is taken as local time. LocalDateTime then supplies the date for the left
                // side and the time for the right side.
                DateTimeOffset.TryParseExact(timestamp, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTimestamp);
                leftString = parsedTimestamp.LocalDateTime.ToShortDateString();
                rightString = parsedTimestamp.LocalDateTime.ToLongTimeString();
                lines.Add(CreatePaddedLineForReceipt(leftString, rightString));
            }

            // Heading such as "Credit Sale:", built from the payment type's name and the
            // transaction label. The empty right part pads it to 36 columns.
            leftString = $"{paymentType} {GetTransactionTypeStringForReceipt(transactionType)}:";
            lines.Add(CreatePaddedLineForReceipt(leftString, string.Empty));

            leftString = "Transaction #:";
            rightString = paymentResponse.RefNum;
            // Each "\n" entry is its own list item and adds a blank line around the transaction
            // number.
            lines.Add("\n");
            lines.Add(CreatePaddedLineForReceipt(leftString, rightString));
            lines.Add("\n");

            if (!string.IsNullOrEmpty(paymentResponse.CardType))
            {
                leftString = "Card Type:";
                rightString = paymentResponse.CardType;
                lines.Add(CreatePaddedLineForReceipt(leftString, rightString));
            }

            leftString = "Account:";
            rightString = CardHelper.MaskNumber(paymentResponse.BogusAccountNum);
            lines.Add(CreatePaddedLineForReceipt(leftString, rightString));

            // The timestamp variable is reused here for the entry-mode code, and below for the
            // approved amount and the remaining balance.
            timestamp = GetXmlNodeValueForReceipt("PLEntryMode", extData);
            leftString = "Entry";
            rightString = GetEntryTypeStringForReceipt(timestamp);
            lines.Add(CreatePaddedLineForReceipt(leftString, rightString));

            decimal myDec;
            timestamp = paymentResponse.ApprovedAmount;
            // After the cents division the amount prints with N2; for example, "123456" prints as
            // $1,234.56 under a culture that groups thousands with commas. An unparsable amount
            // omits the line.
            if (!string.IsNullOrEmpty(timestamp) && decimal.TryParse(timestamp, out myDec))
            {
                leftString = "Amount:";
                rightString = "$" + (myDec / 100).ToString("N2");
                lines.Add(CreatePaddedLineForReceipt(leftString, rightString));
                lines.Add("\n");
            }

            // The host code prints as the reference number, the same text that the payment data
            // packs under AuthCode.
            rightString = paymentResponse.HostCode;
            if (!string.IsNullOrEmpty(rightString))
            {
                leftString = "Ref. Number:";
                lines.Add(CreatePaddedLineForReceipt(leftString, rightString));
            }

            rightString = paymentResponse.AuthCode;
            if (!string.IsNullOrEmpty(rightString))
            {
                leftString = "Auth Code:";
                lines.Add(CreatePaddedLineForReceipt(leftString, rightString));
            }

            rightString = paymentResponse.Message;
            if (!string.IsNullOrEmpty(rightString))
            {
                leftString = "Response:";
                lines.Add(CreatePaddedLineForReceipt(leftString, rightString));
                lines.Add("\n");
            }

            // The TC, ARQC and AID lines appear only when those tags are direct children of the
            // extra-data root.
            rightString = GetXmlNodeValueForReceipt("TC", extData);
            if (!string.IsNullOrEmpty(rightString))
            {
                leftString = "TC:";
                lines.Add(CreatePaddedLineForReceipt(leftString, rightString));
            }

            rightString = GetXmlNodeValueForReceipt("ARQC", extData);
            if (!string.IsNullOrEmpty(rightString))
            {
                leftString = "ARQC:";
                lines.Add(CreatePaddedLineForReceipt(leftString, rightString));
            }

            rightString = GetXmlNodeValueForReceipt("AID", extData);
            if (!string.IsNullOrEmpty(rightString))
            {
                leftString = "AID:";
                lines.Add(CreatePaddedLineForReceipt(leftString, rightString));
            }

            timestamp = paymentResponse.RemainingBalance;
            // A balance of exactly "0" is skipped, but other zero spellings such as "000" still
            // print $0.00.
            if (!string.IsNullOrEmpty(timestamp) && timestamp != "0")
            {
                leftString = "Remaining Balance:";
                if (decimal.TryParse(timestamp, out myDec))
                {
                    rightString = "$" + (myDec / 100).ToString("N2");
                    lines.Add(CreatePaddedLineForReceipt(leftString, rightString));
                }
            }

            // Because paymentType arrives as an object, the comparison is against the enum
            // member's name. Only Debit payments skip the signature block; Credit and None both
            // get it.
            if (paymentType.ToString() != "Debit")
            {
                lines.Add("\n");
                lines.Add("X...................................\n");
                lines.Add("              SIGNATURE            \n");
            }

            lines.Add("\n");

            // The finished list of lines is packed under PrintData in the result data.
            new PaymentDevicePackager(result.ResultData).Pack(PaymentDeviceField.PrintData, lines);
        }

        /// <summary>
        /// Completes a report request. The batch number is used for replies that carry none, and
        /// when it is above 0 it also turns on the detailed log.
        /// </summary>
        private PaymentDeviceResult ProcessReportResponse(uint batchNumber = 0)
        {
            var result = ProcessPosLinkTransaction();

            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                var response = _client.ReportResponse();

                if (response.ResultCode == OkResultCode)
                {
                    ProcessReportResponse(response, result, batchNumber);
                }
                else
                {
                    result = ProcessResponseExceptionResult(response.ResultCode, response.ResultTxt);
                }
            }

            return result;
        }

        private void ProcessReportResponse(PaxPosLinkReportResponse reportResponse, PaymentDeviceResult result, uint batchNumber = 0)
        {
            const string stopAt = "</transTotal>";
            const string startStr = "<transTotal>";

            var extData = new XmlDocument();
            // Totals arrive as sibling elements, so they get a transTotal root to form one
            // document.
            extData.LoadXml(startStr + reportResponse.TransTotal + stopAt);

            // A batch number in the reply takes precedence. When it is empty, the caller's value
            // is used, which is 0 by default.
            var batchNumString = string.IsNullOrEmpty(reportResponse.BatchNum) ? batchNumber : uint.Parse(reportResponse.BatchNum);

            decimal.TryParse(extData.GetElementsByTagName("CreditReturnAmount")?[0]?.InnerText, out var creditReturnAmount);
            creditReturnAmount = creditReturnAmount / 100;

            uint.TryParse(extData.GetElementsByTagName("CreditReturnCount")?[0]?.InnerText, out var creditReturnCount);

            decimal.TryParse(extData.GetElementsByTagName("CreditSaleAmount")?[0]?.InnerText, out var creditSaleAmount);
            creditSaleAmount = creditSaleAmount / 100;

            uint.TryParse(extData.GetElementsByTagName("CreditSaleCount")?[0]?.InnerText, out var creditSaleCount);

            decimal.TryParse(extData.GetElementsByTagName("DebitReturnAmount")?[0]?.InnerText, out var debitReturnAmount);
            debitReturnAmount = debitReturnAmount / 100;

            uint.TryParse(extData.GetElementsByTagName("DebitReturnCount")?[0]?.InnerText, out var debitReturnCount);

            decimal.TryParse(extData.GetElementsByTagName("DebitSaleAmount")?[0]?.InnerText, out var debitSaleAmount);
            debitSaleAmount = debitSaleAmount / 100;

            uint.TryParse(extData.GetElementsByTagName("DebitSaleCount")?[0]?.InnerText, out var debitSaleCount);

            // The total count sums the reply's credit, debit and gift counts. Each must be a
            // numeric string, or ulong.Parse throws. Example: 5, 2 and 0 give 7.
            var total = ulong.Parse(reportResponse.CreditCount) + ulong.Parse(reportResponse.DebitCount) + ulong.Parse(reportResponse.GiftCount);

            var packager = new PaymentDevicePackager(result.ResultData)
                .Pack(PaymentDeviceField.BatchNumber, batchNumString)
                .Pack(PaymentDeviceField.CreditReturnTotalAmount, creditReturnAmount)
                .Pack(PaymentDeviceField.CreditReturnTotalCount, creditReturnCount)
                .Pack(PaymentDeviceField.CreditSaleTotalAmount, creditSaleAmount)
                .Pack(PaymentDeviceField.CreditSaleTotalCount, creditSaleCount)
                .Pack(PaymentDeviceField.DebitReturnTotalAmount, debitReturnAmount)
                .Pack(PaymentDeviceField.DebitReturnTotalCount, debitReturnCount)
                .Pack(PaymentDeviceField.DebitSaleTotalAmount, debitSaleAmount)
                .Pack(PaymentDeviceField.DebitSaleTotalCount, debitSaleCount)
                .Pack(PaymentDeviceField.TotalTransactionCount, total);

            if (batchNumber > 0)
            {
                LogDictionaryData(result.ResultData, "PaxPosLink SummarizeBatch: BatchNumber found, ",
                    "< extData >" + reportResponse.ExtData + "</extData> ::: " + extData.OuterXml);
            }
        }

        /// <summary>
        /// Builds a fresh Failure whose data holds only the terminal's error code and text. Callers
        /// replace their current result with it, so anything packed before is not returned.
        /// </summary>
        private PaymentDeviceResult ProcessResponseExceptionResult(string resultCode, string resultText)
        {
            var dataBag = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.ErrorCode, resultCode)
                .Pack(PaymentDeviceField.Message, resultText)
                .PropertyBag;

            LogDictionaryData(dataBag, "PaxPosLink Response: Exception, ", "");

            return new PaymentDeviceResult(PaymentDeviceResultCode.Failure, dataBag);
        }

        /// <summary>
        /// Runs a store-and-forward upload or delete. Besides OK, the not-found code also leaves
        /// the result as Success; only other codes turn it into a Failure. No reply data is packed.
        /// </summary>
        private PaymentDeviceResult ProcessBatchStoreAndForwardResponse()
        {
            var result = ProcessPosLinkTransaction();

            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                var response = _client.BatchReponse();

                if ((response.ResultCode != OkResultCode) && (response.ResultCode != NotFoundResultCode))
                {
                    result = ProcessResponseExceptionResult(response.ResultCode, response.ResultTxt);
                }
            }

            return result;
        }

        /// <summary>
        /// Sums the sixteen per-brand counts of the store-and-forward summary into
        /// TotalTransactionCount. Every count must parse as an unsigned number, or ulong.Parse
        /// throws.
        /// </summary>
        private void ProcessSAFSummaryReportResponse(PaxPosLinkReportResponse reportResponse, PaymentDeviceResult result)
        {
            var total = ulong.Parse(reportResponse.AMEXCount) +
                        ulong.Parse(reportResponse.DinersCount) +
                        ulong.Parse(reportResponse.DiscoverCount) +
                        ulong.Parse(reportResponse.ExtendedCount) +
                        ulong.Parse(reportResponse.JCBCount) +
                        ulong.Parse(reportResponse.MasterCardCount) +
                        ulong.Parse(reportResponse.VisaCount) +
                        ulong.Parse(reportResponse.enRouteCount) +
                        ulong.Parse(reportResponse.VisaFleetCount) +
                        ulong.Parse(reportResponse.MasterCardFleetCount) +
                        ulong.Parse(reportResponse.FleetOneCount) +
                        ulong.Parse(reportResponse.FleetwideCount) +
                        ulong.Parse(reportResponse.FuelmanCount) +
                        ulong.Parse(reportResponse.GascardCount) +
                        ulong.Parse(reportResponse.VoyagerCount) +
                        ulong.Parse(reportResponse.WrightExpressCount);

            var packager = new PaymentDevicePackager(result.ResultData)
                .Pack(PaymentDeviceField.TotalTransactionCount, total);

            LogDictionaryData(result.ResultData, "PaxPosLink SAFSummaryReport: Response,");
        }

        /// <summary>
        /// Runs the staged store-and-forward summary report and, on an OK reply, packs its
        /// transaction count.
        /// </summary>
        private PaymentDeviceResult ProcessSAFSummaryReport()
        {
            var result = ProcessPosLinkTransaction();

            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                var response = _client.ReportResponse();

                if (response.ResultCode == OkResultCode)
                {
                    ProcessSAFSummaryReportResponse(response, result);
                }
                else
                {
                    result = ProcessResponseExceptionResult(response.ResultCode, response.ResultTxt);
                }
            }

            return result;
        }

        /// <summary>
        /// A refund is sent as a Return for the bag's amount in cents against the session invoice.
        /// It carries no reference to an earlier transaction and no tip prompt.
        /// </summary>
        public override PaymentDeviceResult Refund(IDictionary<string, object> propertyBag)
        {
            LogDictionaryData(propertyBag, "PaxPosLink Refund: Request, ");

            var parameters = UnpackParameters(propertyBag, PaymentDeviceField.PaymentType, PaymentDeviceField.TransactionAmount);

            // Example: 15.00 becomes 1500.00 and is sent as "1500".
            var payment = parameters.TransactionAmount * 100;
            var paymentType = GetTenderType(parameters.PaymentType);

            _client.PaymentRequest(
                payment.ToString("f0"),
                _invoiceNumber,
                false,
                paymentType,
                PaymentTransactionType.Return,
                null);

            return ProcessPaymentResponse(PaymentTransactionType.Return);
        }

        /// <summary>
        /// Registration needs no terminal work here, so Register, Unregister and VerifyRegistration
        /// all report Success without contacting the client.
        /// </summary>
        public override PaymentDeviceResult Register(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Sale is the only request that passes on the tip prompt from Initialize. Its invoice
        /// comes from the session field, so it is null unless ForceNewSessionForNewInvoice ran
        /// first.
        /// </summary>
        public override PaymentDeviceResult Sale(IDictionary<string, object> propertyBag)
        {
            LogDictionaryData(propertyBag, "PaxPosLink Sale: Request, ");

            var parameters = UnpackParameters(propertyBag, PaymentDeviceField.PaymentType, PaymentDeviceField.TransactionAmount);

            // Example: 12.34 becomes 1234.00 and is sent as "1234".
            var payment = (parameters.TransactionAmount * 100).ToString("f0");
            var paymentType = GetTenderType(parameters.PaymentType);

            _client.PaymentRequest(
                payment,
                _invoiceNumber,
                _promptForTip,
                paymentType,
                PaymentTransactionType.Sale,
                null);
            
            return ProcessPaymentResponse(PaymentTransactionType.Sale);
        }

        /// <summary>
        /// Deletes every store-and-forward record. It runs only after a successful upload, and its
        /// result is logged but not returned.
        /// </summary>
        private void SendDeleteSAFFileCommand()
        {
            LogInformation("PaxPosLink DeleteSAFFile: Request, ");

            _client.BatchRequest(BatchTransactionType.DeleteSAFFile, SAFIndicator.All);

            var result = ProcessBatchStoreAndForwardResponse();

            LogInformation("PaxPosLink DeleteSAFFile: Response, " + result);
        }

        private PaymentDeviceResult SendSAFUploadCommand()
        {
            LogInformation("PaxPosLink SAFUpload: Request, ");

            _client.BatchRequest(BatchTransactionType.SAFUpload, SAFIndicator.All);

            var result = ProcessBatchStoreAndForwardResponse();

            LogInformation("PaxPosLink SAFUpload: Response, " + result);

            return result;
        }

        /// <summary>
        /// Combines three terminal reports in order: the store-and-forward summary, a local detail
        /// report read only for its batch number, and the local totals report that forms the
        /// returned result. Each ReportRequest is followed at once by the processing call that
        /// reads that report's reply.
        /// </summary>
        public override PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag)
        {
            LogInformation("PaxPosLink SAFSummaryReport: Request, Tender Type: All");

            _client.ReportRequest(ReportTransactionType.SAFSummaryReport, 0, SAFIndicator.All);

            var SAFSummaryReportResult = ProcessSAFSummaryReport();

            var batchNumber = GetBatchNumberFromDetailReport();

            LogDictionaryData(propertyBag, $"{DeviceName} SummarizeBatch: LocalTotalReport Request, Tender Type: All, Batch Number: {batchNumber}, ");

            _client.ReportRequest(ReportTransactionType.LocalTotalReport, 0, SAFIndicator.None);

            var reportResult = ProcessReportResponse(batchNumber);

            LogDictionaryData(propertyBag, "PaxPosLink SummarizeBatch: LocalTotalReport Response, Tender Type: All, ");

            // The store-and-forward count is added to the local total only when both reports
            // succeeded; for example, 7 local and 2 stored give 9. Otherwise the local report
            // result is returned unchanged.
            if (reportResult.ResultCode == PaymentDeviceResultCode.Success && SAFSummaryReportResult.ResultCode == PaymentDeviceResultCode.Success)
            {
                reportResult.ResultData[PaymentDeviceField.TotalTransactionCount.ToString()] = ulong.Parse(reportResult.ResultData[PaymentDeviceField.TotalTransactionCount.ToString()].ToString()) +
                                                                                               ulong.Parse(SAFSummaryReportResult.ResultData[PaymentDeviceField.TotalTransactionCount.ToString()].ToString());
            }

            return reportResult;
        }

        public override PaymentDeviceResult Unregister(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        public override PaymentDeviceResult VerifyRegistration(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// A void sends an amount of "0" and names the earlier transaction by the bag's reference
        /// number, using the session invoice and no tip prompt.
        /// </summary>
        public override PaymentDeviceResult Void(IDictionary<string, object> propertyBag)
        {
            LogDictionaryData(propertyBag, "PaxPosLink Void: Request, ");

            var parameters = UnpackParameters(propertyBag, PaymentDeviceField.PaymentType, PaymentDeviceField.ReferenceNumber);
            var transactionRef = parameters.ReferenceNumber;
            var transactionAmount = "0";
            var paymentType = GetTenderType(parameters.PaymentType);

            _client.PaymentRequest(
                transactionAmount,
                _invoiceNumber,
                false,
                paymentType,
                PaymentTransactionType.Void,
                transactionRef);

            return ProcessPaymentResponse(PaymentTransactionType.Void);
        }

        /// <summary>
        /// Batch command codes passed to the client's BatchRequest.
        /// </summary>
        public enum BatchTransactionType : int
        {
            BatchClose = 1,
            SAFUpload = 5,
            DeleteSAFFile = 6
        }

        /// <summary>
        /// Report codes passed to the client's ReportRequest; SummarizeBatch uses all three.
        /// </summary>
        public enum ReportTransactionType : int
        {
            LocalTotalReport = 1,
            LocalDetailReport = 2,
            SAFSummaryReport = 6
        }

        /// <summary>
        /// Store-and-forward selector sent with batch and report requests. None goes with the batch
        /// close and the local reports; All goes with the upload, the delete and the SAF summary.
        /// </summary>
        public enum SAFIndicator : int
        {
            None = -1,
            NewStoredTransactions = 0,
            FailedTransactions = 1,
            All = 2
        }

        /// <summary>
        /// Codes returned by the client's ProcessTransaction; ProcessPosLinkTransaction treats
        /// Error and Timeout as failure.
        /// </summary>
        internal class ProcessTransactionResultCode
        {
            internal const int Error = 0;
            internal const int OK = 1;
            internal const int Timeout = 2;
        }

        /// <summary>
        /// Upper-case card names, compared against the terminal's card-type text after ToUpper.
        /// </summary>
        private class CardType
        {
            internal const string AmericanExpress = "AMEX";
            internal const string Diners = "DINERCLUB";
            internal const string Discover = "DISCOVER";
            internal const string Enroute = "ENROUTE";
            internal const string JCB = "JCB";
            internal const string MasterCard = "MASTERCARD";
            internal const string RevolutionCard = "REVOLUTIONCARD";
            internal const string Visa = "VISA";
        }

        private class ManageTransactionType
        {
            internal const int Init = 1;
        }

        /// <summary>
        /// Payment transaction codes sent with PaymentRequest; they also choose the receipt label.
        /// </summary>
        private class PaymentTransactionType
        {
            internal const int Adjust = 10;
            internal const int Return = 3;
            internal const int Sale = 2;
            internal const int Void = 4;
        }

        private class PaymentType
        {
            internal const string Debit = "DEBIT";
        }

        /// <summary>
        /// Tender codes sent with payment requests. GetTenderType maps to Credit, Debit and Gift,
        /// and the 0 used by report requests equals All.
        /// </summary>
        private class TenderType
        {
            internal const int All = 0x0000;
            internal const int Credit = 0x0001;
            internal const int Debit = 0x0002;
            internal const int Gift = 0x0004;
        }
    }
}
