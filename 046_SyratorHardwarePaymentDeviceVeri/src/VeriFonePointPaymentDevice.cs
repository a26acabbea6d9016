/*
 * Turns the base payment-device operations into XML TRANSACTION documents for a card terminal,
 * sends them through the injected hardware client, and maps each XML reply into a
 * PaymentDeviceResult property bag. Most operations follow the same path: unpack the required
 * fields from the property bag, build a request with CreateRequest (which stamps the counter, MAC
 * and MAC label taken from the registry helper), send it, judge the reply with ProcessResponse,
 * and on success copy reply elements into the result with a matching Process...Response helper.
 * Instance state ties calls together: the invoice of the open session, the last uploaded
 * OrderDetails with its line-item id map, and a flag that stops line-item traffic once the
 * terminal rejects it. Registration runs as VerifyRegistration handing out an entry code, then
 * Register storing the MAC key and proving it with TEST_MAC.
 */
namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    using Syrator.Collections.Generic;
    using Syrator.Credit;
    using Syrator.Hardware.PaymentDevice.Core;
    using Syrator.Hardware.PaymentDevice.Core.Interfaces;
    using Microsoft.Extensions.Logging;
    using Payment.Common;
    using Payment.Common.Structures.GiftProcessor;
    using Pos;
    using Pos.Ordering;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using CardInputMethod = Syrator.Hardware.PaymentDevice.Core.CardInputMethod;
    using PaymentDevice = Syrator.Hardware.PaymentDevice.Core.PaymentDevice;

    public partial class VeriFonePointPaymentDevice : PaymentDevice, IDonationRoundUpPaymentDevice, IGiftCardPaymentDevice
    {
        /// <summary>
        /// Values written into FUNCTION_TYPE, the first child of every request; each groups the
        /// COMMAND written after it, for example SESSION pairs with START and FINISH, and SECURITY
        /// with REGISTER, TEST_MAC and UNREGISTER.
        /// </summary>
        private class FunctionType
        {
            internal const string Batch = "BATCH";
            internal const string Device = "DEVICE";
            internal const string LineItem = "LINE_ITEM";
            internal const string Payment = "PAYMENT";
            internal const string Report = "REPORT";
            internal const string SecondaryPort = "SECONDARYPORT";
            internal const string Security = "SECURITY";
            internal const string Session = "SESSION";
        }

        /// <summary>
        /// Card brand strings read from PAYMENT_MEDIA. GetCardTypeByPaymentMedia upper-cases the
        /// reply before comparing, and several spellings map to one card type, such as MC and
        /// MASTERCARD, or DISC, DISCOVER and UNIONPAY.
        /// </summary>
        private class PaymentMedia
        {
            internal const string AmericanExpress = "AMEX";
            internal const string Discover = "DISC";
            internal const string enRoute = "ENRT";
            internal const string JCB = "JCB";
            internal const string MasterCard = "MC";
            internal const string Visa = "VISA";
            internal const string MasterCard2 = "MASTERCARD";
            internal const string Discover2 = "DISCOVER";
            internal const string EBT = "EBT";
            internal const string Diners = "DINERS";
            internal const string Unionpay = "UNIONPAY";
        }

        /// <summary>
        /// PAYMENT_TYPE texts. They are read back by GetPaymentDevicePaymentTypeByPaymentTypeText,
        /// and GIFT is also written into the gift card activate, balance and reload requests.
        /// </summary>
        private class PaymentType
        {
            internal const string Credit = "CREDIT";
            internal const string Debit = "DEBIT";
            internal const string Gift = "GIFT";
            internal const string Ebt = "EBT";
        }
        /// <summary>
        /// Codes compared against RESULT_CODE, or STATUS_CODE when ProcessResponse is told to check
        /// it. Each caller passes the codes that count as success for its command, for example
        /// Captured or Approved for a refund and SettlementScheduled for a batch settle; Busy,
        /// ExistingSession, the four communication errors and Declined pick the failure category.
        /// </summary>
        private class ResultCode
        {
            internal const int Approved = 5;
            internal const int Busy = 59002;
            internal const int Captured = 4;
            internal const int CommandNotSupported = 59006;
            internal const int CommunicationError_ConnectionDisrupted = 59025;
            internal const int CommunicationError_ConnectionTimeout = 59024;
            internal const int CommunicationError_ResponseTimeout = 59026;
            internal const int CommunicationError_UnableToConnect = 59023;
            internal const int Completed = 10;
            internal const int Declined = 6;
            internal const int ExistingSession = 59003;
            internal const int MacLabelNotFound = 40007;
            internal const int SettlementScheduled = 21;
            internal const int Success = -1;
            internal const int Unknown = 0;
            internal const int Unregistered = 59045;
            internal const int UnsupportedOperation = 59005;
            internal const int Voided = 7;
        }
        /// <summary>
        /// Values of SECONDARY_DATA in a cancel reply. Cancel treats Cancelled and
        /// NoTransactionToCancel as success, so CancelNotAllowed, or any other value, fails
        /// validation.
        /// </summary>
        private class SecondaryData
        {
            internal const byte Cancelled = 0;
            internal const byte CancelNotAllowed = 1;
            internal const byte NoTransactionToCancel = 2;
        }
        /// <summary>
        /// COMMAND values. CreateRequest writes each one straight after its FUNCTION_TYPE.
        /// </summary>
        internal class Command
        {
            internal const string Activate = "ACTIVATE";
            internal const string Add = "ADD";
            internal const string AddValue = "ADD_VALUE";
            internal const string Auth = "AUTH";
            internal const string Balance = "BALANCE";
            internal const string Cancel = "CANCEL";
            internal const string Capture = "CAPTURE";
            internal const string Credit = "CREDIT";
            internal const string Credit_App = "CREDIT_APP";
            internal const string Email = "EMAIL";
            internal const string Finish = "FINISH";
            internal const string GetCardData = "GET_CARD_DATA";
            internal const string LastTransaction = "LAST_TRAN";
            internal const string Loyalty = "LOYALTY";
            internal const string OverrideLineItem = "OVERRIDE";
            internal const string Presettlement = "PRESETTLEMENT";
            internal const string Register = "REGISTER";
            internal const string Remove = "REMOVE";
            internal const string Settle = "SETTLE";
            internal const string Show = "SHOW";
            internal const string Start = "START";
            internal const string TestMac = "TEST_MAC";
            internal const string Transearch = "TRANSEARCH";
            internal const string Unregister = "UNREGISTER";
            internal const string Void = "VOID";
            internal const string CustomerQuestion = "CUST_QUESTION";
        }

        /// <summary>
        /// Element names used both to write requests and to read replies through GetElementValue.
        /// ClientTransactionIdentifier and TransactionId hold the same tag, so reading either one
        /// returns the same CTROUTD element.
        /// </summary>
        internal class ElementName
        {
            internal const string AccountNumber = "ACCT_NUM";
            internal const string ApprovedAmount = "APPROVED_AMOUNT";
            internal const string AID = "EMV_TAG_84";
            internal const string AuthorizationCode = "AUTH_CODE";
            internal const string AvailableBalance = "AVAILABLE_BALANCE";
            internal const string Cardholder = "CARDHOLDER";
            internal const string CardInputMethod = "CARD_INPUT_METHOD";
            internal const string CardTrack1 = "CARD_TRACK1";
            internal const string CardTrack2 = "CARD_TRACK2";
            internal const string CardToken = "CARD_TOKEN";
            internal const string ClientTransactionIdentifier = "CTROUTD";
            internal const string Command = "COMMAND";
            internal const string Counter = "COUNTER";
            internal const string Description = "DESCRIPTION";
            internal const string EmailData = "EMAILDATA";
            internal const string EndTransactionRoutingId = "END_TROUTD";
            internal const string EntryCode = "ENTRY_CODE";
            internal const string ExpirationMonth = "CARD_EXP_MONTH";
            internal const string ExpirationYear = "CARD_EXP_YEAR";
            internal const string ExtendedPrice = "EXTENDED_PRICE";
            internal const string ForceFlag = "FORCE_FLAG";
            internal const string FunctionType = "FUNCTION_TYPE";
            internal const string Invoice = "INVOICE";
            internal const string Key = "KEY";
            internal const string LineItemId = "LINE_ITEM_ID";
            internal const string LineItems = "LINE_ITEMS";
            internal const string LoyaltyData = "LOYALTY_DATA";
            internal const string Mac = "MAC";
            internal const string MacKey = "MAC_KEY";
            internal const string MacLabel = "MAC_LABEL";
            internal const string ManualEntry = "MANUAL_ENTRY";
            internal const string MaximumNumberOfRecordsReturned = "MAX_NUM_RECORDS_RETURNED";
            internal const string Merchandise = "MERCHANDISE";
            internal const string NumberOfRecordsFound = "NUM_RECORDS_FOUND";
            internal const string PaymentMedia = "PAYMENT_MEDIA";
            internal const string PaymentType = "PAYMENT_TYPE";
            internal const string PosTender1 = "POS_TENDER1";
            internal const string PosTender1Data = "POS_TENDER1_DATA";
            internal const string Quantity = "QUANTITY";
            internal const string Receipt = "RECEIPT";
            internal const string RegisterVersion = "REG_VER";
            internal const string ResponseFields = "RESPONSEFIELDS";
            internal const string ResponseText = "RESPONSE_TEXT";
            internal const string Result = "RESULT";
            internal const string ResultCode = "RESULT_CODE";
            internal const string RunningSubTotal = "RUNNING_SUB_TOTAL";
            internal const string RunningTaxTotal = "RUNNING_TAX_AMOUNT";
            internal const string RunningTotal = "RUNNING_TRANS_AMOUNT";
            internal const string SAF_NUM = "SAF_NUM";
            internal const string SearchFields = "SEARCHFIELDS";
            internal const string SecondaryData = "SECONDARY_DATA";
            internal const string SignatureData = "SIGNATUREDATA";
            internal const string SignatureMimeType = "MIME_TYPE";
            internal const string StatusCode = "STATUS_CODE";
            internal const string SwipeAhead = "SWIPE_AHEAD";
            internal const string Tender1Action = "TENDER1_ACTION";
            internal const string TerminationStatus = "TERMINATION_STATUS";
            internal const string TextLine = "TEXTLINE";
            internal const string TipAmount = "TIP_AMOUNT";
            internal const string Transaction = "TRANSACTION";
            internal const string TransactionAmount = "TRANS_AMOUNT";
            internal const string TransactionId = "CTROUTD";
            internal const string TransactionRoutingId = "TROUTD";
            internal const string UnitPrice = "UNIT_PRICE";
            internal const string ReturnScreen = "RETURN_SCREEN";
            internal const string Prompt1 = "PROMPT1";
            internal const string Prompt1Data = "PROMPT1_DATA";
            internal const string Prompt1Type = "PROMPT1_TYPE";
            internal const string Prompt1Min = "PROMPT1_MIN";
            internal const string Prompt1Max = "PROMPT1_MAX";
            internal const string Prompt1Format = "PROMPT1_FORMAT";
            internal const string Prompt1Mask = "PROMPT1_MASK";
            internal const string Display_BulkData = "DISPLAY_BULKDATA";
            internal const string Cust_Question_Data = "CUST_QUESTION_DATA";
        }
        /// <summary>
        /// SWIPE_AHEAD values. CreateStartRequest picks one from the swipe-ahead flag unpacked from
        /// the property bag.
        /// </summary>
        private const string SwipeAheadDisabledValue = "0";
        private const string SwipeAheadEnabledValue = "1";
        /// <summary>
        /// SummarizeBatch compares this with RESPONSE_TEXT, ignoring case. A terminal that answers
        /// the presettlement report with this text is reported as success with zero records rather
        /// than as a failure.
        /// </summary>
        private const string CommandNotSupportedResponseTextValue = "COMMAND NOT SUPPORTED";
        private const string RegisterVersionValue = "1";
        /// <summary>
        /// Modulus used by GenerateEntryCode, so an entry code lies in 0..9998 and always fits the
        /// four digits that the D4 format in CreateRegisterRequest writes.
        /// </summary>
        private const ushort EntryCodeMaxValue = 9999;
        /// <summary>
        /// Sent as MAX_NUM_RECORDS_RETURNED in the presettlement report request.
        /// </summary>
        private const ushort NumberOfRecordsReturnedMaxValue = 8000;
        /// <summary>
        /// Written as END_TROUTD in the presettlement search so that the search covers every
        /// routing id up to ten digits.
        /// </summary>
        private const ulong TransactionRoutingIdMaxValue = 9999999999UL;
        /// <summary>
        /// Static, so one lock is shared by every instance in the process. Cancel's secondary-port
        /// exchange and UploadOrderDetails' line-item sequence both take it and so never run at the
        /// same time.
        /// </summary>
        private static readonly object _transactionLock = new object();
        private readonly IVeriFonePointPaymentDeviceHardwareClient _client;
        /// <summary>
        /// Number of LAST_TRAN queries HandleLastTransactionTimeoutRetries makes. Wait runs after
        /// every miss, including the last one, so five misses block for about 25 seconds in total.
        /// </summary>
        public const int LAST_TRANSACTION_RETRY_LIMIT = 5;
        private const int RETRY_INTERVAL = 5000; // five second
        /// <summary>
        /// Set by IsDeviceConfiguredToShowLineItems when a line-item command comes back as
        /// CommandNotSupported or UnsupportedOperation. Once set, UploadOrderDetails returns at
        /// once for the rest of this instance's life, because nothing in the class resets it.
        /// </summary>
        private bool _deviceIsNotConfiguredToDisplayLineItems = false;
        /// <summary>
        /// Invoice of the open session. ForceNewSessionForNewInvoice sets it only after a
        /// successful START, and QueryForLastTransaction compares its six-digit short form with the
        /// invoice in the terminal's last-transaction report.
        /// </summary>
        protected string _invoiceNumber;
        /// <summary>
        /// Supplies the MAC key, label and counter for each request and answers whether the device
        /// is registered. RegisterCore saves into it and Unregister deletes from it.
        /// </summary>
        private IVerifoneRegistryHelper _verifoneRegistryHelper;
        public override bool IsAdjustBaseAmountSupported => false;
        public override bool IsAdjustTipAmountSupported => true;
        public override bool IsCancelSupported => false;
        public override bool IsDraftRequired => false;
        public override bool IsGetCustomerEmailAddressSupported => true;
        public override bool IsGetCustomerPhoneNumberSupported => true;
        public override bool IsPaymentAmountRequired => true;
        public override bool IsRefundPaymentTypeRequired => true;
        public override bool IsSalePaymentTypeRequired => false;
        public override IPaymentDeviceManager Manager => null;
        /// <summary>
        /// Last order sent to the terminal. UploadOrderDetails compares each new upload with it to
        /// decide what to remove and add, and clears it when the order id changes.
        /// </summary>
        public IPaymentDeviceOrderDetails OrderDetails { get; set; }
        private bool IsDonationRoundUpEnabled { get; set; }
        /// <summary>
        /// Maps each item key (the item id followed by its item type) to the LINE_ITEM_ID sent to
        /// the terminal, so a later REMOVE can name the same id. UploadOrderDetails clears it when
        /// a new order replaces the old one.
        /// </summary>
        private readonly VerifoneLineItemIdManager _idManager = new VerifoneLineItemIdManager();

        /// <summary>
        /// Explicit interface member that exposes the private flag read-only.
        /// </summary>
        bool IDonationRoundUpPaymentDevice.IsDonationRoundUpEnabled() => IsDonationRoundUpEnabled;

        /// <summary>
        /// Uses a default registry helper built with a null argument, for callers that inject only
        /// the logger and the hardware client.
        /// </summary>
        internal VeriFonePointPaymentDevice(ILogger logger, IVeriFonePointPaymentDeviceHardwareClient hardwareClient)
            : this(logger, hardwareClient, new VerifoneRegistryHelper(null))
        {
        }

        /// <summary>
        /// Public entry point. It creates the hardware client with its own typed logger and chains
        /// through the internal constructors, so it also gets the default registry helper.
        /// </summary>
        public VeriFonePointPaymentDevice(ILoggerFactory loggerFactory)
            : this(loggerFactory.CreateLogger<VeriFonePointPaymentDevice>(),
                  new VeriFonePointPaymentDeviceHardwareClient(loggerFactory.CreateLogger<VeriFonePointPaymentDeviceHardwareClient>()))
        {
        }

        /// <summary>
        /// Every constructor ends here. The client and the registry helper are stored unchanged and
        /// are never replaced afterwards.
        /// </summary>
        internal VeriFonePointPaymentDevice(ILogger logger, IVeriFonePointPaymentDeviceHardwareClient hardwareClient, IVerifoneRegistryHelper verifoneRegistryHelper)
            : base(logger)
        {
            this._client = hardwareClient;
            this._verifoneRegistryHelper = verifoneRegistryHelper;
        }
        /// <summary>
        /// Writes one MERCHANDISE element per item, then recurses into SubItems with the indent
        /// raised by one. The output is depth-first in list order, so each modifier follows its
        /// parent with a more indented description.
        /// </summary>
        private void AddLineItemsToRequestXDocument(XmlWriter writer, List<IPaymentDeviceOrderItem> lineItems, int indentIndex = 0)
        {
            foreach (var lineItem in lineItems)
            {
                writer.WriteStartElement(ElementName.Merchandise);
                // The F format without a precision uses the current culture's default number of
                // decimal digits, while the running totals use a fixed F2.
                writer.WriteElementString(ElementName.UnitPrice, lineItem.UnitPrice.ToString("F"));
                var paddedDescription = string.Empty;
                // The description is left-padded with one space per nesting level and then cut to
                // 17 characters, padding included. For example, "Extra Cheese Large" two levels
                // down becomes "  Extra Cheese La": 2 spaces plus 15 letters.
                paddedDescription = paddedDescription.PadLeft(indentIndex);
                paddedDescription += lineItem.Description;
                writer.WriteElementString(ElementName.Description, paddedDescription.Substring(0, Math.Min(paddedDescription.Length, 17)));
                // The key passed to the id manager joins the item id and its type, so id 12 with
                // type T gives "12T", and a parent and a modifier that share id 12 still get
                // separate terminal ids. The number written is the one the manager allocates, not
                // the item id.
                writer.WriteElementString(ElementName.LineItemId, _idManager.AllocateIdForItem(string.Format("{0}{1}", lineItem.Id, lineItem.OrderItemType), lineItem.OrderItemType).ToString());
                writer.WriteElementString(ElementName.ExtendedPrice, lineItem.ExtendedPrice.ToString("F"));
                writer.WriteElementString(ElementName.Quantity, lineItem.Quantity.ToString("D"));
                writer.WriteEndElement();
                if (lineItem.SubItems != null)
                {
                    AddLineItemsToRequestXDocument(writer, lineItem.SubItems, indentIndex + 1);
                }
            }
        }
        /// <summary>
        /// Reads the value ProcessCaptureResponse packed under the EMVData field and returns it as
        /// "AID: value" for receipt text. When the value is empty or missing, or reading it throws
        /// (the exception is logged), the method returns an empty string.
        /// </summary>
        public override string ExtractEMVData(NameValuePairs emvData)
        {
            string AIDData = "";
            try
            {
                // The lookup key is the enum member's name, the same field ProcessCaptureResponse
                // packs the AID under.
                var name = PaymentDeviceField.EMVData.ToString();
                string emvAIDData = emvData.GetValue(name) ?? "";
                if (!emvAIDData.IsNullOrEmpty())
                {
                    AIDData = emvAIDData;
                }
            }
            catch(Exception ex)
            {
                Logger.LogError(ex, "Error while extracting VeriFone EMVData.");
            }
                                
            if (string.IsNullOrEmpty(AIDData))
            {
                return "";
            }

            var aidEmvData = "AID: " + AIDData;

            return aidEmvData;
        }
        /// <summary>
        /// Keeps the open session when it already belongs to the same invoice. Otherwise it ends
        /// the current session without forcing it and starts a new one. The invoice is stored only
        /// when START succeeds, so after a failed start the next call for that invoice tries again.
        /// </summary>
        protected override PaymentDeviceResult ForceNewSessionForNewInvoice(IDictionary<string, object> propertyBag)
        {
            const PaymentDeviceField requiredFields = PaymentDeviceField.Invoice;
            var unpackedParameters = UnpackParameters(propertyBag, requiredFields);

            if (IsSessionStarted && _invoiceNumber == unpackedParameters.Invoice)
            {
                return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
            }

            // Ends the previous session before START. If the terminal still refuses the start with
            // ExistingSession, ProcessResponse reports it as Busy.
            EndSession(null, false);
            var result = BeginSessionCore(propertyBag);

            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                _invoiceNumber = unpackedParameters.Invoice;
            }

            return result;
        }

        /// <summary>
        /// Sends SESSION/START on the primary port with port timeouts swallowed, and judges the
        /// reply against the default expected code, Success. It does not touch _invoiceNumber;
        /// callers decide whether to record the invoice.
        /// </summary>
        private PaymentDeviceResult BeginSessionCore(IDictionary<string, object> propertyBag)
        {
            var requiredFields = new[] { PaymentDeviceField.SwipeAheadEnabled, PaymentDeviceField.Invoice };
            var unpackedRequirements = UnpackParameters(propertyBag, requiredFields);

            var enableSwipeAhead = unpackedRequirements.IsSwipeAheadEnabled;
            var requestDocument = CreateStartRequest(unpackedRequirements.Invoice, enableSwipeAhead);
            var responseDocument = _client.SendRequest(requestDocument, CommunicationPortType.Primary, swallowPortTimeoutException: true);
            return ProcessResponse(responseDocument);
        }

        public override PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag)
        {
            // Without a registration no MAC can be built, so the method reports success and sends
            // nothing.
            if (!IsDeviceRegistered())
            {
                return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
            }

            var document = CreateCancelRequest();
            XDocument responseDocument;
            byte secondaryData;

            // The send and the SECONDARY_DATA read both happen under the shared lock, so they
            // cannot interleave with a line-item upload in UploadOrderDetails.
            lock (_transactionLock)
            {
                responseDocument = _client.SendRequest(document, CommunicationPortType.Secondary);
                secondaryData = GetElementValue<byte>(responseDocument, ElementName.SecondaryData);
            }

            // The validation ignores its document argument and tests the byte captured above. With
            // RESULT_CODE equal to Success, Cancelled or NoTransactionToCancel passes, so
            // cancelling when nothing is running still returns success; CancelNotAllowed turns
            // into Failure with the terminal's text packed.
            var validationAction = new Func<XDocument, bool>(x => secondaryData == SecondaryData.Cancelled || secondaryData == SecondaryData.NoTransactionToCancel);
            return ProcessResponse(responseDocument, validationAction: validationAction);
        }

        /// <summary>
        /// Stops a pending email or phone prompt with the same secondary-port cancel.
        /// </summary>
        public override PaymentDeviceResult CancelGetCustomerInformation(IDictionary<string, object> propertyBag)
        {
            return Cancel(propertyBag);
        }

        /// <summary>
        /// Reads card data with DEVICE/GET_CARD_DATA, accepting only Success and reading
        /// RESULT_CODE rather than STATUS_CODE. If the bag asks for CVV and the card is outside the
        /// supplied BIN ranges, a second prompt collects a four-digit CVV, which is added to the
        /// result only when that prompt succeeds and returns a value.
        /// </summary>
        public override PaymentDeviceResult CaptureCardData(IDictionary<string, object> propertyBag)
        {
            const PaymentDeviceField requiredFields = PaymentDeviceField.CardInputMethod;
            var unpackedParameters = UnpackParameters(propertyBag, requiredFields);
            propertyBag.TryGetValue("CVVRequired", out var isCVVRequired);
            var isCardBINRange = false;

            var requestDocument = CreateCaptureCardDataRequest(unpackedParameters.CardInputMethod);
            var responseDocument = _client.SendRequest(requestDocument);
            var result = ProcessResponse(responseDocument, new int[] { ResultCode.Success }, validationAction: null, checkStatusCode: false);
            // Runs whatever the outcome, so the device result code and any card fields the
            // terminal returned also reach the caller on failure.
            ProcessGetCardData(responseDocument, result);

            string CardNumberForGetCardData = new PaymentDevicePackager(result.ResultData).Unpack<string>(PaymentDeviceField.AccountNumber);
            propertyBag.TryGetValue("BinRange", out object binRange);
            // If "CVVRequired" is missing or is not a bool, the CVV step is skipped entirely. If
            // "BinRange" is missing or of another type, isCardBINRange stays false, so every card
            // then gets the CVV prompt when CVV is required.
            if (isCVVRequired is bool requireCVV)
            {
                if (binRange is List<SvsGiftSettings.CardNumberRange> cardNumberRange)
                {
                    isCardBINRange = SvsGiftSettings.IsWithinBinRange(cardNumberRange, CardNumberForGetCardData);
                }

                // Cards whose number falls inside one of the supplied ranges skip the prompt, even
                // when CVV is required.
                if (requireCVV && !isCardBINRange)
                {
                    var cvvRequestXDocument = CreateCVVCaptureRequest();
                    var cvvCaptureResponseXDocument = _client.SendRequest(cvvRequestXDocument);
                    var cvvCaptureResult = ProcessResponse(cvvCaptureResponseXDocument, new int[] { ResultCode.Success }, validationAction: null, checkStatusCode: false);
                    if (cvvCaptureResult.ResultCode == PaymentDeviceResultCode.Success)
                    {
                        var cvv = GetElementValue<string>(cvvCaptureResponseXDocument, ElementName.Prompt1Data);

                        ProcessCVVData(result, cvv);
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Capitalises the first letter and lower-cases the rest, for example "CREDIT" becomes
        /// "Credit" and "EBT" becomes "Ebt", so that Enum.TryParse, which is case-sensitive by
        /// default, matches PaymentDevicePaymentType member names. Null or empty input throws
        /// ArgumentException.
        /// </summary>
        private string CaseFix(string input)
        {
            if (input.IsNullOrEmpty())
            {
                throw new ArgumentException("input cannot be empty", nameof(input));
            }
            return input[0].ToString().ToUpper() + input.Substring(1).ToLower();
        }

        /// <summary>
        /// Accepts a range in either order: with Bottom 6000 and Top 5000, the value 5500 matches
        /// through the second clause. A card number that does not parse as a decimal, for example
        /// one masked with '*', returns false without checking any range.
        /// </summary>
        private bool CheckBinRange(string cardNumber, SVSCardNumberRanges cardNumberRanges)
        {
            if(decimal.TryParse(cardNumber, out decimal parseResult))
            {
                foreach(var binRange in cardNumberRanges)
                {
                    if ((binRange.Bottom <= parseResult && parseResult <= binRange.Top) || (binRange.Bottom >= parseResult && parseResult >= binRange.Top))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Asks the customer on screen whether to round the order up and returns true only when the
        /// reply is exactly "YES". The reply bypasses ProcessResponse; GetCustomerAnswer handles a
        /// missing reply or element by returning false.
        /// </summary>
        public bool CheckForDonationRoundUp(IDictionary<string, object> propertyBag)
        {
            var unpackedParameters = UnpackParameters(propertyBag, PaymentDeviceField.TransactionAmount);
            // The offer is the gap to the next whole unit: a total of 12.30 offers 0.70, and a
            // whole total such as 12.00 has no gap, so a full 1.00 is offered instead.
            var amountToRoundUp = decimal.Ceiling(unpackedParameters.TransactionAmount) - unpackedParameters.TransactionAmount;
            if (amountToRoundUp == decimal.Zero)
            {
                amountToRoundUp = 1.0m;
            }

            var document = CreateDonationRoundUpRequest(amountToRoundUp);
            var responseDocument = _client.SendRequest(document);
            return GetCustomerAnswer(responseDocument);
        }

        /// <summary>
        /// Sends BATCH/SETTLE expecting SettlementScheduled, then completes outstanding pre-auth
        /// sales only when the caller asks for it. The completion step runs whether or not the
        /// settle succeeded, and the returned result reflects the settle alone, since completion
        /// errors are only logged.
        /// </summary>
        public override PaymentDeviceResult CloseBatch(IDictionary<string, object> propertyBag)
        {
            const PaymentDeviceField requiredFields = PaymentDeviceField.CompletePreAuthTransactions;
            var unpackedParameters = UnpackParameters(propertyBag, requiredFields);

            var document = CreateSettleRequest();
            var responseDocument = _client.SendRequest(document);

            var result = ProcessResponse(responseDocument, ResultCode.SettlementScheduled);

            if (unpackedParameters.CompletePreAuthTransactions)
            {
                Logger.LogInformation("Completing any outstanding pre-auth transactions");
                CompleteAllOutstandingPreAuthTransactions();
                Logger.LogInformation("Finished completing any outstanding pre-auth transactions");
            }
            else
            {
                Logger.LogInformation("Sales are not closed in pre-auth state");
            }

            return result;
        }

        /// <summary>
        /// Builds LINE_ITEM/ADD with the running subtotal, tax and total formatted to two decimals.
        /// The LINE_ITEMS block is added only when there is at least one item, so an empty order
        /// sends the totals alone.
        /// </summary>
        private XDocument CreateAddItemsRequest(IPaymentDeviceOrderDetails orderDetails)
        {
            var elementsToAdd = new NameValuePairs
            {
                { ElementName.RunningSubTotal, orderDetails.Subtotal.ToString("F2") },
                { ElementName.RunningTaxTotal, orderDetails.TaxTotal.ToString("F2") },
                { ElementName.RunningTotal, orderDetails.Total.ToString("F2") }
            };

            return CreateRequest(FunctionType.LineItem, Command.Add, CommonElements.All, elementsToAdd, (writer) =>
            {
                if (orderDetails.LineItems == null || orderDetails.LineItems.Count == 0)
                {
                    return;
                }

                writer.WriteStartElement(ElementName.LineItems);
                AddLineItemsToRequestXDocument(writer, orderDetails.LineItems);
                writer.WriteEndElement();
            });
        }

        /// <summary>
        /// Searches the recent transaction report and completes the pre-auths it finds. Any
        /// exception from the search or the completion is logged and swallowed, so CloseBatch still
        /// returns the settle result.
        /// </summary>
        private void CompleteAllOutstandingPreAuthTransactions()
        {
            try
            {
                var document = CreateTransactionSearchRequest();
                var responseDocument = _client.SendRequest(document);

                CompleteTransactions(responseDocument);
            }
            catch(Exception e)
            {
                Logger.LogError(e, "Verifone - Error completing pre-auth transactions.");
            }
        }

        /// <summary>
        /// A record counts as outstanding when its COMMAND is PRE_AUTH and no COMPLETION record has
        /// the same TROUTD. For example, records PRE_AUTH/101, PRE_AUTH/102 and COMPLETION/101
        /// leave only 102 to complete.
        /// </summary>
        private void CompleteTransactions(XDocument responseDocument)
        {
            var records = responseDocument.Descendants("RECORDS").Descendants("RECORD");
            // The query is deferred, so the Count calls and the foreach each evaluate it again
            // over the same records.
            var preauthTransactions = records.Where(x => x.Element(ElementName.Command).Value == "PRE_AUTH" &&
                                                        !records.Any(y => y.Element(ElementName.Command).Value == "COMPLETION" &&
                                                                          y.Element(ElementName.TransactionRoutingId).Value == x.Element(ElementName.TransactionRoutingId).Value));

            if (preauthTransactions.Count() == 0)
            {
                Logger.LogInformation("Verifone - No outstanding transactions in pre-auth state");
            }
            else
            {
                Logger.LogInformation($"Verifone - Completing {preauthTransactions.Count()} transactions still in pre-auth state");
            }

            // Each outstanding record gets its own session: START with the record's invoice and
            // swipe-ahead off, a CAPTURE that adjusts it using its own amount, tip and CTROUTD,
            // then FINISH. An exception for one record is logged and the loop continues with the
            // next.
            foreach (var transaction in preauthTransactions)
            {
                Logger.LogInformation($"Verifone - Attempting to resolve the following record: {transaction}");
                try
                {
                    // Report values come back upper-case, such as "CREDIT", and are recased so
                    // they parse into the enum; an unknown type abandons only this record.
                    var paymentTypeValue = CaseFix(transaction.Element(ElementName.PaymentType).Value);
                    if (!Enum.TryParse(paymentTypeValue, out PaymentDevicePaymentType parsedPaymentType))
                    {
                        throw new Exception($"Verifone - Could not parse payment type {paymentTypeValue}.");
                    }
                    
                    var beginSessionParameters = new PaymentDevicePackager()
                                        .Pack(PaymentDeviceField.Invoice, transaction.Element(ElementName.Invoice).Value)
                                        .Pack(PaymentDeviceField.SwipeAheadEnabled, false);

                    var adjustParameters = new PaymentDevicePackager()
                                            .Pack(PaymentDeviceField.PaymentType, parsedPaymentType)
                                            .Pack(PaymentDeviceField.TransactionAmount, Convert.ToDecimal(transaction.Element(ElementName.TransactionAmount).Value))
                                            .Pack(PaymentDeviceField.TipAmount, Convert.ToDecimal(transaction.Element(ElementName.TipAmount).Value))
                                            .Pack(PaymentDeviceField.TransactionId, Convert.ToUInt32(transaction.Element(ElementName.ClientTransactionIdentifier).Value));
                                                                
                    var endSessionParameters = new PaymentDevicePackager();

                    // The results of the three calls are not checked, so a refused START still
                    // goes on to the adjust and the FINISH. BeginSessionCore is called directly,
                    // so _invoiceNumber is not changed.
                    BeginSessionCore(beginSessionParameters.PropertyBag);
                    Adjust(adjustParameters.PropertyBag);
                    EndSessionInternal(endSessionParameters.PropertyBag);
                }
                catch (Exception e)
                {
                    Logger.LogError(e, "Verifone - Error completing pre-auth transaction.");
                }
            }
        }

        /// <summary>
        /// PAYMENT/CAPTURE that adjusts an earlier transaction. It sends the upper-cased payment
        /// type, the tip and the amount to two decimals, and the CTROUTD of that transaction.
        /// </summary>
        private XDocument CreateAdjustRequest(PaymentDevicePaymentType paymentType, decimal tipAmount, decimal transactionAmount, uint transactionId)
        {
            var elementsToProcess = new NameValuePairs
            {
                { ElementName.PaymentType, paymentType.ToString().ToUpper() },
                { ElementName.TipAmount, tipAmount.ToString("F2") },
                { ElementName.TransactionAmount, transactionAmount.ToString("F2") },
                { ElementName.ClientTransactionIdentifier, transactionId.ToString() }
            };

            return CreateRequest(FunctionType.Payment, Command.Capture, CommonElements.All, elementsToProcess);
        }

        /// <summary>
        /// Asks the REPORT/TRANSEARCH report for up to 1000 records from a window that starts at
        /// the same clock time yesterday and ends now. For example, run at 14:05:00 it covers
        /// yesterday 14:05:00 to today 14:05:00, using the local clock.
        /// </summary>
        private XDocument CreateTransactionSearchRequest()
        {
            var dateNow = DateTime.Now;
            var oneDayPrior = dateNow.AddDays(-1).ToString("yyyy.MM.dd");
            var now = dateNow.ToString("yyyy.MM.dd");
            var nowTime = dateNow.ToString("HH:mm:ss");
            var elements = new Dictionary<string, object>
            {
                { ElementName.MaximumNumberOfRecordsReturned, "1000" },
                { ElementName.SearchFields, new Dictionary<string, object> {
                    { "START_TRANS_DATE", oneDayPrior },
                    { "START_TRANS_TIME", nowTime },
                    { "END_TRANS_DATE", now },
                    { "END_TRANS_TIME", nowTime }
                }},
                { ElementName.ResponseFields, new Dictionary<string, object> {
                    { ElementName.Command, null },
                    { ElementName.TransactionAmount, null },
                    { ElementName.TipAmount, null },
                    { ElementName.PaymentType, null },
                    { ElementName.TransactionRoutingId, null },
                    { ElementName.ClientTransactionIdentifier, null },
                    { ElementName.Invoice, null },
                    { "TRANS_DATE", null },
                    { "TRANS_TIME", null }
                } }
            };

            // Passed as otherElements because the nested dictionaries need the recursive writer;
            // NameValuePairs only writes flat text elements.
            return CreateRequest(FunctionType.Report, Command.Transearch, CommonElements.All, otherElements: elements);
        }

        private XDocument CreateAuthRequest(decimal transactionAmount)
        {
            var elementsToProcess = new NameValuePairs
            {
                { ElementName.TransactionAmount, transactionAmount.ToString("F2") }
            };

            return CreateRequest(FunctionType.Payment, Command.Auth, CommonElements.All, elementsToProcess);
        }

        /// <summary>
        /// SECONDARYPORT/CANCEL carries only the common MAC elements; Cancel sends it on the
        /// secondary port.
        /// </summary>
        private XDocument CreateCancelRequest()
        {
            return CreateRequest(FunctionType.SecondaryPort, Command.Cancel, CommonElements.All);
        }

        /// <summary>
        /// Builds PAYMENT/CAPTURE from the unpacked parameters. PAYMENT_TYPE is sent only for gift
        /// cards, and for EBT the whole amount is also sent as EBTSNAP_ELIGIBLE.
        /// </summary>
        private XDocument CreateCaptureRequest(PaymentDevice.Parameters unpackedParameters)
        {
            decimal transactionAmount = unpackedParameters.TransactionAmount;
            var paymentType = unpackedParameters.PaymentType;
            var elementsToProcess = new NameValuePairs
            {
                { ElementName.TransactionAmount, transactionAmount.ToString("F2") }
            };

            if (paymentType == PaymentDevicePaymentType.Gift)
            {
                elementsToProcess.Add(ElementName.PaymentType, paymentType.ToString().ToUpper());
            }

            if (paymentType == PaymentDevicePaymentType.Ebt)
            {
                elementsToProcess.Add("EBTSNAP_ELIGIBLE", transactionAmount.ToString("F2"));
            }

            // Manual entry takes precedence: when it is set, an additional tender name is ignored.
            // A tender name goes into POS_TENDER1 with TENDER1_ACTION "CARD DATA".
            if (unpackedParameters.UseManualEntry)
            {
                elementsToProcess.Add(ElementName.ManualEntry, "TRUE");
                elementsToProcess.Add(ElementName.ForceFlag, "FALSE");
            }
            else if (!string.IsNullOrWhiteSpace(unpackedParameters.AdditionalTenderName))
            {
                elementsToProcess.Add(ElementName.PosTender1, unpackedParameters.AdditionalTenderName);
                elementsToProcess.Add(ElementName.Tender1Action, "CARD DATA");
            }

            return CreateRequest(FunctionType.Payment, Command.Capture, CommonElements.All, elementsToProcess);
        }

        /// <summary>
        /// Builds DEVICE/GET_CARD_DATA. A flags value that combines two input methods renders
        /// through ToString as "X, Y" and is sent as "X|Y", trimmed and upper-cased; None sends an
        /// empty CARD_INPUT_METHOD.
        /// </summary>
        private XDocument CreateCaptureCardDataRequest(CardInputMethod cardInputMethod)
        {
            string captureCardDataMethods = "";
            if (cardInputMethod != CardInputMethod.None)
            {
                var captureTypeArray = cardInputMethod.ToString().Split(',');
                captureCardDataMethods = string.Join("|", (captureTypeArray.Select(i => i.Trim().ToUpper()))) ;
            }

            var elementsToProcess = new NameValuePairs
            {
                { ElementName.CardInputMethod, captureCardDataMethods }
            };

            return CreateRequest(FunctionType.Device, Command.GetCardData, CommonElements.All, elementsToProcess);
        }

        private XDocument CreateCVVCaptureRequest()
        {
            //CVV
            var elementsToProcess = new NameValuePairs();
            // A numeric prompt that keeps the current screen and accepts exactly four digits
            // (minimum and maximum are both 4). The digits are shown unmasked, and the reply comes
            // back in PROMPT1_DATA.
            elementsToProcess.Add(ElementName.ReturnScreen, "STAY_CURRENT");
            elementsToProcess.Add(ElementName.Prompt1, "Enter CVV");
            elementsToProcess.Add(ElementName.Prompt1Type, "NUMERIC");
            elementsToProcess.Add(ElementName.Prompt1Min, "4");
            elementsToProcess.Add(ElementName.Prompt1Max, "4");
            elementsToProcess.Add(ElementName.Prompt1Format, "XXXX");
            elementsToProcess.Add(ElementName.Prompt1Mask, "FALSE");

            return CreateRequest(FunctionType.Device, Command.Credit_App, CommonElements.All, elementsToProcess);
        }

        /// <summary>
        /// Builds PAYMENT/CREDIT for a refund. A transactionId of 0 leaves out CTROUTD; Refund sets
        /// an id only for debit, so other refunds are sent without an original-transaction
        /// reference.
        /// </summary>
        private XDocument CreateCreditRequest(PaymentDevicePaymentType paymentType, decimal transactionAmount, uint transactionId)
        {
            var elementsToProcess = new NameValuePairs
            {
                { ElementName.PaymentType, paymentType.ToString().ToUpper() },
                { ElementName.TransactionAmount, transactionAmount.ToString("F2") },
            };

            if (transactionId > 0)
            {
                elementsToProcess.Add(ElementName.ClientTransactionIdentifier, transactionId.ToString());
            }

            return CreateRequest(FunctionType.Payment, Command.Credit, CommonElements.All, elementsToProcess);
        }

        /// <summary>
        /// Builds LINE_ITEM/REMOVE with all running totals set to 0.00 and one MERCHANDISE element
        /// per terminal line-item id.
        /// </summary>
        private XDocument CreateDeleteItemRequest(List<long> lineItemIds)
        {
            var elements = new NameValuePairs
            {
                { ElementName.RunningTotal, 0.ToString("F2") },
                { ElementName.RunningSubTotal, 0.ToString("F2") },
                { ElementName.RunningTaxTotal, 0.ToString("F2") }
            };

            return CreateRequest(FunctionType.LineItem, Command.Remove, CommonElements.All, elements, xmlWriter =>
            {
                xmlWriter.WriteStartElement(ElementName.LineItems);
                foreach (var lineItemId in lineItemIds)
                {
                    xmlWriter.WriteStartElement(ElementName.Merchandise);
                    xmlWriter.WriteElementString(ElementName.LineItemId, lineItemId.ToString());
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            });
        }

        private XDocument CreateEmailCaptureRequest()
        {
            return CreateRequest(FunctionType.Device, Command.Email, CommonElements.All);
        }

        private XDocument CreateFinishRequest()
        {
            return CreateRequest(FunctionType.Session, Command.Finish, CommonElements.All);
        }

        /// <summary>
        /// For manual entry the request sends MANUAL_ENTRY as bool.ToString(), which is "True", and
        /// no account number; otherwise it sends the account number. The amount is written with a
        /// plain ToString, which follows the current culture and has no fixed decimal count.
        /// </summary>
        private XDocument CreateGiftCardActivateRequest(string cardNumber, decimal amount, bool useManualEntry)
        {
            var elements = new NameValuePairs
            {
                { ElementName.PaymentType, PaymentType.Gift },
                { ElementName.TransactionAmount, amount.ToString() }
            };
            if (useManualEntry)
            {
                elements.Add(ElementName.ManualEntry, useManualEntry.ToString());
            }
            else
            {
                elements.Add(ElementName.AccountNumber, cardNumber);
            }
            return CreateRequest(FunctionType.Payment, Command.Activate, CommonElements.All, elements);
        }

        /// <summary>
        /// Same manual-entry or account-number choice as activation, with no amount, under
        /// PAYMENT/BALANCE.
        /// </summary>
        private XDocument CreateGiftCardBalanceRequest(string cardNumber, bool useManualEntry)
        {
            var elements = new NameValuePairs
            {
                { ElementName.PaymentType, PaymentType.Gift }
            };
            if (useManualEntry)
            {
                elements.Add(ElementName.ManualEntry, useManualEntry.ToString());
            }
            else
            {
                elements.Add(ElementName.AccountNumber, cardNumber);
            }
            return CreateRequest(FunctionType.Payment, Command.Balance, CommonElements.All, elements);
        }

        /// <summary>
        /// Same shape as activation, but sent as PAYMENT/ADD_VALUE to add value to an existing
        /// card.
        /// </summary>
        private XDocument CreateGiftCardReloadRequest(string cardNumber, decimal amount, bool useManualEntry)
        {
            var elements = new NameValuePairs
            {
                { ElementName.PaymentType, PaymentType.Gift },
                { ElementName.TransactionAmount, amount.ToString() }
            };
            if (useManualEntry)
            {
                elements.Add(ElementName.ManualEntry, useManualEntry.ToString());
            }
            else
            {
                elements.Add(ElementName.AccountNumber, cardNumber);
            }
            return CreateRequest(FunctionType.Payment, Command.AddValue, CommonElements.All, elements);
        }

        /// <summary>
        /// REPORT/LAST_TRAN asks for the terminal's most recent transaction.
        /// QueryForLastTransaction decides whether that transaction is the one being retried.
        /// </summary>
        private XDocument CreateLastTransactionRequest()
        {
            return CreateRequest(FunctionType.Report, Command.LastTransaction, CommonElements.All);
        }

        private XDocument CreateLoyaltyCaptureRequest()
        {
            return CreateRequest(FunctionType.Device, Command.Loyalty, CommonElements.All);
        }

        /// <summary>
        /// Builds REPORT/PRESETTLEMENT. It searches every routing id up to the highest possible
        /// value and asks for the COMMAND, TRANS_AMOUNT and TROUTD of each record.
        /// </summary>
        private XDocument CreatePresettlementRequest()
        {
            var elementsToProcess = new NameValuePairs { { ElementName.MaximumNumberOfRecordsReturned, NumberOfRecordsReturnedMaxValue.ToString() } };

            return CreateRequest(FunctionType.Report, Command.Presettlement, CommonElements.All, elementsToProcess, xmlWriter =>
            {
                xmlWriter.WriteStartElement(ElementName.SearchFields);
                xmlWriter.WriteElementString(ElementName.EndTransactionRoutingId, TransactionRoutingIdMaxValue.ToString());
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement(ElementName.ResponseFields);
                // WriteElementString with a null value writes an empty element, which names a
                // field the report should return.
                xmlWriter.WriteElementString(ElementName.Command, null);
                xmlWriter.WriteElementString(ElementName.TransactionAmount, null);
                xmlWriter.WriteElementString(ElementName.TransactionRoutingId, null);
                xmlWriter.WriteEndElement();
            });
        }

        /// <summary>
        /// The question text shows the amount in the current culture's currency format with two
        /// decimals, for example 0.70 as "$0.70" under en-US.
        /// </summary>
        private XDocument CreateDonationRoundUpRequest(decimal amountToRoundUp)
        {
            var elementsToProcess = new NameValuePairs
            {
                {
                    ElementName.Display_BulkData,
                    $"Would you like to round up your order by {amountToRoundUp.ToString("C2")} with a charity donation?"
                }
            };
            return CreateRequest(FunctionType.Device, Command.CustomerQuestion, CommonElements.All, elementsToProcess);
        }

        /// <summary>
        /// Builds SECURITY/REGISTER. The entry code is zero-padded, so 42 is sent as "0042".
        /// CommonElements.None leaves out the counter and MAC, since no MAC key exists before
        /// registration.
        /// </summary>
        private XDocument CreateRegisterRequest(ushort entryCode, string key)
        {
            var elementsToProcess = new NameValuePairs
            {
                { ElementName.EntryCode, entryCode.ToString("D4") },
                { ElementName.Key, key },
                { ElementName.RegisterVersion, RegisterVersionValue }
            };

            return CreateRequest(FunctionType.Security, Command.Register, CommonElements.None, elements: elementsToProcess);
        }

        /// <summary>
        /// Every request is one TRANSACTION element whose children come in a fixed order:
        /// FUNCTION_TYPE, COMMAND, then the selected COUNTER, MAC and MAC_LABEL, then the flat
        /// elements, then the nested elements, and last whatever the callback writes.
        /// </summary>
        private XDocument CreateRequest(string functionType, string command, CommonElements commonElements, NameValuePairs elements = null, Action<XmlWriter> additionalAction = null, Dictionary<string, object> otherElements = null)
        {
            var document = new XDocument();

            using (var xmlWriter = document.CreateWriter())
            {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement(ElementName.Transaction);
                
                xmlWriter.WriteElementString(ElementName.FunctionType, functionType);
                xmlWriter.WriteElementString(ElementName.Command, command);

                // The authentication tuple is fetched only when at least one common element is
                // requested, so REGISTER never reads the registry.
                if (commonElements != CommonElements.None)
                {
                    // One fetch per request, so the counter, MAC and label written below all come
                    // from the same call.
                    var messageAuthenticationTuple = GetMessageAuthenticationTuple();
                    if (commonElements.HasFlag(CommonElements.Counter))
                    {
                        xmlWriter.WriteElementString(ElementName.Counter, messageAuthenticationTuple.Counter.ToString());
                    }
                    if (commonElements.HasFlag(CommonElements.Mac))
                    {
                        xmlWriter.WriteElementString(ElementName.Mac, messageAuthenticationTuple.Mac);
                    }
                    if (commonElements.HasFlag(CommonElements.MacLabel))
                    {
                        xmlWriter.WriteElementString(ElementName.MacLabel, messageAuthenticationTuple.MacLabel);
                    }
                }

                if (elements != null)
                {
                    foreach (var element in elements)
                    {
                        xmlWriter.WriteElementString(element.Name, element.Value);
                    }
                }

                if (otherElements != null)
                {
                    foreach (var element in otherElements)
                    {
                        WriteElement(xmlWriter, element.Key, element.Value);
                    }
                }

                // The callback writes last, still inside TRANSACTION, which is how line-item
                // blocks and search fields follow the flat elements.
                additionalAction?.Invoke(xmlWriter);

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }

            return document;
        }

        /// <summary>
        /// Writes elementContents recursively: a string becomes text, a dictionary becomes nested
        /// child elements in enumeration order, and anything else, null included, becomes an empty
        /// element.
        /// </summary>
        private void WriteElement(XmlWriter xmlWriter, string elementName, object elementContents)
        {
            xmlWriter.WriteStartElement(elementName);

            if (elementContents is string value)
            {
                xmlWriter.WriteString(value);
            }
            else if (elementContents is Dictionary<string, object> dictionary)
            {
                foreach (var element in dictionary)
                {
                    WriteElement(xmlWriter, element.Key, element.Value);
                }
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// BATCH/SETTLE needs no fields beyond the common MAC elements; CloseBatch expects
        /// SettlementScheduled back.
        /// </summary>
        private XDocument CreateSettleRequest()
        {
            return CreateRequest(FunctionType.Batch, Command.Settle, CommonElements.All);
        }

        /// <summary>
        /// LINE_ITEM/SHOW asks the terminal to display the items added so far; UploadOrderDetails
        /// sends it after every change.
        /// </summary>
        private XDocument CreateShowItemsRequest()
        {
            return CreateRequest(FunctionType.LineItem, Command.Show, CommonElements.All);
        }

        /// <summary>
        /// The invoice must parse as a long; otherwise no document is built and null is returned.
        /// It is then shortened with OrderIdHelper.GetShort and cut to its last six characters, so
        /// a short form of 123456789 is sent as "456789".
        /// </summary>
        private XDocument CreateStartRequest(string invoice, bool enableSwipeAhead)
        {
            if(!long.TryParse(invoice, out var invoiceResult))
            {
                return null;
            }
            invoice = OrderIdHelper.GetShort(invoiceResult).ToString().Right(6);

            var elementsToProcess = new NameValuePairs
            {
                { ElementName.Invoice, invoice },
                { ElementName.SwipeAhead, enableSwipeAhead ? SwipeAheadEnabledValue : SwipeAheadDisabledValue }
            };

            return CreateRequest(FunctionType.Session, Command.Start, CommonElements.All, elementsToProcess);
        }

        /// <summary>
        /// SECURITY/TEST_MAC sends only the common elements; a success code confirms that the
        /// stored MAC key and label match what the terminal holds.
        /// </summary>
        private XDocument CreateTestMacRequest()
        {
            return CreateRequest(FunctionType.Security, Command.TestMac, CommonElements.All);
        }

        /// <summary>
        /// Sends only MAC_LABEL, with no counter or MAC, so the terminal can drop the pairing named
        /// by that label.
        /// </summary>
        private XDocument CreateUnregisterRequest()
        {
            return CreateRequest(FunctionType.Security, Command.Unregister, CommonElements.MacLabel);
        }

        /// <summary>
        /// Builds LINE_ITEM/OVERRIDE with the new running totals. When the order has items, the
        /// first item's prices and quantity are written directly under TRANSACTION, with the item's
        /// own Id as LINE_ITEM_ID.
        /// </summary>
        private XDocument CreateUpdateTotalsRequest(IPaymentDeviceOrderDetails orderDetails)
        {
            var elements = new NameValuePairs
                        {
                            { ElementName.RunningSubTotal, orderDetails.Subtotal.ToString("F2") },
                            { ElementName.RunningTaxTotal, orderDetails.TaxTotal.ToString("F2") },
                            { ElementName.RunningTotal, orderDetails.Total.ToString("F2") },
                        };

            return CreateRequest(FunctionType.LineItem, Command.OverrideLineItem, CommonElements.All, elements, (writer) =>
            {
                if (orderDetails.LineItems == null || orderDetails.LineItems.Count == 0)
                {
                    return;
                }

                var orderItem = orderDetails.LineItems[0];
                writer.WriteElementString(ElementName.UnitPrice, orderItem.UnitPrice.ToString("F"));
                writer.WriteElementString(ElementName.LineItemId, orderItem.Id.ToString());
                writer.WriteElementString(ElementName.ExtendedPrice, orderItem.ExtendedPrice.ToString("F"));
                writer.WriteElementString(ElementName.Quantity, orderItem.Quantity.ToString("D"));
            });
        }

        /// <summary>
        /// Builds PAYMENT/VOID naming the original CTROUTD. The amount is written with a plain
        /// ToString, so its decimal count follows the decimal value itself.
        /// </summary>
        private XDocument CreateVoidRequest(PaymentDevicePaymentType paymentType, uint transactionId, decimal amount)
        {
            var elements = new NameValuePairs
            {
                { ElementName.PaymentType, paymentType.ToString().ToUpper() },
                { ElementName.ClientTransactionIdentifier, transactionId.ToString() },
                { ElementName.TransactionAmount, amount.ToString() }
            };
            return CreateRequest(FunctionType.Payment, Command.Void, CommonElements.All, elements);
        }

        /// <summary>
        /// Under the primary port's lock, it looks up each item's terminal id and then drops the
        /// item from the id manager before sending, so a single REMOVE names every id. The reply is
        /// checked only for line-item support.
        /// </summary>
        private void DeleteOrderLineItems(IEnumerable<IPaymentDeviceOrderItem> lineItemIds)
        {
            var communicationPortType = CommunicationPortType.Primary;
            lock (_client.CommunicationPortLock(communicationPortType))
            {
                var itemsToRemoveFromOrder = new List<long>();
                foreach (var item in lineItemIds)
                {
                    // Uses the same id-plus-type key that AddLineItemsToRequestXDocument used to
                    // allocate the id, so the REMOVE names the id the terminal was given.
                    var lineItemIdForWrite = _idManager.GetIdForItem(string.Format("{0}{1}", item .Id, item.OrderItemType), item.OrderItemType);
                    itemsToRemoveFromOrder.Add(lineItemIdForWrite);
                    _idManager.Remove(string.Format("{0}{1}", item.Id, item.OrderItemType));
                }

                var responseDocument = _client.SendRequest(CreateDeleteItemRequest(itemsToRemoveFromOrder), communicationPortType, swallowPortTimeoutException: true);
                IsDeviceConfiguredToShowLineItems(responseDocument);
            }
        }

        /// <summary>
        /// Sends SESSION/FINISH on the primary port and expects Success.
        /// </summary>
        protected override PaymentDeviceResult EndSessionInternal(IDictionary<string, object> propertyBag)
        {
            var communicationPortType = CommunicationPortType.Primary;

            var document = CreateFinishRequest();
            var responseDocument = _client.SendRequest(document, communicationPortType);
            return ProcessResponse(responseDocument);
        }

        /// <summary>
        /// Draws four random bytes from the cryptographic generator, reads them as a uint and
        /// reduces it modulo 9999. For example, 100000 gives 100000 − 9 × 9999... more exactly
        /// 100000 − 99990 = 10, which CreateRegisterRequest later sends as "0010".
        /// </summary>
        private ushort GenerateEntryCode()
        {
            var randomBytes = new byte[4];
            using (var randomNumberGenerator = RandomNumberGenerator.Create())
            {
                randomNumberGenerator.GetBytes(randomBytes);
            }
            return (ushort)(BitConverter.ToUInt32(randomBytes, 0) % EntryCodeMaxValue);
        }

        /// <summary>
        /// Null or empty media gives None, and so does any unlisted brand; the switch compares the
        /// upper-cased value.
        /// </summary>
        private CardType GetCardTypeByPaymentMedia(string paymentMedia)
        {
            if (string.IsNullOrEmpty(paymentMedia))
            {
                return CardType.None;
            }

            CardType cardType;
            switch (paymentMedia.ToUpper())
            {
                case PaymentMedia.AmericanExpress:  cardType = CardType.AmericanExpress;           break;
                case PaymentMedia.Discover:         cardType = CardType.Discover;       break;
                // UNIONPAY falls through and is reported as Discover.
                case PaymentMedia.Unionpay:    
                case PaymentMedia.Discover2:        cardType = CardType.Discover;       break;
                case PaymentMedia.EBT:              cardType = CardType.EBT;            break;
                case PaymentMedia.enRoute:          cardType = CardType.EnRoute;       break;
                case PaymentMedia.JCB:              cardType = CardType.JCB;            break;
                case PaymentMedia.MasterCard:
                case PaymentMedia.MasterCard2:      cardType = CardType.MasterCard;     break;
                case PaymentMedia.Visa:             cardType = CardType.Visa;           break;
                case PaymentMedia.Diners:           cardType = CardType.Diners;    break;
                default:                            cardType = CardType.None;           break;
            }

            return cardType;
        }

        /// <summary>
        /// Returns true only when CUST_QUESTION_DATA is exactly "YES". A null document or root
        /// returns false at once; a missing element raises an exception inside the try, which is
        /// logged and also gives false.
        /// </summary>
        private bool GetCustomerAnswer(XDocument document)
        {
            var answer = false;
            if (document?.Root == null)
            {
                return answer;
            }
            try
            {
                string retValue = document.Root.Element(ElementName.Cust_Question_Data).Value;
                if (retValue == "YES")
                {
                    answer = true;
                }

                return answer;

            }
            catch (Exception exception)
            {
                Logger.LogInformation(exception, "Verifone - Could not parse customer question response.");
                return false;
            }
        }

        /// <summary>
        /// Prompts for an email address and packs CustomerEmailAddress only when the reply matches
        /// Success; on failure the result carries only the terminal's error fields.
        /// </summary>
        public override PaymentDeviceResult GetCustomerEmailAddress(IDictionary<string, object> propertyBag)
        {
            var document = CreateEmailCaptureRequest();
            var responseDocument = _client.SendRequest(document);

            var result = ProcessResponse(responseDocument);
            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                ProcessEmailCaptureResponse(responseDocument, result);
            }

            return result;
        }

        /// <summary>
        /// The phone number is captured with the loyalty prompt, and LOYALTY_DATA is packed as
        /// CustomerPhoneNumber only on success.
        /// </summary>
        public override PaymentDeviceResult GetCustomerPhoneNumber(IDictionary<string, object> propertyBag)
        {
            var document = CreateLoyaltyCaptureRequest();
            var responseDocument = _client.SendRequest(document);
            var result = ProcessResponse(responseDocument);

            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                ProcessLoyaltyCaptureResponse(responseDocument, result);
            }
            return result;
        }

        /// <summary>
        /// Returns MMYY only for a month from 1 to 12, so month 3 with year 27 gives "0327"; month
        /// 0 or 13 gives null. D2 pads a year of 5 to "05".
        /// </summary>
        private string GetExpirationDate(byte expirationMonth, byte expirationYear)
        {
            string expirationDate = null;
            if (expirationMonth >= 1 && expirationMonth <= 12)
            {
                expirationDate = expirationMonth.ToString("D2") + expirationYear.ToString("D2");
            }

            return expirationDate;
        }

        /// <summary>
        /// Virtual, so a subclass can supply the counter, MAC and label without going through the
        /// registry helper.
        /// </summary>
        protected virtual MessageAuthenticationTuple GetMessageAuthenticationTuple()
        {
            return _verifoneRegistryHelper.GetMessageAuthenticationTuple();
        }

        /// <summary>
        /// Null, empty or unlisted text gives None; ReconcileCardTypePaymentType may later turn
        /// None into Credit when a card brand is known.
        /// </summary>
        private static PaymentDevicePaymentType GetPaymentDevicePaymentTypeByPaymentTypeText(string paymentTypeText)
        {
            if (string.IsNullOrEmpty(paymentTypeText))
            {
                return PaymentDevicePaymentType.None;
            }

            PaymentDevicePaymentType paymentType;
            switch (paymentTypeText.ToUpper())
            {
                case PaymentType.Credit:    paymentType = PaymentDevicePaymentType.Credit;      break;
                case PaymentType.Debit:     paymentType = PaymentDevicePaymentType.Debit;       break;
                case PaymentType.Ebt:       paymentType = PaymentDevicePaymentType.Ebt;         break;
                case PaymentType.Gift:      paymentType = PaymentDevicePaymentType.Gift;        break;
                default:                    paymentType = PaymentDevicePaymentType.None;        break;
            }

            return paymentType;
        }

        /// <summary>
        /// Builds one ReceiptData per RECEIPT element at any depth, collecting its TEXTLINE values
        /// in order. Receipts without text lines are skipped, and a null document yields an empty
        /// list.
        /// </summary>
        private List<ReceiptData> GetPrintData(XDocument document)
        {
            var receiptDataList = new List<ReceiptData>();
            if (document?.Root == null)
            {
                return receiptDataList;
            }

            foreach (var receipt in document.Root.Descendants(ElementName.Receipt))
            {
                var receiptData = new ReceiptData();
                foreach (var textline in receipt.Descendants(ElementName.TextLine))
                {
                    receiptData.TextLines.Add(textline.Value);
                }

                if (receiptData.TextLines.Count > 0)
                {
                    receiptDataList.Add(receiptData);
                }
            }

            return receiptDataList;
        }

        /// <summary>
        /// Any result code other than CommandNotSupported or UnsupportedOperation, failures
        /// included, counts as support. Those two codes also set the instance flag permanently,
        /// which turns off later uploads.
        /// </summary>
        private bool IsDeviceConfiguredToShowLineItems(XDocument document)
        {
            var resultCode = GetElementValue<int>(document, ElementName.ResultCode);
            if (resultCode == ResultCode.CommandNotSupported || resultCode == ResultCode.UnsupportedOperation)
            {
                _deviceIsNotConfiguredToDisplayLineItems = true;
                return false;
            }

            return true;
        }

        private bool IsDeviceRegistered()
        {
            return _verifoneRegistryHelper.IsDeviceRegistered();
        }

        private bool IsRegistered()
        {
            return _verifoneRegistryHelper.IsDeviceRegistered();
        }

        private XDocument LastTransaction()
        {
            var requestDocument = CreateLastTransactionRequest();
            return _client.SendRequest(requestDocument);
        }

        /// <summary>
        /// Packs the adjust reply: approved amount, authorization code, balance, brand, payment
        /// type (None becomes Credit when a brand is known), tip and CTROUTD as the transaction
        /// number.
        /// </summary>
        private void ProcessAdjustResponse(XDocument document, PaymentDeviceResult result)
        {
            var approvedAmount = GetElementValue<decimal>(document, ElementName.ApprovedAmount);
            var authorizationCode = GetElementValue<string>(document, ElementName.AuthorizationCode);
            var availableBalance = GetElementValue<decimal>(document, ElementName.AvailableBalance);
            var paymentMedia = GetElementValue<string>(document, ElementName.PaymentMedia);
            var paymentTypeText = GetElementValue<string>(document, ElementName.PaymentType);
            var tipAmount = GetElementValue<decimal>(document, ElementName.TipAmount);
            var clientTransactionIdentifier = GetElementValue<uint>(document, ElementName.ClientTransactionIdentifier);

            var cardType = GetCardTypeByPaymentMedia(paymentMedia);
            var paymentType = GetPaymentDevicePaymentTypeByPaymentTypeText(paymentTypeText);
            paymentType = ReconcileCardTypePaymentType(cardType, paymentType);

            var packager = new PaymentDevicePackager(result.ResultData);
            packager.Pack(PaymentDeviceField.AmountApproved, approvedAmount)
                    .Pack(PaymentDeviceField.AuthorizationCode, authorizationCode)
                    .Pack(PaymentDeviceField.AvailableBalance, availableBalance)
                    .Pack(PaymentDeviceField.CardType, cardType)
                    .Pack(PaymentDeviceField.PaymentType, paymentType)
                    .Pack(PaymentDeviceField.TipAmount, tipAmount)
                    .Pack(PaymentDeviceField.TransactionNumber, clientTransactionIdentifier);
        }

        /// <summary>
        /// Maps a capture reply into the result. When the brand is missing it falls back to the
        /// card number, it marks an additional tender without a recognised card as Gift, decodes
        /// the base64 signature, and flags store-and-forward replies through IsSAF.
        /// </summary>
        private void ProcessCaptureResponse(XDocument document, PaymentDeviceResult result, bool checkTransactionAmount = false)
        {
            var accountNumber = GetElementValue<string>(document, ElementName.AccountNumber);
            var approvedAmount = GetElementValue<decimal>(document, ElementName.ApprovedAmount);
            var authorizationCode = GetElementValue<string>(document, ElementName.AuthorizationCode);
            var availableBalance = GetElementValue<decimal>(document, ElementName.AvailableBalance);
            var cardholder = GetElementValue<string>(document, ElementName.Cardholder);
            var cardToken = GetElementValue<string>(document, ElementName.CardToken);
            var clientTransactionIdentifier = GetElementValue<string>(document, ElementName.ClientTransactionIdentifier);
            var expirationMonth = GetElementValue<byte>(document, ElementName.ExpirationMonth);
            var expirationYear = GetElementValue<byte>(document, ElementName.ExpirationYear);
            var paymentMedia = GetElementValue<string>(document, ElementName.PaymentMedia);
            var paymentTypeText = GetElementValue<string>(document, ElementName.PaymentType);
            var resultText = GetElementValue<string>(document, ElementName.Result);
            var safNum = GetElementValue<string>(document, ElementName.SAF_NUM);
            var signatureDataText = GetElementValue<string>(document, ElementName.SignatureData);
            var signatureMimeType = GetElementValue<string>(document, ElementName.SignatureMimeType);
            var posTender1Data = GetElementValue<string>(document, ElementName.PosTender1Data);
            var tipAmount = GetElementValue<decimal>(document, ElementName.TipAmount);
            var transactionId = GetElementValue<uint>(document, ElementName.TransactionId);
            // The reason for ?? is that the entry is not written into the response xml if the AID value is empty/null in VeriFone's response.
            var AID = GetElementValue<string>(document, ElementName.AID) ?? ("");

            // With checkTransactionAmount set, an approved amount of zero is replaced by
            // TRANS_AMOUNT when that is non-zero, for example 0 and 25.00 gives 25.00.
            if (checkTransactionAmount)
            {
                var checkTransactionAmountParameter = GetElementValue<decimal>(document, ElementName.TransactionAmount);
                if (approvedAmount == decimal.Zero && checkTransactionAmountParameter != decimal.Zero)
                {
                    approvedAmount = checkTransactionAmountParameter;
                }
            }

            var cardType = GetCardTypeByPaymentMedia(paymentMedia);
            if (cardType == CardType.None)
            {
                // The account number is preferred; the POS tender data is used only when the
                // account number is null.
                var cardNumberToChecking = accountNumber ?? posTender1Data;
                // Track cards may return with track 2 at the end of the number, this should remove before checking card type
                var separatorIndex = cardNumberToChecking?.IndexOf("=") ?? -1;
                if (separatorIndex > 0)
                {
                    cardNumberToChecking = cardNumberToChecking.Substring(0, separatorIndex);
                }
                // Masked digits become zeros so that the number stays all digits, for example
                // "411111******1111" becomes "4111110000001111".
                var input = cardNumberToChecking?.Replace('*', '0');

                var cardTypeFromNumber = CardHelper.GetTypeFromNumber(input);

                if (cardTypeFromNumber != CardType.None)
                {
                    cardType = cardTypeFromNumber;
                }
            }
            var expirationDate = GetExpirationDate(expirationMonth, expirationYear);

            // The PAYMENT_TYPE text decides the type unless tender data is present and no card
            // type was found, in which case the payment is taken to be a gift card.
            var paymentType = string.IsNullOrWhiteSpace(posTender1Data) || cardType != CardType.None ? GetPaymentDevicePaymentTypeByPaymentTypeText(paymentTypeText) : PaymentDevicePaymentType.Gift;
            paymentType = ReconcileCardTypePaymentType(cardType, paymentType);

            // An empty signature gives null; a value that is not valid base64 throws
            // FormatException from Convert and leaves the method before anything is packed.
            var signatureData = string.IsNullOrWhiteSpace(signatureDataText) ? null : Convert.FromBase64String(signatureDataText);
            var packager = new PaymentDevicePackager(result.ResultData);
            packager.Pack(PaymentDeviceField.AccountNumber, accountNumber)
                    .Pack(PaymentDeviceField.AdditionalTender, posTender1Data)
                    .Pack(PaymentDeviceField.AmountApproved, approvedAmount)
                    .Pack(PaymentDeviceField.AuthorizationCode, authorizationCode)
                    .Pack(PaymentDeviceField.AvailableBalance, availableBalance)
                    .Pack(PaymentDeviceField.Cardholder, cardholder)
                    .Pack(PaymentDeviceField.CardToken, cardToken)
                    .Pack(PaymentDeviceField.ReferenceData, clientTransactionIdentifier)
                    .Pack(PaymentDeviceField.CardType, cardType)
                    .Pack(PaymentDeviceField.ExpirationDate, expirationDate)
                    .Pack(PaymentDeviceField.PaymentType, paymentType)
                    .Pack(PaymentDeviceField.DeviceResult, resultText)
                    .Pack(PaymentDeviceField.TipAmount, tipAmount)
                    .Pack(PaymentDeviceField.TransactionNumber, transactionId)
                    .Pack(PaymentDeviceField.SignatureData, signatureData)
                    .Pack(PaymentDeviceField.SignatureMimeType, signatureMimeType)
                    .Pack(PaymentDeviceField.EMVData, AID)
                    .PropertyBag
                    .Add("IsSAF", !String.IsNullOrEmpty(safNum));
        }

        private void ProcessCheckBalanceResponse(XDocument document, PaymentDeviceResult result)
        {
            ProcessGiftResponse(document, result);
        }

        /// <summary>
        /// Packs the refund reply. An approved amount of zero falls back to the amount requested,
        /// so a reply without APPROVED_AMOUNT still reports the refunded value.
        /// </summary>
        private void ProcessCreditResponse(XDocument document, PaymentDeviceResult result, decimal transactionAmount)
        {
            var accountNumber = GetElementValue<string>(document, ElementName.AccountNumber);
            var approvedAmount = GetElementValue<decimal>(document, ElementName.ApprovedAmount);
            var availableBalance = GetElementValue<decimal>(document, ElementName.AvailableBalance);
            var cardholder = GetElementValue<string>(document, ElementName.Cardholder);
            var expirationMonth = GetElementValue<byte>(document, ElementName.ExpirationMonth);
            var expirationYear = GetElementValue<byte>(document, ElementName.ExpirationYear);
            var paymentMedia = GetElementValue<string>(document, ElementName.PaymentMedia);
            var paymentTypeText = GetElementValue<string>(document, ElementName.PaymentType);
            var transactionId = GetElementValue<uint>(document, ElementName.TransactionId);

            var cardType = GetCardTypeByPaymentMedia(paymentMedia);
            var expirationDate = GetExpirationDate(expirationMonth, expirationYear);

            var paymentType = GetPaymentDevicePaymentTypeByPaymentTypeText(paymentTypeText);

            if (approvedAmount == decimal.Zero)
            {
                approvedAmount = transactionAmount;
            }

            paymentType = ReconcileCardTypePaymentType(cardType, paymentType);

            var packager = new PaymentDevicePackager(result.ResultData);
            packager.Pack(PaymentDeviceField.AccountNumber, accountNumber)
                    .Pack(PaymentDeviceField.AmountApproved, approvedAmount)
                    .Pack(PaymentDeviceField.AvailableBalance, availableBalance)
                    .Pack(PaymentDeviceField.Cardholder, cardholder)
                    .Pack(PaymentDeviceField.CardType, cardType)
                    .Pack(PaymentDeviceField.ExpirationDate, expirationDate)
                    .Pack(PaymentDeviceField.PaymentType, paymentType)
                    .Pack(PaymentDeviceField.TransactionNumber, transactionId);
        }

        private void ProcessEmailCaptureResponse(XDocument document, PaymentDeviceResult result)
        {
            var emailData = GetElementValue<string>(document, ElementName.EmailData);
            var packager = new PaymentDevicePackager(result.ResultData);
            packager.Pack(PaymentDeviceField.CustomerEmailAddress, emailData);
        }

        /// <summary>
        /// Packs the GET_CARD_DATA reply with its own result code, so the caller sees the
        /// terminal's code on success and on failure alike.
        /// </summary>
        private void ProcessGetCardData(XDocument document, PaymentDeviceResult result)
        {
            var accountNumber = GetElementValue<string>(document, ElementName.AccountNumber);
            var cardholder = GetElementValue<string>(document, ElementName.Cardholder);
            var cardTrack1 = GetElementValue<string>(document, ElementName.CardTrack1);
            var cardTrack2 = GetElementValue<string>(document, ElementName.CardTrack2);
            var expirationMonth = GetElementValue<byte>(document, ElementName.ExpirationMonth);
            var expirationYear = GetElementValue<byte>(document, ElementName.ExpirationYear);
            var resultCode = GetElementValue<int>(document, ElementName.ResultCode);


            var expirationDate = GetExpirationDate(expirationMonth, expirationYear);
            var packager = new PaymentDevicePackager(result.ResultData);
            
            packager.Pack(PaymentDeviceField.DeviceResultCode, resultCode)
                    .Pack(PaymentDeviceField.AccountNumber, accountNumber)
                    .Pack(PaymentDeviceField.Cardholder, cardholder)
                    .Pack(PaymentDeviceField.Track1Data, cardTrack1)
                    .Pack(PaymentDeviceField.Track2Data, cardTrack2)
                    .Pack(PaymentDeviceField.ExpirationDate, expirationDate);
        }
        /// <summary>
        /// An empty or null CVV leaves the result unchanged, so the CVV field is present only when
        /// digits were entered.
        /// </summary>
        private void ProcessCVVData(PaymentDeviceResult result, string cVV = "")
        {
            var packager = new PaymentDevicePackager(result.ResultData);
            if (!string.IsNullOrEmpty(cVV))
            {
                 packager.Pack(PaymentDeviceField.CVV, cVV);
            }           
        }

        /// <summary>
        /// Shared by gift operations: it packs the account number, authorization code, balance,
        /// payment type and CTROUTD, without any card-type reconciliation.
        /// </summary>
        private void ProcessGiftResponse(XDocument document, PaymentDeviceResult result)
        {
            var accountNumber = GetElementValue<string>(document, ElementName.AccountNumber);
            var authorizationCode = GetElementValue<string>(document, ElementName.AuthorizationCode);
            var availableBalance = GetElementValue<decimal>(document, ElementName.AvailableBalance);
            var paymentTypeText = GetElementValue<string>(document, ElementName.PaymentType);
            var transactionId = GetElementValue<uint>(document, ElementName.TransactionId);
            var paymentType = GetPaymentDevicePaymentTypeByPaymentTypeText(paymentTypeText);

            var packager = new PaymentDevicePackager(result.ResultData);
            packager.Pack(PaymentDeviceField.AccountNumber, accountNumber)
                    .Pack(PaymentDeviceField.AuthorizationCode, authorizationCode)
                    .Pack(PaymentDeviceField.AvailableBalance, availableBalance)
                    .Pack(PaymentDeviceField.PaymentType, paymentType)
                    .Pack(PaymentDeviceField.TransactionNumber, transactionId);
        }

        private void ProcessLoyaltyCaptureResponse(XDocument document, PaymentDeviceResult result)
        {
            var loyaltyData = GetElementValue<string>(document, ElementName.LoyaltyData);
            var packager = new PaymentDevicePackager(result.ResultData);
            packager.Pack(PaymentDeviceField.CustomerPhoneNumber, loyaltyData);
        }

        /// <summary>
        /// NUM_RECORDS_FOUND becomes RecordCount, which SummarizeBatch returns to the caller.
        /// </summary>
        private void ProcessPresettlementResponse(XDocument document, PaymentDeviceResult result)
        {
            var numberOfRecordsFound = GetElementValue<ulong>(document, ElementName.NumberOfRecordsFound);
            var packager = new PaymentDevicePackager(result.ResultData);
            packager.Pack(PaymentDeviceField.RecordCount, numberOfRecordsFound);
        }

        /// <summary>
        /// Packs the parsed receipts as PrintData; Refund calls this whether the refund passed or
        /// failed.
        /// </summary>
        private void ProcessPrintDataResponse(XDocument document, PaymentDeviceResult result)
        {
            var receiptDataList = GetPrintData(document);
            var packager = new PaymentDevicePackager(result.ResultData);
            packager.Pack(PaymentDeviceField.PrintData, receiptDataList);
        }

        /// <summary>
        /// Convenience overload for a single expected code, defaulting to Success; it never
        /// switches to STATUS_CODE.
        /// </summary>
        private PaymentDeviceResult ProcessResponse(XDocument document, int expectedResultCode = ResultCode.Success, Func<XDocument, bool> validationAction = null)
        {
            return ProcessResponse(document, new int[] { expectedResultCode }, validationAction);
        }
        /// <summary>
        /// The code checked is RESULT_CODE, or STATUS_CODE when checkStatusCode is set. Success
        /// needs both a listed code and passing validation, and returns an empty result. Any
        /// failure packs the response text, result, code and termination status: Busy or
        /// ExistingSession becomes Busy, the four communication codes become CommunicationError,
        /// Declined becomes CardDeclined, and everything else becomes Failure.
        /// </summary>
        private PaymentDeviceResult ProcessResponse(XDocument document, int[] expectedResultCodes, Func<XDocument, bool> validationAction = null, bool checkStatusCode = false)
        {
            var resultCode = GetElementValue<int>(document, ElementName.ResultCode);
            if (checkStatusCode)
            {
                resultCode = GetElementValue<int>(document, ElementName.StatusCode);
            }
            
            // A validation failure with an expected code still reaches the mapping below and
            // normally ends as Failure, since expected success codes are none of the mapped ones.
            var validationPassed = validationAction != null ? validationAction(document) : true;

            if (!expectedResultCodes.Contains(resultCode) || !validationPassed)
            {
                var responseText = GetElementValue<string>(document, ElementName.ResponseText);
                var result = GetElementValue<string>(document, ElementName.Result);
                var terminationStatusValue = GetElementValue<string>(document, ElementName.TerminationStatus);

                var resultData = new PaymentDevicePackager();
                resultData.Pack(PaymentDeviceField.AdditionalText, responseText);
                resultData.Pack(PaymentDeviceField.DeviceResult, result);
                resultData.Pack(PaymentDeviceField.DeviceResultCode, resultCode);
                resultData.Pack(PaymentDeviceField.DeviceTerminationStatus, terminationStatusValue);

                var paymentDeviceResultCode = PaymentDeviceResultCode.Failure;
                if (resultCode == ResultCode.Busy || resultCode == ResultCode.ExistingSession)
                {
                    paymentDeviceResultCode = PaymentDeviceResultCode.Busy;
                }
                else if (resultCode == ResultCode.CommunicationError_ResponseTimeout ||
                         resultCode == ResultCode.CommunicationError_ConnectionDisrupted ||
                         resultCode == ResultCode.CommunicationError_ConnectionTimeout ||
                         resultCode == ResultCode.CommunicationError_UnableToConnect)
                {
                    paymentDeviceResultCode = PaymentDeviceResultCode.CommunicationError;
                }
                else if (resultCode == ResultCode.Declined)
                {
                    paymentDeviceResultCode = PaymentDeviceResultCode.CardDeclined;
                }

                return new PaymentDeviceResult(paymentDeviceResultCode, resultData.PropertyBag);
            }
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        private void ProcessVoidResponse(XDocument document, PaymentDeviceResult result)
        {
            var approvedAmount = GetElementValue<decimal>(document, ElementName.ApprovedAmount);
            var authorizationCode = GetElementValue<string>(document, ElementName.AuthorizationCode);
            var availableBalance = GetElementValue<decimal>(document, ElementName.AvailableBalance);
            var paymentMedia = GetElementValue<string>(document, ElementName.PaymentMedia);
            var paymentTypeText = GetElementValue<string>(document, ElementName.PaymentType);
            var transactionId = GetElementValue<uint>(document, ElementName.TransactionId);

            var cardType = GetCardTypeByPaymentMedia(paymentMedia);
            var paymentType = GetPaymentDevicePaymentTypeByPaymentTypeText(paymentTypeText);
            paymentType = ReconcileCardTypePaymentType(cardType, paymentType);

            var packager = new PaymentDevicePackager(result.ResultData);
            packager.Pack(PaymentDeviceField.AmountApproved, approvedAmount)
                    .Pack(PaymentDeviceField.AuthorizationCode, authorizationCode)
                    .Pack(PaymentDeviceField.AvailableBalance, availableBalance)
                    .Pack(PaymentDeviceField.CardType, cardType)
                    .Pack(PaymentDeviceField.PaymentType, paymentType)
                    .Pack(PaymentDeviceField.TransactionNumber, transactionId);
        }

        private XDocument QueryForLastTransaction(PaymentDevice.Parameters parameters)
        {
            var lastTransactionDocument = LastTransaction();
            // Only the presence of a single STATUS_CODE element is tested here, not its value;
            // HandleLastTransactionTimeoutRetries judges the value later through ProcessResponse
            // with checkStatusCode.
            var resultCode = lastTransactionDocument.Root.Elements(ElementName.StatusCode).SingleOrDefault() != null;
            var invoice = GetElementValue<string>(lastTransactionDocument, ElementName.Invoice);

            var transactionAmount = GetElementValue<decimal>(lastTransactionDocument, ElementName.TransactionAmount);
            // The report counts as the transaction being retried only when all three hold: a
            // status is present, the invoice equals the six-digit form sent for the one stored
            // when the session started, and the amount is identical. A different invoice or amount
            // means the terminal's last transaction belongs to something else.
            var isLastTransaction = resultCode && long.TryParse(_invoiceNumber, out var storedInvoice) && OrderIdHelper.GetShort(storedInvoice).ToString().Right(6) == invoice && parameters.TransactionAmount == transactionAmount;
            if (isLastTransaction)
            {
                return lastTransactionDocument;
            }

            return null;
        }

        /// <summary>
        /// A known brand with no payment type is taken to be credit, so VISA with a blank
        /// PAYMENT_TYPE becomes Credit; an unknown brand leaves the type unchanged.
        /// </summary>
        private PaymentDevicePaymentType ReconcileCardTypePaymentType(CardType cardType, PaymentDevicePaymentType paymentType)
        {
            if (cardType != CardType.None && paymentType == PaymentDevicePaymentType.None)
            {
                paymentType = PaymentDevicePaymentType.Credit;
            }
            return paymentType;
        }

        /// <summary>
        /// Refunds need a payment type and an amount; debit also needs the original transaction id.
        /// The terminal's Captured or Approved counts as success, and receipts are packed on
        /// success and on failure.
        /// </summary>
        public override PaymentDeviceResult Refund(IDictionary<string, object> propertyBag)
        {
            var requiredFields = new[] { PaymentDeviceField.PaymentType, PaymentDeviceField.TransactionAmount };
            var unpackedParameters = UnpackParameters(propertyBag, requiredFields);
            if (unpackedParameters.PaymentType == PaymentDevicePaymentType.Debit)
            {
                const PaymentDeviceField extraField = PaymentDeviceField.TransactionId;
                var unpackedExtraParameters = UnpackParameters(propertyBag, extraField);
                unpackedParameters.TransactionId = unpackedExtraParameters.TransactionId;
            }
            var document = CreateCreditRequest(unpackedParameters.PaymentType, unpackedParameters.TransactionAmount, unpackedParameters.TransactionId);

            var responseDocument = _client.SendRequest(document);
            var result = ProcessResponse(responseDocument, new int[] { ResultCode.Captured, ResultCode.Approved });
            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                ProcessCreditResponse(responseDocument, result, unpackedParameters.TransactionAmount);
            }

            ProcessPrintDataResponse(responseDocument, result);

            return result;
        }

        /// <summary>
        /// After a successful REGISTER, TEST_MAC must also pass, so the returned result shows
        /// whether the newly stored key actually works.
        /// </summary>
        public override PaymentDeviceResult Register(IDictionary<string, object> propertyBag)
        {
            const PaymentDeviceField requiredFields = PaymentDeviceField.EntryCode;
            var unpackedParameters = UnpackParameters(propertyBag, requiredFields);

            var result = RegisterCore(unpackedParameters.EntryCode);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return result;
            }

            return TestMac();
        }

        /// <summary>
        /// Sends the provider's public key with the entry code. On success the reply's MAC_KEY is
        /// base64-decoded, decrypted by the same provider and saved with MAC_LABEL. The provider is
        /// disposed at the end, so the decryption must happen inside the using block.
        /// </summary>
        private PaymentDeviceResult RegisterCore(ushort entryCode)
        {
            using (var cryptographyProvider = new CryptographicServiceProvider())
            {
                var key = cryptographyProvider.GetPublicKey();
                var document = CreateRegisterRequest(entryCode, key);
                var responseDocument = _client.SendRequest(document);
                var result = ProcessResponse(responseDocument);

                if (result.ResultCode == PaymentDeviceResultCode.Success)
                {
                    var macKeyEncrypted = Convert.FromBase64String(GetElementValue<string>(responseDocument, ElementName.MacKey));
                    var macKey = cryptographyProvider.Decrypt(macKeyEncrypted);
                    var macLabel = GetElementValue<string>(responseDocument, ElementName.MacLabel);
                    _verifoneRegistryHelper.CreateAndSaveToRegistry(macKey, macLabel);
                }

                return result;
            }
        }
        /// <summary>
        /// Starts from CommunicationError and queries LAST_TRAN up to five times, waiting after
        /// each miss. On a match, the report's STATUS_CODE must be Captured or Approved, and the
        /// report replaces responseDocument for the caller to parse. If every query misses, the
        /// original document and the CommunicationError result come back.
        /// </summary>
        private XDocument HandleLastTransactionTimeoutRetries(PaymentDevice.Parameters unpackedParameters, XDocument responseDocument, out PaymentDeviceResult result)
        {
            var retryNo = 0;
            var isLastTransaction = false;
            result = new PaymentDeviceResult(PaymentDeviceResultCode.CommunicationError);
            while (retryNo < LAST_TRANSACTION_RETRY_LIMIT && !isLastTransaction)
            {
                retryNo++;
                LogInformation($"Last transaction attempt #{retryNo}");

                var lastTransactionXDoc = QueryForLastTransaction(unpackedParameters);
                if (lastTransactionXDoc != null)
                {
                    isLastTransaction = true;

                    result = ProcessResponse(lastTransactionXDoc, new int[] { ResultCode.Captured, ResultCode.Approved }, null, true);
                    responseDocument = lastTransactionXDoc;
                }
                else
                {
                    Wait();
                }
            }

            return responseDocument;
        }

        /// <summary>
        /// The presettlement report counts as successful only when its code equals Unknown. A
        /// terminal replying "COMMAND NOT SUPPORTED" is turned into success with RecordCount 0; any
        /// other failure is returned as it is.
        /// </summary>
        public override PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag)
        {
            var document = CreatePresettlementRequest();
            var responseDocument = _client.SendRequest(document);

            var result = ProcessResponse(responseDocument, ResultCode.Unknown);
            var responseText = GetElementValue<string>(responseDocument, ElementName.ResponseText);

            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                ProcessPresettlementResponse(responseDocument, result);
            }
            else if (string.Compare(responseText, CommandNotSupportedResponseTextValue, ignoreCase: true) == 0)
            {
                result = new PaymentDeviceResult(PaymentDeviceResultCode.Success);
                var packager = new PaymentDevicePackager(result.ResultData);
                packager.Pack(PaymentDeviceField.RecordCount, 0UL);
            }

            return result;
        }

        /// <summary>
        /// Sent on the primary port with port timeouts swallowed, so a timed-out test comes back
        /// through ProcessResponse as a result rather than as an exception.
        /// </summary>
        private PaymentDeviceResult TestMac()
        {
            var document = CreateTestMacRequest();
            var responseDocument = _client.SendRequest(document, CommunicationPortType.Primary,
                                                    swallowPortTimeoutException: true);
            return ProcessResponse(responseDocument);
        }

        /// <summary>
        /// The stored registration is deleted whatever the terminal answers, so the device counts
        /// as unregistered even when UNREGISTER fails.
        /// </summary>
        public override PaymentDeviceResult Unregister(IDictionary<string, object> propertyBag)
        {
            var document = CreateUnregisterRequest();
            var responseDocument = _client.SendRequest(document);
            var result = ProcessResponse(responseDocument);

            _verifoneRegistryHelper.Delete();
            return result;
        }

        /// <summary>
        /// Mirrors the order on the terminal's line display by sending only the differences from
        /// the last upload. Every path returns the same Success result, so the caller cannot tell
        /// whether anything was shown.
        /// </summary>
        public override PaymentDeviceResult UploadOrderDetails(IDictionary<string, object> propertyBag)
        {
            var deviceIsNotConfiguredResult = new PaymentDeviceResult(PaymentDeviceResultCode.Success);
            if (_deviceIsNotConfiguredToDisplayLineItems || !IsDeviceRegistered())
            {
                return deviceIsNotConfiguredResult;
            }

            var communicationPortType = CommunicationPortType.Primary;

            lock (_transactionLock)
            {
                var sendRequest = false;

                var requiredFields = new[] { PaymentDeviceField.SwipeAheadEnabled, PaymentDeviceField.OrderDetails };

                var unpackedRequirements = UnpackParameters(propertyBag, requiredFields);

                // A different order id discards the old baseline, clears the id map and ends the
                // session, so the upload below is handled as the first for a new order.
                if (OrderDetails != null && OrderDetails.OrderId != unpackedRequirements.OrderDetails.OrderId)
                {
                    OrderDetails = null;
                    _idManager.Clear();
                    EndSession(null, false);
                }
                
                // First upload of an order. An empty order sends nothing and leaves OrderDetails
                // null, so the next upload tries again.
                if (OrderDetails == null)
                {
                    if (unpackedRequirements.OrderDetails.LineItems.Count > 0)
                    {
                        if (!IsRegistered())
                        {
                            return deviceIsNotConfiguredResult;
                        }

                        var beginSessionPackager = new PaymentDevicePackager()
                                            .Pack(PaymentDeviceField.Invoice, unpackedRequirements.OrderDetails.OrderId.ToString())
                                            .Pack(PaymentDeviceField.SwipeAheadEnabled, unpackedRequirements.IsSwipeAheadEnabled && unpackedRequirements.OrderDetails.Total != decimal.Zero);
                        var requestParameters = beginSessionPackager.PropertyBag;
                        BeginSession(requestParameters);

                        var addItemsXDocument = CreateAddItemsRequest(unpackedRequirements.OrderDetails);
                        var addItemsResponseXDocument = _client.SendRequest(addItemsXDocument, communicationPortType, swallowPortTimeoutException: true);
                        if (!IsDeviceConfiguredToShowLineItems(addItemsResponseXDocument))
                        {
                            return deviceIsNotConfiguredResult;
                        }

                        var showItemsXDocument = CreateShowItemsRequest();
                        var showItemsResponseXDocument = _client.SendRequest(showItemsXDocument, communicationPortType, swallowPortTimeoutException: true);
                        if (!IsDeviceConfiguredToShowLineItems(showItemsResponseXDocument))
                        {
                            return deviceIsNotConfiguredResult;
                        }

                        // The order becomes the baseline only when neither ADD nor SHOW was
                        // rejected as unsupported.
                        OrderDetails = unpackedRequirements.OrderDetails;
                    }
                    return deviceIsNotConfiguredResult;
                }


                var currentLineItems = OrderDetails.LineItems;
                // Received items are keyed by id followed by item type, the same form the id
                // manager uses, for example "12T".
                var receivedLineItemsLookup = unpackedRequirements.OrderDetails.LineItems.ToDictionary(x => string.Format("{0}{1}", x.Id, x.OrderItemType), x => x);
                var lineItemsToRemoveFromVerifone = new List<IPaymentDeviceOrderItem>();

                // Iterates over a copy because changed items are removed from
                // OrderDetails.LineItems inside the loop.
                foreach (var currentLineItem in currentLineItems.ToList())
                {
                    var currentMenuItemAndModifiers = new List<IPaymentDeviceOrderItem>() { currentLineItem };
                    if (currentLineItem.SubItems != null)
                    {
                        currentMenuItemAndModifiers.AddRange(currentLineItem.SubItems.Traverse(x => x.SubItems));
                    }

                    // Concatenating Id and OrderItemType yields the same text as the string.Format
                    // key above, so a top-level item finds its received counterpart.
                    if (receivedLineItemsLookup.TryGetValue(currentLineItem.Id.ToString() + currentLineItem.OrderItemType, out var matchingReceivedLineItem))
                    {
                        var matchingReceivedLineItemsLookup = new Dictionary<int, IPaymentDeviceOrderItem> { { matchingReceivedLineItem.Id, matchingReceivedLineItem } };

                        if (matchingReceivedLineItem.SubItems != null)
                        {
                            matchingReceivedLineItemsLookup.AddRange(matchingReceivedLineItem.SubItems.Traverse(x => x.SubItems).ToDictionary(x => x.Id, x => x));
                        }

                        // A top-level item counts as unchanged only when its group (the item plus
                        // all nested modifiers) has the same size on both sides and every member
                        // matches by Id on quantity, unit price, extended price and description.
                        // For example, a modifier whose quantity goes from 1 to 2 makes the whole
                        // group count as changed.
                        if (matchingReceivedLineItemsLookup.Count == currentMenuItemAndModifiers.Count &&
                            currentMenuItemAndModifiers.All(x => matchingReceivedLineItemsLookup.TryGetValue(x.Id, out var found) &&
                                found.Quantity == x.Quantity &&
                                found.UnitPrice == x.UnitPrice &&
                                found.ExtendedPrice == x.ExtendedPrice &&
                                found.Description == x.Description))
                        {
                            continue;
                        }
                    }

                    // A changed or missing item is removed from the terminal and from the baseline
                    // together with all its modifiers, so a changed group is re-added in full
                    // below.
                    lineItemsToRemoveFromVerifone.AddRange(currentMenuItemAndModifiers);
                    OrderDetails.LineItems.Remove(currentLineItem);
                }

                if (lineItemsToRemoveFromVerifone.Count > 0)
                {
                    DeleteOrderLineItems(lineItemsToRemoveFromVerifone);
                    sendRequest = true;
                }

                // currentLineItems is the same list as OrderDetails.LineItems and no longer holds
                // the removed items, so changed items and new ones alike land in
                // line_items_to_add. Matching here uses Id only.
                var existingLineItemsThatMatchToReceivedLookup = currentLineItems.ToDictionary(x => x.Id, x => x);
                var line_items_to_add = new List<IPaymentDeviceOrderItem>(unpackedRequirements.OrderDetails.LineItems.Where(x => !existingLineItemsThatMatchToReceivedLookup.ContainsKey(x.Id)));

                // The added items carry the received totals, so the terminal's running totals are
                // updated by the same ADD.
                var itemsToAdd = new PaymentDeviceOrderDetails(unpackedRequirements.OrderDetails.OrderId,
                                                                line_items_to_add,
                                                                unpackedRequirements.OrderDetails.Subtotal,
                                                                unpackedRequirements.OrderDetails.TaxTotal,
                                                                unpackedRequirements.OrderDetails.Total);
                if (itemsToAdd.LineItems.Count > 0)
                {
                    _client.SendRequest(CreateAddItemsRequest(itemsToAdd), communicationPortType, swallowPortTimeoutException: true);
                    sendRequest = true;
                }

                // With no removals and no additions, only a change in tax or subtotal sends
                // OVERRIDE; a change in the total alone sends nothing extra.
                if (!sendRequest)
                {
                    var totalsRequireUpdating = OrderDetails.TaxTotal != unpackedRequirements.OrderDetails.TaxTotal || OrderDetails.Subtotal != unpackedRequirements.OrderDetails.Subtotal;
                    if (totalsRequireUpdating)
                    {
                        var overrideLineItemResponse = _client.SendRequest(CreateUpdateTotalsRequest(unpackedRequirements.OrderDetails), communicationPortType, swallowPortTimeoutException: true);

                        if (!IsDeviceConfiguredToShowLineItems(overrideLineItemResponse))
                        {
                            return deviceIsNotConfiguredResult;
                        }
                    }
                }

                // SHOW is sent on every pass that reaches here, and the received order becomes the
                // baseline for the next comparison.
                _client.SendRequest(CreateShowItemsRequest(), communicationPortType, swallowPortTimeoutException: true);
                OrderDetails = unpackedRequirements.OrderDetails;
            }

            return deviceIsNotConfiguredResult;
        }

        /// <summary>
        /// For a registered device, TEST_MAC decides the outcome. A Busy reply forces the session
        /// closed and retries once. The test result is returned unless the terminal says the MAC
        /// label is unknown or the device is unregistered; in that case, or when nothing is
        /// registered, a fresh entry code is returned with the Registration code for the caller to
        /// pass to Register.
        /// </summary>
        public override PaymentDeviceResult VerifyRegistration(IDictionary<string, object> propertyBag)
        {
            if (IsRegistered())
            {
                var testMacResult = TestMac();
                if (testMacResult.ResultCode == PaymentDeviceResultCode.Busy)
                {
                    base.EndSession(null, forceEndSession: true);
                    testMacResult = TestMac();
                }

                // Also returns when the failure carries no device result code, since without a
                // code the method cannot tell that the registration has been lost.
                if (testMacResult.ResultCode == PaymentDeviceResultCode.Busy ||
                    testMacResult.ResultCode == PaymentDeviceResultCode.Success ||
                    !testMacResult.ResultData.ContainsKey(PaymentDeviceField.DeviceResultCode.ToString()))
                {
                    return testMacResult;
                }

                var unpackedParameters = new PaymentDevicePackager(testMacResult.ResultData).Unpack<int>(PaymentDeviceField.DeviceResultCode);
                if (unpackedParameters != ResultCode.MacLabelNotFound && unpackedParameters != ResultCode.Unregistered)
                {
                    return testMacResult;
                }
            }

            var entryCode = GenerateEntryCode();

            var resultData = new PaymentDevicePackager()
                                    .Pack(PaymentDeviceField.EntryCode, entryCode).PropertyBag;

            return new PaymentDeviceResult(PaymentDeviceResultCode.Registration, resultData);
        }
        /// <summary>
        /// Virtual, so a subclass can shorten or skip the five-second pause between
        /// last-transaction queries.
        /// </summary>
        protected virtual void Wait()
        {
            System.Threading.Thread.Sleep(RETRY_INTERVAL);
        }

        /// <summary>
        /// Runs the balance check inside a short session opened with invoice "0" and swipe-ahead
        /// off. The session is ended before the reply is judged, and Captured, Approved or
        /// Completed all count as success.
        /// </summary>
        public PaymentDeviceResult GiftCardCheckBalance(IDictionary<string, object> propertyBag)
        {
            var requiredFields = new[] { PaymentDeviceField.AccountNumber, PaymentDeviceField.UseManualEntry };
            var unpackedParameters = UnpackParameters(propertyBag, requiredFields);

            var beginSessionResult = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.Invoice, "0")
                .Pack(PaymentDeviceField.SwipeAheadEnabled, false);
            base.BeginSession(beginSessionResult.PropertyBag);

            var requestDocument = CreateGiftCardBalanceRequest(unpackedParameters.AccountNumber, unpackedParameters.UseManualEntry);
            var parameters = new PaymentDevicePackager();
            var responseDocument = _client.SendRequest(requestDocument);
            base.EndSession(parameters.PropertyBag, forceEndSession: false);
            var result = ProcessResponse(responseDocument, new int[] { ResultCode.Captured, ResultCode.Approved, ResultCode.Completed });
            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                ProcessCheckBalanceResponse(responseDocument, result);
            }

            return result;
        }

        public PaymentDeviceResult GiftCardVoid(IDictionary<string, object> propertyBag)
        {
            // Gift card voids reuse the general Void path with the same property bag.
            return Void(propertyBag);
        }

        /// <summary>
        /// Flags that choose which authentication elements CreateRequest writes; All combines all
        /// three, while UNREGISTER uses MacLabel alone and REGISTER uses None.
        /// </summary>
        [Flags]
        private enum CommonElements
        {
            None = 0,
            Counter = 1,
            Mac = 2,
            MacLabel = 4,
            All = Counter | Mac | MacLabel
        }
    }
}
