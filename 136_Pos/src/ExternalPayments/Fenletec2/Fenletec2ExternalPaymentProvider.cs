/*
 * Handles scans at the till for the Fenletec2 service. Lookup reads the scanned text, works out
 * its QR code type and sends it one of three ways: wallet codes (PaypalCI, VenmoCI) go straight to
 * a payment; customer codes and single-scan codes first go through a customer lookup and then a
 * payment or gift card charge. Every payment is posted through the Fenletec2 client. When the
 * reply is neither success nor failure, the code polls the payment status. The result is recorded
 * on the order as an external payment, and the tender id is worked out from the payment's
 * additional data. Refund and RemoveDeposit compute that same tender id again from the stored data
 * to decide whether a payment belongs to this provider. Before a wallet charge, a JSON transaction
 * record is saved on the order. The next wallet attempt uses it to find and refund an earlier
 * successful charge, and it is cleared once an outcome is known.
 */
using Syrator;
using Syrator.Integration.Settings;
using Syrator.Services;
using Syrator.Windows;
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using Payment.Common;
using Pos.ExternalPayments.Fenletec2.GiftCard;
using Pos.ExternalPayments.Fenletec2.Properties;
using Pos.Global.Settings;
using Pos.Groups;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec2;
using Pos.Loyalty.Fenletec2.Constants;
using Pos.Loyalty.Fenletec2.Entities;
using Pos.Loyalty.Fenletec2.Helpers;
using Pos.Loyalty.Fenletec2.Interfaces;
using Pos.Ordering;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Enums;
using FenletecModels = Fenletec.PosLib.Common.Models;

namespace Pos.ExternalPayments.Fenletec2
{
    using Resources = Pos.ExternalPayments.Fenletec2.Properties.Resources;

    public class Fenletec2ExternalPaymentProvider : IExternalPaymentProvider
    {
        /// <summary>
        /// The logger is static and shared by every instance, and each constructor call replaces it
        /// with one from its own logger factory.
        /// </summary>
        public static ILogger<Fenletec2ExternalPaymentProvider> Logger { get; set; }
        /// <summary>
        /// Key under which ApplyPayment stores the order ids in the payment's additional data.
        /// Refund reads it back to build the status lookup and to label its log lines.
        /// </summary>
        private const string _orderIdKey = "OrderId";
        private readonly IClientInterface _clientInterface;
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;
        /// <summary>
        /// Read once in the constructor. Its PayPalTenderId is the fallback tender id for every
        /// tender lookup in this class, and it reads as 0 when the settings are absent.
        /// </summary>
        protected readonly Fenletec2ExternalPaymentSettings _fenletec2Settings;
        /// <summary>
        /// Does the customer lookup and builds payment requests. Its Fenletec2Client is used for
        /// every create, refund, void and status call here.
        /// </summary>
        private readonly IFenletec2PaymentProvider _fenletec2PaymentProvider;
        /// <summary>
        /// Polls a payment reference until it reaches one of the two final statuses the caller
        /// names.
        /// </summary>
        private readonly IPaymentStatusRetryHelper _paymentStatusRetryHelper;
        private readonly IMessageBox _messageBox;
        /// <summary>
        /// Runs each service call under a wait display that shows the ContactingFenletec text and
        /// returns the call's result.
        /// </summary>
        private readonly IWindowControllerWrapper _windowControllerWrapper;
        private readonly IFenletec2ExternalGiftCardProvider _fenletec2ExternalGiftCard;

        /// <summary>
        /// Pairs with CanAcceptScan: scans that arrive without being asked for are routed to
        /// Lookup.
        /// </summary>
        public bool IsUnsolicitedScanSupported => true;

        /// <summary>
        /// The production constructor takes the client interface, settings factory, message box and
        /// window controller from global services. It passes null for the payment provider, retry
        /// helper and gift card provider so the main constructor builds default ones.
        /// </summary>
        public Fenletec2ExternalPaymentProvider(GroupClientSettings groupSettings, ExternalPaymentOptions externalPaymentOptions,
            ExternalProcessorSettings externalProcessorSettings, IExternalPaymentLocationSettings locationSettings, ILoggerFactory loggerFactory)
            : this(groupSettings, externalPaymentOptions, externalProcessorSettings, locationSettings, null, null,
                PosWindowsClient.ClientInterface, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(), new Pos.Windows.Common.MessageBox(), new WindowControllerWrapper(), loggerFactory, null)
        {
        }

        /// <summary>
        /// The order of assignments matters. _integrationSettingsFactory must be set before
        /// GetPunchPaymentProvider reads it, and _fenletec2PaymentProvider must exist before the
        /// default retry helper takes its Fenletec2Client.
        /// </summary>
        public Fenletec2ExternalPaymentProvider(GroupClientSettings groupSettings, ExternalPaymentOptions externalPaymentOptions,
            ExternalProcessorSettings externalProcessorSettings, IExternalPaymentLocationSettings locationSettings, 
            IFenletec2PaymentProvider fenletec2PaymentProvider, IPaymentStatusRetryHelper paymentStatusRetryHelper, 
            IClientInterface clientInterface, IIntegrationSettingsFactory integrationSettingsFactory,
            IMessageBox messageBox, IWindowControllerWrapper windowControllerWrapper, ILoggerFactory loggerFactory, IFenletec2ExternalGiftCardProvider fenletec2ExternalGiftCard)
        {
            // Only externalProcessorSettings is guarded. The group, option and location settings
            // are accepted but not kept on the instance.
            Guard.ArgumentNotNull(externalProcessorSettings, "externalProcessorSettings");
            Logger = LoggerFactoryExtensions.CreateLogger<Fenletec2ExternalPaymentProvider>(loggerFactory);
            _clientInterface = clientInterface;
            // With no client interface, null settings are passed to the factory, and later lookups
            // fall back to tender id 0 through the null-conditional reads.
            _fenletec2Settings = integrationSettingsFactory.GetExternalPaymentSettings<Fenletec2ExternalPaymentSettings>(_clientInterface?.Settings);
            _integrationSettingsFactory = integrationSettingsFactory;
            _messageBox = messageBox;
            _windowControllerWrapper = windowControllerWrapper;
            // Default provider for production. Tests can inject their own so that no global
            // service lookup or window search happens.
            _fenletec2PaymentProvider = fenletec2PaymentProvider ?? GetPunchPaymentProvider(loggerFactory);
            // The default retry helper polls through the same client that posts payments, so a
            // payment and its status checks go to one endpoint.
            _paymentStatusRetryHelper = paymentStatusRetryHelper ?? new PaymentStatusRetryHelper(_fenletec2PaymentProvider.Fenletec2Client, loggerFactory);
            // The gift card provider gets the static Logger that was assigned a few lines above.
            _fenletec2ExternalGiftCard = fenletec2ExternalGiftCard ?? new Fenletec2ExternalGiftCardProvider(clientInterface, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IGiftCardService>(false),
                                                                       PrinterHelper.Instance, Logger, integrationSettingsFactory);
        }

        /// <summary>
        /// Builds a Fenletec2LoyaltyProvider from globally resolved services. It uses
        /// PosWindowsClient.ClientInterface rather than the injected one, and its owner window is
        /// whichever PosMainWindow is active when the constructor runs.
        /// </summary>
        private IFenletec2PaymentProvider GetPunchPaymentProvider(ILoggerFactory loggerFactory)
        {
            var orderingFunctionHelper = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IOrderingFunctionHelper>();
            return new Fenletec2LoyaltyProvider(new LoyaltyConstructorParameters
            {
                ClientInterface = PosWindowsClient.ClientInterface,
                LoggerFactory = loggerFactory,
                OrderingFunctionHelper = orderingFunctionHelper,
                OwnerWindow = WindowHelper.ActiveWindow<PosMainWindow>(),
                IntegrationSettingsFactory = _integrationSettingsFactory,
                OrderingPrintService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IOrderingPrintService>()
            });
        }

