/*
 * Drives an EMV card terminal by building XML command documents, sending them through a hardware
 * client and turning each reply into a PaymentDeviceResult. Initialize stores connection and
 * merchant settings in fields, and the session methods set or clear the current invoice number.
 * Every request copies these stored values into common elements picked by a CommonElements flag
 * set. Each operation goes through SendRequest: a builder makes a TStream document, the client
 * returns the reply, ProcessResponse reads the status and keeps the reply's sequence number for
 * the next request, and an optional handler adds card, batch or receipt-line data. Initialize must
 * run before any request, because every request writes the stored host and pad type.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Microsoft.Extensions.Logging;
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.DatacapCanadianEmv
{
    public class DatacapCanadianEmvPaymentDevice : Core.PaymentDevice
    {
        /// <summary>
        /// Sent as the AcctNo value inside an Account element, and only when a sale asks for manual
        /// entry.
        /// </summary>
        private const string AcctNoValue = "Prompt";
        /// <summary>
        /// Value of the Duplicate element, which is written only when a request's flags include
        /// CommonElements.Duplicate.
        /// </summary>
        private const string DuplicateValue = "Override";
        /// <summary>
        /// Sent as the Gratuity value in a sale's Amount element when _promptForTip was set by
        /// Initialize.
        /// </summary>
        private const string GratuityValue = "Prompt";
        private const string MerchantLanguageValue = "English";
        /// <summary>
        /// The three pad-type values below are chosen by GetPadTypeValue from _processorType and
        /// sent in every request's PadType element.
        /// </summary>
        private const string PadTypeChasePaymentechValue = "Paymentech1";
        private const string PadTypeGlobalPaymentsIncValue = "Global1";
        private const string PadTypeMonerisSolutionsValue = "Moneris1";
        private const string SequenceNumberValue = "0010010010";
        /// <summary>
        /// Transport that takes a request XDocument and returns the reply XDocument. It is created
        /// once per device and shared by every SendRequest call.
        /// </summary>
        private readonly DatacapCanadianEmvPaymentDeviceHardwareClient _client;
        /// <summary>
        /// Built in the constructor with a reference back to this device and exposed through
        /// Manager.
        /// </summary>
        private readonly DatacapCanadianEmvPaymentDeviceManager _manager;

        /// <summary>
        /// Stays 0 when the property bag has no ComPort value, because Initialize unpacks it as a
        /// nullable byte and applies GetValueOrDefault.
        /// </summary>
        private byte _comPort;
        private string _hostname;
        /// <summary>
        /// Session invoice. ForceNewSessionForNewInvoice sets it and EndSessionInternal clears it.
        /// WriteCommonElements uses it as the fallback for both InvoiceNo and RefNo when a caller
        /// passes none.
        /// </summary>
        private string _invoiceNumber;
        private string _merchantId;
        /// <summary>
        /// Picks the PadType value. A processor type that GetPadTypeValue does not list makes every
        /// request throw NotSupportedException while it is being built.
        /// </summary>
        private PaymentDeviceProcessorType _processorType;
        private bool _promptForTip;
        /// <summary>
        /// Taken from the last reply that carried a non-empty SequenceNo and echoed in the next
        /// request. It stays null until such a reply arrives.
        /// </summary>
        private string _sequenceNumber;
        private string _terminalId;

        /// <summary>
        /// These capability flags match the methods below: features reported false throw
        /// NotSupportedException, and those reported required are read by Sale and Refund through
        /// UnpackParameters.
        /// </summary>
        public override bool IsAdjustBaseAmountSupported{ get { return false; } }
        public override bool IsAdjustTipAmountSupported{ get { return false; } }
        public override bool IsCancelSupported{ get { return false; } }
        public override bool IsDraftRequired{ get { return false; } }
        public override bool IsGetCustomerEmailAddressSupported{ get { return false; } }
        public override bool IsGetCustomerPhoneNumberSupported{ get { return false; } }
        public override bool IsPaymentAmountRequired{ get { return true; } }
        public override bool IsRefundPaymentTypeRequired{ get { return true; } }
        public override bool IsSalePaymentTypeRequired{ get { return true; } }
        public override IPaymentDeviceManager Manager{ get { return _manager; } }

        /// <summary>
        /// The hardware client and the manager each get their own typed logger from the same
        /// factory. The manager is handed this instance before the constructor finishes.
        /// </summary>
        public DatacapCanadianEmvPaymentDevice(ILoggerFactory loggerFactory)
            : base(loggerFactory.CreateLogger<DatacapCanadianEmvPaymentDevice>())
        {
            _client = new DatacapCanadianEmvPaymentDeviceHardwareClient(loggerFactory.CreateLogger<DatacapCanadianEmvPaymentDeviceHardwareClient>());
            _manager = new DatacapCanadianEmvPaymentDeviceManager(this, loggerFactory.CreateLogger<DatacapCanadianEmvPaymentDeviceManager>());
        }

        public override PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag) { throw new NotSupportedException(); }

        /// <summary>
        /// Only credit and debit are offered. Sale and Refund pick between their two element sets
        /// by testing for Debit.
        /// </summary>
        public override IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes => new[] { PaymentDevicePaymentType.Credit, PaymentDevicePaymentType.Debit };

        /// <summary>
        /// Takes the connection settings that DatacapCanadianEmvPaymentDeviceClient packs.
        /// </summary>
        public override PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag)
        {
            // Reads the settings into fields and always reports Success, whatever values were
            // found. Nothing is sent to the terminal here.
            var packager = new PaymentDevicePackager(propertyBag);
            _comPort = packager.Unpack<byte?>(PaymentDeviceField.ComPort).GetValueOrDefault();
            _hostname = packager.Unpack<string>(PaymentDeviceField.HostList);
            _merchantId = packager.Unpack<string>(PaymentDeviceField.MerchantId);
            _processorType = packager.Unpack<PaymentDeviceProcessorType>(PaymentDeviceField.ProcessorType);
            _promptForTip = packager.Unpack<bool>(PaymentDeviceField.PromptForTip);
            _terminalId = packager.Unpack<string>(PaymentDeviceField.TerminalId);
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        /// <summary>
        /// The new invoice is stored before the pad reset, so the reset request already carries it
        /// in InvoiceNo and RefNo. The reset's own result is ignored, and Success is returned
        /// either way.
        /// </summary>
        protected override PaymentDeviceResult ForceNewSessionForNewInvoice(IDictionary<string, object> propertyBag)
        {
            Parameters parameters = UnpackParameters(propertyBag, PaymentDeviceField.Invoice);
            _invoiceNumber = parameters.Invoice;
            EmvPadReset();
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        public override PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag) { throw new NotSupportedException(); }

        public override PaymentDeviceResult CancelGetCustomerInformation(IDictionary<string, object> propertyBag) { throw new NotSupportedException(); }

        /// <summary>
        /// Sends the caller's batch totals as a BatchClose admin request and expects CmdStatus
        /// Success. It writes the same elements that SummarizeBatch reads back, so a summary's
        /// figures can be passed straight into a close.
        /// </summary>
        public override PaymentDeviceResult CloseBatch(IDictionary<string, object> propertyBag)
        {
            return SendRequest(() =>
            {
                Parameters parameters = UnpackParameters(propertyBag, PaymentDeviceField.BatchNumber,
                                                                      PaymentDeviceField.CreditRefundAmount,
                                                                      PaymentDeviceField.CreditRefundCount,
                                                                      PaymentDeviceField.CreditSaleAmount,
                                                                      PaymentDeviceField.CreditSaleCount,
                                                                      PaymentDeviceField.DebitRefundAmount,
                                                                      PaymentDeviceField.DebitRefundCount,
                                                                      PaymentDeviceField.DebitSaleAmount,
                                                                      PaymentDeviceField.DebitSaleCount,
                                                                      PaymentDeviceField.TransactionAmount,
                                                                      PaymentDeviceField.TransactionCount);
                // Amounts use "F2", so 12.5m is sent as "12.50". Counts and the batch number use
                // plain ToString.
                return CreateRequest(TransactionCode.BatchClose, CommonElements.AllCore, xmlWriter =>
                {
                    xmlWriter.WriteElementString(ElementName.BatchItemCount, parameters.TransactionCount.ToString());
                    xmlWriter.WriteElementString(ElementName.BatchNo, parameters.BatchNumber.ToString());
                    xmlWriter.WriteElementString(ElementName.CreditPurchaseAmount, parameters.CreditSaleAmount.ToString("F2"));
                    xmlWriter.WriteElementString(ElementName.CreditPurchaseCount, parameters.CreditSaleCount.ToString());
                    xmlWriter.WriteElementString(ElementName.CreditReturnAmount, parameters.CreditRefundAmount.ToString("F2"));
                    xmlWriter.WriteElementString(ElementName.CreditReturnCount, parameters.CreditRefundCount.ToString());
                    xmlWriter.WriteElementString(ElementName.DebitPurchaseAmount, parameters.DebitSaleAmount.ToString("F2"));
                    xmlWriter.WriteElementString(ElementName.DebitPurchaseCount, parameters.DebitSaleCount.ToString());
                    xmlWriter.WriteElementString(ElementName.DebitReturnAmount, parameters.DebitRefundAmount.ToString("F2"));
                    xmlWriter.WriteElementString(ElementName.DebitReturnCount, parameters.DebitRefundCount.ToString());
                    xmlWriter.WriteElementString(ElementName.NetBatchTotal, parameters.TransactionAmount.ToString("F2"));
                });
            }, null);
        }

        /// <summary>
        /// Builds a request shaped as TStream, then Admin or Transaction, then TranCode, the
        /// flagged common elements and any extra elements from additionalAction. With the defaults
        /// the request holds only TranCode and the nine core elements.
        /// </summary>
        private XDocument CreateRequest(string transactionCode,
                                        CommonElements commonElements = CommonElements.AllCore,
                                        Action<XmlWriter> additionalAction = null,
                                        string authorizationCode = null,
                                        string invoice = null,
                                        string referenceNumber = null)
        {
            XDocument document = new XDocument();
            // The document is returned only after the using block ends, because the writer
            // completes the XDocument when it is disposed.
            using (XmlWriter xmlWriter = document.CreateWriter())
            {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement(ElementName.TStream);
                // The second-level element name comes from the transaction code, for example Admin
                // for BatchSummary and Transaction for EMVSale.
                string requestType = GetRequestType(transactionCode);
                xmlWriter.WriteStartElement(requestType);
                xmlWriter.WriteElementString(ElementName.TranCode, transactionCode);
                WriteCommonElements(xmlWriter, commonElements, authorizationCode, invoice, referenceNumber);
                if (additionalAction != null)
                    additionalAction(xmlWriter);
                xmlWriter.WriteEndElement(); // The transaction type.
                xmlWriter.WriteEndElement(); // ElementName.TStream.
                xmlWriter.WriteEndDocument();
            }
            return document;
        }

        /// <summary>
        /// Each of these terminal maintenance calls sends a bare request with the default core
        /// elements and succeeds only on CmdStatus Success. The report variants also gather the
        /// numbered print lines through ProcessPrintDataResponse.
        /// </summary>
        internal PaymentDeviceResult EmvKeyChange()
        {
            return SendRequest(TransactionCode.EMVKeyChange);
        }

        internal PaymentDeviceResult EmvOfflineDeclineReport()
        {
            return SendRequest(TransactionCode.EMVOfflineDeclineReport, ProcessPrintDataResponse);
        }

        internal PaymentDeviceResult EmvPadReset()
        {
            return SendRequest(TransactionCode.EMVPadReset);
        }

        internal PaymentDeviceResult EmvParamDownload()
        {
            return SendRequest(TransactionCode.EMVParamDownload);
        }

        internal PaymentDeviceResult EmvParameterReport()
        {
            return SendRequest(TransactionCode.EMVParameterReport, ProcessPrintDataResponse);
        }

        internal PaymentDeviceResult EmvPublicKeyReport()
        {
            return SendRequest(TransactionCode.EMVPublicKeyReport, ProcessPrintDataResponse);
        }

        internal PaymentDeviceResult EmvStatisticsReport()
        {
            // Wrapping the method group in an explicit Action delegate behaves the same as passing
            // ProcessPrintDataResponse directly, as the other report methods do.
            return SendRequest(TransactionCode.EMVStatisticsReport, new Action<XDocument, PaymentDeviceResult>(ProcessPrintDataResponse));
        }

        /// <summary>
        /// The pad reset is sent before _invoiceNumber is cleared, so it still carries the ending
        /// session's invoice. Its result is ignored, and Success is always returned.
        /// </summary>
        protected override PaymentDeviceResult EndSessionInternal(IDictionary<string, object> propertyBag)
        {
            EmvPadReset();
            _invoiceNumber = null;
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        /// <summary>
        /// Fully qualified because the nested CardType class would otherwise hide
        /// Syrator.Credit.CardType inside this class. Matching ignores case after ToUpper, so
        /// "visa" gives Visa. Null, empty, "DEBIT" and any unknown text give None.
        /// </summary>
        private Syrator.Credit.CardType GetCardType(string cardTypeText)
        {
            if (string.IsNullOrEmpty(cardTypeText))
                return Syrator.Credit.CardType.None;
            switch (cardTypeText.ToUpper())
            {
                case "AMEX":
                    return Syrator.Credit.CardType.AmericanExpress;
                case "DCLB":
                    return Syrator.Credit.CardType.Diners;
                case "DCVR":
                    return Syrator.Credit.CardType.Discover;
                case "JCB":
                    return Syrator.Credit.CardType.JCB;
                case "M/C":
                    return Syrator.Credit.CardType.MasterCard;
                case "VISA":
                    return Syrator.Credit.CardType.Visa;
                default:
                    return Syrator.Credit.CardType.None;
            }
        }

        public override PaymentDeviceResult GetCustomerEmailAddress(IDictionary<string, object> propertyBag) { throw new NotSupportedException(); }

        public override PaymentDeviceResult GetCustomerPhoneNumber(IDictionary<string, object> propertyBag) { throw new NotSupportedException(); }

        /// <summary>
        /// Both GlobalPayments processor types share one pad value. Any other processor type throws
        /// rather than sending an empty PadType.
        /// </summary>
        private string GetPadTypeValue()
        {
            string padType = null;
            switch (_processorType)
            {
                case PaymentDeviceProcessorType.ChasePaymentech:
                    padType = PadTypeChasePaymentechValue;
                    break;
                case PaymentDeviceProcessorType.GlobalPaymentsInc:
                case PaymentDeviceProcessorType.GlobalPaymentsInternational:
                    padType = PadTypeGlobalPaymentsIncValue;
                    break;
                case PaymentDeviceProcessorType.MonerisSolutions:
                    padType = PadTypeMonerisSolutionsValue;
                    break;
                default:
                    throw new NotSupportedException();
            }
            return padType;
        }

        /// <summary>
        /// Uses the same card text as GetCardType. The six credit brands map to Credit, "DEBIT"
        /// maps to Debit, and anything else, null or empty maps to None.
        /// </summary>
        private PaymentDevicePaymentType GetPaymentType(string cardTypeText)
        {
            if (string.IsNullOrEmpty(cardTypeText))
                return PaymentDevicePaymentType.None;
            switch (cardTypeText.ToUpper())
            {
                case "AMEX":
                case "DCLB":
                case "DCVR":
                case "VISA":
                case "JCB":
                case "M/C":
                    return PaymentDevicePaymentType.Credit;
                case "DEBIT":
                    return PaymentDevicePaymentType.Debit;
                default:
                    return PaymentDevicePaymentType.None;
            }
        }

        /// <summary>
        /// Every TransactionCode constant belongs to one of these two groups. Any other string
        /// leaves the result null.
        /// </summary>
        private string GetRequestType(string transactionCode)
        {
            string requestType = null;
            switch (transactionCode)
            {
                case TransactionCode.BatchClose:
                case TransactionCode.BatchSummary:
                case TransactionCode.EMVOfflineDeclineReport:
                case TransactionCode.EMVParameterReport:
                case TransactionCode.EMVPublicKeyReport:
                case TransactionCode.EMVStatisticsReport:
                case TransactionCode.ServerVersion:
                    requestType = RequestType.Admin;
                    break;
                case TransactionCode.EMVKeyChange:
                case TransactionCode.EMVPadReset:
                case TransactionCode.EMVParamDownload:
                case TransactionCode.EMVReturn:
                case TransactionCode.EMVSale:
                case TransactionCode.EMVVoidReturn:
                case TransactionCode.EMVVoidSale:
                    requestType = RequestType.Transaction;
                    break;
            }
            return requestType;
        }

        /// <summary>
        /// Success means the CmdStatus text equals expectedResult, ignoring case. For example,
        /// "approved" against "Approved" succeeds, while "Declined" or a missing status fails. Text
        /// response, status and return code are packed whichever way it goes.
        /// </summary>
        private PaymentDeviceResult ProcessResponse(XDocument document, string expectedResult = Result.Success)
        {
            // The sequence number is updated only when the reply carries a non-empty one, so an
            // earlier value survives replies without it.
            string sequenceNo = GetElementValue<string>(document, ElementName.SequenceNo);
            if (!string.IsNullOrEmpty(sequenceNo))
                _sequenceNumber = sequenceNo;
            string responseText = GetElementValue<string>(document, ElementName.ResponseText);
            string result = GetElementValue<string>(document, ElementName.Result);
            // DSIXReturnCode is read as an int and packed as DeviceResultCode, separate from the
            // PaymentDeviceResultCode this method decides.
            int resultCode = GetElementValue<int>(document, ElementName.ResultCode);
            var propertyBag = new PaymentDevicePackager()
                                    .Pack(PaymentDeviceField.DeviceResultText, responseText)
                                    .Pack(PaymentDeviceField.DeviceResult, result)
                                    .Pack(PaymentDeviceField.DeviceResultCode, resultCode)
                                    .PropertyBag;
            return new PaymentDeviceResult(string.Compare(result, expectedResult, ignoreCase: true) == 0 ? PaymentDeviceResultCode.Success : PaymentDeviceResultCode.Failure, propertyBag, null);
        }

        /// <summary>
        /// Collects Line1, Line2 and so on until the first line that comes back null or empty. Any
        /// lines after a gap are never read.
        /// </summary>
        private void ProcessPrintDataResponse(XDocument document, PaymentDeviceResult result)
        {
            int lineNumber = 0;
            var lines = new List<string>();
            for (;;)
            {
                string propertyName = string.Format("{0}{1}", ElementName.Line, ++lineNumber);
                string line = GetElementValue<string>(document, propertyName);
                if (string.IsNullOrEmpty(line))
                    break;
                // A leading dot is dropped, so ".TOTAL" is stored as "TOTAL". A line that is
                // exactly "." becomes an empty string but still counts as a line, because the stop
                // test runs before the strip.
                int index = line[0] == '.' ? 1 : 0;
                string alsoLine = line.Substring(index);
                lines.Add(alsoLine);
            }
            string receiptLanguage = GetElementValue<string>(document, ElementName.ReceiptLanguage);

            // Packs the lines and the receipt language through a packager wrapped around the
            // result's data. The packager itself is not kept.
            var packager = new PaymentDevicePackager(result.ResultData)
                                     .Pack(PaymentDeviceField.ReceiptSupplementalText, lines)
                                     .Pack(PaymentDeviceField.DeviceReceiptLanguage, receiptLanguage);
        }

        /// <summary>
        /// Called only after an approved Sale, Refund or Void. It reads the card and authorization
        /// fields from the reply and packs them through a packager wrapped around the result's
        /// data.
        /// </summary>
        private void ProcessTransactionResponse(XDocument document, PaymentDeviceResult result)
        {
            string accountNumber = GetElementValue<string>(document, ElementName.AcctNo);
            string acquirerReferenceData = GetElementValue<string>(document, ElementName.AcqRefData);
            decimal authorizedAmount = GetElementValue<decimal>(document, ElementName.Authorize);
            string approvalNumber = GetElementValue<string>(document, ElementName.AuthCode);
            string cardTypeText = GetElementValue<string>(document, ElementName.CardType);
            string invoiceNumber = GetElementValue<string>(document, ElementName.InvoiceNo);
            string referenceNumber = GetElementValue<string>(document, ElementName.RefNo);
            decimal tip = GetElementValue<decimal>(document, ElementName.Gratuity);
            // The same CardType text feeds both the card brand and the payment type. A debit card
            // therefore packs CardType None with payment type Debit.
            Syrator.Credit.CardType cardType = GetCardType(cardTypeText);
            PaymentDevicePaymentType paymentType = GetPaymentType(cardTypeText);
            new PaymentDevicePackager(result.ResultData)
                .Pack(PaymentDeviceField.Account, accountNumber)
                .Pack(PaymentDeviceField.AcquirerReferenceData, acquirerReferenceData)
                .Pack(PaymentDeviceField.AuthorizedAmount, authorizedAmount)
                .Pack(PaymentDeviceField.ApprovalNumber, approvalNumber)
                .Pack(PaymentDeviceField.CardType, cardType)
                .Pack(PaymentDeviceField.Invoice, invoiceNumber)
                .Pack(PaymentDeviceField.DevicePaymentType, paymentType)
                .Pack(PaymentDeviceField.ReferenceNumber, referenceNumber)
                .Pack(PaymentDeviceField.TipAmount, tip);
        }

        /// <summary>
        /// Sends EMVReturn with only an Amount element and needs CmdStatus Approved. A debit refund
        /// uses the plain core elements, while any other payment type adds Duplicate "Override".
        /// </summary>
        public override PaymentDeviceResult Refund(IDictionary<string, object> propertyBag)
        {
            return SendRequest(() =>
            {
                Parameters parameters = UnpackParameters(propertyBag, PaymentDeviceField.DevicePaymentType, PaymentDeviceField.TransactionAmount);
                CommonElements commonElements = parameters.PaymentType == PaymentDevicePaymentType.Debit ? CommonElements.AllCore : CommonElements.AllCoreDuplicate;
                return CreateRequest(TransactionCode.EMVReturn, commonElements, xmlWriter => WriteAmount(xmlWriter, parameters.TransactionAmount));
            }, (document, result) =>
            {
                // Card data is packed only on approval, but print lines are gathered for any
                // reply, so a declined refund still returns its receipt text.
                if (result.ResultCode == PaymentDeviceResultCode.Success)
                    ProcessTransactionResponse(document, result);
                ProcessPrintDataResponse(document, result);
            }, Result.Approved);
        }

        /// <summary>
        /// Registration involves no terminal traffic here, so Register, Unregister and
        /// VerifyRegistration all report Success at once.
        /// </summary>
        public override PaymentDeviceResult Register(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        /// <summary>
        /// Sends EMVSale and needs CmdStatus Approved. The element choice is the reverse of
        /// Refund's: a debit sale adds Duplicate "Override", and every other sale uses the plain
        /// core elements.
        /// </summary>
        public override PaymentDeviceResult Sale(IDictionary<string, object> propertyBag)
        {
            return SendRequest(() =>
            {
                Parameters parameters = UnpackParameters(propertyBag, PaymentDeviceField.DevicePaymentType, PaymentDeviceField.TransactionAmount, PaymentDeviceField.UseManualEntry);
                // Payment type None, or Credit, falls to the non-debit branch.
                CommonElements commonElements = parameters.PaymentType == PaymentDevicePaymentType.Debit ? CommonElements.AllCoreDuplicate : CommonElements.AllCore;
                return CreateRequest(TransactionCode.EMVSale, commonElements, xmlWriter => WriteSaleSpecificElements(xmlWriter, parameters));
            }, (document, result) =>
            {
                if (result.ResultCode == PaymentDeviceResultCode.Success)
                    ProcessTransactionResponse(document, result);
                ProcessPrintDataResponse(document, result);
            }, Result.Approved);
        }

        /// <summary>
        /// Send request and process response. 
        /// </summary>
        /// <param name="processResponse">This function is called to process a response.</param> 
        private PaymentDeviceResult SendRequest(
            Func<XDocument> getRequest,
            Action<XDocument, PaymentDeviceResult> processResponse = null,
            string expectedResult = Result.Success)
        {
            // The builder runs here, so any error from unpacking parameters or picking the pad
            // type is raised before anything reaches the client. No exception is caught at any
            // step.
            XDocument request = getRequest();
            XDocument document = _client.SendRequest(request);
            // The handler receives the same result object that is returned, so anything it packs
            // through that result's data goes back to the caller.
            PaymentDeviceResult result = ProcessResponse(document, expectedResult);
            if (processResponse != null)
                processResponse(document, result);
            return result;
        }

        /// <summary>
        /// Send request and process response.
        /// </summary>
        /// <param name="processResponse">This function is called to process a response.</param>
        private PaymentDeviceResult SendRequest(string transactionCode, Action<XDocument, PaymentDeviceResult> processResponse = null, string expectedResult = Result.Success)
        {
            // Builds the request with CreateRequest's defaults: all core common elements and no
            // extra elements.
            return SendRequest(() => CreateRequest(transactionCode), processResponse, expectedResult);
        }

        internal PaymentDeviceResult ServerVersion()
        {
            return SendRequest(TransactionCode.ServerVersion);
        }

        /// <summary>
        /// Sends a BatchSummary that takes nothing from the property bag and needs CmdStatus
        /// Success. The totals are unpacked into the same fields CloseBatch expects.
        /// </summary>
        public override PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag)
        {
            return SendRequest(TransactionCode.BatchSummary, (document, result) =>
            {
                uint batchNumber = GetElementValue<uint>(document, ElementName.BatchNo);
                decimal creditRefundAmount = GetElementValue<decimal>(document, ElementName.CreditReturnAmount);
                uint creditRefundCount = GetElementValue<uint>(document, ElementName.CreditReturnCount);
                decimal creditSaleAmount = GetElementValue<decimal>(document, ElementName.CreditPurchaseAmount);
                uint creditSaleCount = GetElementValue<uint>(document, ElementName.CreditPurchaseCount);
                decimal debitRefundAmount = GetElementValue<decimal>(document, ElementName.DebitReturnAmount);
                uint debitRefundCount = GetElementValue<uint>(document, ElementName.DebitReturnCount);
                decimal debitSaleAmount = GetElementValue<decimal>(document, ElementName.DebitPurchaseAmount);
                uint debitSaleCount = GetElementValue<uint>(document, ElementName.DebitPurchaseCount);
                decimal netAmount = GetElementValue<decimal>(document, ElementName.NetBatchTotal);
                // The item count is read as ulong while each per-type count is a uint.
                // NetBatchTotal and BatchItemCount map to TransactionAmount and TransactionCount.
                ulong netCount = GetElementValue<ulong>(document, ElementName.BatchItemCount);
                new PaymentDevicePackager(result.ResultData)
                    .Pack(PaymentDeviceField.BatchNumber, batchNumber)
                    .Pack(PaymentDeviceField.CreditRefundAmount, creditRefundAmount)
                    .Pack(PaymentDeviceField.CreditRefundCount, creditRefundCount)
                    .Pack(PaymentDeviceField.CreditSaleAmount, creditSaleAmount)
                    .Pack(PaymentDeviceField.CreditSaleCount, creditSaleCount)
                    .Pack(PaymentDeviceField.DebitRefundAmount, debitRefundAmount)
                    .Pack(PaymentDeviceField.DebitRefundCount, debitRefundCount)
                    .Pack(PaymentDeviceField.DebitSaleAmount, debitSaleAmount)
                    .Pack(PaymentDeviceField.DebitSaleCount, debitSaleCount)
                    .Pack(PaymentDeviceField.TransactionAmount, netAmount)
                    .Pack(PaymentDeviceField.TransactionCount, netCount);
            });
        }

        public override PaymentDeviceResult Unregister(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        public override PaymentDeviceResult VerifyRegistration(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        /// <summary>
        /// Sends EMVVoidSale with the original approval, invoice and reference numbers plus the
        /// amount, and needs CmdStatus Approved.
        /// </summary>
        public override PaymentDeviceResult Void(IDictionary<string, object> propertyBag)
        {
            return SendRequest(() =>
            {
                Parameters parameters = UnpackParameters(propertyBag, PaymentDeviceField.ApprovalNumber,
                                                                      PaymentDeviceField.Invoice,
                                                                      PaymentDeviceField.ReferenceNumber,
                                                                      PaymentDeviceField.TransactionAmount);
                // AllCore | AuthCode equals AllCoreAuthCode. A null invoice or reference from the
                // caller falls back to the session invoice in WriteCommonElements.
                return CreateRequest(TransactionCode.EMVVoidSale, CommonElements.AllCore | CommonElements.AuthCode, xmlWriter => WriteAmount(xmlWriter, parameters.TransactionAmount), parameters.ApprovalNumber, parameters.Invoice, parameters.ReferenceNumber);
            }, (document, result) =>
            {
                if (result.ResultCode == PaymentDeviceResultCode.Success)
                    ProcessTransactionResponse(document, result);
                ProcessPrintDataResponse(document, result);
            }, Result.Approved);
        }

        private void WriteAccount(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(ElementName.Account);
            xmlWriter.WriteElementString(ElementName.AcctNo, AcctNoValue);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Always writes Purchase as a two-decimal amount, so 7m becomes "7.00". Only sales pass
        /// the tip-prompt flag; Refund and Void leave it false.
        /// </summary>
        private void WriteAmount(XmlWriter xmlWriter, decimal transactionAmount, bool promptForGratuity = false)
        {
            xmlWriter.WriteStartElement(ElementName.Amount);
            xmlWriter.WriteElementString(ElementName.Purchase, transactionAmount.ToString("F2"));
            if (promptForGratuity)
                xmlWriter.WriteElementString(ElementName.Gratuity, GratuityValue);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Elements are written in a fixed order no matter how the flags were combined: AuthCode,
        /// ComPort, Duplicate, HostOrIP, InvoiceNo, MerchantID, MerchantLanguage, PadType, RefNo,
        /// SequenceNo, TerminalID.
        /// </summary>
        private void WriteCommonElements(XmlWriter xmlWriter, CommonElements commonElements, string authorizationCode, string invoice, string referenceNumber)
        {
            if (commonElements == CommonElements.None)
                return;
            if (commonElements.HasFlag(CommonElements.AuthCode))
                xmlWriter.WriteElementString(ElementName.AuthCode, authorizationCode);
            if (commonElements.HasFlag(CommonElements.ComPort))
                xmlWriter.WriteElementString(ElementName.ComPort, _comPort.ToString());
            if (commonElements.HasFlag(CommonElements.Duplicate))
                xmlWriter.WriteElementString(ElementName.Duplicate, DuplicateValue);
            if (commonElements.HasFlag(CommonElements.HostOrIP))
                xmlWriter.WriteElementString(ElementName.HostOrIP, _hostname.ToString());
            if (commonElements.HasFlag(CommonElements.InvoiceNo))
                xmlWriter.WriteElementString(ElementName.InvoiceNo, invoice ?? _invoiceNumber);
            if (commonElements.HasFlag(CommonElements.MerchantID))
                xmlWriter.WriteElementString(ElementName.MerchantID, _merchantId);
            if (commonElements.HasFlag(CommonElements.MerchantLanguage))
                xmlWriter.WriteElementString(ElementName.MerchantLanguage, MerchantLanguageValue);
            if (commonElements.HasFlag(CommonElements.PadType))
                xmlWriter.WriteElementString(ElementName.PadType, GetPadTypeValue());
            if (commonElements.HasFlag(CommonElements.RefNo))
                xmlWriter.WriteElementString(ElementName.RefNo, referenceNumber ?? _invoiceNumber);
            if (commonElements.HasFlag(CommonElements.SequenceNo))
                xmlWriter.WriteElementString(ElementName.SequenceNo, _sequenceNumber);
            if (commonElements.HasFlag(CommonElements.TerminalID))
                xmlWriter.WriteElementString(ElementName.TerminalID, _terminalId);
        }

        /// <summary>
        /// Amount comes first and the manual-entry Account element second, inside the Transaction
        /// element after the common elements.
        /// </summary>
        private void WriteSaleSpecificElements(XmlWriter xmlWriter, Parameters parameters)
        {
            WriteAmount(xmlWriter, parameters.TransactionAmount, _promptForTip);
            if (parameters.UseManualEntry)
                WriteAccount(xmlWriter);
        }

        /// <summary>
        /// Each single flag is one bit. AllCore covers the nine core bits, 0x1FF, and leaves out
        /// AuthCode (0x200) and Duplicate (0x400). All is 0x7FF, every bit.
        /// </summary>
        [Flags]
        private enum CommonElements
        {
            None = 0,
            ComPort = 1 << 0,
            HostOrIP = 1 << 1,
            InvoiceNo = 1 << 2,
            MerchantID = 1 << 3,
            MerchantLanguage = 1 << 4,
            PadType = 1 << 5,
            RefNo = 1 << 6,
            SequenceNo = 1 << 7,
            TerminalID = 1 << 8,
            AllCore = ComPort | HostOrIP | InvoiceNo | MerchantID | MerchantLanguage | PadType | RefNo | SequenceNo | TerminalID,
            AuthCode = 1 << 9,
            AllCoreAuthCode = AllCore | AuthCode,
            Duplicate = 1 << 10,
            AllCoreDuplicate = AllCore | Duplicate,
            All = AllCoreAuthCode | Duplicate
        }
        
        /// <summary>
        /// Holds the same strings that GetCardType and GetPaymentType match as literals.
        /// </summary>
        private class CardType
        {
            internal const string AmericanExpress = "AMEX";
            internal const string Diners = "DCLB";
            internal const string Discover = "DCVR";
            internal const string JCB = "JCB";
            internal const string MasterCard = "M/C";
            internal const string Visa = "VISA";
        }

        // ReSharper disable FieldCanBeMadeReadOnly.Local

        private class ElementName
        {
            internal const string Account = "Account";
            internal const string AcctNo = "AcctNo";
            internal const string AcqRefData = "AcqRefData";
            internal const string Amount = "Amount";
            internal const string AuthCode = "AuthCode";
            internal const string Authorize = "Authorize";
            internal const string BatchItemCount = "BatchItemCount";
            internal const string BatchNo = "BatchNo";
            internal const string CardType = "CardType";
            internal const string ComPort = "ComPort";
            internal const string CreditPurchaseAmount = "CreditPurchaseAmount";
            internal const string CreditPurchaseCount = "CreditPurchaseCount";
            internal const string CreditReturnAmount = "CreditReturnAmount";
            internal const string CreditReturnCount = "CreditReturnCount";
            internal const string DebitPurchaseAmount = "DebitPurchaseAmount";
            internal const string DebitPurchaseCount = "DebitPurchaseCount";
            internal const string DebitReturnAmount = "DebitReturnAmount";
            internal const string DebitReturnCount = "DebitReturnCount";
            internal const string Duplicate = "Duplicate";
            internal const string Gratuity = "Gratuity";
            internal const string HostOrIP = "HostOrIP";
            internal const string InvoiceNo = "InvoiceNo";
            internal const string Line = "Line";
            internal const string MerchantID = "MerchantID";
            internal const string MerchantLanguage = "MerchantLanguage";
            internal const string NetBatchTotal = "NetBatchTotal";
            internal const string PadType = "PadType";
            internal const string Purchase = "Purchase";
            internal const string ReceiptLanguage = "ReceiptLanguage";
            internal const string RefNo = "RefNo";
            /// <summary>
            /// Three wire names differ from their constant names: ResponseText is "TextResponse",
            /// Result is "CmdStatus" and ResultCode is "DSIXReturnCode".
            /// </summary>
            internal const string ResponseText = "TextResponse";
            internal const string Result = "CmdStatus";
            internal const string ResultCode = "DSIXReturnCode";
            internal const string SequenceNo = "SequenceNo";
            internal const string TerminalID = "TerminalID";
            internal const string TranCode = "TranCode";
            internal const string TStream = "TStream";
        }

        // ReSharper restore FieldCanBeMadeReadOnly.Local

        private class PaymentType
        {
            /// <summary>
            /// Same text that GetPaymentType matches as the literal "DEBIT".
            /// </summary>
            internal const string Debit = "DEBIT"; 
        }

        /// <summary>
        /// These names become the element directly under TStream, chosen by GetRequestType.
        /// </summary>
        private class RequestType
        {
            internal const string Admin = "Admin";
            internal const string Transaction = "Transaction";
        }

        /// <summary>
        /// Approved is the status needed by Sale, Refund and Void. Success is the status needed by
        /// every other request.
        /// </summary>
        private class Result
        {
            internal const string Approved = "Approved";
            internal const string Success = "Success";
        }

        /// <summary>
        /// The code goes into TranCode and also decides the request type. Adding one here needs a
        /// matching case in GetRequestType.
        /// </summary>
        private class TransactionCode
        {
            internal const string BatchClose = "BatchClose";
            internal const string BatchSummary = "BatchSummary";
            internal const string EMVKeyChange = "EMVKeyChange";
            internal const string EMVOfflineDeclineReport = "EMVOfflineDeclineReport";
            internal const string EMVPadReset = "EMVPadReset";
            internal const string EMVParamDownload = "EMVParamDownload";
            internal const string EMVParameterReport = "EMVParameterReport";
            internal const string EMVPublicKeyReport = "EMVPublicKeyReport";
            internal const string EMVReturn = "EMVReturn";
            internal const string EMVSale = "EMVSale";
            internal const string EMVStatisticsReport = "EMVStatisticsReport";
            internal const string EMVVoidReturn = "EMVVoidReturn";
            internal const string EMVVoidSale = "EMVVoidSale";
            internal const string ServerVersion = "ServerVersion";
        }
    }
}
