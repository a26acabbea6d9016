/*
 * Drives an EMV payment terminal by turning payment-device calls into XML requests and reading the
 * XML replies back into PaymentDeviceResult property bags. The calls covered are sale, refund,
 * void, adjust, batch close and summary, store-and-forward and pad reset. Each operation goes
 * through SendRequest: a lambda builds the request with CreateRequest, the hardware client sends
 * it, ProcessResponse maps CmdStatus to a result code, and an optional per-operation handler
 * copies reply elements into the result. CreateRequest wraps every request in TStream and an Admin
 * or Transaction element, then WriteCommonElements adds the settings chosen by a CommonElements
 * flag set. Initialize must run first, because the port, host, merchant, terminal and
 * secure-device values it stores go into requests, while the reply's sequence number and the
 * session invoice are kept in fields and reused by later requests.
 */
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Resources;
using Microsoft.Extensions.Logging;
using Payment.Common;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using System.Xml.Linq;
using CreditCardType = Syrator.Credit.CardType;

namespace Syrator.Hardware.PaymentDevice.DatacapUSEmv
{
    /// <summary>
    /// Class DatacapUSEmvPaymentDevice
    /// Implements the <see cref="PaymentDevice.Core.PaymentDevice" />
    /// </summary>
    /// <seealso cref="PaymentDevice.Core.PaymentDevice" />
    public class DatacapUSEmvPaymentDevice : PaymentDevice.Core.PaymentDevice
    {
        #region Constants
        /// <summary>
        /// Sent as the AcctNo value inside the Account element that WriteAccount adds when manual
        /// entry is requested.
        /// </summary>
        private const string AcctNoValue = "Prompt";
        /// <summary>
        /// Written as the Frequency element whenever the Frequency flag is set, and also handed by
        /// Adjust to CreateRequest as its TranType value when the tip is prompted.
        /// </summary>
        private const string FrequencyValue = "OneTime";
        /// <summary>
        /// Gratuity text written by the bool WriteAmount overload in place of a numeric tip when
        /// prompting is on.
        /// </summary>
        private const string GratuityValue = "Prompt";
        /// <summary>
        /// Fixed Memo text sent with every request whose flag set keeps the Memo bit, which all
        /// AllCore-based sets do.
        /// </summary>
        private const string MemoValue = "BMI - Version 1.1.0 US EMV";
        /// <summary>
        /// OperatorID value; CreateRequest strips the OperatorID flag unless the
        /// MercuryDevEnvironment setting is true, so it is sent only in that case.
        /// </summary>
        private const string OperatorIdValue = "test";
        /// <summary>
        /// Sent as PartialAuth when that flag is set; among the flag sets used here, only
        /// AllCoreTransactionAdjustment (Adjust and voids) includes it.
        /// </summary>
        private const string PartialAuthorizationValue = "Allow";
        /// <summary>
        /// Placeholder that WriteCommonElements writes as RecordNo when a request with the RecordNo
        /// flag is given no record number.
        /// </summary>
        private const string RecordNumberValue = "RecordNumberRequested";
        private const string SequenceNumberValue = "0010010010";
        /// <summary>
        /// TranType text for administrative requests; BatchSummary's flag set includes TranType, so
        /// it is written there.
        /// </summary>
        private const string TransactionTypeAdministrativeValue = "Administrative";
        /// <summary>
        /// Class CommonElements is a bit flag enumeration.
        /// </summary>
        [Flags]
        private enum CommonElements
        {
            /// <summary>
            /// WriteCommonElements returns at once for None and writes nothing.
            /// </summary>
            None = 0,
            ComPort = 1 << 0,
            HostOrIP = 1 << 1,
            Memo = 1 << 2,
            MerchantID = 1 << 3,
            OperatorID = 1 << 4,
            SecureDevice = 1 << 5,
            SequenceNo = 1 << 6,
            TerminalID = 1 << 7,

            /// <summary>
            /// Bits 0 to 7, value 255; the default set in CreateRequest, used by sale, pad reset,
            /// parameter download, server version, batch close and store-and-forward.
            /// </summary>
            AllCore = ComPort | HostOrIP | Memo | MerchantID | OperatorID | SecureDevice | SequenceNo | TerminalID,

            TranType = 1 << 8,

            /// <summary>
            /// 255 plus TranType (256) gives 511; used by BatchSummary so its TranType can be
            /// written.
            /// </summary>
            AllCoreTranType = AllCore | TranType,

            Frequency = 1 << 9,
            InvoiceNo = 1 << 10,
            RecordNo = 1 << 11,
            RefNo = 1 << 12,

            /// <summary>
            /// 255 plus 512, 1024, 2048 and 4096 gives 7935: the core settings plus frequency,
            /// invoice, record and reference numbers.
            /// </summary>
            AllCoreTransaction = AllCore | Frequency | InvoiceNo | RecordNo | RefNo,

            PartialAuth = 1 << 13,

            AllCoreTransactionPartialAuth = AllCoreTransaction | PartialAuth,

            AcqRefData = 1 << 14,
            AuthCode = 1 << 15,
            ProcessData = 1 << 16,

            /// <summary>
            /// 7935 plus 16384, 32768 and 65536 gives 122623; Refund's set, whose AcqRefData,
            /// AuthCode and ProcessData are written only when their values are non-empty.
            /// </summary>
            AllCoreTransactionEmvAdjustment = AllCoreTransaction | AcqRefData | AuthCode | ProcessData,

            /// <summary>
            /// Adds PartialAuth (8192) and TranType (256) to 122623, giving 131071, every bit from
            /// 0 to 16; used by Adjust and VoidInternal.
            /// </summary>
            AllCoreTransactionAdjustment = AllCoreTransactionEmvAdjustment | PartialAuth | TranType,
            /// <summary>
            /// All equals the adjustment set, so no defined flag lies outside it.
            /// </summary>
            All = AllCoreTransactionAdjustment
        }

        /// <summary>
        /// Card brand codes compared with the reply's CardType text after ToUpper, so lower-case
        /// replies match the same cases.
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

