/*
 * Drives a card payment pad by building XML request documents, handing them to a hardware client,
 * and turning the XML replies into PaymentDeviceResult objects. Each public operation unpacks its
 * inputs from a property bag and calls one Create...Request builder. It then sends the request
 * through _client.SendRequest and checks the reply's status with ProcessResponse. On success, a
 * Process...Response method copies reply fields back into the result. Initialize must run before
 * any transaction, because it stores the com port, merchant id and terminal id that the builders
 * write into their requests. The invoice counter inherited from the base class is shared state:
 * ForceNewSessionForNewInvoice raises it, Sale and Refund read it, and ProcessResponse lowers it
 * after a timeout.
 */
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using System.Xml.Linq;

namespace Syrator.Hardware.PaymentDevice.DatacapPdcx
{
    /// <summary>
    /// Supports credit, debit and gift payments. The feature flags below tell callers that
    /// adjusting base and tip amounts is offered, that customer email and phone lookups are not,
    /// and that every sale and refund needs both an amount and a payment type.
    /// </summary>
    public class DatacapPdcxPaymentDevice : Syrator.Hardware.PaymentDevice.Core.PaymentDevice
    {
        /// <summary>
        /// Used in two roles. It is the name of an element written into every request, carrying
        /// SecureDeviceValue. It is also the default AcctNo text that WriteAccount writes when no
        /// card number is passed, which happens for every adjust and refund and for every non-gift
        /// sale and void.
        /// </summary>
        private const string AccountNumberValue = "SecureDevice";
        /// <summary>
        /// Sent as Frequency only for non-gift sale, refund, adjust and void requests; gift
        /// requests leave the element out.
        /// </summary>
        private const string FrequencyValue = "OneTime";
        /// <summary>
        /// Written as Memo in every request except the SecureDeviceInit setup request.
        /// </summary>
        private const string MemoValue = "BMI - Version 1.1.0 PDCX";
        /// <summary>
        /// Sent as OperatorID only when the dev-environment app setting read in the constructor is
        /// true; see SetOperatorIdTestValue.
        /// </summary>
        private const string OperatorIdValue = "test";
        /// <summary>
        /// PadType value, used only by CreateInitializeRequest.
        /// </summary>
        private const string PadTypeValue = "VX805";
        /// <summary>
        /// Sent as PartialAuth on non-gift sales only; refunds, adjusts and voids never carry it.
        /// </summary>
        private const string PartialAuthorizationValue = "Allow";
        /// <summary>
        /// RecordNo text for new non-gift sales and refunds, which have no record number yet.
        /// Adjust and void instead send the record number the caller got back from the earlier
        /// transaction.
        /// </summary>
        private const string RecordNumberValue = "RecordNumberRequested";
        /// <summary>
        /// Written under the element name held in AccountNumberValue in every request, the pad
        /// setup request included.
        /// </summary>
        private const string SecureDeviceValue = "VX805XPI_MERCURY_E2E";

        /// <summary>
        /// Carries every request to the device; it is created in the constructor and never
        /// replaced. Its Initialize must succeed before the pad setup request is sent through it.
        /// </summary>
        private readonly DatacapPdcxPaymentDeviceHardwareClient _client;
        /// <summary>
        /// Set by Initialize from the settings; 0 when no port is configured.
        /// </summary>
        private byte _comPort;
        /// <summary>
        /// Sent as MerchantID in every transaction and batch request; it stays null until
        /// Initialize has run.
        /// </summary>
        private string _merchantId;
        /// <summary>
        /// Read once in the constructor; decides whether SetOperatorIdTestValue adds OperatorID.
        /// </summary>
        private bool _mercuryDevEnvironmentUsed;
        /// <summary>
        /// Sent as LaneID in every transaction and batch request; it stays null until Initialize
        /// has run.
        /// </summary>
        private string _terminalId;

        /// <summary>
        /// The same logger factory supplies separate loggers for this device and for its hardware
        /// client.
        /// </summary>
        public DatacapPdcxPaymentDevice(ILoggerFactory loggerFactory) : base(loggerFactory.CreateLogger<DatacapPdcxPaymentDevice>())
        {
            _client = new DatacapPdcxPaymentDeviceHardwareClient(loggerFactory.CreateLogger<DatacapPdcxPaymentDeviceHardwareClient>());
            // The setting is optional: when it is absent or empty, the flag keeps its false
            // default. When it is present, bool.Parse accepts only "true" or "false" in any letter
            // case and throws FormatException on anything else. A value such as "1" or "yes"
            // therefore makes construction fail.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["MercuryDevEnvironment"]))
            {
                _mercuryDevEnvironmentUsed = bool.Parse(ConfigurationManager.AppSettings["MercuryDevEnvironment"]);
            }
        }

        public override bool IsAdjustBaseAmountSupported => true;

        public override bool IsAdjustTipAmountSupported => true;

        public override bool IsCancelSupported => false;

        public override bool IsDraftRequired => true;

        public override bool IsGetCustomerEmailAddressSupported => false;

        public override bool IsGetCustomerPhoneNumberSupported => false;

        public override bool IsPaymentAmountRequired => true;

        public override bool IsRefundPaymentTypeRequired => true;

        public override bool IsSalePaymentTypeRequired => true;

        /// <summary>
        /// No manager is provided for this device.
        /// </summary>
        public override IPaymentDeviceManager Manager => null;

        /// <summary>
        /// A new array is built on each access. Gift payments are sent with the PrePaid transaction
        /// type by the request builders.
        /// </summary>
        public override IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes => new[] { PaymentDevicePaymentType.Credit, PaymentDevicePaymentType.Debit, PaymentDevicePaymentType.Gift };

        /// <summary>
        /// Moves the shared invoice counter forward, so the next Sale or Refund, which read
        /// InvoiceNumber.Value, sends a new invoice number; e.g. 41 becomes 42. ProcessResponse can
        /// step it back after a timeout.
        /// </summary>
        protected override PaymentDeviceResult ForceNewSessionForNewInvoice(IDictionary<string, object> propertyBag)
        {
            InvoiceNumber.Value++;
            return new PaymentDeviceResult(Payment.Common.PaymentDeviceResultCode.Success, null, null);
        }