        /// <summary>
        /// These capability checks return fixed answers: no closing orders, no refunds through the
        /// generic path, no discount removal and no sales. Scans are the only active entry point.
        /// </summary>
        public bool CanCloseOrder(Order order)
        {
            return false;
        }

        public bool CanRefund(Order order)
        {
            return false;
        }

        public bool CanRemoveDiscounts(Order order, OrderDiscounts selectedDiscounts)
        {
            return false;
        }

        public bool CanRunSale(Order order)
        {
            return false;
        }

        /// <summary>
        /// To accept the scanner home page 1st screen
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public bool CanAcceptScan(Order order)
        {
            return true;
        }

        /// <summary>
        /// Closing is not done by this provider. The result is reported as false and the till
        /// number is ignored.
        /// </summary>
        public bool CloseOrder(Order order, int tillNumberToUse)
        {
            return false;
        }

        public OrderDiscount GetExternalPaymentDiscount(Order order)
        {
            return null;
        }

        /// <summary>
        /// No permission is tied to this provider, so every id maps to 0.
        /// </summary>
        public int GetPermissionId(string Id)
        {
            return 0;
        }

        /// <summary>
        /// Apply the paypal and Venmo payment to the order
        /// </summary>
        /// <param name="order"></param>
        /// <param name="qRCode"></param>
        /// <param name="qrCodeType"></param>
        /// <returns></returns>
        private bool ApplyNativePayment(Order order, string qRCode, QRCodeType qrCodeType)
        {
            // Returns true on every path that returns, so Lookup treats the scan as handled even
            // when an earlier payment or an assigned customer blocks it. A charge is tried only
            // while the balance is positive.
            bool isProcessed = true;
            string message = string.Empty;
            try
            {
                // message is filled with the text for the kind of payment already on the order,
                // which is wallet or Fenletec.
                if (HasFenletecPayment(order, ref message))
                {
                    _messageBox.Show(message);
                    return isProcessed;
                }
                if (IsFenletecCustomerAssigned(order))
                {
                    _messageBox.Show(Resources.CustomerAlreadyAssigned);
                    return isProcessed;
                }
                // A zero or negative balance leaves nothing to charge, and the scan is still
                // reported as processed.
                if (order.Balance > 0)
                    ApplyPayment(order, qRCode, qrCodeType);
            }
            catch (Exception exception)
            {
                LogError(exception, "ApplyNativePayment()");
                // HandleException rethrows loyalty and not-supported exceptions, so those leave
                // this method and reach Lookup's outer catch. Other exceptions are only logged.
                HandleException(exception);
            }
            return isProcessed;
        }

        /// <summary>
        /// Entry point for a scanned code. It clears the last external payment id, classifies the
        /// code, sends wallet codes to ApplyNativePayment, and stops customer or single-scan codes
        /// when the order already has a payment or a customer. It then looks up the customer and,
        /// on success, pays. The return value reports whether the scan was handled, not whether
        /// money was taken.
        /// </summary>
        public bool Lookup(Order order, CustomerIdentificationMethod identificationMethod, string customerId)
        {
            var result = false;
            // Stays true unless a failed lookup leaves no usable token or the cashier declines to
            // continue.
            var isSuccess = true;
            var itemDescription = string.Empty;
            QRCodeType qrCodeType = QRCodeType.Unknown;
            try
            {
                // Removes any ExternalPaymentId left by an earlier scan, so the id ApplyPayment
                // stores at the end belongs only to this scan.
                ClearExternalPaymentIdFromOrder(order.Id);
                // customerId is the raw scanned text. Only its parsed QRCodeData decides the type,
                // but the raw text is what gets passed on for payment.
                var loyaltyLookupInfo = LoyaltyAccountInfo.FromQRCode(customerId);
                qrCodeType = FenletecQRCodeHelper.GetQRCodeType(loyaltyLookupInfo.QRCodeData);

                // A wallet code skips the customer lookup entirely and goes straight to a charge.
                if (IsNativePaymentQrCode(qrCodeType))
                {
                    result = ApplyNativePayment(order, customerId, qrCodeType);
                    return result;
                }

                // The duplicate checks apply only to customer and single-scan codes. Other types
                // go to the lookup without them.
                if (qrCodeType == QRCodeType.Customer || qrCodeType == QRCodeType.SingleScanCode)
                {

                    // Returning true marks the scan as handled, so the caller does not try
                    // anything else with it.
                    if (HasFenletecPayment(order, ref itemDescription))
                    {
                        _messageBox.Show(itemDescription);
                        return true;
                    }

                    if (IsFenletecCustomerAssigned(order))
                    {
                        _messageBox.Show(Resources.CustomerAlreadyAssigned);
                        return true;
                    }
                }

                try
                {
                    // On success, the lookup may store the single-scan string on the order. The
                    // payment step below reads that string back.
                    result = _fenletec2PaymentProvider.LookupCustomer(order, loyaltyLookupInfo, true);
                }
                catch (Fenletec2Exception ex)
                {
                    // A failed lookup can still allow payment. For a customer code, the first
                    // single-scan token value must be non-empty. For a single-scan code, the first
                    // '|' field stored on the order (its payment type) must be non-empty.
                    if (qrCodeType == QRCodeType.Customer)
                    {
                        isSuccess = !string.IsNullOrEmpty(Fenletec2Helper.GetSingleScanTokenValuesInTuple(customerId).Item1);
                    }
                    else if (qrCodeType == QRCodeType.SingleScanCode)
                    {
                        isSuccess = !string.IsNullOrEmpty(Fenletec2Helper.GetOrderAdditionalDataValue<string>(order, Fenletec2Field.SingleScanCode).Split('|').First());
                    }
                    // With a usable token and money owed, the cashier sees the error and chooses
                    // whether to pay anyway. Answering No only stops the payment. Otherwise the
                    // error is shown alone.
                    if ((qrCodeType == QRCodeType.Customer || qrCodeType == QRCodeType.SingleScanCode) && isSuccess && order.Balance > 0)
                    {
                        if (_messageBox.Show(ex.Message + Environment.NewLine + Environment.NewLine + Resources.ContinueWithPayment, MessageBoxButtonType.YesNo) == MessageBoxResult.No)
                        {
                            isSuccess = false;
                        }
                    }
                    else
                    {
                        _messageBox.Show(ex.Message);
                    }
                    // The lookup error is treated as handled, so Lookup still returns true and
                    // goes on to the payment step when isSuccess allows it.
                    result = true;
                }
                // A balance of 0 is let through on purpose, so a single-scan code can still pay a
                // tip on a settled order. A negative balance never pays.
                if (result && order.Balance >= 0 && isSuccess)
                {
                    if (qrCodeType == QRCodeType.SingleScanCode)
                    {
                        // Apply the single scan payment if the order balance is not 0
                        var singleScanCodeAdditionalValues = Fenletec2Helper.GetOrderAdditionalDataValue<string>(order, Fenletec2Field.SingleScanCode);

                        // An empty value means the lookup stored no single-scan data, so the code
                        // is accepted but nothing is charged.
                        if (!string.IsNullOrEmpty(singleScanCodeAdditionalValues))
                        {
                            LogInfo(order, $"Single Scan Code Additional Values: {singleScanCodeAdditionalValues} in Fenletec2ExternalPaymentProvider.Lookup\n");

                            // Fields by index: 0 is the type, 1 is the QR code, 2 is the tip, 3 is
                            // the external tender data and 4 is the service response, which holds
                            // the gift card number for gift cards.
                            var splitAdditionalValues = singleScanCodeAdditionalValues.Split('|');
                            //the additional data format is - Payment Type or QRCode Type | User provided Qr Code | Tip Amount | Additional values(external tender data) |Fenletec Response
                            var paymentType = splitAdditionalValues[0];

                            // A tip that cannot be parsed stays 0. For example,
                            // "GiftCard|abc|2.50|x|1234" gives a tip of 2.50.
                            decimal tipAmount = 0.0M;
                            decimal.TryParse(splitAdditionalValues[2], out tipAmount);
                            // At zero balance the code continues only for a positive tip. With a
                            // tip of 2.50 it charges the tip; with a tip of 0 it returns without
                            // charging.
                            if (order.Balance == 0)
                            {
                                if (splitAdditionalValues.Length < 3)
                                {
                                    return result;
                                }
                                if (Logger != null)
                                    Logger.LogWarning($"Lookup: Order balance is 0 but Tip amount is {tipAmount} for OrderId: {LoyaltyProviderHelper.GetOrderIds(order)}");
                                if (tipAmount <= 0)
                                    return result;
                            }

                            // if the user provided gift card qr and tenders had been assigned then apply the fenletec gift card payment
                            if (paymentType == SingleScanCodeType.GiftCard.ToString())
                            {
                                // Only the card number is filled in. The other GiftCard fields are
                                // left empty because the gift card provider charges by number
                                // alone.
                                var fenletecGiftCartNumber = splitAdditionalValues[4];
                                Pos.State.Ordering.GiftCard giftCard = new Pos.State.Ordering.GiftCard(fenletecGiftCartNumber, string.Empty, string.Empty, string.Empty, default(string), default(string));
                                // The gift processor must be configured for this order; otherwise
                                // the cashier is told, and no other payment path is tried.
                                if (_fenletec2ExternalGiftCard.IsGiftProcessorConfigured(order.Id))
                                {
                                    // Charges the whole remaining balance plus the tip to the gift
                                    // card in one call.
                                    Fenletec2GiftCardResponse giftCardResponse = _fenletec2ExternalGiftCard.ApplyGiftCard(order, giftCard, order.Balance, tipAmount);
                                    if (giftCardResponse == Fenletec2GiftCardResponse.Success)
                                    {
                                        if (Logger != null)
                                            Logger.LogInformation($"{nameof(Fenletec2ExternalPaymentProvider)}.{nameof(Lookup)} OrderId:{LoyaltyProviderHelper.GetOrderIds(order)} Fenletec gift card payment  proceessed with gift card number {fenletecGiftCartNumber} and tip amount {tipAmount}");
                                    }
                                    else
                                    {
                                        if (Logger != null)
                                            Logger.LogInformation($"{nameof(Fenletec2ExternalPaymentProvider)}.{nameof(Lookup)} OrderId:{LoyaltyProviderHelper.GetOrderIds(order)} Fenletec gift card payment failed with the response {giftCardResponse}");
                                        // The provider maps each failure response to text, and a
                                        // message is shown only when that text is non-empty.
                                        if (_fenletec2ExternalGiftCard.GetGiftCardFailureMessage(giftCardResponse) != string.Empty)
                                        {
                                            _messageBox.Show(_fenletec2ExternalGiftCard.GetGiftCardFailureMessage(giftCardResponse));
                                        }
                                    }
                                }
                                else
                                {
                                    _messageBox.Show(Fenletec2.Properties.Resources.GiftProcessorNotConfigured);
                                }
                            }
                            else
                            {
                                // Single-scan types other than GiftCard go through the normal
                                // payment post. ApplyPayment chooses the tender from the stored
                                // type field.
                                ApplyPayment(order, customerId, qrCodeType);
                            }
                        }
                    }
                    else if (qrCodeType == QRCodeType.Customer && order.Balance > 0)
                    {
                        ApplyPayment(order, customerId, qrCodeType);
                    }
                }
            }
            catch (Exception exception)
            {
                // For single-scan failures, an inner error containing the invalid or expired text
                // is replaced by a friendlier resource message. Other single-scan errors show the
                // raw message, and other code types show nothing here.
                if (qrCodeType == QRCodeType.SingleScanCode)
                {
                    if ((!string.IsNullOrEmpty(exception.InnerException?.Message)) && exception.InnerException.Message.Contains("Invalid or Expired Single Scan Code"))
                    {
                        _messageBox.Show(Fenletec2.Properties.Resources.InvalidSingleScanCode);
                    }
                    else
                        _messageBox.Show(exception.Message);
                }
                // Loyalty and not-supported errors are rethrown out of Lookup. Anything else ends
                // with whatever result was reached before the failure.
                HandleException(exception);
            }
            return result;
        }