        /// <summary>
        /// XML element names for both requests and replies, used by the writers and by
        /// GetElementValue lookups.
        /// </summary>
        private class ElementName
        {
            // Nodes
            internal const string Account = "Account";
            internal const string AcctNo = "AcctNo";
            internal const string AcqRefData = "AcqRefData";
            internal const string AID = "AID";
            internal const string Amount = "Amount";
            internal const string AuthCode = "AuthCode";
            internal const string Authorize = "Authorize";
            internal const string BatchItemCount = "BatchItemCount";
            internal const string BatchNo = "BatchNo";
            internal const string CardType = "CardType";
            internal const string CreditPurchaseAmount = "CreditPurchaseAmount";
            internal const string CreditPurchaseCount = "CreditPurchaseCount";
            internal const string CreditReturnAmount = "CreditReturnAmount";
            internal const string CreditReturnCount = "CreditReturnCount";
            internal const string DebitPurchaseAmount = "DebitPurchaseAmount";
            internal const string DebitPurchaseCount = "DebitPurchaseCount";
            internal const string DebitReturnAmount = "DebitReturnAmount";
            internal const string DebitReturnCount = "DebitReturnCount";
            internal const string EndTime = "EndTime";
            internal const string FirstRequestCreateDate = "FirstRequestCreateDate";
            internal const string ForceOffline = "ForceOffline";
            internal const string ForwardingErrors_FailedToGetRequest = "ForwardingErrors_FailedToGetRequest";
            internal const string ForwardingErrors_FailedToSetRequestStatus = "ForwardingErrors_FailedToSetRequestStatus";
            internal const string Frequency = "Frequency";
            internal const string Gratuity = "Gratuity";
            internal const string HostOrIP = "HostOrIP";
            internal const string InvoiceNo = "InvoiceNo";
            internal const string IpPort = "IpPort";
            internal const string LastRequestCreateDate = "LastRequestCreateDate";
            /// <summary>
            /// Receipt lines arrive as numbered elements; ProcessPrintDataResponse appends 1, 2, 3
            /// and so on to this prefix.
            /// </summary>
            internal const string Line = "Line";
            internal const string MaxTransactions = "MaxTransactions";
            internal const string Memo = "Memo";
            internal const string MerchantID = "MerchantID";
            internal const string NetBatchTotal = "NetBatchTotal";
            internal const string ComPort = "ComPort";
            internal const string OfflineTransactionPurchaseLimit = "OfflineTransactionPurchaseLimit";
            internal const string OperatorID = "OperatorID";
            internal const string OrphanedAdjustRequests = "OrphanedAdjustRequests";
            internal const string OrphanedVoidedRequests = "OrphanedAdjustRequests";
            internal const string PartialAuth = "PartialAuth";
            internal const string POSPackageID = "POSPackageID";
            internal const string ProcessData = "ProcessData";
            internal const string ProcessorSaleAuthorized = "ProcessorSaleAuthorized";
            internal const string ProcessorReturnAuthorized = "ProcessorReturnAuthorized";
            internal const string Purchase = "Purchase";
            internal const string RecordNo = "RecordNo";
            internal const string RefNo = "RefNo";
            internal const string RequestsApproved = "RequestsApproved";
            internal const string RequestsDeclined = "RequestsDeclined";
            internal const string RequestsError = "RequestsError";
            internal const string RequestsForwarded = "RequestsForwarded";
            internal const string RequestsPartiallyApproved = "RequestsPartiallyApproved";
            internal const string RequestsVoided = "RequestsVoided";
            /// <summary>
            /// The reply's message is read from TextResponse; this constant and the next two are
            /// named for their meaning rather than their tag text.
            /// </summary>
            internal const string ResponseText = "TextResponse";
            internal const string Result = "CmdStatus";
            internal const string ResultCode = "DSIXReturnCode";
            internal const string SecureDevice = "SecureDevice";
            internal const string SequenceNo = "SequenceNo";
            internal const string StartTime = "StartTime";
            internal const string StoredReturnAuthorized = "StoredReturnAuthorized";
            internal const string StoredSaleAuthorized = "StoredSaleAuthorized";
            internal const string TerminalID = "TerminalID";
            internal const string TranCode = "TranCode";
            internal const string TranType = "TranType";
            internal const string TStream = "TStream";
            internal const string UncapturedPreAuthRequestsForwarded = "UncapturedPreAuthRequestsForwarded";
            internal const string UncapturedPreAuthRequestsToForward = "UncapturedPreAuthRequestsToForward";
        }

        /// <summary>
        /// CardType text that GetPaymentType maps to a debit payment; every code in CardType maps
        /// to credit instead.
        /// </summary>
        private class PaymentType
        {
            internal const string Debit = "DEBIT";
        }

        /// <summary>
        /// Names of the element that sits under TStream and wraps TranCode; GetRequestType picks
        /// one from the transaction code.
        /// </summary>
        private class RequestType
        {
            internal const string Admin = "Admin";
            internal const string Transaction = "Transaction";
        }

        /// <summary>
        /// CmdStatus values: Approved is expected for card transactions and Success for admin
        /// requests, while Declined alone maps to a declined result.
        /// </summary>
        private class Result
        {
            internal const string Approved = "Approved";
            internal const string Success = "Success";
            internal const string Declined = "Declined";
            internal const string Error = "Error";
        }

        /// <summary>
        /// TranCode values; each one must also appear in GetRequestType, which throws for any code
        /// it does not list.
        /// </summary>
        private class TransactionCode
        {
            internal const string AdjustByRecordNo = "AdjustByRecordNo";
            internal const string BatchClose = "BatchClose";
            internal const string BatchSummary = "BatchSummary";
            internal const string EMVPadReset = "EMVPadReset";
            internal const string EMVParamDownload = "EMVParamDownload";
            internal const string EMVReturn = "EMVReturn";
            internal const string EMVSale = "EMVSale";
            internal const string EMVVoidReturn = "EMVVoidReturn";
            internal const string EMVVoidSale = "EMVVoidSale";
            internal const string SAF_ForwardAll = "SAF_ForwardAll";
            internal const string ServerVersion = "ServerVersion";
            internal const string VoidReturnByRecordNo = "VoidReturnByRecordNo";
            internal const string VoidSaleByRecordNo = "VoidSaleByRecordNo";
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Is adjustment of the base Amount supported on the payment device.
        /// </summary>
        public override bool IsAdjustBaseAmountSupported => true;

        /// <summary>
        /// Is adjustment of the Tip Amount supported on the payment device.
        /// </summary>
        public override bool IsAdjustTipAmountSupported => true;

        /// <summary>
        /// Is Cancel supported on the payment device.
        /// </summary>
        public override bool IsCancelSupported => false;

        /// <summary>
        /// Is a <see cref="T:PaymentDevice.Operation.IDraft"/> required to be supplied to perform the Payment Device functions.
        /// </summary>
        public override bool IsDraftRequired => false;

        /// <summary>
        /// Is GetCustomerEmailAddress supported on the payment device.
        /// </summary>
        public override bool IsGetCustomerEmailAddressSupported => false;

        /// <summary>
        /// Is GetCustomerPhoneNumber supported on the payment device.
        /// </summary>
        public override bool IsGetCustomerPhoneNumberSupported => false;


        /// <summary>
        /// Callers must supply an amount; sale, refund, adjust and void all write TransactionAmount
        /// as Purchase.
        /// </summary>
        public override bool IsPaymentAmountRequired => true;

        /// <summary>
        /// Is the PaymentType Type required to Refund.
        /// </summary>
        public override bool IsRefundPaymentTypeRequired => false;

        /// <summary>
        /// Is the PaymentType required to Sale.
        /// </summary>
        public override bool IsSalePaymentTypeRequired => false;

        /// <summary>
        /// Gets the manager for this device.
        /// </summary>
        /// <value>The manager.</value>
        public override IPaymentDeviceManager Manager => _manager;
        #endregion