        /// <summary>
        /// Changes the amounts of an earlier transaction identified by its record number. The
        /// caller supplies the invoice, reference and record numbers plus the authorization data
        /// from the original reply; the invoice counter is not used. Reply fields are packed into
        /// the result only when CmdStatus is Approved.
        /// </summary>
        public override PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag)
        {
            var parameters = UnpackParameters(propertyBag, Payment.Common.PaymentDeviceField.AcquirerReferenceData, Payment.Common.PaymentDeviceField.AuthorizationCode, Payment.Common.PaymentDeviceField.Invoice, Payment.Common.PaymentDeviceField.PaymentType, Payment.Common.PaymentDeviceField.ProcessData, Payment.Common.PaymentDeviceField.RecordNumber, Payment.Common.PaymentDeviceField.ReferenceNumber, Payment.Common.PaymentDeviceField.TipAmount, Payment.Common.PaymentDeviceField.TransactionAmount);
            var requestDocument = CreateAdjustRequest(parameters.AcquirerReferenceData, parameters.AuthorizationCode, parameters.Invoice, parameters.PaymentType, parameters.ProcessData, parameters.RecordNumber, parameters.ReferenceNumber, parameters.TipAmount, parameters.TransactionAmount);
            // The same reply document feeds both the status check and, on success, the field
            // extraction.
            var responseDocument = _client.SendRequest(requestDocument);
            // Transactions are judged against Approved, while admin requests (initialize, batch
            // summary and batch close) are judged against Success.
            var result = ProcessResponse(responseDocument, Result.Approved);
            if (result.ResultCode == Payment.Common.PaymentDeviceResultCode.Success)
            {
                ProcessAdjustResponse(responseDocument, result);
            }
            return result;
        }

