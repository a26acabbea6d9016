/*
 * Adapts the POS payment-device contract to a FreedomPay terminal reached through a hardware
 * client. Initialize is expected to run before any request, because it sets the connection mode,
 * the lane id and the feature flags that later branches and request URIs read. UploadOrderDetails
 * starts a new session through the base BeginSession when there is no tranCookie or the order id
 * has changed. ForceNewSessionForNewInvoice sends beginTrans and keeps the returned cookie and
 * order, and EndSessionInternal sends endTrans and clears them. Tip prompting turns a device
 * choice into a percentage of the charge, and failed decisions or card-type mismatches become
 * error results that carry receipt text.
 */
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Resources;
using Syrator.Hardware.PaymentDevice.FreedomPay.Properties;
using Syrator.Hardware.PaymentDevice.FreedomPay.Structures;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Polly;
using Pos.Groups;
using Pos.Ordering;
using Pos.State;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    public partial class FreedomPayPaymentDevice : Core.PaymentDevice, IGiftCardPaymentDevice, IPaymentDevice
    {
        #region  Member Declarations

        /// <summary>
        /// Version string sent as ClientEnvironment on every request this class builds; it is fixed
        /// at construction.
        /// </summary>
        private readonly string _clientEnvironment;
        private readonly IFreedomPayPaymentDeviceHardwareClient _client;
        private readonly GroupSettings _groupSettings;
        private readonly FreedomPayPaymentDeviceManager _manager;
        private readonly IFreedomPayLogger _freedomPayLogger;

        /// <summary>
        /// Retry policy, either injected or built in the constructor; nothing in the methods shown
        /// here executes it.
        /// </summary>
        private readonly ISyncPolicy _policy;
        /// <summary>
        /// The order last passed to UploadOrderDetails or ForceNewSessionForNewInvoice. The tip
        /// flow changes its Total and uploads it again, and EndSessionInternal clears it together
        /// with the cookie.
        /// </summary>
        public IPaymentDeviceOrderDetails OrderDetails;
        /// <summary>
        /// Session token from beginTrans. When it is empty, the next UploadOrderDetails begins a
        /// new session instead of updating the display.
        /// </summary>
        private string _tranCookie;
        /// <summary>
        /// Order id of the open session. UploadOrderDetails compares it with the incoming order to
        /// decide whether a new session is needed.
        /// </summary>
        private string _currentOrderId;
        private bool _promptForTip;
        private bool _showLineItems;
        /// <summary>
        /// Set only in wireless mode, where it is inserted twice into each request path. Otherwise
        /// it is null and the plain "/poi/..." paths are used.
        /// </summary>
        private string _laneId;

        /// <summary>
        /// These two values are filled only by Initialize, from the ParPaymentEnabled and
        /// ParPaymentChainCode settings.
        /// </summary>
        private bool _parPaymentEnabled;
        private string _parPaymentChainCode;

        private bool _wirelessEnabled;
        #endregion

        #region  Constructors

        public FreedomPayPaymentDevice(ILoggerFactory loggerFactory,
                                       IFreedomPayPaymentDeviceHardwareClient client,
                                       ISyncPolicy policy = null) : base(loggerFactory.CreateLogger<FreedomPayPaymentDevice>())
        {
            // A Polly retry policy is built when none is injected. It handles any exception and
            // allows three retries with a fixed two-second wait, so one call can make up to four
            // attempts. Each retry logs "Attempt: n/3".
            _client = client;
            // EncodeOrderIds is true, so OrderIdHelper in CaptureCardData turns the numeric order
            // id into an encoded invoice number rather than using the plain digits.
            _groupSettings = new GroupSettings { EncodeOrderIds = true };
            _manager = new FreedomPayPaymentDeviceManager(this, loggerFactory.CreateLogger<FreedomPayPaymentDeviceManager>());

            var assembly = Assembly.GetExecutingAssembly();
            // Only the first three version components are sent, for example "Syrator POS: 1.2.3".
            _clientEnvironment = $"Syrator POS: {assembly.GetName().Version.ToString(3)}";
            _freedomPayLogger = new FreedomPayLogger(loggerFactory.CreateLogger<FreedomPayPaymentDevice>());

            // The retry count of 3 and the "/3" in the log message are separate literals, so
            // changing one does not change the other.
            _policy = policy ?? Policy
                .Handle<Exception>()
                .WaitAndRetry(3, i => TimeSpan.FromSeconds(2), (exception, timeSpan, retryCount, context) =>
                {
                    _freedomPayLogger?.LogInformation($"Attempt: {retryCount}/{3}");
                });

        }
        /// <summary>
        /// Convenience constructor that builds the default hardware client with its own logger and
        /// keeps the default retry policy.
        /// </summary>
        public FreedomPayPaymentDevice(ILoggerFactory loggerFactory) : this(loggerFactory, new FreedomPayPaymentDeviceHardwareClient(loggerFactory.CreateLogger<FreedomPayPaymentDeviceHardwareClient>()))
        { }

        #endregion

        #region  Property Overrides

        /// <summary>
        /// Declared explicitly for IPaymentDevice only, so it is visible through the interface and
        /// not on the class itself.
        /// </summary>
        PaymentDeviceFlowType IPaymentDevice.FlowType => PaymentDeviceFlowType.New;
        public override bool IsAdjustBaseAmountSupported => false;
        public override bool IsAdjustTipAmountSupported => false;
        public override bool IsCancelSupported => false;
        public override bool IsDraftRequired => false;
        public override bool IsGetCustomerEmailAddressSupported => false;
        public override bool IsGetCustomerPhoneNumberSupported => false;
        /// <summary>
        /// A payment amount is required. None of the adjust, cancel or customer-contact features
        /// are offered, and the matching methods below throw NotSupportedException.
        /// </summary>
        public override bool IsPaymentAmountRequired => true;
        public override bool IsRefundPaymentTypeRequired => false;
        public override bool IsSalePaymentTypeRequired => false;
        public override IPaymentDeviceManager Manager => _manager;

        #endregion

        #region  Method Overrides

        public override string ExtractEMVData(Syrator.NameValuePairs emvData)
        {
            // Starts as an empty string, so any failure, including a null emvData that throws on
            // GetValue, ends in an empty return.
            var emvTags = "";
            try
            {
                var aidString = emvData.GetValue(PaymentDeviceField.EMVData.ToString()) ?? "";

                // \w* stops at the first character that is not a letter, digit or underscore. For
                // example, "Mode: X AID: ABC123 TVR: 00" captures "ABC123", and the method returns
                // "AID: ABC123".
                var aid = Regex.Match(aidString, @"AID: (\w*)");
                if (aid.Success)
                {
                    emvTags = aid.Groups[1].Value;
                }
            }
            catch (Exception exc)
            {
                Logger.LogError(exc, "Error while extracting FreedomPay EMVData.");
            }

            // A missing AID and an empty capture both return "", never the bare text "AID: ".
            return string.IsNullOrEmpty(emvTags) ? "" : "AID: " + emvTags;
        }

        /*
         * ForceNewSessionForNewInvoice begins a new transaction on the FreedomPay device for the order and keeps its tranCookie
         */
        protected override PaymentDeviceResult ForceNewSessionForNewInvoice(IDictionary<string, object> propertyBag)
        {
            // Kept outside the try block so the catch can tag its log entry with the order id, if
            // one was read.
            var orderId = "";
            try
            {
                var parameterTypes = new PaymentDeviceField[] { PaymentDeviceField.OrderDetails };
                // Without OrderDetails in the bag, no beginTrans is sent and the method still
                // reports Success.
                if (propertyBag.ContainsKey(PaymentDeviceField.OrderDetails.ToString()))
                {
                    var parameters = UnpackParameters(propertyBag, parameterTypes);
                    orderId = parameters.OrderDetails.OrderId.ToString();

                    var request = new FreedomPayBeginTransRequest(parameters.OrderDetails) { ClientEnvironment = _clientEnvironment };
                    // Build URI according to the device connection type. 
                    var uri = _wirelessEnabled ? $"/wsid/{_laneId}/lane/{_laneId}/poi/beginTrans" : "/poi/beginTrans";
                    // In wireless mode with lane "7", the path is "/wsid/7/lane/7/poi/beginTrans".
                    FreedomPayBeginTransResponse response = _client.ProcessRequest<FreedomPayBeginTransRequest, FreedomPayBeginTransResponse>(request, uri, orderId);
                    if (response != null)
                    {
                        // The cookie and order details are replaced only on a non-null response.
                        // The order id on the next line is recorded either way.
                        _tranCookie = response.tranCookie;
                        OrderDetails = parameters.OrderDetails;
                    }
                    _currentOrderId = orderId;
                }
            }
            catch (Exception exc)
            {
                _freedomPayLogger?.LogError(orderId, "BeginTransRequest Error", exc);
                // Any failure, including unpacking the parameters, is logged and reported as Error
                // with no property bag.
                return new PaymentDeviceResult(PaymentDeviceResultCode.Error, null, null);
            }
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        public override PaymentDeviceResult CancelGetCustomerInformation(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceResult CaptureCardData(IDictionary<string, object> propertyBag)
        {
            var orderId = "";
            try
            {
                // A missing or non-numeric OrderId makes long.Parse throw. The catch then turns
                // that into the generic TransactionError result.
                propertyBag.TryGetValue("OrderId", out var orderIdValue);
                orderId = orderIdValue?.ToString() ?? "";
                var invoiceNumber = OrderIdHelper.ToString(long.Parse(orderId), _groupSettings);
                // The reference is the order id followed by a tick count, so repeated card reads
                // for one order get different codes.
                var merchantReferenceCode = GenerateUniqueReferenceCode(orderId);
                var request = new FreedomPayCaptureCardDataRequest
                {
                    ClientEnvironment = _clientEnvironment,
                    RequestType = "CardRead",
                    MerchantReferenceCode = merchantReferenceCode,
                    InvoiceNumber = invoiceNumber,
                    LaneId = _laneId
                };

                var response = _client.ProcessRequest<FreedomPayCaptureCardDataRequest, FreedomPayCaptureCardDataResponse>(request, "", orderId);
                // "A" is the only decision treated as approval. Anything else goes through
                // ProcessFailedRequest, which reports Success with no data unless the decision is
                // E, F or R.
                if (response.Decision != "A")
                {
                    return ProcessFailedRequest(response.Decision, response);
                }

                // The payment type is always packed as Gift, whatever card was read, and the full
                // raw response is passed on as EMVData.
                var result = new PaymentDevicePackager()
                    .Pack(PaymentDeviceField.TransactionAmount, response.ApprovedAmount)
                    .Pack(PaymentDeviceField.Track1Data, response.Track1)
                    .Pack(PaymentDeviceField.Track2Data, response.Track2)
                    .Pack(PaymentDeviceField.CardReadType, response.EntryMode)
                    .Pack(PaymentDeviceField.PaymentType, PaymentDevicePaymentType.Gift)
                    .Pack(PaymentDeviceField.EMVData, response.RawResponse)
                    .PropertyBag;

                return new PaymentDeviceResult(PaymentDeviceResultCode.Success, result, null);
            }
            catch (Exception exc)
            {
                _freedomPayLogger?.LogError(orderId, "Capture Card Data Error", exc);
                // The exception is logged, and the caller only gets the TransactionError message
                // with zeroed amount fields.
                return PackPaymentDeviceResultError(Messages.TransactionError);
            }
        }

        public override PaymentDeviceResult CloseBatch(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        /*
         * EndSessionInternal ends the current transaction session with FreedomPay requests server. We clear the orderdetails and the current tranCookie
         * since their validity depends on the current session. New sessions are forced when a new OrderId is encountered.
         */
        protected override PaymentDeviceResult EndSessionInternal(IDictionary<string, object> propertyBag)
        {
            var request = new FreedomPayEndSessionRequest { ClientEnvironment = _clientEnvironment };
            // endTrans is sent only while a cookie exists. Its response is ignored, and an
            // exception from the client is not caught here.
            if (!string.IsNullOrEmpty(_tranCookie))
            {
                var uri = _wirelessEnabled ? $"/wsid/{_laneId}/lane/{_laneId}/poi/endTrans" : "/poi/endTrans";
                _client.ProcessRequest<FreedomPayEndSessionRequest, FreedomPayEndSessionResponse>(request, uri, "");
                _tranCookie = null;
                OrderDetails = null;
            }
            // The order id is cleared even when no session was open, so the next upload for any
            // order begins a fresh session.
            _currentOrderId = null;
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        /*
         * GenerateUniqueReferenceCode ensures the reference code sent with each request will be unique
         */
        private string GenerateUniqueReferenceCode(string baseOrderId = "")
        {
            // Fixed reference point for the tick count. Ticks are 100-nanosecond units, so calls
            // made a moment apart still produce different suffixes.
            var startData = new DateTime(2020, 1, 1);
            // Uses local time, so the value follows the machine's clock and any clock change.
            TimeSpan timeSpan = DateTime.Now - startData;
            return $"{baseOrderId}{timeSpan.Ticks}";
        }

        /*
         * GetSyratorPaymentType maps the card type text to Syrator PaymentType
         */
        private PaymentDevicePaymentType GetSyratorPaymentType(string cardTypeText)
        {
            if (string.IsNullOrEmpty(cardTypeText)) return PaymentDevicePaymentType.None;

            // Matching ignores case, so "Credit" and "CREDIT" both map to Credit.
            // GetFreedomPayCardType below produces the same three strings in the other direction.
            switch (cardTypeText.ToLower())
            {
                case "credit": return PaymentDevicePaymentType.Credit;
                case "debit": return PaymentDevicePaymentType.Debit;
                case "gc": return PaymentDevicePaymentType.Gift;
                default: return PaymentDevicePaymentType.None;
            }
        }

        /*
         * GetCardTypeByIssuerName maps the issuer name to SyratorPOS CardType
         */
        private CardType GetCardTypeByIssuerName(string issuerName)
        {
            if (string.IsNullOrEmpty(issuerName))
            {
                return CardType.Unknown;
            }

            // Upper-casing makes "Visa" and "visa" both match VISA.
            switch (issuerName.ToUpper())
            {
                case "AMEX":
                    return CardType.AmericanExpress;
                case "DINERSCLUB":
                    return CardType.DinersClub;
                // CHINAUNIONPAY falls through to the DISCOVER case, so both issuers map to
                // CardType.Discover.
                case "CHINAUNIONPAY":
                case "DISCOVER":
                    return CardType.Discover;
                case "JCB":
                    return CardType.JCB;
                case "MASTERCARD":
                    return CardType.Mastercard;
                case "VISA":
                    return CardType.Visa;
                default:
                    return CardType.Unknown;
            }
        }

        /*
         * GetFreedomPayCardType maps the SyratorPOS PaymentType to FreedomPay CardType
         */
        internal string GetFreedomPayCardType(PaymentDevicePaymentType paymentType)
        {
            switch (paymentType)
            {
                case PaymentDevicePaymentType.Credit: return "credit";
                case PaymentDevicePaymentType.Debit: return "debit";
                case PaymentDevicePaymentType.Gift: return "gc";
                // Any other payment type becomes "", which GetSyratorPaymentType maps back to
                // None.
                default: return "";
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

        /*
         * Initialize reads the connection and feature settings and initializes the hardware client with them.
         */
        public override PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag)
        {
            // Cloud
            propertyBag.TryGetValue("Hostname", out var hostName);
            // Hostname and Port are read here but not checked. A missing Port makes the (ushort)
            // unboxing below throw, and Initialize does not catch it.
            propertyBag.TryGetValue("Port", out var port);
            // Syrator
            propertyBag.TryGetValue("PromptForTip", out var promptForTip);
            propertyBag.TryGetValue("SecondaryPort", out var secondaryPort);
            propertyBag.TryGetValue("Timeout", out var timeout);
            propertyBag.TryGetValue("ShowLineItems", out var showLineItems);
            propertyBag.TryGetValue("RegisterNumber", out var registerNumberObject);
            propertyBag.TryGetValue("ParPaymentEnabled", out var parPaymentEnabled);
            propertyBag.TryGetValue("ParPaymentChainCode", out var parPaymentChainCode);
            propertyBag.TryGetValue("WirelessEnabled", out var wirelessEnabled);

            // Only a missing SecondaryPort is rejected, and it is rejected before any field or the
            // client is changed.
            if (secondaryPort == null)
            {
                return new PaymentDeviceResult(PaymentDeviceResultCode.Error, null, null);
            }

            // These casts accept a boxed bool or null. A missing flag becomes false, but a value
            // of another type throws InvalidCastException.
            _wirelessEnabled = (bool?)wirelessEnabled ?? false;
            /*
             * For wireless scenario, the device lane id is simply its register number.
             * For standard, no lane id is used.
             */
            _laneId = _wirelessEnabled ? Convert.ToString(registerNumberObject) : null;
            // Timeout may be absent and is passed on as a null int?.
            _client.Initialize((string)hostName, (ushort)port, (ushort)secondaryPort, (int?)timeout, _laneId);
            _promptForTip = (bool?)promptForTip ?? false;
            _showLineItems = (bool?)showLineItems ?? false;

            _parPaymentEnabled = (bool?)parPaymentEnabled ?? false;
            // Convert.ToString returns an empty string for a missing chain code, not null.
            _parPaymentChainCode = Convert.ToString(parPaymentChainCode);
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        /// <summary>
        /// Does no device work and always reports Success.
        /// </summary>
        public PaymentDeviceResult InitializePinPad()
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        /*
         * PackPaymentDeviceResultError packages the error message to include in the PaymentDeviceResult. Error is used in the event of exceptions.
         */
        private PaymentDeviceResult PackPaymentDeviceResultError(string message)
        {
            // Keeps the caller's message as receipt text, blanks the status and response text, and
            // reports a zero amount so no money is recorded for the failed call.
            var result = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.ReceiptText, message)
                .Pack(PaymentDeviceField.StatusCode, "")
                .Pack(PaymentDeviceField.ResponseText, "")
                .Pack(PaymentDeviceField.TransactionAmount, (decimal)0)
                .PropertyBag;
            return new PaymentDeviceResult(PaymentDeviceResultCode.Error, result, null);
        }

        /*
        * ProcessCardTypeMismatch reverses a payment made with the wrong card type and reports the mismatch.
        */
        private PaymentDeviceResult ProcessCardTypeMismatch(IDictionary<string, object> propertyBag, Core.PaymentDevice.Parameters parameters, FreedomPayBaseResponse response)
        {
            // The result starts with zeroed fields, and each case below adds the receipt text that
            // matches how its reversal went.
            var result = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.StatusCode, "")
                .Pack(PaymentDeviceField.ResponseText, "")
                .Pack(PaymentDeviceField.TransactionAmount, (decimal)0);
            PaymentDeviceResult reversedResult = null;

            // Copies the original payment's identifiers into a new bag so the reversal methods can
            // locate that payment.
            var voidRequest = new PaymentDevicePackager()
                            .Pack(PaymentDeviceField.MerchantAccountId, parameters.MerchantId)
                            .Pack(PaymentDeviceField.AuthorizationCode, parameters.AuthorizationCode)
                            .Pack(PaymentDeviceField.IsRefund, parameters.IsRefund)
                            .Pack(PaymentDeviceField.PaymentType, parameters.PaymentType)
                            .Pack(PaymentDeviceField.TerminalId, parameters.TerminalId);
            propertyBag.TryGetValue("OrderId", out var orderIdValue);
            var orderId = orderIdValue?.ToString() ?? "";
            // Add throws if the key is already present. The bag is new and holds only packed
            // fields, so these keys are added once here.
            voidRequest.PropertyBag.Add("OrderId", orderId);
            voidRequest.PropertyBag.Add("RequestId", response.RequestId);
            voidRequest.PropertyBag.Add("RegisterNumber", null);
            // The card type must match exactly in lower case. Unlike GetSyratorPaymentType, there
            // is no ToLower here.
            switch (response.CardType)
            {
                case "credit":
                    _freedomPayLogger?.LogInformation(" - Card Type Mismatch - Credit card will be voided.", orderId);
                    reversedResult = Void(voidRequest.PropertyBag);
                    if (HasReversalFailed(reversedResult))
                    {
                        result.Pack(PaymentDeviceField.ReceiptText, Resources.CreditVoidFailedOnInvalidUseOfTender);
                        _freedomPayLogger?.LogInformation(" - Card Type Mismatch - Credit card void failed.", orderId);
                    }
                    else
                    {
                        result.Pack(PaymentDeviceField.ReceiptText, Resources.CreditCardTypeMismatch);
                    }
                    break;
                case "debit":
                    // A debit payment is reversed by a refund of the approved amount, not by a
                    // void, so only this case adds RefundAmount.
                    voidRequest.Pack(PaymentDeviceField.RefundAmount, response.ApprovedAmount);
                    _freedomPayLogger?.LogInformation(" - Card Type Mismatch - Debit card will be voided.", orderId);
                    reversedResult = Refund(voidRequest.PropertyBag);
                    if (HasReversalFailed(reversedResult))
                    {
                        result.Pack(PaymentDeviceField.ReceiptText, Resources.DebitRefundFailedOnInvalidUseOfTender);
                        _freedomPayLogger?.LogInformation(" - Card Type Mismatch - Debit card refund failed.", orderId);
                    }
                    else
                    {
                        result.Pack(PaymentDeviceField.ReceiptText, Resources.DebitCardTypeMismatch);
                    }
                    break;
                case "gc":
                    _freedomPayLogger?.LogInformation(" - Card Type Mismatch - Gift card will be voided.", orderId);
                    reversedResult = GiftCardVoid(voidRequest.PropertyBag);
                    if (HasReversalFailed(reversedResult))
                    {
                        result.Pack(PaymentDeviceField.ReceiptText, Resources.GiftVoidFailedOnInvalidUseOfTender);
                        _freedomPayLogger?.LogInformation(" - Card Type Mismatch - Gift card void failed.", orderId);
                    }
                    else
                    {
                        result.Pack(PaymentDeviceField.ReceiptText, Resources.GiftCardTypeMismatch);
                    }
                    break;
                default:
                    // An unrecognised card type reverses nothing and returns null, so callers must
                    // handle a null result.
                    return null;
            }
            // The result is Error even when the reversal succeeded, because the original tender
            // was not accepted. The receipt text tells the two outcomes apart.
            return new PaymentDeviceResult(PaymentDeviceResultCode.Error, result.PropertyBag, null);
        }

        /// <summary>
        /// A null result from a reversal counts as failed, the same as any code other than Success.
        /// </summary>
        private bool HasReversalFailed(PaymentDeviceResult result) => result is null ? true : result.ResultCode != PaymentDeviceResultCode.Success;

        /*
         * ProcessFailedRequest creates the standard PaymentDeviceResult that is returned whenever FreedomPay does not return success.
         */
        private PaymentDeviceResult ProcessFailedRequest(string decision, FreedomPayBaseResponse response)
        {
            // Only decisions E, F and R produce an Error carrying the device's message, code and
            // amount. Any other value, including null, returns Success with no data.
            if (decision == "E" || decision == "F" || decision == "R")
            {
                // Falls back to a fixed resource text when the device sends no message.
                var statusMessage = response.Message ?? Resources.RequestFailedWithoutMessage;
                var returnValue = new PaymentDevicePackager()
                    .Pack(PaymentDeviceField.ReceiptText, statusMessage)
                    .Pack(PaymentDeviceField.StatusCode, response.ErrorCode)
                    .Pack(PaymentDeviceField.ResponseText, response.ReceiptText)
                    .Pack(PaymentDeviceField.TransactionAmount, response.ApprovedAmount)
                    .PropertyBag;
                return new PaymentDeviceResult(PaymentDeviceResultCode.Error, returnValue, null);
            }
            else
            {
                return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
            }
        }

        public override PaymentDeviceResult Register(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        /*
        * HydrateOrderItems deserializes order items received as XML into a list of Item.
        */
        private List<Item> HydrateOrderItems(string items)
        {
            // The input must be XML for a serialized List<Item>. Malformed input makes Deserialize
            // throw, and this method does not catch it.
            var serializer = new XmlSerializer(typeof(List<Item>));
            List<Item> xmlItems;
            using (TextReader reader = new StringReader(items))
            {
                xmlItems = (List<Item>)serializer.Deserialize(reader);
            }
            return xmlItems;
        }

        public FreedomPayFormEntryResponse ProcessFormEntryCallForPromptForTip(decimal chargeAmount, string orderId)
        {
            // ChargeAmount starts as the original amount, so every early return leaves the charge
            // unchanged and the tip unset.
            var response = new FreedomPayFormEntryResponse { ChargeAmount = chargeAmount };
            if (!_promptForTip)
            {
                return response;
            }

            // A charge of zero or less, or a missing order id, skips the device prompt.
            if (chargeAmount <= 0.00m || string.IsNullOrEmpty(orderId))
            {
                return response;
            }

            var request = new FreedomPayFormEntryRequest();

            // Build URI according to the device connection type. 
            var uri = _wirelessEnabled ? $"/wsid/{_laneId}/lane/{_laneId}/poi/formEntry" : "/poi/formEntry";
            response = _client.ProcessRequest<FreedomPayFormEntryRequest, FreedomPayFormEntryResponse>(request, uri, orderId);
            // DynamicPoiDecision takes priority, and Decision is used only when the dynamic one is
            // empty.
            var dynamicDecision = string.IsNullOrEmpty(response.DynamicPoiDecision) ? response.Decision : response.DynamicPoiDecision;
            if (dynamicDecision == "A")
            {
                var tipResponsesFormatted = ProcessFormEntryResponse(response);
                // Worked example: a charge of 40.00 and choice "2" give "0.18". TipAmount is
                // round(0.18 × 40.00, 2) = 7.20, and ChargeAmount becomes 47.20. The choice "D"
                // gives "Other", which does not parse, so no tip is set.
                if (decimal.TryParse(tipResponsesFormatted, out decimal tipDecimal))
                {
                    response.TipAmount = Math.Round(tipDecimal * chargeAmount, 2);
                }
                response.ChargeAmount = ProcessChargeAmountWithTipAmount(tipResponsesFormatted, chargeAmount);

                if (_showLineItems)
                {
                    // Writes the tipped total into the stored order before it is uploaded again.
                    // This relies on OrderDetails having been set by an earlier upload.
                    OrderDetails.Total = response.ChargeAmount;
                    var propertyBag = new PaymentDevicePackager()
                    .Pack(PaymentDeviceField.OrderDetails, OrderDetails)
                    .Pack(PaymentDeviceField.ForceRefresh, false)
                    .PropertyBag;
                    var uploadResult = UploadOrderDetails(propertyBag);
                    // A failed display refresh is only logged. The tip and charge already computed
                    // are still returned.
                    if (uploadResult.ResultCode != PaymentDeviceResultCode.Success)
                    {
                        _freedomPayLogger?.LogInformation("UploadOrderDetails failed within formEntry call", orderId);
                    }
                }
            }
            else
            {
                // When the choice is not approved, the charge in the device response is replaced
                // by the original amount.
                response.ChargeAmount = chargeAmount;
            }

            return response;
        }

        private decimal ProcessChargeAmountWithTipAmount(string tipSelected, decimal currentChargeAmount)
        {
            decimal tipAmount = 0.00m;
            // The selected value is a fraction of the charge. Rounding to two places happens
            // before it is added, so 0.15 of 33.33 adds 5.00, giving 38.33.
            if (!string.IsNullOrEmpty(tipSelected) && decimal.TryParse(tipSelected, out tipAmount))
            {
                tipAmount = currentChargeAmount + Math.Round(currentChargeAmount * tipAmount, 2);
            }
            // Anything that did not parse leaves tipAmount at zero, so the original charge is
            // returned unchanged.
            return tipAmount == 0.00m ? currentChargeAmount : tipAmount;
        }

        private string ProcessFormEntryResponse(FreedomPayFormEntryResponse formEntryResponse)
        {
            // List options to check from FreedomPayFormEntryResponse
            var tipSelected = new List<NameValuePair<string, string>>();
            // Device choice codes map to tip fractions. "D" maps to text that is not a number, and
            // "UserCancel" maps to a zero tip.
            tipSelected.Add(new NameValuePair<string, string>("1", "0.15"));
            tipSelected.Add(new NameValuePair<string, string>("2", "0.18"));
            tipSelected.Add(new NameValuePair<string, string>("3", "0.20"));
            tipSelected.Add(new NameValuePair<string, string>("D", "Other"));
            tipSelected.Add(new NameValuePair<string, string>("UserCancel", "0.00"));

            // The first exact, case-sensitive match on the response Data wins. Unknown or null
            // Data falls through to an empty string.
            foreach (var tip in tipSelected)
            {
                if (tip.Name == formEntryResponse.Data)
                {
                    return tip.Value;
                }
            }

            return string.Empty; // if empty it default to zero
        }

        public override PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        public override PaymentDeviceResult Unregister(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        /*
         * UploadOrderDetails called to produce an itemized list of the transaction on the FreedomPay device. A new session is begun
         * when none is open or the order has changed.
         */
        public override PaymentDeviceResult UploadOrderDetails(IDictionary<string, object> propertyBag)
        {
            // Starts as Success. Exceptions are only logged and leave it that way, so a failed
            // upload is reported as a failure only when the device returns a non-approved
            // decision.
            var result = new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
            var orderId = "";
            try
            {
                var parameterTypes = new[] { PaymentDeviceField.OrderDetails };
                var parameters = UnpackParameters(propertyBag, parameterTypes);
                orderId = parameters.OrderDetails.OrderId.ToString();
                // Stored before the session check so that a later tip prompt or forced refresh
                // works on this order.
                OrderDetails = parameters.OrderDetails;

                var sessionRefreshed = false;

                // A new session is started when no cookie is held or when the order differs from
                // the one the session was opened for.
                if (string.IsNullOrEmpty(_tranCookie) || _currentOrderId != orderId)
                {
                    base.BeginSession(propertyBag);
                    sessionRefreshed = true;
                }

                // On the call that opens a session, no updateDisplay is sent. Otherwise it is sent
                // only when showing line items is enabled.
                if (!sessionRefreshed && _showLineItems)
                {
                    var request = new FreedomPayUploadOrderDetailsRequest(parameters.OrderDetails)
                    {
                        ClientEnvironment = _clientEnvironment,
                        tranCookie = _tranCookie,
                        DisplayData =
                        {
                            ClearDisplay = true
                        }
                    };

                    // Build URI according to the device connection type.
                    var uri = _wirelessEnabled ? $"/wsid/{_laneId}/lane/{_laneId}/poi/updateDisplay" : "/poi/updateDisplay";
                    FreedomPayUploadOrderDetailsResponse response = _client?.ProcessRequest<FreedomPayUploadOrderDetailsRequest, FreedomPayUploadOrderDetailsResponse>(request, uri, orderId);

                    // A null response gives a null decision. That is logged here, but
                    // ProcessFailedRequest still returns Success for it.
                    var decision = string.IsNullOrEmpty(response?.DynamicPoiDecision) ? response?.Decision : response.DynamicPoiDecision;
                    if (decision != "A")
                    {
                        _freedomPayLogger?.LogInformation("UploadOrderDetails Error Initializing Session", orderId);
                        result = ProcessFailedRequest(decision, response);
                    }
                }
            }
            catch (Exception exc)
            {
                _freedomPayLogger?.LogError(orderId, "UploadOrderDetails Error", exc);
            }

            return result;
        }

        public override PaymentDeviceResult VerifyRegistration(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        public PaymentDeviceResult GiftCardVoid(IDictionary<string, object> propertyBag)
        {
            // Gift card voids go through the same Void path as other cards, with the same property
            // bag.
            return Void(propertyBag);
        }

        #endregion

        private void ForceRefreshUploadOrderDetails()
        {
            // Sends the stored order again through the normal upload path and ignores the result.
            // A changed order or a missing cookie makes that path begin a new session instead.
            if (_showLineItems)
            {
                var propertyBag = new Dictionary<string, object>
                {
                    { PaymentDeviceField.OrderDetails.ToString(), OrderDetails}
                };
                UploadOrderDetails(propertyBag);
            }
        }
    }
}