        #region Private Fields
        /// <summary>
        /// Client that carries each XDocument request to the terminal and returns the reply
        /// document; SendRequest is its only caller here.
        /// </summary>
        private readonly DatacapUSEmvPaymentDeviceHardwareClient _client;
        /// <summary>
        /// Written as ComPort; Initialize stores 0 when the bag holds no port.
        /// </summary>
        private byte _comPort = default(byte);
        /// <summary>
        /// Written as HostOrIP with ToString called on it, so Initialize must set it before any
        /// request whose flags include HostOrIP, which every AllCore-based set does.
        /// </summary>
        private string _hostname = default(string);
        /// <summary>
        /// Invoice of the current session, set by ForceNewSessionForNewInvoice and cleared by
        /// EndSessionInternal; it is the fallback for InvoiceNo and RefNo when a call passes none.
        /// </summary>
        private string _invoiceNumber;
        /// <summary>
        /// Returned by the Manager property; built in the constructor with a reference back to this
        /// device.
        /// </summary>
        private readonly DatacapUSEmvPaymentDeviceManager _manager;
        private string _merchantId = default(string);
        /// <summary>
        /// True only when the MercuryDevEnvironment app setting parses as true; it keeps OperatorID
        /// in requests.
        /// </summary>
        private readonly bool _mercuryDevEnvironmentUsed = false;

        /// <summary>
        /// When true, sales write Gratuity as Prompt and Adjust sends its frequency value as
        /// TranType.
        /// </summary>
        private bool _promptForTip = false;

        /// <summary>
        /// Written as SecureDevice in every request whose flags include it.
        /// </summary>
        private string _secureDeviceValue = default(string);
        /// <summary>
        /// Last SequenceNo seen in a reply; ProcessResponse updates it only when a reply carries a
        /// non-empty value, and each later request echoes it.
        /// </summary>
        private string _sequenceNumber = default(string);
        /// <summary>
        /// Written as TerminalID in every request whose flags include it.
        /// </summary>
        private string _terminalId = default(string);
        #endregion

        #region Public
        /// <summary>
        /// Initializes a new instance of the <see cref="DatacapUSEmvPaymentDevice" /> class.
        /// </summary>
        /// <param name="loggerFactory">The logger factory.</param>
        public DatacapUSEmvPaymentDevice(ILoggerFactory loggerFactory)
            : base(loggerFactory.CreateLogger<DatacapUSEmvPaymentDevice>())
        {
            // The client and the manager each get a logger of their own category from the same
            // factory.
            _client = new DatacapUSEmvPaymentDeviceHardwareClient(loggerFactory.CreateLogger<DatacapUSEmvPaymentDeviceHardwareClient>());
            _manager = new DatacapUSEmvPaymentDeviceManager(this, loggerFactory.CreateLogger<DatacapUSEmvPaymentDeviceManager>());

            // The setting is optional; when it is absent or empty the field keeps false.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["MercuryDevEnvironment"]))
            {
                // bool.Parse accepts only true or false, ignoring case and surrounding whitespace,
                // and throws FormatException otherwise, which fails construction.
                _mercuryDevEnvironmentUsed = bool.Parse(ConfigurationManager.AppSettings["MercuryDevEnvironment"]);
            }
        }

        /// <summary>
        /// A new array is returned on each read; Credit and Debit are also the only non-None values
        /// GetPaymentType can report.
        /// </summary>
        public override IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes => new[] { PaymentDevicePaymentType.Credit, PaymentDevicePaymentType.Debit };

        /// <summary>
        /// Takes the connection settings that DatacapUSEmvPaymentDeviceClient packs.
        /// </summary>
        public override PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag)
        {
            // No request is sent here, so the result is Success unless unpacking throws.
            var packager = new PaymentDevicePackager(propertyBag);
            // A missing port becomes 0 through GetValueOrDefault.
            _comPort = packager.Unpack<byte?>(PaymentDeviceField.ComPort).GetValueOrDefault();
            _hostname = packager.Unpack<string>(PaymentDeviceField.HostList);
            _merchantId = packager.Unpack<string>(PaymentDeviceField.MerchantId);
            _promptForTip = packager.Unpack<bool>(PaymentDeviceField.PromptForTip);
            _secureDeviceValue = packager.Unpack<string>(PaymentDeviceField.SecureDevice);
            _terminalId = packager.Unpack<string>(PaymentDeviceField.TerminalId);
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        public override PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag)
        {
            // Adjust by record number; the reply must say Approved for the result to be Success.
            return SendRequest(() =>
            {
                var parameters = UnpackParameters(propertyBag, PaymentDeviceField.TransactionAmount, PaymentDeviceField.TipAmount, PaymentDeviceField.UseManualEntry);

                // With prompting on, the tip text becomes Prompt; otherwise it is the tip with two
                // decimals, e.g. 1.5 gives 1.50, and it serves only the comparison below.
                var tipAmount = _promptForTip ? "Prompt" : parameters.TipAmount.ToString("F2");
                // The two-decimal tip text can never equal Prompt, so frequencyValue is OneTime
                // only when prompting is on and null otherwise.
                var frequencyValue = tipAmount == "Prompt" ? FrequencyValue : null;

                // The full adjustment flag set is used; RecordNo falls back to the placeholder and
                // RefNo and InvoiceNo to the session invoice when the bag gives none.
                var request = CreateRequest(
                    transactionCode: TransactionCode.AdjustByRecordNo,
                    commonElements: CommonElements.AllCoreTransactionAdjustment,
                    additionalAction: xmlWriter =>
                    {
                        // The decimal? overload writes the numeric tip as Gratuity, so the
                        // adjusted tip is sent even when prompting is on.
                        WriteAmount(xmlWriter, parameters.TransactionAmount, parameters.TipAmount);
                        // Store-and-forward elements are added only when the bag holds both a
                        // positive MaxTransactions and a positive purchase limit.
                        WriteStoreAndForwardSpecificElements(xmlWriter, parameters);
                        return;
                    },
                    acquirerReferenceData: parameters.AcquirerReferenceData,
                    authorizationCode: parameters.AuthorizationCode,
                    invoice: parameters.Invoice,
                    recordNumber: parameters.BackendReference,
                    referenceNumber: parameters.ReturnBackendReference,
                    transactionType: frequencyValue);

                return (request);
            },
            (document, result) =>
            {
                // Transaction fields are copied only for Success, that is CmdStatus equal to
                // Approved ignoring case; receipt lines are read for every outcome.
                if (result.ResultCode == PaymentDeviceResultCode.Success)
                {
                    ProcessTransactionResponse(document, result);
                }

                ProcessPrintDataResponse(document, result);
            },
            Result.Approved, isEmvPadReset: false);
        }

        #region EMV Commands
        /// <summary>
        /// Remembers the new invoice, then resets the pad; later requests without their own invoice
        /// use it for InvoiceNo and RefNo.
        /// </summary>
        protected override PaymentDeviceResult ForceNewSessionForNewInvoice(IDictionary<string, object> propertyBag)
        {
            var parameters = UnpackParameters(propertyBag, PaymentDeviceField.Invoice);

            // Stored before the reset and kept whatever the reset returns.
            _invoiceNumber = parameters.Invoice;

            // The reset's result is returned to the caller unchanged.
            return EmvPadReset();
        }
        #endregion EMV Commands