        /// <summary>
        /// Asks the hardware client to cancel whatever request is in progress, and reports Success
        /// without checking any outcome.
        /// </summary>
        public override PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag)
        {
            _client.CancelRequest();
            return new PaymentDeviceResult(Payment.Common.PaymentDeviceResultCode.Success, null, null);
        }

        /// <summary>
        /// Throws for every call; no customer information is ever requested from this pad.
        /// </summary>
        public override PaymentDeviceResult CancelGetCustomerInformation(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceResult CloseBatch(IDictionary<string, object> propertyBag)
        {
            // The totals are the ones SummarizeBatch returned, sent back unchanged.
            var parameters = UnpackParameters(propertyBag, Payment.Common.PaymentDeviceField.BatchNumber, Payment.Common.PaymentDeviceField.CreditRefundAmount, Payment.Common.PaymentDeviceField.CreditRefundCount, Payment.Common.PaymentDeviceField.CreditSaleAmount, Payment.Common.PaymentDeviceField.CreditSaleCount, Payment.Common.PaymentDeviceField.DebitRefundAmount, Payment.Common.PaymentDeviceField.DebitRefundCount, Payment.Common.PaymentDeviceField.DebitSaleAmount, Payment.Common.PaymentDeviceField.DebitSaleCount, Payment.Common.PaymentDeviceField.TransactionAmount, Payment.Common.PaymentDeviceField.TransactionCount);
            // Batch number and per-type counts are uint and the item count is ulong, the same
            // types ProcessSummarizeBatchResponse packs.
            var requestDocument = CreateCloseBatchRequest(parameters.BatchNumber, parameters.CreditRefundAmount, parameters.CreditRefundCount, parameters.CreditSaleAmount, parameters.CreditSaleCount, parameters.DebitRefundAmount, parameters.DebitRefundCount, parameters.DebitSaleAmount, parameters.DebitSaleCount, parameters.TransactionAmount, parameters.TransactionCount);
            var responseDocument = _client.SendRequest(requestDocument);
            return ProcessResponse(responseDocument, Result.Success);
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
        /// Takes the settings DatacapPdcxPaymentDeviceClient packs, points the control at the host
        /// list and then initializes the secure pad.
        /// </summary>
        public override PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag)
        {
            var packager = new PaymentDevicePackager(propertyBag);
            _comPort = packager.Unpack<byte?>(Payment.Common.PaymentDeviceField.ComPort).GetValueOrDefault();
            // The host list goes only to the hardware client's Initialize; it is not kept in a
            // field.
            var hostname = packager.Unpack<string>(Payment.Common.PaymentDeviceField.HostList);
            _merchantId = packager.Unpack<string>(Payment.Common.PaymentDeviceField.MerchantId);
            _terminalId = packager.Unpack<string>(Payment.Common.PaymentDeviceField.TerminalId);
            // The client's own initialization reply is checked first. If it fails, that error
            // result is returned and the pad setup request is never sent.
            var result = ProcessResponse(_client.Initialize(hostname), Result.Success);
            if (result.ResultCode != Payment.Common.PaymentDeviceResultCode.Success)
            {
                return result;
            }
            // Runs only after the fields above are set, because CreateInitializeRequest writes
            // _comPort into the request.
            return ProcessResponse(_client.SendRequest(CreateInitializeRequest()), Result.Success);
        }

        /// <summary>
        /// Takes its invoice number from the current counter, as Sale does. Reply fields are packed
        /// only when CmdStatus is Approved.
        /// </summary>
        public override PaymentDeviceResult Refund(IDictionary<string, object> propertyBag)
        {
            var parameters = UnpackParameters(propertyBag, Payment.Common.PaymentDeviceField.PaymentType, Payment.Common.PaymentDeviceField.TransactionAmount);
            var requestDocument = CreateRefundRequest(parameters.PaymentType, parameters.TransactionAmount);
            var responseDocument = _client.SendRequest(requestDocument);
            var result = ProcessResponse(responseDocument, Result.Approved);
            if (result.ResultCode == Payment.Common.PaymentDeviceResultCode.Success)
            {
                ProcessRefundResponse(responseDocument, result);
            }
            return result;
        }

        /// <summary>
        /// Registration is a no-op here: Register, Unregister and VerifyRegistration all report
        /// Success without contacting the device.
        /// </summary>
        public override PaymentDeviceResult Register(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(Payment.Common.PaymentDeviceResultCode.Success, null, null);
        }

        /// <summary>
        /// The account number matters only for gift payments. For credit and debit,
        /// CreateSaleRequest drops it and the AcctNo default is written instead.
        /// </summary>
        public override PaymentDeviceResult Sale(IDictionary<string, object> propertyBag)
        {
            var parameters = UnpackParameters(propertyBag, Payment.Common.PaymentDeviceField.AccountNumber, Payment.Common.PaymentDeviceField.PaymentType, Payment.Common.PaymentDeviceField.TransactionAmount);
            var requestDocument = CreateSaleRequest(parameters.AccountNumber, parameters.PaymentType, parameters.TransactionAmount);
            var responseDocument = _client.SendRequest(requestDocument);
            var result = ProcessResponse(responseDocument, Result.Approved);
            if (result.ResultCode == Payment.Common.PaymentDeviceResultCode.Success)
            {
                ProcessSaleResponse(responseDocument, result);
            }
            return result;
        }

        /// <summary>
        /// Asks the device for the current batch totals. On success, the totals are packed under
        /// the same fields CloseBatch unpacks: NetBatchTotal becomes TransactionAmount and
        /// BatchItemCount becomes TransactionCount.
        /// </summary>
        public override PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag)
        {
            var requestDocument = CreateSummarizeBatchRequest();
            var responseDocument = _client.SendRequest(requestDocument);
            var result = ProcessResponse(responseDocument, Result.Success);
            if (result.ResultCode == Payment.Common.PaymentDeviceResultCode.Success)
            {
                ProcessSummarizeBatchResponse(responseDocument, result);
            }
            return result;
        }

        public override PaymentDeviceResult Unregister(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(Payment.Common.PaymentDeviceResultCode.Success, null, null);
        }

        public override PaymentDeviceResult VerifyRegistration(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(Payment.Common.PaymentDeviceResultCode.Success, null, null);
        }

        public override PaymentDeviceResult Void(IDictionary<string, object> propertyBag)
        {
            // IsRefund decides which void code is sent, and AccountNumber is written only for gift
            // voids.
            var parameters = UnpackParameters(propertyBag, Payment.Common.PaymentDeviceField.AccountNumber, Payment.Common.PaymentDeviceField.AcquirerReferenceData, Payment.Common.PaymentDeviceField.AuthorizationCode, Payment.Common.PaymentDeviceField.Invoice, Payment.Common.PaymentDeviceField.IsRefund, Payment.Common.PaymentDeviceField.PaymentType, Payment.Common.PaymentDeviceField.ProcessData, Payment.Common.PaymentDeviceField.RecordNumber, Payment.Common.PaymentDeviceField.ReferenceNumber, Payment.Common.PaymentDeviceField.TransactionAmount);
            var requestDocument = CreateVoidRequest(parameters.AccountNumber, parameters.AcquirerReferenceData, parameters.AuthorizationCode, parameters.Invoice, parameters.IsRefund, parameters.PaymentType, parameters.ProcessData, parameters.RecordNumber, parameters.ReferenceNumber, parameters.TransactionAmount);
            var responseDocument = _client.SendRequest(requestDocument);
            var result = ProcessResponse(responseDocument, Result.Approved);
            if (result.ResultCode == Payment.Common.PaymentDeviceResultCode.Success)
            {
                ProcessVoidResponse(responseDocument, result);
            }
            return result;
        }

        /// <summary>
        /// Always writes a Gratuity element, even for a zero tip, because the tip reaches
        /// WriteAmount as a non-null value. The TranInfo block is added only if at least one of
        /// authorization code, acquirer data or process data is non-empty.
        /// </summary>
        private XDocument CreateAdjustRequest(string acquirerReferenceData, string authorizationCode, string invoice, PaymentDevicePaymentType paymentType, string processData, string recordNumber, string referenceNumber, decimal tipAmount, decimal transactionAmount)
        {
            var elements = new NameValuePairs();
            SetOperatorIdTestValue(elements);
            // e.g. port 3 is sent as "3"; an unconfigured port is sent as "0".
            elements.Add("ComPort", _comPort.ToString());
            elements.Add("InvoiceNo", invoice);
            elements.Add("LaneID", _terminalId);
            elements.Add("Memo", MemoValue);
            elements.Add("MerchantID", _merchantId);
            elements.Add("RefNo", referenceNumber);
            elements.Add(AccountNumberValue, SecureDeviceValue);
            // Gift adjustments leave out Frequency and RecordNo, so they identify the original
            // only by its invoice and reference numbers.
            if (paymentType != PaymentDevicePaymentType.Gift)
            {
                elements.Add("Frequency", FrequencyValue);
                elements.Add("RecordNo", recordNumber);
            }

            // Gives null for any payment type other than credit, debit and gift, and CreateRequest
            // then omits TranType.
            var transactionType = GetTransactionTypeByPaymentDevicePaymentType(paymentType);
            var requestDocument = CreateRequest(
                RequestType.Transaction,
                transactionType,
                TransactionCode.AdjustByRecordNo,
                elements,
                xmlWriter =>
                {
                    WriteAccount(xmlWriter);
                    WriteAmount(xmlWriter, transactionAmount, tipAmount);
                    WriteTransactionInformation(xmlWriter, authorizationCode, acquirerReferenceData, processData);
                });
            return requestDocument;
        }

        /// <summary>
        /// Each amount is formatted with two decimals, and counts are written as plain integers.
        /// </summary>
        private XDocument CreateCloseBatchRequest(uint batchNumber, decimal creditRefundAmount, uint creditRefundCount, decimal creditSaleAmount, uint creditSaleCount, decimal debitRefundAmount, uint debitRefundCount, decimal debitSaleAmount, uint debitSaleCount, decimal transactionAmount, ulong transactionCount)
        {
            var elements = new NameValuePairs();
            SetOperatorIdTestValue(elements);
            elements.Add("BatchItemCount", transactionCount.ToString());
            elements.Add("BatchNo", batchNumber.ToString());
            elements.Add("ComPort", _comPort.ToString());
            // "F2" writes exactly two decimals using the current culture's number format; e.g.
            // 125.5m becomes "125.50".
            elements.Add("CreditPurchaseAmount", creditSaleAmount.ToString("F2"));
            elements.Add("CreditPurchaseCount", creditSaleCount.ToString());
            elements.Add("CreditReturnAmount", creditRefundAmount.ToString("F2"));
            elements.Add("CreditReturnCount", creditRefundCount.ToString());
            elements.Add("DebitPurchaseAmount", debitSaleAmount.ToString("F2"));
            elements.Add("DebitPurchaseCount", debitSaleCount.ToString());
            elements.Add("DebitReturnAmount", debitRefundAmount.ToString("F2"));
            elements.Add("DebitReturnCount", debitRefundCount.ToString());
            elements.Add("LaneID", _terminalId);
            elements.Add("Memo", MemoValue);
            elements.Add("MerchantID", _merchantId);
            elements.Add("NetBatchTotal", transactionAmount.ToString("F2"));
            elements.Add(AccountNumberValue, SecureDeviceValue);
            // Batch requests carry no TranType, so CreateRequest writes only the Admin element,
            // TranCode BatchClose and the pairs above.
            return CreateRequest(RequestType.Admin, null, TransactionCode.BatchClose, elements);
        }

        /// <summary>
        /// Builds the SecureDeviceInit setup request for the pad type on _comPort.
        /// </summary>
        private XDocument CreateInitializeRequest()
        {
            // Unlike the transaction builders, this request has no OperatorID, LaneID, MerchantID
            // or Memo; it carries only the port, the pad type and the secure device value.
            var elements = new NameValuePairs();
            elements.Add("ComPort", _comPort.ToString());
            elements.Add("PadType", PadTypeValue);
            elements.Add(AccountNumberValue, SecureDeviceValue);
            return CreateRequest(RequestType.Admin, TransactionType.Setup, TransactionCode.SecureDeviceInit, elements);
        }

        private XDocument CreateRefundRequest(PaymentDevicePaymentType paymentType, decimal transactionAmount)
        {
            var elements = new NameValuePairs();
            // The invoice number comes from the shared counter at build time; e.g. a counter of
            // 1234 gives InvoiceNo "1234".
            var invoice = InvoiceNumber.Value.ToString();
            SetOperatorIdTestValue(elements);
            elements.Add("ComPort", _comPort.ToString());
            elements.Add("InvoiceNo", invoice);
            elements.Add("LaneID", _terminalId);
            elements.Add("Memo", MemoValue);
            elements.Add("MerchantID", _merchantId);
            // RefNo is derived from the same invoice text through StringHelper.Right with a length
            // of 4, so it follows the counter as well.
            elements.Add("RefNo", StringHelper.Right(invoice, 4));
            elements.Add(AccountNumberValue, SecureDeviceValue);
            if (paymentType != PaymentDevicePaymentType.Gift)
            {
                elements.Add("Frequency", FrequencyValue);
                elements.Add("RecordNo", RecordNumberValue);
            }

            var transactionType = GetTransactionTypeByPaymentDevicePaymentType(paymentType);
            var requestDocument = CreateRequest(
                RequestType.Transaction,
                transactionType,
                TransactionCode.Return,
                elements,
                xmlWriter =>
                {
                    WriteAccount(xmlWriter);
                    WriteAmount(xmlWriter, transactionAmount);
                });
            return requestDocument;
        }

        /// <summary>
        /// Builds a TStream root holding one element named by requestType. That element holds
        /// TranType when given, then TranCode, then one element per name/value pair, then whatever
        /// additionalAction writes. For a credit sale this yields Transaction with TranType Credit,
        /// TranCode Sale, the pairs, then Account and Amount.
        /// </summary>
        private XDocument CreateRequest(string requestType, string transactionType, string transactionCode, NameValuePairs elements = null, Action<XmlWriter> additionalAction = null)
        {
            var document = new XDocument();
            // Nodes written through this writer reach the XDocument when it is flushed or closed;
            // the using block guarantees that before the document is returned.
            using (var xmlWriter = document.CreateWriter())
            {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement(ElementName.TStream);
                xmlWriter.WriteStartElement(requestType);
                // A null or empty type means no TranType element, as with batch summary and batch
                // close.
                if (!string.IsNullOrEmpty(transactionType))
                {
                    xmlWriter.WriteElementString(ElementName.TransactionType, transactionType);
                }
                xmlWriter.WriteElementString(ElementName.TransactionCode, transactionCode);
                if (elements != null)
                {
                    foreach (var element in elements)
                    {
                        xmlWriter.WriteElementString(element.Name, element.Value);
                    }
                }
                if (additionalAction != null)
                {
                    additionalAction(xmlWriter);
                }
                // Closes the request-type element and then the TStream root; these end calls must
                // pair with the two start calls above.
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }
            return document;
        }

        /// <summary>
        /// For gift payments, the caller's account number goes into AcctNo and the NoNSFSale code
        /// is used. For credit and debit, the account number is replaced by null so WriteAccount
        /// falls back to AccountNumberValue, and Frequency, PartialAuth and RecordNo are added.
        /// </summary>
        private XDocument CreateSaleRequest(string accountNumber, PaymentDevicePaymentType paymentType, decimal transactionAmount)
        {
            var elements = new NameValuePairs();
            var invoice = InvoiceNumber.Value.ToString();
            SetOperatorIdTestValue(elements);
            elements.Add("ComPort", _comPort.ToString());
            elements.Add("InvoiceNo", invoice);
            elements.Add("LaneID", _terminalId);
            elements.Add("Memo", MemoValue);
            elements.Add("MerchantID", _merchantId);
            elements.Add("RefNo", StringHelper.Right(invoice, 4));
            elements.Add(AccountNumberValue, SecureDeviceValue);
            if (paymentType != PaymentDevicePaymentType.Gift)
            {
                elements.Add("Frequency", FrequencyValue);
                elements.Add("PartialAuth", PartialAuthorizationValue);
                elements.Add("RecordNo", RecordNumberValue);
            }

            var effectiveAccountNumber = paymentType == PaymentDevicePaymentType.Gift ? accountNumber : null;
            var transactionCode = GetSaleTransactionCode(paymentType);
            var transactionType = GetTransactionTypeByPaymentDevicePaymentType(paymentType);
            var requestDocument = CreateRequest(
                RequestType.Transaction,
                transactionType,
                transactionCode,
                elements,
                xmlWriter =>
                {
                    WriteAccount(xmlWriter, effectiveAccountNumber);
                    WriteAmount(xmlWriter, transactionAmount);
                });
            return requestDocument;
        }

        /// <summary>
        /// An admin request with no amounts; ProcessSummarizeBatchResponse reads the batch totals
        /// from its reply.
        /// </summary>
        private XDocument CreateSummarizeBatchRequest()
        {
            var elements = new NameValuePairs();
            SetOperatorIdTestValue(elements);
            elements.Add("ComPort", _comPort.ToString());
            elements.Add("LaneID", _terminalId);
            elements.Add("Memo", MemoValue);
            elements.Add("MerchantID", _merchantId);
            elements.Add(AccountNumberValue, SecureDeviceValue);
            return CreateRequest(RequestType.Admin, null, TransactionCode.BatchSummary, elements);
        }

        /// <summary>
        /// Takes the invoice, reference and record numbers from the caller, as the adjust builder
        /// does, not from the invoice counter.
        /// </summary>
        private XDocument CreateVoidRequest(string accountNumber, string acquirerReferenceData, string authorizationCode, string invoice, bool isRefund, PaymentDevicePaymentType paymentType, string processData, string recordNumber, string referenceNumber, decimal transactionAmount)
        {
            var elements = new NameValuePairs();
            SetOperatorIdTestValue(elements);
            elements.Add("ComPort", _comPort.ToString());
            elements.Add("InvoiceNo", invoice);
            elements.Add("LaneID", _terminalId);
            elements.Add("Memo", MemoValue);
            elements.Add("MerchantID", _merchantId);
            elements.Add("RefNo", referenceNumber);
            elements.Add(AccountNumberValue, SecureDeviceValue);
            if (paymentType != PaymentDevicePaymentType.Gift)
            {
                elements.Add("Frequency", FrequencyValue);
                elements.Add("RecordNo", recordNumber);
            }

            var effectiveAccountNumber = paymentType == PaymentDevicePaymentType.Gift ? accountNumber : null;
            // e.g. voiding a credit refund gives VoidReturnByRecordNo, and voiding a gift sale
            // gives VoidSale.
            var transactionCode = GetVoidTransactionCode(paymentType, isRefund);
            var transactionType = GetTransactionTypeByPaymentDevicePaymentType(paymentType);
            var requestDocument = CreateRequest(
                RequestType.Transaction,
                transactionType,
                transactionCode,
                elements,
                xmlWriter =>
                {
                    WriteAccount(xmlWriter, effectiveAccountNumber);
                    WriteAmount(xmlWriter, transactionAmount);
                    WriteTransactionInformation(xmlWriter, authorizationCode, acquirerReferenceData, processData);
                });
            return requestDocument;
        }

        /// <summary>
        /// Ending a session needs no device traffic and always reports Success.
        /// </summary>
        protected override PaymentDeviceResult EndSessionInternal(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(Payment.Common.PaymentDeviceResultCode.Success, null, null);
        }

        /// <summary>
        /// Maps the reply's CardType text to the card type enum after upper-casing with the current
        /// culture, so "visa" and "Visa" both match "VISA". Null, empty or unlisted text gives
        /// Unknown.
        /// </summary>
        private Syrator.Credit.CardType GetCardTypeByPaymentMedia(string cardTypeText)
        {
            if (string.IsNullOrEmpty(cardTypeText))
            {
                return Syrator.Credit.CardType.Unknown;
            }

            switch (cardTypeText.ToUpper())
            {
                case CardType.AmericanExpress:
                    return Syrator.Credit.CardType.AmericanExpress;

                case CardType.Diners:
                    return Syrator.Credit.CardType.Diners;

                case CardType.Discover:
                    return Syrator.Credit.CardType.Discover;

                case CardType.JCB:
                    return Syrator.Credit.CardType.JCB;

                case CardType.MasterCard:
                    return Syrator.Credit.CardType.MasterCard;

                case CardType.Visa:
                    return Syrator.Credit.CardType.Visa;
                default:
                    return Syrator.Credit.CardType.Unknown;
            }
        }

        /// <summary>
        /// Gift sales use NoNSFSale; every other payment type uses Sale.
        /// </summary>
        private string GetSaleTransactionCode(PaymentDevicePaymentType paymentType)
        {
            return paymentType == PaymentDevicePaymentType.Gift ? TransactionCode.NoNSFSale : TransactionCode.Sale;
        }

        /// <summary>
        /// Leaves null for any value outside the three cases, which tells CreateRequest to skip
        /// TranType.
        /// </summary>
        private string GetTransactionTypeByPaymentDevicePaymentType(PaymentDevicePaymentType paymentDevicePaymentType)
        {
            string transactionType = null;
            switch (paymentDevicePaymentType)
            {
                case PaymentDevicePaymentType.Credit:
                    transactionType = TransactionType.Credit;
                    break;
                case PaymentDevicePaymentType.Debit:
                    transactionType = TransactionType.Debit;
                    break;
                case PaymentDevicePaymentType.Gift:
                    transactionType = TransactionType.PrePaid;
                    break;
            }
            return transactionType;
        }

        /// <summary>
        /// Four outcomes: gift refund gives VoidReturn, gift sale gives VoidSale, non-gift refund
        /// gives VoidReturnByRecordNo, and non-gift sale gives VoidSaleByRecordNo.
        /// </summary>
        private string GetVoidTransactionCode(PaymentDevicePaymentType paymentType, bool isRefund)
        {
            string transactionCode;
            if (paymentType == PaymentDevicePaymentType.Gift)
            {
                transactionCode = isRefund ? TransactionCode.VoidReturn : TransactionCode.VoidSale;
            }
            else
            {
                transactionCode = isRefund ? TransactionCode.VoidReturnByRecordNo : TransactionCode.VoidSaleByRecordNo;
            }
            return transactionCode;
        }

        /// <summary>
        /// Reads the adjust reply and packs its fields into the result's data. It is the only
        /// response handler that also packs the tip, read from Gratuity. Card type text is
        /// converted to the enum before packing.
        /// </summary>
        private void ProcessAdjustResponse(XDocument document, PaymentDeviceResult result)
        {
            var maskedAccountNumber = GetElementValue<string>(document, ElementName.AcctNo);
            var acquirerReferenceData = GetElementValue<string>(document, ElementName.AcqRefData);
            var authorizationAmount = GetElementValue<decimal>(document, ElementName.Authorize);
            var authorizationCode = GetElementValue<string>(document, ElementName.AuthCode);
            var balanceAmount = GetElementValue<decimal>(document, ElementName.Balance);
            var cardTypeText = GetElementValue<string>(document, ElementName.CardType);
            var expirationDate = GetElementValue<string>(document, ElementName.ExpDate);
            var invoiceNumber = GetElementValue<string>(document, ElementName.InvoiceNo);
            var processData = GetElementValue<string>(document, ElementName.ProcessData);
            var recordNumber = GetElementValue<string>(document, ElementName.RecordNo);
            var referenceNumber = GetElementValue<string>(document, ElementName.RefNo);
            var tipAmount = GetElementValue<decimal>(document, ElementName.Gratuity);

            var cardType = GetCardTypeByPaymentMedia(cardTypeText);
            // The packager is built over result.ResultData, so the values are reported through the
            // same result object the public method returns.
            var packager = new PaymentDevicePackager(result.ResultData);
            packager.
                Pack(Payment.Common.PaymentDeviceField.AccountNumber, (object)maskedAccountNumber).
                Pack(Payment.Common.PaymentDeviceField.AcquirerReferenceData, (object)acquirerReferenceData).
                Pack(Payment.Common.PaymentDeviceField.AuthorizationAmount, (object)authorizationAmount).
                Pack(Payment.Common.PaymentDeviceField.AuthorizationCode, (object)authorizationCode).
                Pack(Payment.Common.PaymentDeviceField.BalanceAmount, (object)balanceAmount).
                Pack(Payment.Common.PaymentDeviceField.CardType, (object)cardType).
                Pack(Payment.Common.PaymentDeviceField.ExpirationDate, (object)expirationDate).
                Pack(Payment.Common.PaymentDeviceField.InvoiceNumber, (object)invoiceNumber).
                Pack(Payment.Common.PaymentDeviceField.ProcessData, (object)processData).
                Pack(Payment.Common.PaymentDeviceField.RecordNumber, (object)recordNumber).
                Pack(Payment.Common.PaymentDeviceField.ReferenceNumber, (object)referenceNumber).
                Pack(Payment.Common.PaymentDeviceField.TipAmount, (object)tipAmount);
        }

        /// <summary>
        /// Packs the same field set as the sale handler: masked account, acquirer data, authorized
        /// and balance amounts, authorization code, card type, expiry, invoice, process data,
        /// record and reference numbers.
        /// </summary>
        private void ProcessRefundResponse(XDocument document, PaymentDeviceResult result)
        {
            var maskedAccountNumber = GetElementValue<string>(document, ElementName.AcctNo);
            var acquirerReferenceData = GetElementValue<string>(document, ElementName.AcqRefData);
            var authorizationAmount = GetElementValue<decimal>(document, ElementName.Authorize);
            var authorizationCode = GetElementValue<string>(document, ElementName.AuthCode);
            var balanceAmount = GetElementValue<decimal>(document, ElementName.Balance);
            var cardTypeText = GetElementValue<string>(document, ElementName.CardType);
            var expirationDate = GetElementValue<string>(document, ElementName.ExpDate);
            var invoiceNumber = GetElementValue<string>(document, ElementName.InvoiceNo);
            var processData = GetElementValue<string>(document, ElementName.ProcessData);
            var recordNumber = GetElementValue<string>(document, ElementName.RecordNo);
            var referenceNumber = GetElementValue<string>(document, ElementName.RefNo);

            var cardType = GetCardTypeByPaymentMedia(cardTypeText);
            var packager = new PaymentDevicePackager(result.ResultData);
            packager.
                Pack(Payment.Common.PaymentDeviceField.AccountNumber, (object)maskedAccountNumber).
                Pack(Payment.Common.PaymentDeviceField.AcquirerReferenceData, (object)acquirerReferenceData).
                Pack(Payment.Common.PaymentDeviceField.AuthorizationAmount, (object)authorizationAmount).
                Pack(Payment.Common.PaymentDeviceField.AuthorizationCode, (object)authorizationCode).
                Pack(Payment.Common.PaymentDeviceField.BalanceAmount, (object)balanceAmount).
                Pack(Payment.Common.PaymentDeviceField.CardType, (object)cardType).
                Pack(Payment.Common.PaymentDeviceField.ExpirationDate, (object)expirationDate).
                Pack(Payment.Common.PaymentDeviceField.InvoiceNumber, (object)invoiceNumber).
                Pack(Payment.Common.PaymentDeviceField.ProcessData, (object)processData).
                Pack(Payment.Common.PaymentDeviceField.RecordNumber, (object)recordNumber).
                Pack(Payment.Common.PaymentDeviceField.ReferenceNumber, (object)referenceNumber);
        }

        /// <summary>
        /// Compares the reply's CmdStatus with the expected text, ignoring case; a match gives a
        /// plain Success result. A missing status compares unequal, because null sorts before any
        /// string, so it counts as an error. On a mismatch, TextResponse, the status text and
        /// DSIXReturnCode go into the error result's exception fields.
        /// </summary>
        private PaymentDeviceResult ProcessResponse(XDocument document, string expectedResult = Result.Success)
        {
            var result = GetElementValue<string>(document, ElementName.Result);
            if (String.Compare(result, expectedResult, true) != 0)
            {
                var responseText = GetElementValue<string>(document, ElementName.ResponseText);
                var resultCode = GetElementValue<int>(document, ElementName.ResultCode);

                // On either timeout code (1007 or 3010), the invoice counter steps back one, so
                // the next ForceNewSessionForNewInvoice lands on the same number again; e.g. 42
                // goes back to 41. This runs for every request type, admin requests included.
                if ((resultCode == ResultCode.TimeoutOnResponse) || (resultCode == ResultCode.TimeoutOnServerResponse))
                {
                    InvoiceNumber.Value--;
                }

                // The error bag is a fresh packager, separate from any bag the caller passed in.
                var packager = new PaymentDevicePackager();
                packager.
                    Pack(Payment.Common.PaymentDeviceField.ExceptionMessage, (object)responseText).
                    Pack(Payment.Common.PaymentDeviceField.ExceptionCode, (object)result).
                    Pack(Payment.Common.PaymentDeviceField.ExceptionData, (object)resultCode);

                return new PaymentDeviceResult(Payment.Common.PaymentDeviceResultCode.Error, packager.PropertyBag, null);
            }
            return new PaymentDeviceResult(Payment.Common.PaymentDeviceResultCode.Success, null, null);
        }

        /// <summary>
        /// Called only after ProcessResponse matched Approved. Among other fields, it packs the
        /// record number, reference number, authorization code, acquirer data and process data that
        /// Adjust and Void later take as inputs.
        /// </summary>
        private void ProcessSaleResponse(XDocument document, PaymentDeviceResult result)
        {
            var maskedAccountNumber = GetElementValue<string>(document, ElementName.AcctNo);
            var acquirerReferenceData = GetElementValue<string>(document, ElementName.AcqRefData);
            var authorizationAmount = GetElementValue<decimal>(document, ElementName.Authorize);
            var authorizationCode = GetElementValue<string>(document, ElementName.AuthCode);
            var balanceAmount = GetElementValue<decimal>(document, ElementName.Balance);
            var cardTypeText = GetElementValue<string>(document, ElementName.CardType);
            var expirationDate = GetElementValue<string>(document, ElementName.ExpDate);
            var invoiceNumber = GetElementValue<string>(document, ElementName.InvoiceNo);
            var processData = GetElementValue<string>(document, ElementName.ProcessData);
            var recordNumber = GetElementValue<string>(document, ElementName.RecordNo);
            var referenceNumber = GetElementValue<string>(document, ElementName.RefNo);

            var cardType = GetCardTypeByPaymentMedia(cardTypeText);
            var packager = new PaymentDevicePackager(result.ResultData);
            packager.
                Pack(Payment.Common.PaymentDeviceField.AccountNumber, (object)maskedAccountNumber).
                Pack(Payment.Common.PaymentDeviceField.AcquirerReferenceData, (object)acquirerReferenceData).
                Pack(Payment.Common.PaymentDeviceField.AuthorizationAmount, (object)authorizationAmount).
                Pack(Payment.Common.PaymentDeviceField.AuthorizationCode, (object)authorizationCode).
                Pack(Payment.Common.PaymentDeviceField.BalanceAmount, (object)balanceAmount).
                Pack(Payment.Common.PaymentDeviceField.CardType, (object)cardType).
                Pack(Payment.Common.PaymentDeviceField.ExpirationDate, (object)expirationDate).
                Pack(Payment.Common.PaymentDeviceField.InvoiceNumber, (object)invoiceNumber).
                Pack(Payment.Common.PaymentDeviceField.ProcessData, (object)processData).
                Pack(Payment.Common.PaymentDeviceField.RecordNumber, (object)recordNumber).
                Pack(Payment.Common.PaymentDeviceField.ReferenceNumber, (object)referenceNumber);
        }

        /// <summary>
        /// Every value is packed under the field names CloseBatch unpacks, so the result data can
        /// be handed back unchanged.
        /// </summary>
        private void ProcessSummarizeBatchResponse(XDocument document, PaymentDeviceResult result)
        {
            var batchNumber = GetElementValue<uint>(document, ElementName.BatchNo);
            var creditRefundAmount = GetElementValue<decimal>(document, ElementName.CreditReturnAmount);
            var creditRefundCount = GetElementValue<uint>(document, ElementName.CreditReturnCount);
            var creditSaleAmount = GetElementValue<decimal>(document, ElementName.CreditPurchaseAmount);
            var creditSaleCount = GetElementValue<uint>(document, ElementName.CreditPurchaseCount);
            var debitRefundAmount = GetElementValue<decimal>(document, ElementName.DebitReturnAmount);
            var debitRefundCount = GetElementValue<uint>(document, ElementName.DebitReturnCount);
            var debitSaleAmount = GetElementValue<decimal>(document, ElementName.DebitPurchaseAmount);
            var debitSaleCount = GetElementValue<uint>(document, ElementName.DebitPurchaseCount);
            var transactionAmount = GetElementValue<decimal>(document, ElementName.NetBatchTotal);
            var transactionCount = GetElementValue<ulong>(document, ElementName.BatchItemCount);

            var packager = new PaymentDevicePackager(result.ResultData);
            packager.
                Pack(Payment.Common.PaymentDeviceField.BatchNumber, (object)batchNumber).
                Pack(Payment.Common.PaymentDeviceField.CreditRefundAmount, (object)creditRefundAmount).
                Pack(Payment.Common.PaymentDeviceField.CreditRefundCount, (object)creditRefundCount).
                Pack(Payment.Common.PaymentDeviceField.CreditSaleAmount, (object)creditSaleAmount).
                Pack(Payment.Common.PaymentDeviceField.CreditSaleCount, (object)creditSaleCount).
                Pack(Payment.Common.PaymentDeviceField.DebitRefundAmount, (object)debitRefundAmount).
                Pack(Payment.Common.PaymentDeviceField.DebitRefundCount, (object)debitRefundCount).
                Pack(Payment.Common.PaymentDeviceField.DebitSaleAmount, (object)debitSaleAmount).
                Pack(Payment.Common.PaymentDeviceField.DebitSaleCount, (object)debitSaleCount).
                Pack(Payment.Common.PaymentDeviceField.TransactionAmount, (object)transactionAmount).
                Pack(Payment.Common.PaymentDeviceField.TransactionCount, (object)transactionCount);
        }

        /// <summary>
        /// Matches the sale handler, except that ProcessData is neither read nor packed.
        /// </summary>
        private void ProcessVoidResponse(XDocument document, PaymentDeviceResult result)
        {
            var maskedAccountNumber = GetElementValue<string>(document, ElementName.AcctNo);
            var acquirerReferenceData = GetElementValue<string>(document, ElementName.AcqRefData);
            var authorizationAmount = GetElementValue<decimal>(document, ElementName.Authorize);
            var authorizationCode = GetElementValue<string>(document, ElementName.AuthCode);
            var balanceAmount = GetElementValue<decimal>(document, ElementName.Balance);
            var cardTypeText = GetElementValue<string>(document, ElementName.CardType);
            var expirationDate = GetElementValue<string>(document, ElementName.ExpDate);
            var invoiceNumber = GetElementValue<string>(document, ElementName.InvoiceNo);
            var recordNumber = GetElementValue<string>(document, ElementName.RecordNo);
            var referenceNumber = GetElementValue<string>(document, ElementName.RefNo);

            var cardType = GetCardTypeByPaymentMedia(cardTypeText);
            var packager = new PaymentDevicePackager(result.ResultData);
            packager.
                Pack(Payment.Common.PaymentDeviceField.AccountNumber, (object)maskedAccountNumber).
                Pack(Payment.Common.PaymentDeviceField.AcquirerReferenceData, (object)acquirerReferenceData).
                Pack(Payment.Common.PaymentDeviceField.AuthorizationAmount, (object)authorizationAmount).
                Pack(Payment.Common.PaymentDeviceField.AuthorizationCode, (object)authorizationCode).
                Pack(Payment.Common.PaymentDeviceField.BalanceAmount, (object)balanceAmount).
                Pack(Payment.Common.PaymentDeviceField.CardType, (object)cardType).
                Pack(Payment.Common.PaymentDeviceField.ExpirationDate, (object)expirationDate).
                Pack(Payment.Common.PaymentDeviceField.InvoiceNumber, (object)invoiceNumber).
                Pack(Payment.Common.PaymentDeviceField.RecordNumber, (object)recordNumber).
                Pack(Payment.Common.PaymentDeviceField.ReferenceNumber, (object)referenceNumber);
        }

        /// <summary>
        /// Called before any other pair is added in every transaction and batch builder, so when
        /// OperatorID is present it comes first among the pairs.
        /// </summary>
        private void SetOperatorIdTestValue(NameValuePairs elements)
        {
            if (_mercuryDevEnvironmentUsed)
            {
                elements.Add(ElementName.OperatorID, OperatorIdValue);
            }
        }

        /// <summary>
        /// Writes an Account element with one AcctNo child; a null account is written as the text
        /// of AccountNumberValue.
        /// </summary>
        private void WriteAccount(XmlWriter xmlWriter, string accountNumber = null)
        {
            xmlWriter.WriteStartElement(ElementName.Account);
            xmlWriter.WriteElementString(ElementName.AcctNo, accountNumber ?? AccountNumberValue);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Purchase is always written, and Gratuity only when a tip is passed, which only the
        /// adjust builder does; e.g. 20m with a tip of 3.5m gives Purchase "20.00" and Gratuity
        /// "3.50".
        /// </summary>
        private void WriteAmount(XmlWriter xmlWriter, decimal transactionAmount, decimal? tipAmount = null)
        {
            xmlWriter.WriteStartElement(ElementName.Amount);
            xmlWriter.WriteElementString(ElementName.Purchase, transactionAmount.ToString("F2"));
            if (tipAmount.HasValue)
            {
                xmlWriter.WriteElementString(ElementName.Gratuity, tipAmount.Value.ToString("F2"));
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes nothing when all three values are null or empty. Otherwise it writes a TranInfo
        /// element holding only the non-empty values, in the order AcqRefData, AuthCode,
        /// ProcessData.
        /// </summary>
        private void WriteTransactionInformation(XmlWriter xmlWriter, string authorizationCode, string acquirerReferenceData = null, string processData = null)
        {
            if (string.IsNullOrEmpty(acquirerReferenceData) && string.IsNullOrEmpty(authorizationCode) && String.IsNullOrEmpty(processData))
            {
                return;
            }
            xmlWriter.WriteStartElement(ElementName.TranInfo);
            if (!string.IsNullOrEmpty(acquirerReferenceData))
            {
                xmlWriter.WriteElementString(ElementName.AcqRefData, acquirerReferenceData);
            }
            if (!string.IsNullOrEmpty(authorizationCode))
            {
                xmlWriter.WriteElementString(ElementName.AuthCode, authorizationCode);
            }
            if (!String.IsNullOrEmpty(processData))
            {
                xmlWriter.WriteElementString(ElementName.ProcessData, processData);
            }
            xmlWriter.WriteEndElement();
        }
        /// <summary>
        /// Element names for requests and replies. Some constants use a different C# name than the
        /// element they stand for: ResponseText is TextResponse, Result is CmdStatus and ResultCode
        /// is DSIXReturnCode.
        /// </summary>
        private class ElementName
        {
            internal const string Account = "Account";
            internal const string AcctNo = "AcctNo";
            internal const string AcqRefData = "AcqRefData";
            internal const string Admin = "Admin";
            internal const string Amount = "Amount";
            internal const string AuthCode = "AuthCode";
            internal const string Authorize = "Authorize";
            internal const string Balance = "Balance";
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
            internal const string ExpDate = "ExpDate";
            internal const string Frequency = "Frequency";
            internal const string Gratuity = "Gratuity";
            internal const string InvoiceNo = "InvoiceNo";
            internal const string LaneID = "LaneID";
            internal const string Memo = "Memo";
            internal const string MerchantID = "MerchantID";
            internal const string NetBatchTotal = "NetBatchTotal";
            internal const string OperatorID = "OperatorID";
            internal const string PadType = "PadType";
            internal const string PartialAuth = "PartialAuth";
            internal const string ProcessData = "ProcessData";
            internal const string Purchase = "Purchase";
            internal const string RecordNo = "RecordNo";
            internal const string RefNo = "RefNo";
            internal const string ResponseText = "TextResponse";
            internal const string Result = "CmdStatus";
            internal const string ResultCode = "DSIXReturnCode";
            internal const string SecureDevice = "SecureDevice";
            internal const string TransactionCode = "TranCode";
            internal const string TranInfo = "TranInfo";
            internal const string TransactionType = "TranType";
            internal const string TStream = "TStream";
        }

        /// <summary>
        /// Name of the element directly under TStream: Admin for setup and batch requests,
        /// Transaction for sale, refund, adjust and void.
        /// </summary>
        private class RequestType
        {
            internal const string Admin = "Admin";
            internal const string Transaction = "Transaction";
        }

        /// <summary>
        /// Expected CmdStatus values passed to ProcessResponse.
        /// </summary>
        private class Result
        {
            internal const string Approved = "Approved";
            internal const string Success = "Success";
        }

        /// <summary>
        /// DSIXReturnCode values that make ProcessResponse step the invoice counter back.
        /// </summary>
        private class ResultCode
        {
            internal const int TimeoutOnResponse = 1007;
            internal const int TimeoutOnServerResponse = 3010;
        }

        /// <summary>
        /// TranCode values written by CreateRequest.
        /// </summary>
        private class TransactionCode
        {
            internal const string AdjustByRecordNo = "AdjustByRecordNo";
            internal const string BatchClose = "BatchClose";
            internal const string BatchSummary = "BatchSummary";
            internal const string NoNSFSale = "NoNSFSale";
            internal const string Return = "Return";
            internal const string Sale = "Sale";
            internal const string SecureDeviceInit = "SecureDeviceInit";
            internal const string VoidReturn = "VoidReturn";
            internal const string VoidReturnByRecordNo = "VoidReturnByRecordNo";
            internal const string VoidSale = "VoidSale";
            internal const string VoidSaleByRecordNo = "VoidSaleByRecordNo";
        }

        /// <summary>
        /// TranType values; Setup is used only by the pad initialization request.
        /// </summary>
        private class TransactionType
        {
            internal const string Credit = "Credit";
            internal const string Debit = "Debit";
            internal const string PrePaid = "PrePaid";
            internal const string Setup = "Setup";
        }

        /// <summary>
        /// Upper-case CardType reply texts matched by GetCardTypeByPaymentMedia.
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
    }
}