        /// <summary>
        /// Posts the payment through ProcessPayment. On success it records an external payment on
        /// the POS order, with the reference, transaction id, email and order ids that Refund later
        /// reads, and stores the new payment id on the order. On failure it only logs and shows the
        /// service's error.
        /// </summary>
        private void ApplyPayment(Order order, string customerId, QRCodeType qrCodeType)
        {
            ProcessPaymentResult paymentResult = ProcessPayment(order, customerId, qrCodeType);
            // ProcessPayment returns null when the code type is unrecognised or a logged exception
            // was swallowed. Nothing is shown to the cashier in that case.
            if (paymentResult != null)
            {
                if (paymentResult.Success)
                {
                    // The external payment is booked to the till of the employee currently signed
                    // in.
                    int till = _clientInterface.GetCurrentEmployeeTillNumber();
                    NameValuePairs paymentAdditionalValues = new NameValuePairs();
                    paymentAdditionalValues.Add(new NameValuePair(Fenletec2Helper.GetFieldName(Fenletec2Field.PaymentReferenceId), paymentResult.PaymentReferenceId));
                    paymentAdditionalValues.Add(new NameValuePair(Fenletec2Helper.GetFieldName(Fenletec2Field.PaymentTransactionId), paymentResult.PaymentTransactionId));
                    paymentAdditionalValues.Add(new NameValuePair(Fenletec2Helper.GetFieldName(Fenletec2Field.UserEmail), paymentResult.UserEmail));
                    // The order ids saved here let Refund build its status lookup without the
                    // original order.
                    paymentAdditionalValues.Add(new NameValuePair(_orderIdKey, LoyaltyProviderHelper.GetOrderIds(order)));
                    ApplyExternalPaymentInfo applyExternalPaymentInfo = new ApplyExternalPaymentInfo(paymentAdditionalValues);
                    // Gift transaction number (send in the payment post/delete api)
                    string singleScanCodeAdditionalValues = Fenletec2Helper.GetOrderAdditionalDataValue<string>(order, Fenletec2Field.SingleScanCode);
                    // The payment stores either the full single-scan string or the plain QR code,
                    // never both. Refund and RemoveDeposit use the presence of SingleScanCode to
                    // tell single-scan payments from the rest.
                    if (!string.IsNullOrEmpty(singleScanCodeAdditionalValues))
                    {
                        LogInfo(order, $"Single Scan Code Additional Values: {singleScanCodeAdditionalValues}");
                        applyExternalPaymentInfo.AdditionalData.Add(new NameValuePair(Fenletec2Helper.GetFieldName(Fenletec2Field.SingleScanCode), singleScanCodeAdditionalValues));
                    }
                    else
                        applyExternalPaymentInfo.AdditionalData.Add(new NameValuePair(Fenletec2Helper.GetFieldName(Fenletec2Field.UserAsQRCode), paymentResult.UserAsQRCode));

                    // PaymentType is stored only for wallet payments. Refund, RemoveDeposit and
                    // HasFenletecPayment parse it back into a QRCodeType to find the wallet tender
                    // again.
                    if (IsNativePaymentQrCode(qrCodeType))
                    {
                        applyExternalPaymentInfo.AdditionalData.Add(new NameValuePair(Fenletec2Helper.GetFieldName(Fenletec2Field.PaymentType), paymentResult.PaymentType));
                    }

                    // Charges the whole balance plus the tip from the service result. The tender
                    // comes from the same inputs Refund later stores and reads, so the tender id
                    // computed again at refund time matches this one.
                    int externalPaymentId = _clientInterface.ApplyPayment(order.Id, GetFenletecPaymentTenderId(singleScanCodeAdditionalValues, qrCodeType), order.Balance,
                                  paymentResult.TipAmount, till, applyExternalPaymentInfo);
                    // Only positive ids are saved. Lookup clears this key at the start of every
                    // scan.
                    if (externalPaymentId > 0)
                    {
                        _clientInterface.SetOrderAdditionalData(order.Id, PaymentDeviceField.ExternalPaymentId.ToString(), externalPaymentId.ToString());
                    }
                }
                else
                {
                    if (Logger != null)
                        Logger.LogError($"OrderId: {LoyaltyProviderHelper.GetOrderIds(order)} Fenletec payment post failed with the response {paymentResult.ErrorMessage}");
                    _messageBox.Show(paymentResult.ErrorMessage);
                }
            }
        }

