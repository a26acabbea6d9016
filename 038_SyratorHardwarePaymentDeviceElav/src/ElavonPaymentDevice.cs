/*
 * Sends card and gift card transactions to a payment gateway through a network client and turns
 * the gateway replies into the host's payment result objects. Initialize(ILocationSettings,
 * IClientInterface) must run before any transaction, because it sets the client interface, the
 * terminal settings, the receipt generator and the network client that every operation uses. Each
 * operation builds a typed request from the shared chain, location, terminal and reporting ids and
 * sends it keyed by an order id. It then picks the matching reply, maps its gateway response code
 * to a PaymentDeviceResultCode and wraps the outcome with receipt text and additional data. Sale
 * stores a serialized inquiry in the order's "EXISTING_INQUIRY" data before sending, so a retried
 * sale or a cancel re-queries the gateway instead of starting a new charge. Refund and Void share
 * the order's "FAILED_TRANSACTION_REFERENCE" value so that a retry can reuse a reference number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Syrator.Integration.Settings;
using Microsoft.Extensions.Logging;

using System.Text.RegularExpressions;
using Syrator.Hardware.PaymentDevice.Core.Resources;
using Syrator.Hardware.PaymentDevice.Elavon.Properties;
using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
using Syrator.Services;
using Payment.Common;
using Pos.Groups;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Void = Syrator.Hardware.PaymentDevice.Elavon.RequestResponse.Void;
using System.Runtime.CompilerServices;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    /// <summary>
    /// The gift card interface is served by the typed Order overloads, which talk to the gateway;
    /// the property-bag gift card overloads and most property-bag device calls throw
    /// NotSupportedException.
    /// </summary>
    public class ElavonPaymentDevice : IPaymentDevice, IUnifiedPaymentDevice, IUnifiedGiftCardPaymentDevice, IInquireOnCancelPaymentDevice,
                                       ICleanupOnApplyPayment
    {
        /// <summary>
        /// Builds the NameValuePairs returned as additional data from a gateway reply, for credit
        /// replies and gift card replies separately.
        /// </summary>
        private IElavonAdditionalDataBuilder _additionalDataBuilder;
        /// <summary>
        /// Chain code copied from _settings in Initialize and passed into every request; it stays
        /// null until Initialize runs, as do _location, _terminalId and _reportingId.
        /// </summary>
        private string _chainCode;
        /// <summary>
        /// Host callback that supplies the current employee and persists order additional data. It
        /// is assigned only in Initialize, so any transaction called before Initialize throws and
        /// is caught as a TransactionError failure.
        /// </summary>
        private IClientInterface _clientInterface;
        /// <summary>
        /// Maps gateway response codes or messages to PaymentDeviceResultCode, maps payment types
        /// to transaction qualifiers and derives payment types from replies.
        /// </summary>
        private IElavonFieldsHelper _fieldsHelper;
        /// <summary>
        /// Converts request objects to and from the text kept under "EXISTING_INQUIRY" on an order.
        /// </summary>
        private readonly IElavonSerializer _serializer;
        /// <summary>
        /// Kept so that InitializeNetworkClient can hand it to the network client it creates.
        /// </summary>
        private readonly ILoggerFactory _loggerFactory;
        /// <summary>
        /// Created with EncodeOrderIds = true and read only by GetOrderIdLogPrefix, which puts the
        /// encoded form of an order id next to the raw id in log lines.
        /// </summary>
        private readonly GroupSettings _groupSetting;
        private string _location;
        /// <summary>
        /// Most log calls here go through _log?. and are skipped if no logger was given; the paths
        /// that use the Log property call it without that check.
        /// </summary>
        private ILogger _log;
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;
        /// <summary>
        /// Built in Initialize from the credit card option settings; it produces the receipt text
        /// attached to sale, refund and void results.
        /// </summary>
        private ElavonReceiptGenerator _receiptGenerator;
        private string _reportingId;
        /// <summary>
        /// Per-terminal device settings resolved in Initialize for the host's current terminal id;
        /// they supply the request ids, the settings Id and the client's address and port.
        /// </summary>
        private ElavonPaymentDeviceSettings _settings;
        private string _terminalId;
        /// <summary>
        /// Created by the virtual InitializeNetworkClient; because the field is internal and the
        /// method is virtual, a derived class or code in the same assembly can supply another
        /// client.
        /// </summary>
        internal IElavonNetworkClient _client;

        /// <summary>
        /// Chooses the failure message for a gift card reply. For NotApprovedCode it forces Failure
        /// and uses the gateway message, except that "Insufficient funds" becomes a balance
        /// question when a balance remains, or a zero-balance message when none does. Two other
        /// known codes keep the caller's result code with their own messages. Any other code, or a
        /// reply with no code, returns TransactionError with no additional data.
        /// </summary>
        private PaymentDeviceGiftCardResult GetGiftCardFailureMessageResult(GiftCardBaseRequestResponse response, PaymentDeviceResultCode resultCode,
                                                                            NameValuePairs additionalData, string printData = null)
        {
            int value;
            // TryParse fails on a null string, so a missing reply or a missing code field skips
            // straight to the generic TransactionError result.
            if (int.TryParse(response?.GetField(ElavonFields.GatewayResponseCode), out value))
            {
                if (value == ElavonFieldValues.NotApprovedCode)
                {
                    string message = response.GetField(ElavonFields.GatewayResponseMessage);
                    // Only this exact message text takes the balance path; any other not-approved
                    // message is passed through to the caller as it stands.
                    if (message == "Insufficient funds")
                    {
                        // A balance of 0.0 exactly falls to the zero-balance message. For example,
                        // a balance of 12.50 is formatted into the question text, and the extra
                        // true argument marks the result as carrying that question.
                        if (response.AccountBalance != 0.0m)
                        {
                            return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failure,
                                string.Format(Messages.GiftCardInsufficientBalanceQuestion, response.AccountBalance), true, additionalData, printData);
                        }
                        message = Messages.ZeroGiftCardBalance;
                    }
                    return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failure, message, additionalData, printData);
                }
                if (value == ElavonFieldValues.SlrBadCardType) { return new PaymentDeviceGiftCardResult(resultCode, Messages.IncorrectCardType, additionalData, printData); }
                if (value == ElavonFieldValues.SlrCancelKeyPressed) { return new PaymentDeviceGiftCardResult(resultCode, Messages.TransactionCancelled, additionalData, printData); }
            }
            // The additional data built by the caller is dropped here: null is passed even though
            // the caller already built it.
            return new PaymentDeviceGiftCardResult(resultCode, Messages.TransactionError, null, printData);
        }

        /// <summary>
        /// Shared result step for every typed gift card operation. It builds additional data before
        /// checking the outcome, so approved results and the known failure codes both carry it.
        /// Success returns an empty message.
        /// </summary>
        private PaymentDeviceGiftCardResult GetGiftTransactionResult(GiftCardBaseRequestResponse response, string printData = null)
        {
            // response?. passes null when no reply of the expected type came back; the fields
            // helper decides what a null code maps to.
            PaymentDeviceResultCode resultCode = _fieldsHelper.GetResultCode(response?.GatewayResponseCode);
            var additionalData = _additionalDataBuilder.GetAdditionalDataForGiftCard(response);

            if (resultCode != PaymentDeviceResultCode.Success)
            {
                return GetGiftCardFailureMessageResult(response, resultCode, additionalData, printData);
            }

            return new PaymentDeviceGiftCardResult(resultCode, string.Empty, additionalData, printData);
        }

        /// <summary>
        /// Every typed gift card method follows this shape: log entry, build a request with the
        /// order tax and the stored settings, send it keyed by the order id, take the first reply
        /// of the same type, then translate it. Any exception, including a null order when Tax is
        /// read, becomes a Failure with TransactionError.
        /// </summary>
        public PaymentDeviceGiftCardResult GiftCardCashOut(Order order, string accountNumber)
        {
            try
            {
                LogDebug(order?.Id.ToString(), "GiftCardCashOut");

                var request = new GiftCardCashOut(accountNumber,
                                                  order.Tax,
                                                  _terminalId,
                                                  _clientInterface.CurrentEmployee?.Id.ToString(),
                                                  _settings.Id,
                                                  _location,
                                                  _chainCode,
                                                  _reportingId);

                // OfType drops null entries and replies of other types; when none match,
                // FirstOrDefault gives null and the result step handles it as a missing reply.
                var response = _client.GetServerResponse(order.Id.ToString(), request).OfType<GiftCardCashOut>().FirstOrDefault();

                return GetGiftTransactionResult(response);
            }
            catch (Exception ex)
            {
                LogError(order?.Id.ToString(), Messages.TransactionError, ex);
                return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failure, Messages.TransactionError, null, null);
            }
        }

        public PaymentDeviceGiftCardResult GiftCardCheckBalance(Order order, string accountNumber)
        {
            try
            {
                LogDebug(order?.Id.ToString(), "GiftCardCheckBalance");

                // Same flow as cash out; the balance is read back from the reply by the additional
                // data builder and by the failure path's AccountBalance check.
                var request = new GiftCardBalanceInquiry(accountNumber,
                                                         order.Tax,
                                                         _terminalId,
                                                         _clientInterface.CurrentEmployee?.Id.ToString(),
                                                         _settings.Id,
                                                         _location,
                                                         _chainCode,
                                                         _reportingId);

                var response = _client.GetServerResponse(order.Id.ToString(), request).OfType<GiftCardBalanceInquiry>().FirstOrDefault();

                return GetGiftTransactionResult(response);
            }
            catch (Exception ex)
            {
                LogError(order?.Id.ToString(), Messages.TransactionError, ex);
                return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failure, Messages.TransactionError, null, null);
            }
        }

        public PaymentDeviceGiftCardResult GiftCardIssue(Order order, string accountNumber, decimal amount)
        {
            try
            {
                LogDebug(order?.Id.ToString(), "GiftCardIssue");

                // An issue request carries the amount to load onto the new card along with the
                // order tax.
                var request = new GiftCardIssue(accountNumber,
                                                amount,
                                                order.Tax,
                                                _terminalId,
                                                _clientInterface.CurrentEmployee?.Id.ToString(),
                                                _settings.Id,
                                                _location,
                                                _chainCode,
                                                _reportingId);

                var response = _client.GetServerResponse(order.Id.ToString(), request).OfType<GiftCardIssue>().FirstOrDefault();

                return GetGiftTransactionResult(response);
            }
            catch (Exception ex)
            {
                LogError(order?.Id.ToString(), Messages.TransactionError, ex);
                return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failure, Messages.TransactionError, null, null);
            }
        }

        /// <summary>
        /// A gift card refund is sent as a reload request with the order tax negated; for example,
        /// a tax of 1.20 is sent as -1.20. Unlike the other gift card methods it also prints a
        /// "REFUND" receipt.
        /// </summary>
        public PaymentDeviceGiftCardResult GiftCardRefund(Order order, string accountNumber, decimal amount)
        {
            try
            {
                LogDebug(order?.Id.ToString(), "GiftCardRefund");

                var request = new GiftCardReload(accountNumber,
                                                 amount,
                                                 order.Tax * -1,
                                                 _terminalId,
                                                 _clientInterface.CurrentEmployee?.Id.ToString(),
                                                 _settings.Id,
                                                 _location,
                                                 _chainCode,
                                                 _reportingId);

                // This call is keyed with an empty string instead of the order id, unlike the
                // sibling gift card methods.
                var response = _client.GetServerResponse("", request).OfType<GiftCardReload>().FirstOrDefault();

                PaymentDeviceResultCode resultCode = _fieldsHelper.GetResultCode(response?.GatewayResponseCode);

                // The receipt is printed whatever the outcome. When no reload reply came back, the
                // authorized amount printed is 0.00.
                string printData = _receiptGenerator.PrintReceipt("REFUND", response, amount, response?.AuthorizedAmount ?? 0.00m, resultCode);

                return GetGiftTransactionResult(response, printData);
            }
            catch (Exception ex)
            {
                LogError(order?.Id.ToString(), Messages.TransactionError, ex);
                return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failure, Messages.TransactionError, null, null);
            }
        }

        public PaymentDeviceGiftCardResult GiftCardReload(Order order, string accountNumber, decimal amount)
        {
            try
            {
                LogDebug(order?.Id.ToString(), "GiftCardReload");

                // Same request type as GiftCardRefund, but the tax goes in with its own sign and
                // no receipt is produced.
                var request = new GiftCardReload(accountNumber,
                                                 amount,
                                                 order.Tax,
                                                 _terminalId,
                                                 _clientInterface.CurrentEmployee?.Id.ToString(),
                                                 _settings.Id,
                                                 _location,
                                                 _chainCode,
                                                 _reportingId);

                var response = _client.GetServerResponse(order.Id.ToString(), request).OfType<GiftCardReload>().FirstOrDefault();

                return GetGiftTransactionResult(response);
            }
            catch (Exception ex)
            {
                LogError(order?.Id.ToString(), Messages.TransactionError, ex);
                return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failure, Messages.TransactionError, null, null);
            }
        }

        public PaymentDeviceGiftCardResult GiftCardSale(Order order, string accountNumber, decimal amount)
        {
            try
            {
                LogDebug(order?.Id.ToString(), "GiftCardSale");

                // The only typed gift card sale path. It prints a "SALE (GIFT)" receipt using the
                // reply's authorized amount, or 0.00 when there is no reply.
                var request = new GiftCardSale(accountNumber,
                                               amount,
                                               order.Tax,
                                               _terminalId,
                                               _clientInterface.CurrentEmployee?.Id.ToString(),
                                               _settings.Id,
                                               _location,
                                               _chainCode,
                                               _reportingId);

                var response = _client.GetServerResponse(order.Id.ToString(), request).OfType<GiftCardSale>().FirstOrDefault();

                PaymentDeviceResultCode resultCode = _fieldsHelper.GetResultCode(response?.GatewayResponseCode);

                string printData = _receiptGenerator.PrintReceipt("SALE (GIFT)", response, amount, response?.AuthorizedAmount ?? 0.00m, resultCode);

                return GetGiftTransactionResult(response, printData);
            }
            catch (Exception ex)
            {
                LogError(order?.Id.ToString(), Messages.TransactionError, ex);
                return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failure, Messages.TransactionError, null, null);
            }
        }

        public PaymentDeviceGiftCardResult GiftCardVoidIssue(Order order, string accountNumber, decimal transactionAmount, string transactionReferenceNumber)
        {
            try
            {
                LogDebug(order?.Id.ToString(), "GiftCardVoidIssue");

                // A void carries the reference number of the transaction it reverses, given by the
                // caller, along with that transaction's amount.
                var request = new GiftCardVoidIssue(accountNumber,
                                                    transactionAmount,
                                                    order.Tax,
                                                    transactionReferenceNumber,
                                                    _terminalId,
                                                    _clientInterface.CurrentEmployee?.Id.ToString(),
                                                    _settings.Id,
                                                    _location,
                                                    _chainCode,
                                                    _reportingId);

                var response = _client.GetServerResponse(order.Id.ToString(), request).OfType<GiftCardVoidIssue>().FirstOrDefault();

                return GetGiftTransactionResult(response);
            }
            catch (Exception ex)
            {
                LogError(order?.Id.ToString(), Messages.TransactionError, ex);
                return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failure, Messages.TransactionError, null, null);
            }
        }

        public PaymentDeviceGiftCardResult GiftCardVoidReload(Order order, string accountNumber, decimal transactionAmount, string transactionReferenceNumber)
        {
            try
            {
                LogDebug(order?.Id.ToString(), "GiftCardVoidReload");

                // Same void shape as GiftCardVoidIssue but for a reload; no receipt is produced.
                var request = new GiftCardVoidReload(accountNumber,
                                                     transactionAmount,
                                                     order.Tax,
                                                     transactionReferenceNumber,
                                                     _terminalId,
                                                     _clientInterface.CurrentEmployee?.Id.ToString(),
                                                     _settings.Id,
                                                     _location,
                                                     _chainCode,
                                                     _reportingId);

                var response = _client.GetServerResponse(order.Id.ToString(), request).OfType<GiftCardVoidReload>().FirstOrDefault();

                return GetGiftTransactionResult(response);
            }
            catch (Exception ex)
            {
                LogError(order?.Id.ToString(), Messages.TransactionError, ex);
                return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failure, Messages.TransactionError, null, null);
            }
        }

        public PaymentDeviceGiftCardResult GiftCardVoidSale(Order order, string accountNumber, decimal transactionAmount, string transactionReferenceNumber)
        {
            try
            {
                LogDebug(order?.Id.ToString(), "GiftCardVoidSale");

                // Also called by VoidUnexpectedGiftCardPayment to reverse a gift card charge that
                // arrived during a credit or debit sale; it prints a "VOID" receipt.
                var request = new GiftCardVoidSale(accountNumber,
                                                   transactionAmount,
                                                   order.Tax,
                                                   transactionReferenceNumber,
                                                   _terminalId,
                                                   _clientInterface.CurrentEmployee?.Id.ToString(),
                                                   _settings.Id,
                                                   _location,
                                                   _chainCode,
                                                   _reportingId);

                var response = _client.GetServerResponse(order.Id.ToString(), request).OfType<GiftCardVoidSale>().FirstOrDefault();

                PaymentDeviceResultCode resultCode = _fieldsHelper.GetResultCode(response?.GatewayResponseCode);

                string printData = _receiptGenerator.PrintReceipt("VOID", response, transactionAmount, response?.AuthorizedAmount ?? 0.00m, resultCode);

                return GetGiftTransactionResult(response, printData);
            }
            catch (Exception ex)
            {
                LogError(order?.Id.ToString(), Messages.TransactionError, ex);
                return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failure, Messages.TransactionError, null, null);
            }
        }

        /// <summary>
        /// The property-bag gift card overloads all throw; gift card work goes through the typed
        /// overloads above that take an Order.
        /// </summary>
        public PaymentDeviceResult GiftCardActivate(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult GiftCardAdjust(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult GiftCardCashOut(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult GiftCardCheckBalance(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult GiftCardRefund(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult GiftCardReload(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult GiftCardSale(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult GiftCardVoid(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Both adjust flags report true, and so does the payment amount flag.
        /// </summary>
        public bool IsAdjustBaseAmountSupported { get { return true; } }

        public bool IsAdjustTipAmountSupported { get { return true; } }

        /// <summary>
        /// This and the other getter-only auto properties below are never assigned in either
        /// constructor, so each stays false.
        /// </summary>
        public bool IsCancelSupported { get; }

        public bool IsDraftRequired { get; }

        public bool IsGetCustomerEmailAddressSupported { get; }

        public bool IsGetCustomerPhoneNumberSupported { get; }

        public bool IsPaymentAmountRequired { get { return true; } }

        public bool IsRefundPaymentTypeRequired { get; }

        public bool IsSalePaymentTypeRequired { get; }

        public bool IsSessionStarted { get; }

        /// <summary>
        /// Never assigned in either constructor, so it is null.
        /// </summary>
        public IPaymentDeviceManager Manager { get; }

        public PaymentDeviceFlowType FlowType { get { return PaymentDeviceFlowType.Legacy; } }

        // The payment types it sends a transaction qualifier for (ElavonFieldsHelper).
        public IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes { get { return new[] { PaymentDevicePaymentType.Credit, PaymentDevicePaymentType.Debit, PaymentDevicePaymentType.Gift }; } }

        public PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Session handling keeps no state: BeginSession, EndSession and the property-bag
        /// Initialize each return Success without sending anything.
        /// </summary>
        public PaymentDeviceResult BeginSession(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        public PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult CancelGetCustomerInformation(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets a card token without charging. It sends an AuthOnly request with zero amount and
        /// zero tax keyed by "0", takes the reply whose TransactionType is "01", and packs that
        /// reply's account token as the AccountNumber field.
        /// </summary>
        public PaymentDeviceResult CaptureCardData(IDictionary<string, object> propertyBag)
        {
            try
            {
                var request = new AuthOnly(_chainCode,
                                           _location,
                                           _terminalId,
                                           _reportingId,
                                           _clientInterface.CurrentEmployee?.Id.ToString(),
                                           _settings.Id,
                                           0m,
                                           0m,
                                           GetRestaurantIndustryFields(0m),
                                           "");

                // When no matching reply comes back, accountNumber is null, and the result below
                // is still Success with a null account number packed.
                string accountNumber = _client.GetServerResponse("0", request)
                                              .FirstOrDefault(x => x != null && x.TransactionType == "01")?.GetField(ElavonFields.AccountToken);

                var resultPropertyBag = new PaymentDevicePackager().Pack(PaymentDeviceField.AccountNumber, accountNumber).PropertyBag;

                return new PaymentDeviceResult(PaymentDeviceResultCode.Success, resultPropertyBag, null);
            }
            catch (Exception ex)
            {
                // Any exception during the request or packing becomes a Failure with no property
                // bag.
                Log.LogError(ex, "Error capturing card data. This could happen if the card number is not whitelisted.");
                return new PaymentDeviceResult(PaymentDeviceResultCode.Failure, null, null);
            }
        }

        public PaymentDeviceResult CloseBatch(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult EndSession(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        /// <summary>
        /// Pulls the application id out of the EMV data text in two steps. First it captures the
        /// word characters between ';' and the first "|AID:", then it finds that tag followed by
        /// ',' and captures the word characters after it. For example, "x;T1|AID:y;T1,ABC123"
        /// captures "T1", then "ABC123", and returns "AID: ABC123".
        /// </summary>
        public string ExtractEMVData(NameValuePairs emvData)
        {
            string applicationId = "";
            try
            {
                string data = emvData.GetValue(PaymentDeviceField.EmvData.ToString()) ?? "";
                // The lazy \w*? takes the shortest tag before "|AID:"; because \w matches only
                // letters, digits and underscore, the captured tag can be inserted into the second
                // pattern without escaping.
                Match tagMatch = Regex.Match(data, ";(\\w*?)\\|AID:");
                if (tagMatch.Success)
                {
                    // This searches the whole string, so the match is the first place where the
                    // tag is directly followed by a comma, not the place where "|AID:" was found.
                    Match applicationIdMatch = Regex.Match(data, tagMatch.Groups[1].Value + ",(\\w*)");
                    if (applicationIdMatch.Success)
                    {
                        applicationId = applicationIdMatch.Groups[1].Value;
                    }
                }
            }
            catch (Exception ex)
            {
                // A null emvData or any regex error is logged and swallowed, so the caller gets an
                // empty string.
                Log.LogError(ex, "Error while extracting Elavon EMVData.");
            }

            // An empty string means nothing was found; otherwise the id comes back with an "AID: "
            // prefix.
            return string.IsNullOrEmpty(applicationId) ? "" : "AID: " + applicationId;
        }

        public PaymentDeviceResult GetCustomerEmailAddress(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult GetCustomerPhoneNumber(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The property-bag Initialize is a no-op; the setup that transactions depend on is the
        /// Initialize(ILocationSettings, IClientInterface) overload.
        /// </summary>
        public PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, null, null);
        }

        public PaymentDeviceResult Refund(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult Register(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult Sale(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public void Terminate()
        {
        }

        public PaymentDeviceResult Unregister(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult UploadOrderDetails(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult VerifyRegistration(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult Void(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public ILogger Log { get { return _log; } }
        /// <summary>
        /// Default constructor. It builds the concrete helper objects, creates a typed logger from
        /// loggerFactory (so loggerFactory must not be null), and resolves the integration settings
        /// factory from the global service provider.
        /// </summary>
        public ElavonPaymentDevice(ILoggerFactory loggerFactory)
            : this(new ElavonAdditionalDataBuilder(), new ElavonFieldsHelper(), new ElavonSerializer(), loggerFactory,
                  loggerFactory.CreateLogger<ElavonPaymentDevice>(),
                  Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false))
        {
        }

        /// <summary>
        /// Injection constructor used by the default one. It only stores its dependencies; nothing
        /// that needs location settings is created until Initialize.
        /// </summary>
        public ElavonPaymentDevice(IElavonAdditionalDataBuilder additionalDataBuilder, IElavonFieldsHelper fieldsHelper,
                                   IElavonSerializer serializer, ILoggerFactory loggerFactory, ILogger<ElavonPaymentDevice> log,
                                   IIntegrationSettingsFactory integrationSettingsFactory)
        {
            _log = log;
            _integrationSettingsFactory = integrationSettingsFactory;
            _additionalDataBuilder = additionalDataBuilder;
            _fieldsHelper = fieldsHelper;
            _serializer = serializer;
            _loggerFactory = loggerFactory;
            _groupSetting = new GroupSettings { EncodeOrderIds = true };
        }

        /// <summary>
        /// Used by CanCancelOrder. It resends the stored inquiry and looks for a Sale reply. No
        /// Sale reply returns false, which blocks the cancel. An approved sale is voided using the
        /// amount, token, expiry, reference and user data from that reply: if the void fails it
        /// returns false, and if it succeeds the inquiry is cleared and it returns true. A sale
        /// that was not approved returns true and leaves the inquiry stored.
        /// </summary>
        private bool VoidExistingInquiryIfSuccessfulSale(Order order, BaseElavonRequestResponse request)
        {
            _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": Existing inquiry found when attempting to cancel order.");

            // Only a reply typed as Sale counts here; a reply of any other type, including
            // Inquiry, gives null.
            var inquiryResponse = _client.GetServerResponse(order.Id.ToString(), request).OfType<Sale>().FirstOrDefault();
            if (inquiryResponse == null)
            {
                _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": inquiryResponse is null, so returning false in VoidExistingInquiryIfSuccessfulSale");
                return false;
            }

            PaymentDeviceResultCode resultCode = _fieldsHelper.GetResultCode(inquiryResponse.GatewayResponseCode);

            if (resultCode == PaymentDeviceResultCode.Success)
            {
                PaymentType? paymentType;
                PaymentDevicePaymentType paymentDevicePaymentType;
                // Both payment types are derived from the reply; only the host PaymentType is
                // passed on to Void.
                _fieldsHelper.GetPaymentType(inquiryResponse, out paymentDevicePaymentType, out paymentType);

                // This is the public Void, so its own handling of FAILED_TRANSACTION_REFERENCE and
                // SAF_TOKEN applies to this internal void as well.
                if (Void(order,
                        paymentType,
                        inquiryResponse.GetFieldDecimal(ElavonFields.TransactionAmount),
                        inquiryResponse.GetField(ElavonFields.AccountToken),
                        inquiryResponse.GetField(ElavonFields.ExpirationDate),
                        inquiryResponse.GetField(ElavonFields.TransactionReferenceNumber),
                        inquiryResponse.GetField(ElavonFields.UserData)).ResultCode != PaymentDeviceResultCode.Success)
                {
                    _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": Void Result is NOT a success, so returning false in VoidExistingInquiryIfSuccessfulSale");
                    return false;
                }
                else
                {
                    _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": Void Result is a success in VoidExistingInquiryIfSuccessfulSale");
                }

                ClearExistingInquiry(order);
            }
            return true;
        }

        /// <summary>
        /// Removes the inquiry both through the host and from the in-memory order. Sale and
        /// CanCancelOrder read the order's copy while Sale writes through the host, so clearing
        /// only one copy could bring an old inquiry back.
        /// </summary>
        private void ClearExistingInquiry(Order order)
        {
            _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": Clearing Existing Inquiry");
            _clientInterface.ClearOrderAdditionalData(order.Id, "EXISTING_INQUIRY");
            order.ClearAdditionalDataValue("EXISTING_INQUIRY");
        }

        /// <summary>
        /// Keeps the stored reference after ordinary failures, so a retried Refund reuses it
        /// through SetTransactionReferenceNumber; only Success or TransactionExistsIssue removes
        /// it.
        /// </summary>
        private static void ClearTransactionReferenceNumber(Order order, PaymentDeviceResultCode resultCode)
        {
            if (resultCode == PaymentDeviceResultCode.TransactionExistsIssue || resultCode == PaymentDeviceResultCode.Success)
            {
                order.ClearAdditionalDataValue("FAILED_TRANSACTION_REFERENCE");
            }
        }

        /// <summary>
        /// Turns a reply's gateway response code into a user message, checking in order: duplicate,
        /// bad card type, SAF errors (the expired-card code plus the inclusive range from
        /// SAF_DbFull to SAF_InsertDBRecordError), then three cancel-style codes. A null reply, a
        /// code that cannot be parsed or any other code gives TransactionError.
        /// </summary>
        private string GetFailureMessage(BaseElavonRequestResponse response)
        {
            int value;
            if (int.TryParse(response?.GetField(ElavonFields.GatewayResponseCode), out value))
            {
                if (value == ElavonFieldValues.Duplicate) { return Resources.DuplicateTransaction; }
                if (value == ElavonFieldValues.SlrBadCardType) { return Messages.IncorrectCardType; }
                if (value == ElavonFieldValues.SAF_CardExpired || (value >= ElavonFieldValues.SAF_DbFull && value <= ElavonFieldValues.SAF_InsertDBRecordError)) { return Messages.ElavonSAFError; }
                if (value == ElavonFieldValues.SlrCancelKeyPressed || value == ElavonFieldValues.IccEmvProcessingError || value == ElavonFieldValues.IccEmvCanceledTrans) { return Messages.TransactionCancelled; }
            }
            return Messages.TransactionError;
        }

        /// <summary>
        /// Builds the log prefix "[raw==encoded]" from a numeric order id, with the encoding taken
        /// from OrderIdHelper and _groupSetting. A null, empty or non-numeric id, such as the ""
        /// sent by GiftCardRefund, gives an empty prefix.
        /// </summary>
        private string GetOrderIdLogPrefix(string orderIdString)
        {
            long orderIdLong;
            return !long.TryParse(orderIdString, out orderIdLong) ? string.Empty : "[" + orderIdString + "==" + OrderIdHelper.ToString(orderIdLong, _groupSetting) + "]";
        }

        /// <summary>
        /// Uses employee id 0 when the host has no current employee.
        /// </summary>
        private RestaurantIndustryFields GetRestaurantIndustryFields(decimal amount)
        {
            return new RestaurantIndustryFields(_clientInterface.CurrentEmployee?.Id ?? 0, amount);
        }

        private decimal GetSaleAuthorizedAmount(BaseElavonRequestResponse response, PaymentDeviceResultCode resultCode)
        {
            if (response != null)
            {
                return resultCode == PaymentDeviceResultCode.Success && response.GetField(ElavonFields.GatewayResponseMessage) == "*SLR STAND-IN."
                    ? response.GetFieldDecimal(ElavonFields.TransactionAmount)
                    : response.GetFieldDecimal(ElavonFields.AuthorizedAmount);
            }

            return 0.0m;
        }

        /// <summary>
        /// Must run before any transaction. _settings is assigned before InitializeNetworkClient
        /// because that method reads the address and port from it.
        /// </summary>
        public void Initialize(ILocationSettings settings, IClientInterface clientInterface)
        {
            _clientInterface = clientInterface;
            _receiptGenerator = new ElavonReceiptGenerator(_integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(settings));
            _settings = _integrationSettingsFactory.GetPaymentDeviceSettings<ElavonPaymentDeviceSettings>(settings, clientInterface.CurrentTerminalId);

            _chainCode = _settings.Chain;
            _location = _settings.Location;
            _terminalId = _settings.TerminalId;
            _reportingId = _settings.ReportingId;

            InitializeNetworkClient();
        }

        /// <summary>
        /// Reads Port.Value without checking it first, so the settings must provide a port.
        /// </summary>
        protected virtual void InitializeNetworkClient()
        {
            _client = new ElavonNetworkClient(_settings.TcpIpAddress, _settings.Port.Value, _loggerFactory);
        }

        /// <summary>
        /// CallerMemberName fills callerMethod with the calling method's name, for example "Sale",
        /// so each error line names the operation that failed.
        /// </summary>
        private void LogError(string orderId, string message, Exception ex, [CallerMemberName] string callerMethod = null)
        {
            string orderIdString = GetOrderIdLogPrefix(orderId);
            Log.LogError(ex, "Elavon error " + orderIdString + " - Unexpected error in " + callerMethod + ". " + Environment.NewLine + message + Environment.NewLine);
        }

        /// <summary>
        /// Card refund. It sends a Refund request with the order tax negated and the qualifier
        /// mapped from paymentType, then takes the reply whose TransactionType is "09". On failure
        /// it returns the mapped message and a receipt showing 0 authorized. On success it returns
        /// additional data plus a reference number, and a receipt showing the full amount as
        /// authorized.
        /// </summary>
        public PaymentDeviceRefundResult Refund(
            Order order,
            PaymentType? paymentType,
            decimal amount,
            bool useManualEntry)
        {
            try
            {
                LogDebug(order?.Id.ToString(), "Refund");

                var request = new Refund(_chainCode,
                                         _location,
                                         _terminalId,
                                         _reportingId,
                                         _clientInterface.CurrentEmployee?.Id.ToString(),
                                         _settings.Id,
                                         amount,
                                         -order.Tax,
                                         GetRestaurantIndustryFields(amount),
                                         _fieldsHelper.MapPaymentTypeToTransactionQualifier(paymentType));

                // Runs before sending: on a first attempt it stores this request's reference on
                // the order, and on a later attempt it replaces the request's reference with the
                // stored one.
                SetTransactionReferenceNumber(order, request);

                // The "as Refund" cast gives null if the first "09" reply is of another type;
                // GetResultCode then sees a null code.
                var response = _client.GetServerResponse(order.Id.ToString(), request)
                                      .FirstOrDefault(t => t != null && t.TransactionType == "09") as Refund;

                PaymentDeviceResultCode resultCode = _fieldsHelper.GetResultCode(response?.GatewayResponseCode);

                string printData = string.Empty;

                // Clears the stored reference on Success or TransactionExistsIssue, so the next
                // refund on this order starts with a new reference.
                ClearTransactionReferenceNumber(order, resultCode);

                if (resultCode != PaymentDeviceResultCode.Success)
                {
                    var failureMessage = GetFailureMessage(response);
                    printData = _receiptGenerator.PrintReceipt("REFUND", response, amount, 0.0m, resultCode);

                    return new PaymentDeviceRefundResult(resultCode, failureMessage, null, printData);
                }

                var additionalData = _additionalDataBuilder.GetAdditionalDataForCreditCard(response);
                // The reference number is read from field 109 of the reply, added on top of the
                // builder's credit card data.
                additionalData.Add(PaymentDeviceField.ReferenceNumber.ToString(), response?.GetField(109));

                printData = _receiptGenerator.PrintReceipt("REFUND", response, amount, amount, resultCode);

                return new PaymentDeviceRefundResult(resultCode, amount, additionalData, printData);
            }
            catch (Exception ex)
            {
                LogError(order?.Id.ToString(), Messages.TransactionError, ex);
                return new PaymentDeviceRefundResult(PaymentDeviceResultCode.Failure, Messages.TransactionError);
            }
        }

        /// <summary>
        /// Card sale. When the order already holds a stored inquiry, that inquiry is deserialized
        /// and resent instead of building a new sale. Otherwise a Sale is built, wrapped in an
        /// Inquiry, serialized and stored before anything is sent, so it is still on the order even
        /// if the send throws. Both paths go through ProcessRequest.
        /// </summary>
        public PaymentDeviceSaleResult Sale(
            Order order,
            PaymentType? paymentType,
            decimal amount,
            bool useManualEntry)
        {
            try
            {
                LogDebug(order?.Id.ToString(), "Sale");

                BaseElavonRequestResponse saleRequest;
                string existingInquiry = order.GetAdditionalDataValue("EXISTING_INQUIRY");

                if (existingInquiry != null)
                {
                    _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": Existing inquiry found during sale attempt.");

                    saleRequest = _serializer.Deserialize(existingInquiry + "\u0004").FirstOrDefault();
                }
                else
                {
                    saleRequest = new Sale(_chainCode,
                                           _location,
                                           _terminalId,
                                           _reportingId,
                                           _clientInterface.CurrentEmployee?.Id.ToString(),
                                           _settings.Id,
                                           amount,
                                           order.Tax,
                                           GetRestaurantIndustryFields(amount),
                                           _fieldsHelper.MapPaymentTypeToTransactionQualifier(paymentType));

                    string inquiryString = _serializer.Serialize(new Inquiry(saleRequest));

                    // Stores the serialized inquiry without its last two characters, so the
                    // serialized text must be at least two characters long or Substring throws.
                    _clientInterface.SetOrderAdditionalData(order.Id, "EXISTING_INQUIRY", inquiryString.Substring(0, inquiryString.Length - 2));
                }


                return ProcessRequest(order, paymentType, amount, useManualEntry, saleRequest);
            }
            catch (Exception ex)
            {
                LogError(order?.Id.ToString(), Messages.TransactionError, ex);
                return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Failure, Messages.TransactionError);
            }
        }

        /// <summary>
        /// Sends the request and resolves the outcome. A Sale reply sets or clears SAF_TOKEN and
        /// supplies the result code. With no Sale reply, a gift card sale reply is voided and
        /// reported as a failure. An Inquiry reply to a resent inquiry either restarts with a new
        /// sale on "NO RECORDS FOUND" or takes its result code from the gateway message. Anything
        /// else fails.
        /// </summary>
        private PaymentDeviceSaleResult ProcessRequest(Order order, PaymentType? paymentType, decimal amount, bool useManualEntry, BaseElavonRequestResponse request)
        {
            _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": Beginning logic in ProcessRequest");

            var response = _client.GetServerResponse(order.Id.ToString(), request);

            var saleResponse = response.OfType<Sale>().FirstOrDefault();
            Inquiry inquiryResponse = null;

            PaymentDeviceResultCode resultCode = _fieldsHelper.GetResultCode(saleResponse?.GatewayResponseCode);

            decimal saleAuthorizedAmount = GetSaleAuthorizedAmount(saleResponse, resultCode);

            // The receipt is printed from the Sale reply before branching, so on the gift card and
            // inquiry paths it is built from a null reply.
            string printData = _receiptGenerator.PrintReceipt("SALE", saleResponse, amount, saleAuthorizedAmount, resultCode);

            if (saleResponse == null)
            {
                _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": sale Response null in ProcessRequest");

                var giftCardSaleResponse = response.OfType<GiftCardSale>().FirstOrDefault();
                if (giftCardSaleResponse != null)
                {
                    _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": Gift payment has been made when a credit/debit payment was being expected.");
                    string failureMessage = VoidUnexpectedGiftCardPayment(order, giftCardSaleResponse);
                    return new PaymentDeviceSaleResult(PaymentDeviceResultCode.Failure, failureMessage, null, printData);
                }

                inquiryResponse = response.OfType<Inquiry>().FirstOrDefault();
                // request is Inquiry holds only when Sale resent a stored inquiry; a reply of type
                // Inquiry to a new Sale request falls to the failure branch below.
                if (inquiryResponse != null && request is Inquiry)
                {
                    if (inquiryResponse?.GatewayResponseMessage == "NO RECORDS FOUND")
                    {
                        _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": no records found in Inquiry Response in ProcessRequest");
                        ClearExistingInquiry(order);
                        // The inquiry was just cleared, so the nested Sale builds a new Sale
                        // request. That request is not an Inquiry, so this branch cannot be
                        // reached again, and the recursion is at most one level deep.
                        return Sale(order, paymentType, amount, useManualEntry);
                    }

                    // For an inquiry reply, the result code comes from the gateway message text,
                    // not from the numeric code.
                    resultCode = _fieldsHelper.GetResultCode(inquiryResponse?.GatewayResponseMessage);
                    _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": evaluating gateway response message \"" + inquiryResponse?.GatewayResponseMessage + "\" " + $"in inquiry response - {resultCode}");
                }
                else
                {
                    // Reached when no reply of a known type came back, or when an Inquiry reply
                    // answered a new Sale. The stored inquiry is left in place here, so the next
                    // Sale on this order resends it.
                    return GetFailureSaleResponse(order, inquiryResponse, resultCode, printData);
                }
            }
            else
            {
                _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": sale Response NOT null in ProcessRequest");
                // SAF_TOKEN is kept on the order because Void sends it with the void request.
                if (!saleResponse.SAFToken.IsNullOrEmpty())
                {
                    order.SetAdditionalDataValue("SAF_TOKEN", saleResponse.SAFToken);
                }
                else
                {
                    order.ClearAdditionalDataValue("SAF_TOKEN");
                }
            }


            if (resultCode != PaymentDeviceResultCode.Success)
            {
                _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": resultcode not Success in ProcessRequest");

                // A Duplicate code keeps the stored inquiry so the next attempt resends it. On the
                // inquiry path saleResponse is null, the comparison is always true, and the
                // inquiry is cleared.
                if (saleResponse?.GatewayResponseCode != ElavonFieldValues.Duplicate.ToString())
                {
                    _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": saleResponse not Duplicate in ProcessRequest");
                    ClearExistingInquiry(order);
                }

                return GetFailureSaleResponse(order, saleResponse, resultCode, printData);
            }

            // At this point either a Sale reply or an Inquiry reply carries the result. The
            // authorized amount is worked out from whichever reply carries it.
            var banknetResponse = saleResponse ?? (BaseElavonRequestResponse)inquiryResponse;

            // Here saleResponse or inquiryResponse is non-null, because every path where both are
            // null has already returned.
            return GetProcessedSaleResult(banknetResponse, resultCode, printData, GetSaleAuthorizedAmount(banknetResponse, resultCode));
        }

        /// <summary>
        /// Failure results carry only the message and the receipt, never additional data.
        /// </summary>
        private PaymentDeviceSaleResult GetFailureSaleResponse(Order order, BaseElavonRequestResponse response, PaymentDeviceResultCode resultCode, string printData)
        {
            string failureMessage = GetFailureMessage(response);
            _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": " + failureMessage);

            return new PaymentDeviceSaleResult(resultCode, failureMessage, null, printData);
        }

        /// <summary>
        /// Splits the authorized amount into sale and tip. For example, 58.00 authorized with a tip
        /// field of 8.00 gives a sale amount of 50.00 and a tip of 8.00.
        /// </summary>
        private PaymentDeviceSaleResult GetProcessedSaleResult(BaseElavonRequestResponse response, PaymentDeviceResultCode resultCode, string printData, decimal authorizedAmount)
        {
            var tipAmount = response.GetFieldDecimal(ElavonFields.Tip1Amount);
            decimal saleAmount = authorizedAmount - tipAmount;

            var additionalData = _additionalDataBuilder.GetAdditionalDataForCreditCard(response);

            return new PaymentDeviceSaleResult(resultCode, saleAmount, tipAmount, additionalData, printData);
        }

        /// <summary>
        /// Reads the stored reference as an int with 0 as the default. On 0 it stores this
        /// request's reference; otherwise it copies the stored value into the request. For example,
        /// if a first attempt stored 4711 and failed, the retry is sent with 4711. Void writes the
        /// same key when a void fails.
        /// </summary>
        private static void SetTransactionReferenceNumber(Order order, BaseElavonRequestResponse request)
        {
            if (order.GetAdditionalDataValue<int>("FAILED_TRANSACTION_REFERENCE", 0) == 0)
            {
                order.SetAdditionalDataValue("FAILED_TRANSACTION_REFERENCE", request.TransactionReferenceNumber.ToString());
            }
            else
            {
                request.TransactionReferenceNumber = order.GetAdditionalDataValue<int>("FAILED_TRANSACTION_REFERENCE", 0);
            }
        }

        /// <summary>
        /// Card void. The request carries the caller's transaction details and the order's
        /// SAF_TOKEN, and the reply whose TransactionType is "11" is used. Additional data is built
        /// for both outcomes. A failure, including an exception, stores the voided transaction's
        /// reference under FAILED_TRANSACTION_REFERENCE; a success clears that key.
        /// </summary>
        public PaymentDeviceVoidResult Void(
            Order order,
            PaymentType? paymentType,
            decimal transactionAmount,
            string accountNumber,
            string expirationDate,
            string transactionReferenceNumber,
            string userData)
        {
            try
            {
                LogDebug(order?.Id.ToString(), "Void");

                var request = new Void(
                                  transactionAmount,
                                  accountNumber,
                                  expirationDate,
                                  transactionReferenceNumber,
                                  userData,
                                  _terminalId,
                                  _clientInterface.CurrentEmployee?.Id.ToString(),
                                  _settings.Id,
                                  _fieldsHelper.MapPaymentTypeToTransactionQualifier(paymentType),
                                  _location,
                                  _chainCode,
                                  _reportingId,
                                  order.GetAdditionalDataValue("SAF_TOKEN")
                              );
                var response = _client.GetServerResponse(order.Id.ToString(), request)
                                      .FirstOrDefault(t => t != null && t.TransactionType == "11") as Void;

                PaymentDeviceResultCode resultCode = _fieldsHelper.GetResultCode(response?.GatewayResponseCode);

                // The receipt shows the amount the caller asked to void next to the reply's
                // transaction amount, or 0 when there is no reply.
                string printData = _receiptGenerator.PrintReceipt("VOID", response, transactionAmount, response?.TransactionAmount ?? 0.0m, resultCode);

                var additionalData = _additionalDataBuilder.GetAdditionalDataForCreditCard(response);

                if (resultCode != PaymentDeviceResultCode.Success)
                {
                    order.SetAdditionalDataValue("FAILED_TRANSACTION_REFERENCE", transactionReferenceNumber);

                    string failureMessage = GetFailureMessage(response);
                    return new PaymentDeviceVoidResult(resultCode, failureMessage, additionalData, printData);
                }

                order.ClearAdditionalDataValue("FAILED_TRANSACTION_REFERENCE");

                return new PaymentDeviceVoidResult(resultCode, additionalData, printData);
            }
            catch (Exception ex)
            {
                order.SetAdditionalDataValue("FAILED_TRANSACTION_REFERENCE", transactionReferenceNumber);
                LogError(order?.Id.ToString(), Messages.TransactionError, ex);
                return new PaymentDeviceVoidResult(PaymentDeviceResultCode.Failure, Messages.TransactionError);
            }
        }

        /// <summary>
        /// Voids a refund. It uses the orderId string as the client key and the terminalId
        /// parameter instead of _terminalId, takes the reply whose TransactionType is "17", prints
        /// no receipt and changes no order data.
        /// </summary>
        public PaymentDeviceVoidResult VoidRefund(
            string orderId,
            PaymentType? paymentType,
            decimal transactionAmount,
            string accountNumber,
            string expirationDate,
            string transactionReferenceNumber,
            string terminalId)
        {
            try
            {
                LogDebug(orderId, "VoidRefund");

                var request = new VoidRefund(
                                  transactionAmount,
                                  accountNumber,
                                  expirationDate,
                                  transactionReferenceNumber,
                                  terminalId,
                                  _clientInterface.CurrentEmployee?.Id.ToString(),
                                  _settings.Id,
                                  _fieldsHelper.MapPaymentTypeToTransactionQualifier(paymentType),
                                  _location,
                                  _chainCode,
                                  _reportingId
                              );
                var response = _client.GetServerResponse(orderId, request)
                                      .FirstOrDefault(t => t != null && t.TransactionType == "17") as VoidRefund;

                var additionalData = _additionalDataBuilder.GetAdditionalDataForCreditCard(response);

                PaymentDeviceResultCode resultCode = _fieldsHelper.GetResultCode(response?.GatewayResponseCode);

                if (resultCode != PaymentDeviceResultCode.Success)
                {
                    string failureMessage = GetFailureMessage(response);
                    return new PaymentDeviceVoidResult(resultCode, failureMessage, additionalData, null);
                }

                return new PaymentDeviceVoidResult(resultCode, additionalData, null);
            }
            catch (Exception ex)
            {
                LogError(orderId, Messages.TransactionError, ex);
                return new PaymentDeviceVoidResult(PaymentDeviceResultCode.Failure, Messages.TransactionError);
            }
        }

        /// <summary>
        /// Handles a gift card that was charged during a credit or debit sale. The default message
        /// says only credit or debit is accepted. If the gift card sale was approved, it is voided
        /// through GiftCardVoidSale, and a failed void changes the message. A gift card sale that
        /// was not approved is left alone.
        /// </summary>
        private string VoidUnexpectedGiftCardPayment(Order order, GiftCardSale giftCardSaleResponse)
        {
            string failureMessage = Resources.OnlyCreditDebitAcceptedMessage;

            if (_fieldsHelper.GetResultCode(giftCardSaleResponse?.GatewayResponseCode) == PaymentDeviceResultCode.Success)
            {

                _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": Voiding the gift payment.");
                var voidResult = GiftCardVoidSale(order, giftCardSaleResponse.AccountNumber, giftCardSaleResponse.TransactionAmount,
                    giftCardSaleResponse.TransactionReferenceNumber.ToString());
                if (voidResult.ResultCode != PaymentDeviceResultCode.Success)
                {
                    failureMessage = Resources.VoidFailedOnInvalidUseOfGiftCardMessage;
                }
            }

            return failureMessage;
        }

        /// <summary>
        /// Lets the host cancel an order. With no stored inquiry, it returns true at once.
        /// Otherwise it resends the inquiry and voids any approved sale found, and the answer
        /// depends on that void.
        /// </summary>
        public bool CanCancelOrder(Order order)
        {
            var serializedInquiry = order.GetAdditionalDataValue("EXISTING_INQUIRY");

            if (serializedInquiry != null)
            {
                var inquiryRequestResponse = _serializer.Deserialize(serializedInquiry + "\u0004").FirstOrDefault();
                return VoidExistingInquiryIfSuccessfulSale(order, inquiryRequestResponse);
            }
            _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": existing Inquiry null in CanCancelOrder");
            return true;
        }

        /// <summary>
        /// Clears the stored inquiry so that a later Sale on the same order builds a new sale
        /// request instead of resending the old inquiry.
        /// </summary>
        public void Cleanup(Order order)
        {
            _log?.LogInformation("Elavon " + GetOrderIdLogPrefix(order.Id.ToString()) + ": Beginning logic in Cleanup");
            ClearExistingInquiry(order);
        }

        /// <summary>
        /// Writes a debug entry line for the named operation, with the order id prefix from
        /// GetOrderIdLogPrefix; an id that is not numeric gives an empty prefix.
        /// </summary>
        public void LogDebug(string orderId, string message)
        {
            string orderIdString = GetOrderIdLogPrefix(orderId);
            _log?.LogDebug("Elavon " + orderIdString + " - Beginning logic in " + message + Environment.NewLine);
        }
    }
}