        public override PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag)
        {
            // IsCancelSupported reports false; calling Cancel anyway throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Cancels the get customer information.
        /// </summary>
        /// <param name="propertyBag">The property bag.</param>
        /// <returns>PaymentDeviceResult.</returns>
        /// <exception cref="NotSupportedException"></exception>
        public override PaymentDeviceResult CancelGetCustomerInformation(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Close the device's batch.
        /// </summary>
        /// <param name="propertyBag">The data.</param>
        public override PaymentDeviceResult CloseBatch(IDictionary<string, object> propertyBag)
        {
            // Batch close is an Admin request with no reply handler, so its result holds only
            // status message, CmdStatus and return code, and Success is expected.
            return SendRequest(() =>
            {
                // The batch totals come from the caller's bag, not from the terminal.
                var parameters = UnpackParameters(propertyBag,
                    PaymentDeviceField.BatchNumber,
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

                var request = CreateRequest(
                    transactionCode: TransactionCode.BatchClose,
                    additionalAction: xmlWriter =>
                    {
                        // Counts are written with ToString and amounts with two decimals, e.g. a
                        // credit sale total of 250 becomes 250.00.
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
                        // The overall transaction amount is sent as the net batch total.
                        xmlWriter.WriteElementString(ElementName.NetBatchTotal, parameters.TransactionAmount.ToString("F2"));
                    });
                return (request);
            });
        }

        /// <summary>
        /// Builds one request document; flags default to AllCore and every optional value to null.
        /// </summary>
        private XDocument CreateRequest(string transactionCode, CommonElements commonElements = CommonElements.AllCore, Action<XmlWriter> additionalAction = null, string acquirerReferenceData = null, string authorizationCode = null, string invoice = null, string processData = null, string recordNumber = null, string referenceNumber = null, string transactionType = null)
        {
            XDocument result = new XDocument();

            // OperatorID is cleared from every flag set unless the development setting is on, so
            // callers never clear it themselves.
            if (!_mercuryDevEnvironmentUsed)
            {
                commonElements &= ~CommonElements.OperatorID;
            }

            // A writer from CreateWriter commits its content to the XDocument when it is closed,
            // so result is complete only after the using block ends.
            using (XmlWriter xmlWriter = result.CreateWriter())
            {
                // For a sale the shape is TStream, then Transaction, then TranCode EMVSale, the
                // AllCore elements, and finally Amount and any store-and-forward elements.
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement(ElementName.TStream);

                // Chosen before any inner element is written; an unknown code throws
                // NotSupportedException here, before anything is sent.
                string requestType = GetRequestType(transactionCode);

                xmlWriter.WriteStartElement(requestType);
                // TranCode is always the first child of the request element, ahead of the common
                // elements and the caller's own elements.
                xmlWriter.WriteElementString(ElementName.TranCode, transactionCode);

                WriteCommonElements(xmlWriter, commonElements, acquirerReferenceData, authorizationCode, invoice, processData, recordNumber, referenceNumber, transactionType);

                // The caller's elements come last, after the common ones.
                additionalAction?.Invoke(xmlWriter);

                // Closes the Admin or Transaction element first, then TStream.
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }

            return (result);
        }

        public override string ExtractEMVData(NameValuePairs emvData)
        {
            // Starts empty so a failed lookup still ends in the empty-string return below.
            string result = "";

            try
            {
                // Reads the EMVData entry that ProcessTransactionResponse fills from the reply's
                // AID; a missing entry becomes an empty string.
                result = emvData.GetValue(PaymentDeviceField.EMVData.ToString()) ?? "";
            }
            catch (Exception ex)
            {
                // Any exception from the lookup is logged and treated as no data, so the method
                // returns instead of throwing.
                Logger.LogError(ex, "Error while extracting Datacap EMVData.");
            }

            // With no data the caller gets an empty string rather than a bare label.
            if (string.IsNullOrEmpty(result)) { return ""; }

            // Otherwise a value v comes back as "AID: v".
            return "AID: " + result;
        }

        /// <summary>
        /// Sends EMVPadReset as a Transaction request with the AllCore elements and passes true to
        /// the client's pad-reset flag; Success is expected and no reply fields are copied.
        /// </summary>
        internal PaymentDeviceResult EmvPadReset()
        {
            return SendRequest(() =>
            {
                var request = CreateRequest(transactionCode: TransactionCode.EMVPadReset);
                return (request);
            }, isEmvPadReset: true);
        }

        /// <summary>
        /// Admin request for an EMV parameter download, with the AllCore elements and Success
        /// expected.
        /// </summary>
        internal PaymentDeviceResult EmvParamDownload()
        {
            return SendRequest(() =>
            {
                var request = CreateRequest(transactionCode: TransactionCode.EMVParamDownload);
                return (request);
            });
        }

        /// <summary>
        /// The reset's outcome is ignored: the session invoice is cleared and Success is returned
        /// whatever the terminal replied.
        /// </summary>
        protected override PaymentDeviceResult EndSessionInternal(IDictionary<string, object> propertyBag)
        {
            EmvPadReset();
            // Cleared so later requests use their own values, or null, for InvoiceNo and RefNo.
            _invoiceNumber = null;

            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Maps the reply's CardType text to a card brand; null, empty, DEBIT and any unknown code
        /// give None.
        /// </summary>
        private CreditCardType GetCardType(string cardTypeText)
        {
            if (string.IsNullOrEmpty(cardTypeText)) { return CreditCardType.None; }

            // ToUpper makes the match case-insensitive, so m/c maps to MasterCard.
            switch (cardTypeText.ToUpper())
            {
                case CardType.AmericanExpress:
                    return (CreditCardType.AmericanExpress);

                case CardType.Diners:
                    return (CreditCardType.Diners);

                case CardType.Discover:
                    return (CreditCardType.Discover);

                case CardType.JCB:
                    return (CreditCardType.JCB);

                case CardType.MasterCard:
                    return (CreditCardType.MasterCard);

                case CardType.Visa:
                    return (CreditCardType.Visa);

                default:
                    return CreditCardType.None;
            }
        }

        /// <summary>
        /// Email and phone capture are reported unsupported and both throw.
        /// </summary>
        public override PaymentDeviceResult GetCustomerEmailAddress(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceResult GetCustomerPhoneNumber(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Classifies the same CardType text: any brand listed in CardType is Credit, DEBIT is
        /// Debit, and null, empty or anything else is None.
        /// </summary>
        private PaymentDevicePaymentType GetPaymentType(string cardTypeText)
        {
            if (string.IsNullOrEmpty(cardTypeText)) { return PaymentDevicePaymentType.None; }

            switch (cardTypeText.ToUpper())
            {
                case CardType.AmericanExpress:
                case CardType.Diners:
                case CardType.Discover:
                case CardType.Visa:
                case CardType.JCB:
                case CardType.MasterCard:
                    return PaymentDevicePaymentType.Credit;

                case PaymentType.Debit:
                    return PaymentDevicePaymentType.Debit;

                default:
                    return PaymentDevicePaymentType.None;
            }
        }

        /// <summary>
        /// Batch, parameter download, version and store-and-forward codes get Admin; sales,
        /// returns, voids, adjust and pad reset get Transaction.
        /// </summary>
        private string GetRequestType(string transactionCode)
        {
            string result = default(string);

            switch (transactionCode)
            {
                case TransactionCode.BatchClose:
                case TransactionCode.BatchSummary:
                case TransactionCode.EMVParamDownload:
                case TransactionCode.ServerVersion:
                case TransactionCode.SAF_ForwardAll:
                    result = RequestType.Admin;
                    break;

                case TransactionCode.AdjustByRecordNo:
                case TransactionCode.EMVVoidReturn:
                case TransactionCode.EMVPadReset:
                case TransactionCode.EMVVoidSale:
                case TransactionCode.EMVReturn:
                case TransactionCode.EMVSale:
                case TransactionCode.VoidReturnByRecordNo:
                case TransactionCode.VoidSaleByRecordNo:
                    result = RequestType.Transaction;
                    break;

                default:
                    // Any other code throws, so a new TransactionCode needs a case here before it
                    // can be sent.
                    throw new NotSupportedException();
            }
            return result;
        }

        /// <summary>
        /// Builds the base result from the reply: CmdStatus decides the code, and the message,
        /// CmdStatus and return code become the result data.
        /// </summary>
        private PaymentDeviceResult ProcessResponse(XDocument document, string expectedResult = Result.Success)
        {
            // The stored sequence number changes only when the reply carries a non-empty one, so a
            // reply without it leaves the previous value for the next request.
            string sequenceNumber = GetElementValue<string>(document, ElementName.SequenceNo);

            if (!string.IsNullOrEmpty(sequenceNumber))
            {
                _sequenceNumber = sequenceNumber;
            }

            string responseText = GetElementValue<string>(document, ElementName.ResponseText);
            string result = GetElementValue<string>(document, ElementName.Result);
            int resultCode = GetElementValue<int>(document, ElementName.ResultCode);

            // With no reply document the message becomes the generic unspecified error and the
            // return code 0.
            if (document == null)
            {
                responseText = Messages.UnspecifiedErrorReturned;
                resultCode = default(int);
            }

            // These three fields are all the result holds before a per-operation handler adds its
            // own.
            var resultData = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.StatusMessage, responseText)
                .Pack(PaymentDeviceField.Result, result)
                .Pack(PaymentDeviceField.ResultCode, resultCode)
                .PropertyBag;

            // Matching expectedResult ignoring case gives Success; otherwise an exact,
            // case-sensitive Declined gives Declined, and anything else, null included, gives
            // Failure. With Approved expected, approved is Success and Success is Failure.
            return new PaymentDeviceResult(
                string.Compare(result, expectedResult, true) == 0 ? PaymentDeviceResultCode.Success :
                string.Compare(result, Result.Declined) == 0 ? PaymentDeviceResultCode.Declined :
                PaymentDeviceResultCode.Failure,
                resultData);
        }

        /// <summary>
        /// Collects receipt lines from Line1 upward until the first missing or empty one, then
        /// packs them as PrintData.
        /// </summary>
        private void ProcessPrintDataResponse(XDocument document, PaymentDeviceResult result)
        {
            // Parse multiline receipt.
            int i = default(int);
            List<string> receipt = new List<string>();

            while (true)
            {
                // Pre-increment makes the first name Line1, then Line2 and so on.
                string lineNumber = $"{ElementName.Line}{++i}";
                string element = GetElementValue<string>(document, lineNumber);

                // The first gap ends the receipt, so if Line2 is absent, Line3 and later lines are
                // not read.
                if (string.IsNullOrEmpty(element))
                {
                    break;
                }

                // One leading dot is dropped, e.g. ".  TOTAL" becomes "  TOTAL"; lines without a
                // dot are kept as sent, leading spaces included.
                int offset = element[0] == '.' ? 1 : 0;
                string line = element.Substring(offset);

                receipt.Add(line);
            }

            // Packs the list as PrintData through a packager built over the result's data.
            var resultData = new PaymentDevicePackager(result.ResultData).Pack(PaymentDeviceField.PrintData, receipt);
        }

        /// <summary>
        /// Copies an approved transaction's reply fields through a packager built over the result's
        /// data, turning the CardType text into both a card brand and a payment type.
        /// </summary>
        private void ProcessTransactionResponse(XDocument document, PaymentDeviceResult result)
        {
            string accountNumber = GetElementValue<string>(document, ElementName.AcctNo);
            string acquirerData = GetElementValue<string>(document, ElementName.AcqRefData);
            // The authorized amount comes from the Authorize element and the tip from Gratuity,
            // both read as decimals.
            decimal amountAuthorized = GetElementValue<decimal>(document, ElementName.Authorize);
            string authCode = GetElementValue<string>(document, ElementName.AuthCode);
            string cardType = GetElementValue<string>(document, ElementName.CardType);
            string invoiceNumber = GetElementValue<string>(document, ElementName.InvoiceNo);
            string processData = GetElementValue<string>(document, ElementName.ProcessData);
            string recordNumber = GetElementValue<string>(document, ElementName.RecordNo);
            string referenceNumber = GetElementValue<string>(document, ElementName.RefNo);
            decimal tipAmount = GetElementValue<decimal>(document, ElementName.Gratuity);
            // The AID is packed as EMVData, the entry ExtractEMVData later reads and labels.
            string aid = GetElementValue<string>(document, ElementName.AID);

            CreditCardType cardTypeDevice = GetCardType(cardType);
            PaymentDevicePaymentType paymentTypeDevice = GetPaymentType(cardType);
            var resultData = new PaymentDevicePackager(result.ResultData)
                .Pack(PaymentDeviceField.AccountNumber, accountNumber)
                .Pack(PaymentDeviceField.AcqRefData, acquirerData)
                .Pack(PaymentDeviceField.Authorized, amountAuthorized)
                .Pack(PaymentDeviceField.AuthorizationCode, authCode)
                .Pack(PaymentDeviceField.CardType, cardTypeDevice)
                .Pack(PaymentDeviceField.Invoice, invoiceNumber)
                .Pack(PaymentDeviceField.PaymentType, paymentTypeDevice)
                .Pack(PaymentDeviceField.ProcessData, processData)
                .Pack(PaymentDeviceField.BackendReference, recordNumber)
                .Pack(PaymentDeviceField.ReturnBackendReference, referenceNumber)
                .Pack(PaymentDeviceField.TipAmount, tipAmount)
                .Pack(PaymentDeviceField.EMVData, aid)
                .Pack(PaymentDeviceField.Track2, null) // an EMV reply carries neither; the client keeps both with the payment
                .Pack(PaymentDeviceField.ExpiryDate, null);
        }

        /// <summary>
        /// EMVReturn goes with the EMV adjustment flags, carrying invoice, record and reference
        /// numbers plus any acquirer data, authorization code and process data the bag holds.
        /// </summary>
        public override PaymentDeviceResult Refund(IDictionary<string, object> propertyBag)
        {
            return SendRequest(() =>
            {
                // A refund carries no tip, so none is read.
                var parameters = UnpackParameters(propertyBag, PaymentDeviceField.TransactionAmount, PaymentDeviceField.UseManualEntry);

                var request = CreateRequest(
                    transactionCode: TransactionCode.EMVReturn,
                    commonElements: CommonElements.AllCoreTransactionEmvAdjustment,
                    additionalAction: xmlWriter =>
                    {
                        // The bool overload with false writes only Purchase, never Gratuity.
                        WriteAmount(xmlWriter, parameters.TransactionAmount, false);
                        WriteStoreAndForwardSpecificElements(xmlWriter, parameters);
                        return;
                    },
                    acquirerReferenceData: parameters.AcquirerReferenceData,
                    authorizationCode: parameters.AuthorizationCode,
                    invoice: parameters.Invoice,
                    processData: parameters.ProcessData,
                    recordNumber: parameters.BackendReference,
                    referenceNumber: parameters.ReturnBackendReference);

                return (request);
            },
            (document, result) =>
            {
                // As with Adjust, transaction fields are copied only when CmdStatus is Approved,
                // and receipt lines are read every time.
                if (result.ResultCode == PaymentDeviceResultCode.Success)
                {
                    ProcessTransactionResponse(document, result);
                }

                ProcessPrintDataResponse(document, result);
            },
            Result.Approved, isEmvPadReset: false);
        }

        /// <summary>
        /// Register, Unregister and VerifyRegistration send nothing and always return Success.
        /// </summary>
        public override PaymentDeviceResult Register(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// EMVSale goes with only the AllCore elements, so no invoice, record or reference number
        /// is sent; the reply must be Approved.
        /// </summary>
        public override PaymentDeviceResult Sale(IDictionary<string, object> propertyBag)
        {
            return SendRequest(() =>
            {
                var parameters = UnpackParameters(propertyBag, PaymentDeviceField.TransactionAmount, PaymentDeviceField.UseManualEntry);
                var request = CreateRequest(
                    transactionCode: TransactionCode.EMVSale,
                    additionalAction: xmlWriter =>
                    {
                        // Amount comes first, with Gratuity Prompt when tip prompting is on and an
                        // Account element for manual entry, then the store-and-forward settings.
                        WriteSaleSpecificElements(xmlWriter, parameters);
                        WriteStoreAndForwardSpecificElements(xmlWriter, parameters);
                        return;
                    });

                return (request);
            },
            (document, result) =>
            {
                if (result.ResultCode == PaymentDeviceResultCode.Success)
                {
                    ProcessTransactionResponse(document, result);
                }

                ProcessPrintDataResponse(document, result);
            },
            Result.Approved, isEmvPadReset: false);
        }

        /// <summary>
        /// Builds the request, sends it, maps CmdStatus, then lets the operation read its own
        /// fields from the same reply into the result.
        /// </summary>
        private PaymentDeviceResult SendRequest(Func<XDocument> getRequest, Action<XDocument, PaymentDeviceResult> processResponse = null, string expectedResult = Result.Success, bool isEmvPadReset = false)
        {
            // The builder runs first, so an exception there, such as an unsupported code, surfaces
            // before anything is sent.
            var request = getRequest.Invoke();
            var response = _client.SendRequest(request, isEmvPadReset);
            // expectedResult decides which CmdStatus counts as Success: Approved for card
            // transactions, Success for the rest.
            var result = ProcessResponse(response, expectedResult);

            // The handler runs for every outcome; the handlers that copy transaction fields check
            // the result code themselves.
            processResponse?.Invoke(response, result);

            return (result);
        }

        /// <summary>
        /// Admin request for the server version, with AllCore elements and nothing read beyond
        /// status.
        /// </summary>
        internal PaymentDeviceResult ServerVersion()
        {
            return SendRequest(() =>
            {
                var request = CreateRequest(transactionCode: TransactionCode.ServerVersion);
                return (request);
            });
        }

        /// <summary>
        /// Sends SAF_ForwardAll as an Admin request with POSPackageID, then copies forwarding
        /// counts, stored and processed amounts and time stamps from the reply into the result.
        /// </summary>
        public PaymentDeviceResult StoreAndForwardInitialize(IDictionary<string, object> propertyBag)
        {
            return SendRequest(() =>
            {
                var parameters = UnpackParameters(propertyBag, PaymentDeviceField.ForwardTransactions);

                var request = CreateRequest(
                    transactionCode: TransactionCode.SAF_ForwardAll,
                    commonElements: CommonElements.AllCore,
                    additionalAction: xmlWriter =>
                    {
                        xmlWriter.WriteElementString(ElementName.POSPackageID, parameters.POSPackageID);
                    },
                    transactionType: TransactionTypeAdministrativeValue);

                return (request);
            },
            (document, result) =>
            {
                // Counts are read as uint and amounts as decimal, while the time stamps stay as
                // the reply's text.
                uint uncapturedPreAuthRequestsToForward = GetElementValue<uint>(document, ElementName.UncapturedPreAuthRequestsToForward);
                uint uncapturedPreAuthRequestsForwarded = GetElementValue<uint>(document, ElementName.UncapturedPreAuthRequestsForwarded);
                uint uncapturedPreAuthRequestsProcessed = GetElementValue<uint>(document, ElementName.RequestsForwarded);
                uint requestsVoided = GetElementValue<uint>(document, ElementName.RequestsVoided);
                uint forwardingErrorsFailedToGetRequest = GetElementValue<uint>(document, ElementName.ForwardingErrors_FailedToGetRequest);
                uint forwardingErrorsFailedToSetRequestStatus = GetElementValue<uint>(document, ElementName.ForwardingErrors_FailedToSetRequestStatus);
                uint orphanedAdjustRequestsCount = GetElementValue<uint>(document, ElementName.OrphanedAdjustRequests);
                uint orphanedVoidedRequestsCount = GetElementValue<uint>(document, ElementName.OrphanedAdjustRequests);
                uint requestsApproved = GetElementValue<uint>(document, ElementName.RequestsApproved);
                uint requestsPartiallyApproved = GetElementValue<uint>(document, ElementName.RequestsPartiallyApproved);
                uint requestsDeclined = GetElementValue<uint>(document, ElementName.RequestsDeclined);
                uint requestsError = GetElementValue<uint>(document, ElementName.RequestsError);
                decimal saleAmountAuthorized = GetElementValue<decimal>(document, ElementName.StoredSaleAuthorized);
                decimal returnAmountAuthorized = GetElementValue<decimal>(document, ElementName.StoredReturnAuthorized);
                decimal saleAmountProcessed = GetElementValue<decimal>(document, ElementName.ProcessorSaleAuthorized);
                decimal returnAmountProcessed = GetElementValue<decimal>(document, ElementName.ProcessorReturnAuthorized);
                string startTime = GetElementValue<string>(document, ElementName.StartTime);
                string endTime = GetElementValue<string>(document, ElementName.EndTime);
                string firstRequestCreateDate = GetElementValue<string>(document, ElementName.FirstRequestCreateDate);
                string lastRequestCreateDate = GetElementValue<string>(document, ElementName.LastRequestCreateDate);

                var resultData = new PaymentDevicePackager(result.ResultData)
                .Pack(PaymentDeviceField.TotalEntriesForwarded, uncapturedPreAuthRequestsToForward)
                .Pack(PaymentDeviceField.TotalEntriesProcessed, uncapturedPreAuthRequestsForwarded)
                .Pack(PaymentDeviceField.TotalEntriesProcessedOnline, uncapturedPreAuthRequestsProcessed)
                .Pack(PaymentDeviceField.TotalEntriesVoided, requestsVoided)
                .Pack(PaymentDeviceField.ErrorsFailedToGetRequest, forwardingErrorsFailedToGetRequest)
                .Pack(PaymentDeviceField.ErrorsFailedToSetRequestStatus, forwardingErrorsFailedToSetRequestStatus)
                .Pack(PaymentDeviceField.UnmatchedAdjust, orphanedAdjustRequestsCount)
                .Pack(PaymentDeviceField.UnmatchedVoid, orphanedVoidedRequestsCount)
                .Pack(PaymentDeviceField.SalesApproved, requestsApproved)
                .Pack(PaymentDeviceField.SalesPartiallyApproved, requestsPartiallyApproved)
                .Pack(PaymentDeviceField.SalesDeclined, requestsDeclined)
                .Pack(PaymentDeviceField.SalesError, requestsError)
                .Pack(PaymentDeviceField.SaleAmountStored, saleAmountAuthorized)
                .Pack(PaymentDeviceField.ReturnAmountStored, returnAmountAuthorized)
                .Pack(PaymentDeviceField.SaleAmountProcessed, saleAmountProcessed)
                .Pack(PaymentDeviceField.ReturnAmountProcessed, returnAmountProcessed)
                .Pack(PaymentDeviceField.ForwardingStartDateTime, startTime)
                .Pack(PaymentDeviceField.ForwardingEndDateTime, endTime)
                .Pack(PaymentDeviceField.FirstRequestDateTime, firstRequestCreateDate)
                .Pack(PaymentDeviceField.LastRequestDateTime, lastRequestCreateDate);
            },
            Result.Success,
            isEmvPadReset: false);
        }

        /// <summary>
        /// BatchSummary is an Admin request whose flag set includes TranType, so Administrative is
        /// written; the totals are packed under the same field names CloseBatch unpacks.
        /// </summary>
        public override PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag)
        {
            return SendRequest(() =>
            {
                var request = CreateRequest(transactionCode: TransactionCode.BatchSummary, commonElements: CommonElements.AllCoreTranType, transactionType: TransactionTypeAdministrativeValue);
                return (request);
            },
            (document, result) =>
            {
                // Elements
                uint batchNumber = GetElementValue<uint>(document, ElementName.BatchNo);
                decimal amountRefunded = GetElementValue<decimal>(document, ElementName.CreditReturnAmount);
                uint countCreditsReturned = GetElementValue<uint>(document, ElementName.CreditReturnCount);
                decimal amountSold = GetElementValue<decimal>(document, ElementName.CreditPurchaseAmount);
                uint countCreditsSold = GetElementValue<uint>(document, ElementName.CreditPurchaseCount);
                decimal debitAmountReturned = GetElementValue<decimal>(document, ElementName.DebitReturnAmount);
                uint debitReturnsCount = GetElementValue<uint>(document, ElementName.DebitReturnCount);
                decimal debitAmountSold = GetElementValue<decimal>(document, ElementName.DebitPurchaseAmount);
                uint debitSalesCount = GetElementValue<uint>(document, ElementName.DebitPurchaseCount);
                decimal netAmount = GetElementValue<decimal>(document, ElementName.NetBatchTotal);
                // The item count is read as ulong, unlike the uint per-type counts.
                ulong transactionCount = GetElementValue<ulong>(document, ElementName.BatchItemCount);

                var resultData = new PaymentDevicePackager(result.ResultData)
                    .Pack(PaymentDeviceField.BatchNumber, batchNumber)
                    .Pack(PaymentDeviceField.CreditRefundAmount, amountRefunded)
                    .Pack(PaymentDeviceField.CreditRefundCount, countCreditsReturned)
                    .Pack(PaymentDeviceField.CreditSaleAmount, amountSold)
                    .Pack(PaymentDeviceField.CreditSaleCount, countCreditsSold)
                    .Pack(PaymentDeviceField.DebitRefundAmount, debitAmountReturned)
                    .Pack(PaymentDeviceField.DebitRefundCount, debitReturnsCount)
                    .Pack(PaymentDeviceField.DebitSaleAmount, debitAmountSold)
                    .Pack(PaymentDeviceField.DebitSaleCount, debitSalesCount)
                    .Pack(PaymentDeviceField.TransactionAmount, netAmount)
                    .Pack(PaymentDeviceField.TransactionCount, transactionCount);
            },
            Result.Success, isEmvPadReset: false);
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
        /// Always takes the record-number void path, since isEmv stays false.
        /// </summary>
        public override PaymentDeviceResult Void(IDictionary<string, object> propertyBag)
        {
            return VoidInternal(propertyBag);
        }

        /// <summary>
        /// Sends VoidSaleByRecordNo, or EMVVoidSale when isEmv is true, with the full adjustment
        /// flags; acquirer data, authorization code and process data are not passed, so those
        /// elements are left out.
        /// </summary>
        private PaymentDeviceResult VoidInternal(IDictionary<string, object> propertyBag, bool isEmv = false)
        {
            return SendRequest(() =>
            {
                var parameters = UnpackParameters(propertyBag, PaymentDeviceField.Invoice, PaymentDeviceField.BackendReference, PaymentDeviceField.ReturnBackendReference, PaymentDeviceField.TransactionAmount, PaymentDeviceField.TipAmount);
                // Copied to locals that the writer lambda captures.
                decimal transactionAmount = parameters.TransactionAmount;
                decimal? tipAmount = parameters.TipAmount;

                var request = CreateRequest(
                    transactionCode: isEmv ? TransactionCode.EMVVoidSale : TransactionCode.VoidSaleByRecordNo,
                    commonElements: CommonElements.AllCoreTransactionAdjustment,
                    additionalAction: xmlWriter =>
                    {
                        // The decimal? overload writes Gratuity whenever a tip value is present.
                        WriteAmount(xmlWriter, transactionAmount, tipAmount);
                        WriteStoreAndForwardSpecificElements(xmlWriter, parameters);
                    },
                    invoice: parameters.Invoice,
                    recordNumber: parameters.BackendReference,
                    referenceNumber: parameters.ReturnBackendReference);

                return (request);
            },
            (document, result) =>
            {
                // Transaction fields are copied only when CmdStatus is Approved; receipt lines are
                // read every time.
                if (result.ResultCode == PaymentDeviceResultCode.Success)
                {
                    ProcessTransactionResponse(document, result);
                }

                ProcessPrintDataResponse(document, result);
            },
            Result.Approved, isEmvPadReset: false);
        }
        #endregion

        #region Private

        /// <summary>
        /// Writes Amount with Purchase to two decimals, e.g. 12 becomes 12.00, adding Gratuity
        /// Prompt only when asked.
        /// </summary>
        private void WriteAmount(XmlWriter xmlWriter, decimal transactionAmount, bool promptForGratuity = false)
        {
            xmlWriter.WriteStartElement(ElementName.Amount);
            xmlWriter.WriteElementString(ElementName.Purchase, transactionAmount.ToString("F2"));

            if (promptForGratuity)
            {
                xmlWriter.WriteElementString(ElementName.Gratuity, GratuityValue);
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Same Amount element, but Gratuity holds the numeric tip to two decimals and is left out
        /// when the tip is null.
        /// </summary>
        private void WriteAmount(XmlWriter xmlWriter, decimal transactionAmount, decimal? tipAmount)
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
        /// Asks for manual card entry by sending AcctNo Prompt inside Account.
        /// </summary>
        private void WriteAccount(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(ElementName.Account);
            xmlWriter.WriteElementString(ElementName.AcctNo, AcctNoValue);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes each flagged setting in a fixed order; the order of these tests, not the enum's
        /// bit values, sets the element order in the request.
        /// </summary>
        private void WriteCommonElements(XmlWriter xmlWriter, CommonElements commonElements, string acquirerReferenceData, string authorizationCode, string invoice, string processData, string recordNumber, string referenceNumber, string transactionType)
        {
            if (commonElements == CommonElements.None) { return; }

            // AcqRefData, AuthCode and ProcessData are written only when flagged and non-empty;
            // the other flagged elements are always written.
            if (commonElements.HasFlag(CommonElements.AcqRefData) && !string.IsNullOrEmpty(acquirerReferenceData))
            {
                xmlWriter.WriteElementString(ElementName.AcqRefData, acquirerReferenceData);
            }

            if (commonElements.HasFlag(CommonElements.AuthCode) && !string.IsNullOrEmpty(authorizationCode))
            {
                xmlWriter.WriteElementString(ElementName.AuthCode, authorizationCode);
            }

            if (commonElements.HasFlag(CommonElements.ComPort))
            {
                xmlWriter.WriteElementString(ElementName.ComPort, _comPort.ToString());
            }

            if (commonElements.HasFlag(CommonElements.Frequency))
            {
                xmlWriter.WriteElementString(ElementName.Frequency, FrequencyValue);
            }

            if (commonElements.HasFlag(CommonElements.HostOrIP))
            {
                xmlWriter.WriteElementString(ElementName.HostOrIP, _hostname.ToString());
            }

            if (commonElements.HasFlag(CommonElements.InvoiceNo))
            {
                // The call's invoice wins; otherwise the session invoice is used, which may be
                // null.
                xmlWriter.WriteElementString(ElementName.InvoiceNo, invoice ?? _invoiceNumber);
            }

            if (commonElements.HasFlag(CommonElements.Memo))
            {
                xmlWriter.WriteElementString(ElementName.Memo, MemoValue);
            }

            if (commonElements.HasFlag(CommonElements.MerchantID))
            {
                xmlWriter.WriteElementString(ElementName.MerchantID, _merchantId);
            }

            if (commonElements.HasFlag(CommonElements.OperatorID))
            {
                xmlWriter.WriteElementString(ElementName.OperatorID, OperatorIdValue);
            }

            if (commonElements.HasFlag(CommonElements.PartialAuth))
            {
                xmlWriter.WriteElementString(ElementName.PartialAuth, PartialAuthorizationValue);
            }

            if (commonElements.HasFlag(CommonElements.ProcessData) && !string.IsNullOrEmpty(processData))
            {
                xmlWriter.WriteElementString(ElementName.ProcessData, processData);
            }

            if (commonElements.HasFlag(CommonElements.RecordNo))
            {
                // Without a record number the placeholder RecordNumberRequested is sent.
                xmlWriter.WriteElementString(ElementName.RecordNo, recordNumber ?? RecordNumberValue);
            }

            if (commonElements.HasFlag(CommonElements.RefNo))
            {
                // The reference number falls back to the session invoice, not to the call's own
                // invoice.
                xmlWriter.WriteElementString(ElementName.RefNo, referenceNumber ?? _invoiceNumber);
            }

            if (commonElements.HasFlag(CommonElements.SecureDevice))
            {
                xmlWriter.WriteElementString(ElementName.SecureDevice, _secureDeviceValue);
            }

            if (commonElements.HasFlag(CommonElements.SequenceNo))
            {
                // Echoes the sequence number from the last reply that carried one.
                xmlWriter.WriteElementString(ElementName.SequenceNo, _sequenceNumber);
            }

            if (commonElements.HasFlag(CommonElements.TerminalID))
            {
                xmlWriter.WriteElementString(ElementName.TerminalID, _terminalId);
            }

            // TranType needs both the flag and a non-empty value, so Adjust without tip prompting
            // and the voids send none.
            if (commonElements.HasFlag(CommonElements.TranType) && !string.IsNullOrEmpty(transactionType))
            {
                xmlWriter.WriteElementString(ElementName.TranType, transactionType);
            }
        }

        /// <summary>
        /// Writes the sale amount and, for manual entry, the Account prompt element.
        /// </summary>
        private void WriteSaleSpecificElements(XmlWriter xmlWriter, PaymentDevice.Core.PaymentDevice.Parameters parameters )
        {
            WriteAmount(xmlWriter, parameters.TransactionAmount, _promptForTip);

            if (parameters.UseManualEntry) { WriteAccount(xmlWriter); }
        }

        private void WriteStoreAndForwardSpecificElements(XmlWriter xmlWriter, PaymentDevice.Core.PaymentDevice.Parameters parameters)
        {
            // Y or N, used only if the block below writes.
            string forceOffline = parameters.ForceOffline ? "Y" : "N";
            // Zero or negative values become 0, which keeps the block below from writing.
            int maximumTransactions = parameters.MaxTransactions <= 0 ? 0 : parameters.MaxTransactions;
            decimal purchaseLimit = parameters.OfflineTransactionPurchaseLimit > decimal.Zero ? parameters.OfflineTransactionPurchaseLimit : decimal.Zero;

            // Both must be positive: MaxTransactions 5 with limit 100 writes ForceOffline,
            // MaxTransactions 5 and the limit, while MaxTransactions 0 writes nothing.
            if (maximumTransactions > 0 && purchaseLimit > decimal.Zero)
            {
                xmlWriter.WriteElementString(ElementName.ForceOffline, forceOffline);
                xmlWriter.WriteElementString(ElementName.MaxTransactions, maximumTransactions.ToString());
                // Written with plain ToString, so the decimal keeps its own scale.
                xmlWriter.WriteElementString(ElementName.OfflineTransactionPurchaseLimit, purchaseLimit.ToString());
            }
        }
        #endregion
    }
}