        /// <summary>
        /// Picks the tender for a payment. Wallet codes are matched by QR type, then single-scan
        /// payments by their type field, and everything else uses PayPalTenderId. For example, a
        /// customer code with no single-scan data gets PayPalTenderId, and VenmoCI gets the
        /// external tender named Venmo if one exists.
        /// </summary>
        private int GetFenletecPaymentTenderId(string singleScanCodeAdditionalValues, QRCodeType qRCodeType)
        {
            // The configured default, or 0 without settings. It is returned whenever no named
            // tender matches.
            int tenderId = _fenletec2Settings?.PayPalTenderId ?? 0;

            if (IsNativePaymentQrCode(qRCodeType))
            {
                return GetFenletecPaymentTenderIdForNativePayment(qRCodeType);
            }
            else if (!string.IsNullOrEmpty(singleScanCodeAdditionalValues))
            {
                return GetFenletecPaymentTenderIdForSSF(singleScanCodeAdditionalValues);
            }

            return tenderId;
        }

        /// <summary>
        /// Get TenderId of Fenletec Payments
        /// </summary>
        /// <param name="singleScanCodeAdditionalValues">Fenletec Response</param>
        private int GetFenletecPaymentTenderIdForSSF(string singleScanCodeAdditionalValues)
        {
            int tenderId = _fenletec2Settings?.PayPalTenderId ?? 0;

            // Only the first '|' field, the type, matters here. The rest of the stored string is
            // ignored.
            string type = singleScanCodeAdditionalValues.Split('|')[0];

            // Native maps to the Venmo tender. Gift, and Fenletec in any letter case, map to the
            // Fenletec tender. Any other type keeps the default.
            if (type == SingleScanCodeType.Native.ToString())
            {
                return GetExternalPaymentTenderId(ExternalTenderType.Venmo.ToString(), tenderId);
            }
            else if (type == SingleScanCodeType.Gift.ToString() || type.ToLower() == SingleScanCodeType.Fenletec.ToString().ToLower())
            {
                return GetExternalPaymentTenderId(ExternalTenderType.Fenletec.ToString(), tenderId);
            }

            return tenderId;
        }

        /// <summary>
        /// Get the respective external tender id from the tender type
        /// </summary>
        /// <param name="tenderType">Tender type</param>
        /// <param name="tenderId">Default tender id in Fenletec configuration</param>
        private int GetExternalPaymentTenderId(string tenderType, int tenderId)
        {
            // Compares external tenders by name in lower case with spaces removed, so a tender
            // named "Pay Pal" matches "paypal". The first matching entry in dictionary order wins.
            var tenderInSetting = _clientInterface.Settings.Tenders.FirstOrDefault(p => p.Value.Name.ToLower().Replace(" ", string.Empty) == tenderType.ToLower() &&
p.Value.Type == TenderType.External);
            // FirstOrDefault returns an empty pair when nothing matches. Comparing against that
            // pair keeps the passed-in default.
            if (!tenderInSetting.Equals(new KeyValuePair<int, Tender>()))
            {
                tenderId = tenderInSetting.Key;
            }
            return tenderId;
        }

        /// <summary>
        /// Get the Fenletec Native Payment tender Id 
        /// </summary>
        /// <param name="qRCodeType">Qrcode</param>
        /// <returns>Tender Id</returns>
        private int GetFenletecPaymentTenderIdForNativePayment(QRCodeType qRCodeType)
        {
            int tenderId = _fenletec2Settings?.PayPalTenderId ?? 0;
            // Each wallet QR type maps to the external tender with the same name. Other types keep
            // the default.
            if (qRCodeType == QRCodeType.PaypalCI)
            {
                return GetExternalPaymentTenderId(ExternalTenderType.Paypal.ToString(), tenderId);
            }
            else if (qRCodeType == QRCodeType.VenmoCI)
            {
                return GetExternalPaymentTenderId(ExternalTenderType.Venmo.ToString(), tenderId);
            }
            return tenderId;
        }

        /// <summary>
        /// Any non-blank account number counts, whatever set it, so a scan cannot replace a
        /// customer who is already on the order.
        /// </summary>
        private bool IsFenletecCustomerAssigned(Order order)
        {
            return (!string.IsNullOrWhiteSpace(order.CustomerAccountNumber));
        }

        /// <summary>
        /// Finds out whether the order already has a live payment on this provider's tender. It
        /// rebuilds the QR type the way Refund does, from the single-scan string or the wallet
        /// PaymentType on the payments, then looks for the first payment on that tender that is not
        /// deleted. message is set only when such a payment is found.
        /// </summary>
        private bool HasFenletecPayment(Order order, ref string message)
        {
            bool hasAnyPunchPayment = false;
            QRCodeType qRCodeType = default(QRCodeType);
            string singleScanCodeAdditionalValues = Fenletec2Helper.GetOrderAdditionalDataValue<string>(order, Fenletec2Field.SingleScanCode);
            // With no single-scan data on the order, the payments are searched for a wallet type
            // so that the wallet tender is the one checked.
            if (string.IsNullOrEmpty(singleScanCodeAdditionalValues))
            {
                // The loop stops at the first wallet type. Otherwise qRCodeType is left with the
                // last payment's parse, or the enum default when that failed; any non-wallet
                // result sends the search to the default tender.
                foreach (var payment in order?.Payments)
                {
                    Enum.TryParse(payment?.AdditionalData?.GetValue(Fenletec2Helper.GetFieldName(Fenletec2Field.PaymentType)), out qRCodeType);
                    if (QRCodeType.VenmoCI == qRCodeType)
                        break;

                    if (QRCodeType.PaypalCI == qRCodeType)
                        break;

                }
            }
            else
            {
                qRCodeType = QRCodeType.SingleScanCode;
            }
            // The tender id is computed again inside the predicate for each payment, from the same
            // inputs each time.
            var existingPayment = order?.Payments?.Where(p => !p.Deleted && p.TenderId == GetFenletecPaymentTenderId(singleScanCodeAdditionalValues, qRCodeType))?.FirstOrDefault();
            if (existingPayment != null)
            {
                hasAnyPunchPayment = true;

                // A wallet PaymentType sets the wallet message, and no stored type sets the
                // Fenletec message. A stored type that is not a wallet type leaves message
                // unchanged while still returning true.
                string type = existingPayment.AdditionalData?.GetValue(Fenletec2Helper.GetFieldName(Fenletec2Field.PaymentType));
                if (!string.IsNullOrEmpty(type))
                {
                    Enum.TryParse(type, out Fenletec2PaymentType paymentType);
                    if (IsNativePaymentType(paymentType))
                    {
                        message = Resources.PaypalPaymentAlreadyExists;
                    }
                }
                else
                    message = Resources.FenletecPaymentAlreadyExists;
            }
            return hasAnyPunchPayment;
        }

        /// <summary>
        /// Turns a wallet QR type into the matching lookup mode and charges through
        /// ApplyPaymentInternal. Errors are logged and thrown on to ProcessPayment.
        /// </summary>
        private ProcessPaymentResult ProcessNativePayment(Order order, string customerId, QRCodeType qRCodeType)
        {
            ProcessPaymentResult paymentResult = null;
            UserLookupTuple userLookupTuple = null;
            try
            {
                Logger.LogInformation($"OrderId: {order.Id}  payment using {qRCodeType.ToString()} has been Started.");

                // Only PaypalCI and VenmoCI reach this switch from ProcessPayment. Any other value
                // falls through and returns null.
                switch (qRCodeType)
                {
                    case QRCodeType.VenmoCI:
                        userLookupTuple = new UserLookupTuple(UserLookupMode.VenmoCI, customerId);
                        paymentResult = ApplyPaymentInternal(order, userLookupTuple);
                        break;
                    case QRCodeType.PaypalCI:
                        userLookupTuple = new UserLookupTuple(UserLookupMode.PaypalCI, customerId);
                        paymentResult = ApplyPaymentInternal(order, userLookupTuple);
                        break;
                }
            }
            catch (Exception exception)
            {
                LogError(exception, "ProcessNativePayment()");
                throw exception;
            }
            return paymentResult;
        }

        /// <summary>
        /// Sends wallet codes to ProcessNativePayment. Otherwise it parses the text again and
        /// charges customer or single-scan codes. Unknown types, or errors that HandleException
        /// only logs, give null, which ApplyPayment ignores.
        /// </summary>
        private ProcessPaymentResult ProcessPayment(Order order, string customerId, QRCodeType qRCodeType)
        {
            ProcessPaymentResult processPaymentResult = null;
            try
            {
                if (IsNativePaymentQrCode(qRCodeType))
                {
                    processPaymentResult = ProcessNativePayment(order, customerId, qRCodeType);
                }
                else
                {
                    // A customer charge passes the QR data as the text to split. A single-scan
                    // charge passes it as the QR code, while its type and tip come from the string
                    // stored on the order.
                    var loyaltyLookupInfo = LoyaltyAccountInfo.FromQRCode(customerId);
                    QRCodeType qrCodeType = FenletecQRCodeHelper.GetQRCodeType(loyaltyLookupInfo.QRCodeData);

                    if (qrCodeType == QRCodeType.Customer)
                    {
                        UserLookupTuple userLookupTuple = new UserLookupTuple(UserLookupMode.QRCode, loyaltyLookupInfo.QRCodeData);
                        processPaymentResult = ApplyPaymentInternal(order, userLookupTuple);
                    }
                    else if (qrCodeType == QRCodeType.SingleScanCode)
                    {
                        LogInfo(order, "Start ProcessPayment call");
                        UserLookupTuple userLookupTuple = new UserLookupTuple(UserLookupMode.SingleScanCode, loyaltyLookupInfo.QRCodeData);
                        processPaymentResult = ApplyPaymentInternal(order, userLookupTuple);
                    }
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }

            return processPaymentResult;
        }

        /// <summary>
        /// Refunds only payments on this provider's tender and returns true for all others, so the
        /// caller can go on. A reply of "refunded" succeeds at once; any other reply goes to
        /// HandleNonSuccessfulRefundResponses. Service and other errors are shown to the cashier,
        /// and the method returns false.
        /// </summary>
        public bool Refund(ExternalPayment payment, bool requiresAuthorization)
        {
            string paymentReferenceId;
            try
            {
                string qrCodeAdditionalValues = payment?.AdditionalData?.GetValue(Fenletec2Helper.GetFieldName(Fenletec2Field.SingleScanCode));
                QRCodeType qrCodeType;
                // Rebuilds the QR type the way ApplyPayment stored it: single-scan when
                // SingleScanCode is present, otherwise the stored PaymentType, or the enum default
                // when that is missing.
                if (string.IsNullOrEmpty(qrCodeAdditionalValues))
                {
                    Enum.TryParse(payment?.AdditionalData?.GetValue(Fenletec2Helper.GetFieldName(Fenletec2Field.PaymentType)), out qrCodeType);
                }
                else
                {
                    qrCodeType = QRCodeType.SingleScanCode;
                }
                // A payment booked to some other tender, such as a card payment, gets true without
                // any call to the service.
                if (payment?.TenderId != GetFenletecPaymentTenderId(qrCodeAdditionalValues, qrCodeType))
                {
                    return true;
                }

                // The reference id saved by ApplyPayment identifies the charge to the service.
                paymentReferenceId = payment?.AdditionalData?.GetValue(Fenletec2Helper.GetFieldName(Fenletec2Field.PaymentReferenceId));

                string orderId = payment?.AdditionalData?.GetValue(_orderIdKey);

                // Built from the order ids saved on the payment and used only if the refund status
                // has to be polled.
                LocalRequestInfo localInfo = new LocalRequestInfo(orderId);

                var refundResponse = _windowControllerWrapper.PerformWaitAction(Pos.Loyalty.Fenletec2.Properties.Resources.ContactingFenletec,
                                        () =>
                                        {
                                            FenletecModels.PaymentRequest paymentStatusRequest = new FenletecModels.PaymentRequest()
                                            {
                                                PaymentReferenceId = paymentReferenceId
                                            };
                                            return _fenletec2PaymentProvider.Fenletec2Client.RefundPayment(paymentStatusRequest);
                                        });

                // Compared exactly, in lower case as the service sends it. Payment creation
                // instead lowercases the status before comparing.
                if (refundResponse?.Data?.Status == "refunded")
                {
                    Logger.LogInformation($"OrderId: {orderId} Fenletec payment refund for referenceId {paymentReferenceId} completed successfully. " +
                                          $"Transaction number for this transaction is {refundResponse?.Data?.TransactionNo}");
                    return true;
                }

                // Any other status, or a missing response, is settled by polling.
                return HandleNonSuccessfulRefundResponses(paymentReferenceId, orderId, localInfo, refundResponse?.Data);
            }
            catch (Fenletec2Exception fenletec2Ex)
            {
                LogError(fenletec2Ex);
                _messageBox.Show(Resources.ErrorVoid + fenletec2Ex.Message);
                return false;
            }
            catch (Exception exception)
            {
                LogError(exception);
                _messageBox.Show(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// "unable_to_refund" is final and is shown to the cashier. Anything else, including a null
        /// response, is polled until "refunded" or "unable_to_refund", and only "refunded" counts
        /// as success.
        /// </summary>
        private bool HandleNonSuccessfulRefundResponses(string paymentReferenceId, string orderId, LocalRequestInfo localRequestInfo, Fenletec.PosLib.Common.Models.PaymentResponse refundResponse)
        {
            if (refundResponse?.Status == "unable_to_refund")
            {
                Logger.LogError($"OrderId: {orderId} Fenletec payment refund for referenceId {paymentReferenceId} failed with the response {refundResponse?.ResponseMessage}");
                _messageBox.Show(refundResponse?.ResponseMessage);
                return false;
            }
            
            // The same wait display covers the polling, so the cashier sees progress until the
            // retry helper stops.
            var paymentStatusResult = _windowControllerWrapper.PerformWaitAction(Pos.Loyalty.Fenletec2.Properties.Resources.ContactingFenletec,
                            () => _paymentStatusRetryHelper?.GetPaymentStatus(paymentReferenceId, localRequestInfo, "refunded", "unable_to_refund"));

            if (paymentStatusResult?.Status == "refunded")
            {
                return true;
            }

            Logger.LogError($"OrderId: {orderId} Fenletec payment refund for referenceId {paymentReferenceId} failed with the response {paymentStatusResult?.Message}");
            _messageBox.Show(paymentStatusResult?.Message);
            return false;
        }

        /// <summary>
        /// Cancels a charge that did not end in success but got a reference id. The outcome is only
        /// logged and errors are swallowed, so ApplyPaymentInternal always goes on to its message
        /// and result.
        /// </summary>
        private void Void(string orderId, string paymentReferenceId, LocalRequestInfo localInfo)
        {
            try
            {
                var refundResponse = _windowControllerWrapper.PerformWaitAction(Pos.Loyalty.Fenletec2.Properties.Resources.ContactingFenletec,
                                        () =>
                                        {
                                            FenletecModels.PaymentRequest paymentStatusRequest = new FenletecModels.PaymentRequest()
                                            {
                                                PaymentReferenceId = paymentReferenceId
                                            };
                                            return _fenletec2PaymentProvider.Fenletec2Client.VoidPayment(paymentStatusRequest);
                                        });

                // Void success is the exact lower-case "success" status; anything else is logged
                // as a failure.
                if (refundResponse?.Data?.Status == "success")
                {
                    Logger.LogInformation($@"OrderId: {orderId} Fenletec payment void for referenceId {paymentReferenceId} completed successfully. 
                        Transaction number for this transaction is {refundResponse?.Data?.TransactionNo}");
                }
                else
                {
                    Logger.LogError($"OrderId: {orderId} Fenletec payment void for referenceId {paymentReferenceId} failed.");
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Does nothing; refunds by uuid are not handled by this provider.
        /// </summary>
        public void Refund(string uuid)
        {
        }

        /// <summary>
        /// A payment not booked to this provider's tender gets a reversing ExternalPayment built
        /// from the given tender, till and the payment's data, with negated amounts (10.00 and tip
        /// 2.00 become -10.00 and -2.00). A payment on the provider's tender returns null.
        /// </summary>
        public IPayment RemoveDeposit(ExternalPayment payment, Tender tender, int tillNumber)
        {
            string qrCodeAdditionalValues = payment?.AdditionalData?.GetValue(Fenletec2Helper.GetFieldName(Fenletec2Field.SingleScanCode));
            QRCodeType qrCodeType;
            if (string.IsNullOrEmpty(qrCodeAdditionalValues))
            {
                Enum.TryParse(payment?.AdditionalData?.GetValue(Fenletec2Helper.GetFieldName(Fenletec2Field.PaymentType)), out qrCodeType);
            }
            else
            {
                qrCodeType = QRCodeType.SingleScanCode;
            }
            // The tender is worked out exactly as in Refund, so both methods agree on which
            // payments belong to this provider.
            if (payment?.TenderId != GetFenletecPaymentTenderId(qrCodeAdditionalValues, qrCodeType))
            {
                // A payment with no additional data gets an empty collection, so the new payment
                // never carries null data.
                NameValuePairs values = (payment.AdditionalData != null ? new NameValuePairs(payment.AdditionalData) : new NameValuePairs());
                return new ExternalPayment(0, tender.Id, tillNumber, -payment.Amount, -payment.TipAmount, _clientInterface.State.BusinessDate, DateTime.Now, _clientInterface.CurrentEmployeeId, values);
            }
            return null;
        }

        /// <summary>
        /// Direct sales are not supported: the call reports false with no re-tender, and the
        /// reference arguments are left unchanged.
        /// </summary>
        public bool? Sale(ExternalPaymentSaleParameters externalPaymentSaleParameters, ref decimal calculatedPaymentAmount, ref int paymentId, out bool reTender)
        {
            reTender = false;
            return false;
        }

        /// <summary>
        /// Neither sale path is supported, so both return null.
        /// </summary>
        public SaleResult Sale(ExternalPaymentTransactionInfo transactionInfo, Order order, decimal requestedAmount)
        {
            return null;
        }

        public WebSaleResult WebSale(ExternalPaymentTransactionInfo transactionInfo, Order order, decimal requestedAmount)
        {
            return null;
        }

        #region Private Methods
        /// <summary>
        /// Core charge routine. It takes the type, QR code and tip from the lookup mode, builds the
        /// create request and posts it. Wallet charges first refund a recorded earlier charge and
        /// save a new record. The reply status is read, with polling when it is not final. A
        /// failure with a reference id is voided. A successful result is filled in, and the wallet
        /// record is cleared once the outcome is final.
        /// </summary>
        private ProcessPaymentResult ApplyPaymentInternal(Order order, UserLookupTuple userLookupTuple)
        {
            ProcessPaymentResult paymentResult = new ProcessPaymentResult();
            GetPaymentStatusResponse getPaymentStatus = null;
            var localInfo = GetLocalInfo(order);
            string paymentType = null;
            string qrCode = null;
            string paymentReferenceId = null;
            string userEmail = null;
            string transactionId = null;
            decimal tipAmount = 0.00M;
            bool isNativePayment = false;
            bool clearOrderTransactionDetails = false;
            // Each mode fills paymentType; an unknown mode leaves it null and ends the method at
            // the check below.
            switch (userLookupTuple.Mode)
            {
                case UserLookupMode.QRCode:
                    // Text format is type|code|..., with the tip in field 3 or field 2 under a
                    // "tip_amount:" prefix in any letter case. For example,
                    // "P|abc|x|tip_amount:1.50" gives a tip of 1.50, and a field without the
                    // prefix leaves the tip at 0.
                    string[] singleUsetokenValues = userLookupTuple.Text.Split('|');
                    paymentType = singleUsetokenValues[0];
                    qrCode = singleUsetokenValues[1];
                    // Field 3 is checked first, so a tip in field 3 wins over one in field 2.
                    if (singleUsetokenValues[3].StartsWith("tip_amount:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        decimal.TryParse(singleUsetokenValues[3].Substring("tip_amount:".Length), out tipAmount);
                    }
                    else if (singleUsetokenValues[2].StartsWith("tip_amount:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        decimal.TryParse(singleUsetokenValues[2].Substring("tip_amount:".Length), out tipAmount);
                    }
                    break;
                case UserLookupMode.SingleScanCode:
                    // For single-scan, the type and tip come from the string stored on the order
                    // during lookup. The scanned text is used only as the QR code.
                    string[] singleScanTokenValues = Fenletec2Helper.GetOrderAdditionalDataValue<string>(order, Fenletec2Field.SingleScanCode).Split('|');
                    paymentType = singleScanTokenValues[0];
                    LogInfo(order, $"ApplyPaymentInternal: payment mode/type is: {paymentType}");
                    qrCode = userLookupTuple.Text;
                    // Field 2 of the stored string is the tip; text that cannot be parsed leaves
                    // 0.
                    decimal.TryParse(singleScanTokenValues[2], out tipAmount);
                    break;
                // Wallet modes take their fixed payment type from the mode and mark the charge as
                // native, which turns on the record and refund handling below.
                case UserLookupMode.VenmoCI:
                    paymentType = Fenletec2PaymentType.VenmoCI.ToString();
                    qrCode = userLookupTuple.Text;
                    isNativePayment = true;
                    break;
                case UserLookupMode.PaypalCI:
                    paymentType = Fenletec2PaymentType.PaypalCI.ToString();
                    qrCode = userLookupTuple.Text;
                    isNativePayment = true;
                    break;
            }
            // Without a payment type no request is sent. The null return makes ApplyPayment do
            // nothing.
            if (string.IsNullOrEmpty(paymentType))
            {
                return null;
            }
            try
            {
                FenletecModels.PaymentResponse paymentResponse = null;
                // The request is built before the wait action, so its TransactionNo is known and
                // can be saved with the record.
                FenletecModels.PaymentCreateRequest postPaymentRequest = _fenletec2PaymentProvider.CreatePostPaymentRequest(order, paymentType, qrCode, tipAmount);
                // Wallet charges run the earlier-charge refund, record save and create inside one
                // wait action, in that order.
                if (isNativePayment)
                {
                    // The record with this TransactionNo is saved before CreatePayment is sent. It
                    // stays on the order while the charge is in progress, so the next wallet
                    // attempt can find a matching successful charge and refund it.
                    paymentResponse = _windowControllerWrapper.PerformWaitAction(Pos.Loyalty.Fenletec2.Properties.Resources.ContactingFenletec, () =>
                      {
                          RefundExistingPayment(order, localInfo);
                          SaveOrderTransactionDetails(order, postPaymentRequest?.TransactionNo, qrCode, paymentType);
                          return _fenletec2PaymentProvider.Fenletec2Client.CreatePayment(postPaymentRequest)?.Data;
                      });
                }
                else
                {
                    paymentResponse = _windowControllerWrapper.PerformWaitAction(Pos.Loyalty.Fenletec2.Properties.Resources.ContactingFenletec, () =>
                        {
                            return _fenletec2PaymentProvider.Fenletec2Client.CreatePayment(postPaymentRequest);
                        })?.Data;
                }

                // Kept outside the status checks, so the finally block can void a failed charge
                // that still got a reference id.
                paymentReferenceId = paymentResponse?.PaymentReferenceId;
                userEmail = paymentResponse?.PayeeEmailAddress;

                // A null response skips both checks and reaches the polling branch with a null
                // reference id. The status comparisons ignore letter case.
                if (paymentResponse?.Status.ToLower() == "unable_to_process")
                {
                    // The raw status text is the error message shown later by ApplyPayment.
                    paymentResult.Success = false;
                    paymentResult.ErrorMessage = paymentResponse?.Status;
                    clearOrderTransactionDetails = true;

                }
                else if (paymentResponse?.Status.ToLower() == "success")
                {
                    paymentResult.Success = true;
                    transactionId = paymentResponse?.PaymentTransactionId;
                    clearOrderTransactionDetails = true;
                }
                else
                {
                    // Any other status, such as pending, is polled until "success" or
                    // "unable_to_process". The charge counts as successful only on "success".
                    var paymentStatusResult = _windowControllerWrapper.PerformWaitAction(Pos.Loyalty.Fenletec2.Properties.Resources.ContactingFenletec,
                        () => _paymentStatusRetryHelper?.GetPaymentStatus(paymentReferenceId, localInfo, "success", "unable_to_process"));

                    LogInfo(order, $"{(paymentStatusResult?.Status?.ToLower() == "success" ? "Confirmed" : "Failed to confirm")} payment for referenceId {paymentReferenceId}");
                    paymentResult.Success = paymentStatusResult?.Status?.ToLower() == "success";
                    transactionId = paymentStatusResult?.PaymentTransactionId;
                    // The wallet record is kept only while polling still reports "processing" or
                    // returns nothing, leaving it for RefundExistingPayment on the next attempt.
                    if (ShouldClearOrderTransactionDetails(paymentStatusResult, isNativePayment))
                    {
                        clearOrderTransactionDetails = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here is recorded as failed with the error text. HandleException may
                // then rethrow, and the finally block still runs before the exception leaves.
                paymentResult.Success = false;
                paymentResult.ErrorMessage = ex.Message;
                HandleException(ex);
            }
            finally
            {
                // A failed charge that got a reference id may exist on the service side, so it is
                // voided and the cashier is told the status failed or timed out.
                if (!paymentResult.Success)
                {
                    if (!string.IsNullOrEmpty(paymentReferenceId))
                    {
                        paymentResult.PaymentReferenceId = paymentReferenceId;
                        Void(order.AdditionalData?.GetValue(_orderIdKey), paymentReferenceId, localInfo);
                        _messageBox.Show(Resources.GetPaymentStatusFailedOrTimedOut);
                    }
                }

                // Only successful results carry the ids, tip, code, email and type that
                // ApplyPayment writes to the POS payment.
                if (paymentResult.Success)
                {
                    paymentResult.PaymentReferenceId = paymentReferenceId;
                    paymentResult.PaymentTransactionId = transactionId ?? getPaymentStatus?.PaymentResponses.FirstOrDefault()?.PaymentTransactionId;
                    paymentResult.TipAmount = tipAmount;
                    paymentResult.UserAsQRCode = qrCode;
                    paymentResult.UserEmail = userEmail;
                    paymentResult.PaymentType = paymentType;

                }
                // Only wallet charges keep a record. The saved store is cleared on a background
                // task, so the wait display is not held up.
                if (clearOrderTransactionDetails && isNativePayment)
                {
                    ClearOrderTransactionDetails(order, true);
                }
            }
            return paymentResult;
        }
        /// <summary>
        /// True only for a wallet charge whose polled status is present and is not "processing" in
        /// any letter case. For example, "failed" gives true, while "Processing" or a null result
        /// gives false.
        /// </summary>
        private bool ShouldClearOrderTransactionDetails(PaymentStatusResult statusResult, bool isNativePayment)
        {
            var shouldClearTransactionDetails = false;
            if (isNativePayment && statusResult != null && !string.IsNullOrEmpty(statusResult.Status) && statusResult.Status.ToLower() != "processing")
            {
                shouldClearTransactionDetails = true;
            }

            return shouldClearTransactionDetails;
        }

        /// <summary>
        /// The order ids identify the request to the retry helper when it polls.
        /// </summary>
        private LocalRequestInfo GetLocalInfo(Order order)
        {
            return new LocalRequestInfo(LoyaltyProviderHelper.GetOrderIds(order));
        }

        /// <summary>
        /// Uses the saved wallet record. When it has a transaction number, the code queries
        /// payments by the record's date, finds the one with the same transaction number and
        /// refunds it if its status is success. Any record with a transaction number is then
        /// cleared, whatever the outcome. Errors are only logged, so the new charge still goes
        /// ahead.
        /// </summary>
        private void RefundExistingPayment(Order order, LocalRequestInfo localInfo)
        {
            Fenletec2PaymentData existingRequest;
            try
            {
                // Reads the in-memory order, which SaveOrderTransactionDetails also updates, so a
                // record saved earlier in this session is seen without reloading.
                string transactionData = order?.AdditionalData?.GetValue(Fenletec2Helper.GetFieldName(Fenletec2Field.SaveOrderTransactionDetails));
                if (!string.IsNullOrEmpty(transactionData))
                {
                    existingRequest = JsonConvert.DeserializeObject<Fenletec2PaymentData>(transactionData);
                    if (existingRequest != null && !string.IsNullOrEmpty(existingRequest.TransactionNumber))
                    {
                        // The lookup is keyed by the saved UTC payment date, turned into text with
                        // DateTime.ToString in the current culture's format.
                        var paymentStatusRequest = new Dictionary<Fenletec.PosLib.Common.Enums.PaymentLookupParameter, string>
                                                    {
                                                        { Fenletec.PosLib.Common.Enums.PaymentLookupParameter.PAYMENT_DATE, existingRequest.PaymentDate.ToString() }
                                                    };

                        var paymentResponse = _windowControllerWrapper.PerformWaitAction(Pos.Loyalty.Fenletec2.Properties.Resources.ContactingFenletec, () => _fenletec2PaymentProvider.Fenletec2Client.GetPaymentStatus(paymentStatusRequest));
                        if(paymentResponse != null)
                        {
                            if (paymentResponse.Data?.Count > 0)
                            {
                                // Only an exact transaction number match is refunded, so other
                                // payments from the same date are left alone.
                                var paymentResponseData =  paymentResponse?.Data?.Where(x => x.TransactionNo.Equals(existingRequest.TransactionNumber)).FirstOrDefault();
                                if (paymentResponseData !=null)
                                {
                                    // Only a charge that actually succeeded is refunded. Failed or
                                    // pending ones are left as they are.
                                    if(paymentResponseData?.Status?.ToLower() == "success")
                                    { 
                                        Logger.LogInformation($"OrderId: {order.Id}  payment has been found for PaymentReferenceID {paymentResponseData.PaymentReferenceId}. " 
                                            + "TransactionNumber for this transaction is " + existingRequest.TransactionNumber);
                                        var refundResponse = _windowControllerWrapper.PerformWaitAction(Pos.Loyalty.Fenletec2.Properties.Resources.ContactingFenletec,
                                                () =>
                                                {
                                                    FenletecModels.PaymentRequest paymentRefundRequest = new FenletecModels.PaymentRequest()
                                                    {
                                                        PaymentReferenceId = paymentResponseData.PaymentReferenceId
                                                    };
                                                    return _fenletec2PaymentProvider.Fenletec2Client.RefundPayment(paymentRefundRequest);
                                                });
                                        if (refundResponse != null) 
                                        { 
                                            if (refundResponse?.Data?.Status?.ToLower() == "refunded")
                                            {
                                                Logger.LogInformation($"OrderId:  {order.Id}  payment has been refunded successfully for PaymentReferenceID {paymentResponseData.PaymentReferenceId}. "
                                                    + "TransactionNumber for this transaction is " + existingRequest.TransactionNumber);
                                            }
                                            else
                                            {
                                                if (Logger != null)
                                                Logger?.LogInformation($"OrderId: {order.Id}  payment refund has been failed wtih status {refundResponse?.Data?.Status?.ToString()} for PaymentReferenceID {paymentResponseData.PaymentReferenceId}. " 
                                                    + "TransactionNumber for this transaction is " + existingRequest.TransactionNumber);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Runs even when no match was found or the refund failed, so each record
                        // gets one settle attempt. It is skipped only when an exception jumps to
                        // the catch.
                        ClearOrderTransactionDetails(order);
                    }
                }
            }
            catch (Exception exception)
            {
                LogError(exception, "Pos.ExternalPayments.Fenletec2.RefundExistingPayment()");
            }
        }

        /// <summary>
        /// Sorts errors for callers. Loyalty exceptions are logged and rethrown as they are.
        /// Not-supported exceptions are wrapped in a LoyaltyException and thrown. All others are
        /// only logged, so the caller continues with whatever state it has.
        /// </summary>
        private void HandleException(Exception exception)
        {
            // Rethrowing lets loyalty errors reach the POS layer that called Lookup instead of
            // being swallowed here.
            if (exception is LoyaltyException)
            {
                LogError(exception);
                throw exception;
            }
            // Wrapping keeps the original exception as the inner one, while callers only need to
            // catch LoyaltyException.
            if (exception is NotSupportedException)
            {
                LoyaltyException ex = new LoyaltyException(exception.Message, exception);
                LogError(ex);
                throw ex;
            }
            else
            {
                LogError(exception);
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling method when no name is passed; calls that pass an
        /// explicit string use that label instead.
        /// </summary>
        private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            Logger?.LogError(exception, "Fenletec payment error in " + callingMethod);
        }

        /// <summary>
        /// Wallet check on the stored payment type enum. The parallel check below works on the
        /// scanned QR type enum.
        /// </summary>
        private bool IsNativePaymentType(Fenletec2PaymentType paymentType)
        {
            var isNativePayment = false;
            if (paymentType == Fenletec2PaymentType.PaypalCI || paymentType == Fenletec2PaymentType.VenmoCI)
            {
                isNativePayment = true;
            }
            return isNativePayment;
        }

        /// <summary>
        /// True only for PaypalCI and VenmoCI. It decides routing, tender choice and whether
        /// PaymentType is stored.
        /// </summary>
        private bool IsNativePaymentQrCode(QRCodeType qRCode)
        {
            var isNativePayment = false;
            if (qRCode == QRCodeType.PaypalCI || qRCode == QRCodeType.VenmoCI)
            {
                isNativePayment = true;
            }
            return isNativePayment;
        }

        /// <summary>
        /// Replaces the order's wallet record with a JSON record holding the request's transaction
        /// number, QR code, type and UTC time. It writes to both the saved order store and the
        /// in-memory order, so RefundExistingPayment sees it right away. Errors are only logged, so
        /// the charge still goes ahead.
        /// </summary>
        private void SaveOrderTransactionDetails(Order order, string transactionNumber, string qrCode, string paymentType)
        {
            try
            {
                // Clearing first means an order holds at most one record, the one for the charge
                // about to be sent.
                ClearOrderTransactionDetails(order);
                var tData = new Fenletec2PaymentData();
                tData.TransactionNumber = transactionNumber;
                tData.UserAsQRCode = qrCode;
                tData.PaymentType = paymentType;
                tData.PaymentDate = DateTime.UtcNow;
                var postdata = JsonConvert.SerializeObject(tData);
                _clientInterface.SetOrderAdditionalData(order.Id, Fenletec2Helper.GetFieldName(Fenletec2Field.SaveOrderTransactionDetails), postdata);
                // The in-memory copy is updated by hand because the client interface write above
                // does not change this Order instance.
                order.AdditionalData.Add(new NameValuePair(Fenletec2Helper.GetFieldName(Fenletec2Field.SaveOrderTransactionDetails), postdata));
                Logger.LogInformation($"OrderId: {order.Id} Transaction details have been Saved. " + "TransactionNumber for this transaction is " + transactionNumber);
            }
            catch (Exception exception)
            {
                LogError(exception, "Pos.ExternalPayments.Fenletec.SaveOrderTransactionDetails()");
            }
        }

        /// <summary>
        /// Removes the wallet record from the in-memory order at once, and from the saved store
        /// either on the calling thread or, when isBackground is true, on a thread-pool task that
        /// also logs completion.
        /// </summary>
        private void ClearOrderTransactionDetails(Order order, bool isBackground = false)
        {
            try
            {
                order.ClearAdditionalDataValue(Fenletec2Helper.GetFieldName(Fenletec2Field.SaveOrderTransactionDetails));
                // Only the caller in ApplyPaymentInternal's finally block passes true; the other
                // calls clear the store before returning.
                if (isBackground)
                {
                    Task.Run(() =>
                    {
                        _clientInterface.ClearOrderAdditionalData(order.Id, Fenletec2Helper.GetFieldName(Fenletec2Field.SaveOrderTransactionDetails));
                        Logger.LogInformation($"ClearOrderTransactionDetails() method Executed for Order ID= {order.Id} .");
                    });
                }
                else
                {
                    _clientInterface.ClearOrderAdditionalData(order.Id, Fenletec2Helper.GetFieldName(Fenletec2Field.SaveOrderTransactionDetails));
                }
            }
            catch (Exception exception)
            {
                LogError(exception, "Pos.ExternalPayments.Fenletec.ClearOrderTransactionDetails()");
            }
        }

        /// <summary>
        /// Works by id on the saved order data only. The in-memory Order passed to Lookup is not
        /// touched.
        /// </summary>
        private void ClearExternalPaymentIdFromOrder(long orderId)
        {
            _clientInterface.ClearOrderAdditionalData(orderId, PaymentDeviceField.ExternalPaymentId.ToString());
        }

        /// <summary>
        /// Appends the order ids to the message, so every info line can be traced to its order.
        /// </summary>
        private void LogInfo(Order order, string message, params object[] args)
        {
            Logger?.LogInformation(message + " OrderId: " + LoyaltyProviderHelper.GetOrderIds(order));
        }
        #endregion
    }
}
