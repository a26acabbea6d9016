/*
 * Connects the point-of-sale payment and gift-card operations to a FiPay device. Each operation
 * packs a property bag from this terminal's FiPay settings, the current order's id and values from
 * the request. It hands the bag to the device object carried on the request and unpacks the
 * device's result fields into NameValuePairs for the returned result. The settings are resolved
 * once at construction and shared by every call. Failures are routed through the base class's
 * ProcessUnsuccessfulResult. Sales and non-debit voids print a receipt that PrintReceipt formats
 * from the response fields, and refunds print the device's own receipt text through
 * ProcessPrintData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.FiPay.Models;
using Syrator.Hardware.PaymentDevice.FiPay.Properties;
using Syrator.Integration.Settings;
using Syrator.Services;
using Payment.Common;
using Pos.Settings;

using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;

namespace Syrator.Hardware.PaymentDevice.FiPay
{

    public partial class FiPayPaymentDeviceClient : PaymentDeviceClient, IGiftCardPaymentDeviceClient
    {
        /// <summary>
        /// Per-terminal FiPay settings, resolved once in the constructor; the field stays null when
        /// no settings factory is available. Initialize turns a null value into a
        /// ConfigurationFailure result, while the other request builders read MerchantId and
        /// TerminalId from it directly.
        /// </summary>
        private FiPayPaymentDeviceSettings _fiPaySettings;
        /// <summary>
        /// Read only by GetDiscounts, which matches order line items against the location's
        /// configured discounts.
        /// </summary>
        private ILocationSettings _locationSettings;
        /// <summary>
        /// Used again at print time to load the credit card option settings, whose signature
        /// ceiling decides whether a receipt is printed.
        /// </summary>
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;

        /// <summary>
        /// Creates a new instance of a payment device client
        /// </summary>
        /// <param name="clientInterface">The client interface</param>
        /// <param name="locationSettings">The location settings</param>
        /// <param name="orderingPrintService">The Order Print implementation</param>
        public FiPayPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService, IIntegrationSettingsFactory integrationSettingsFactory)
        : base(clientInterface, locationSettings, orderingPrintService)
        {
            // This runs after the base constructor, so base.Settings and the client interface's
            // current terminal id are available to pick this terminal's settings. The
            // null-conditional call leaves the field null when no factory was passed.
            this._fiPaySettings = integrationSettingsFactory?.GetPaymentDeviceSettings<FiPayPaymentDeviceSettings>(base.Settings, base.ClientInterface.CurrentTerminalId);
            this._locationSettings = locationSettings;
            this._integrationSettingsFactory = integrationSettingsFactory;
        }
        /// <summary>
        /// Chains to the main constructor with a factory resolved from the global service provider,
        /// so callers without injection get the same settings lookup. A null resolution leaves the
        /// settings unset.
        /// </summary>
        public FiPayPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService)
            : this(clientInterface, locationSettings, orderingPrintService, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false))
        {
        }

        /// <inheritdoc/>
        public PaymentDeviceGiftCardResult Activate(PaymentDeviceGiftCardRequest request)
        {
            // Gift card activation sends the card number and requested amount with this terminal's
            // merchant and terminal ids. The current order's id travels beside them as a plain
            // OrderId entry.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            var order = this.GetCurrentOrder();
            // With no current order the id falls back to 0, so the device always receives an
            // OrderId entry; every operation below uses the same fallback.
            var orderId = order?.Id ?? 0;

            var giftRequest = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber)
                .Pack(PaymentDeviceField.MerchantNumber, this._fiPaySettings.MerchantId)
                .Pack(PaymentDeviceField.TerminalId, this._fiPaySettings.TerminalId)
                .Pack(PaymentDeviceField.RequestedAmount, request.Amount)
                .PropertyBag;

            // OrderId is added after packing, as a raw string key rather than a
            // PaymentDeviceField.
            giftRequest.Add("OrderId", orderId);
            var response = request.GiftPaymentDevice.GiftCardActivate(giftRequest);
            // Any code other than Success, including Authorized, is handed to the base class,
            // which builds the failure result through the supplied constructor lambda.
            if (response.ResultCode != PaymentDeviceResultCode.Success)
            {
                // The as-cast yields null when the gift device does not also implement
                // IPaymentDevice; that value is passed to ProcessUnsuccessfulResult as is.
                IPaymentDevice paymentDevice = request.GiftPaymentDevice as IPaymentDevice;

                return base.ProcessUnsuccessfulResult(paymentDevice, response, 
                    (i, j) => new PaymentDeviceGiftCardResult(i, j));
            }

            var responsePackager = new PaymentDevicePackager(response.ResultData);
            string accountNumber = responsePackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            string tokenizedAccountNumber = responsePackager.Unpack<string>(PaymentDeviceField.TokenizedAccountNumber);
            decimal amount = responsePackager.Unpack<decimal>(PaymentDeviceField.TransactionAmount);
            string authorizationNumber = responsePackager.Unpack<string>(PaymentDeviceField.AuthorizationNumber);
            // The payment type is fixed to Gift rather than read from the response, so every gift
            // result is tagged Gift whatever card type the device reports.
            PaymentDevicePaymentType paymentDevicePaymentType = PaymentDevicePaymentType.Gift;
            string cardType = responsePackager.Unpack<string>(PaymentDeviceField.CardType);
            string expDate = responsePackager.Unpack<string>(PaymentDeviceField.ExpirationDate);
            string entryMethod = responsePackager.Unpack<string>(PaymentDeviceField.CardEntryMethod);
            string cardData = responsePackager.Unpack<string>(PaymentDeviceField.CardData);
            string cardHolder = responsePackager.Unpack<string>(PaymentDeviceField.Cardholder);

            // Keys are the PaymentDeviceField names, and ResponseText repeats the authorization
            // number. The amount is formatted with the current culture through the parameterless
            // ToString.
            NameValuePairs gcData = new NameValuePairs
                {
                    {PaymentDeviceField.AccountNumber.ToString(), accountNumber},
                    {PaymentDeviceField.TokenizedAccountNumber.ToString(), tokenizedAccountNumber},
                    {PaymentDeviceField.AuthorizationNumber.ToString(), authorizationNumber},
                    {PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString()},
                    {PaymentDeviceField.CardType.ToString(), cardType},
                    {PaymentDeviceField.TransactionAmount.ToString(), amount.ToString()},
                    {PaymentDeviceField.ResponseText.ToString(), authorizationNumber},
                    {PaymentDeviceField.ExpirationDate.ToString(), expDate},
                    {PaymentDeviceField.CardEntryMethod.ToString(), entryMethod},
                    {PaymentDeviceField.CardData.ToString(), cardData},
                    {PaymentDeviceField.Cardholder.ToString(), cardHolder}
                };

            // The legacy PaymentType derived from Gift is packed together with the account number
            // and authorization code. Consumers that read the packed values then see the same data
            // as the raw field entries.
            PaymentType? paymentType = PaymentDeviceClient.GetPaymentType(paymentDevicePaymentType);
            PaymentDevicePacker.SetAccountNumber(gcData, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(gcData, authorizationNumber);
            PaymentDevicePacker.SetPaymentType(gcData, paymentType);

            // A successful result carries an empty message and no adjusted total, and it passes
            // the response's own result code through.
            return new PaymentDeviceGiftCardResult(response.ResultCode, string.Empty, gcData, /*adjustedTotal*/ null);

         
        }

        /// <inheritdoc/>
        public PaymentDeviceGiftCardResult Reload(PaymentDeviceGiftCardRequest request)
        {
            // Reload builds exactly the same request as Activate and calls GiftCardReload instead.
            // The response is mapped to the same eleven field entries.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            var order = this.GetCurrentOrder();
            var orderId = order?.Id ?? 0;

            var giftRequest = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber)
                .Pack(PaymentDeviceField.MerchantNumber, this._fiPaySettings.MerchantId)
                .Pack(PaymentDeviceField.TerminalId, this._fiPaySettings.TerminalId)
                .Pack(PaymentDeviceField.RequestedAmount, request.Amount)
                .PropertyBag;

            giftRequest.Add("OrderId", orderId);
            var response = request.GiftPaymentDevice.GiftCardReload(giftRequest);
            if (response.ResultCode != PaymentDeviceResultCode.Success)
            {
                IPaymentDevice paymentDevice = request.GiftPaymentDevice as IPaymentDevice;

                return base.ProcessUnsuccessfulResult(paymentDevice, response, 
                    (i, j) => new PaymentDeviceGiftCardResult(i, j));
            }

            var responsePackager = new PaymentDevicePackager(response.ResultData);
            string accountNumber = responsePackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            string tokenizedAccountNumber = responsePackager.Unpack<string>(PaymentDeviceField.TokenizedAccountNumber);
            decimal amount = responsePackager.Unpack<decimal>(PaymentDeviceField.TransactionAmount);
            string authorizationNumber = responsePackager.Unpack<string>(PaymentDeviceField.AuthorizationNumber);
            PaymentDevicePaymentType paymentDevicePaymentType = PaymentDevicePaymentType.Gift;
            string cardType = responsePackager.Unpack<string>(PaymentDeviceField.CardType);
            string expDate = responsePackager.Unpack<string>(PaymentDeviceField.ExpirationDate);
            string entryMethod = responsePackager.Unpack<string>(PaymentDeviceField.CardEntryMethod);
            string cardData = responsePackager.Unpack<string>(PaymentDeviceField.CardData);
            string cardHolder = responsePackager.Unpack<string>(PaymentDeviceField.Cardholder);

            NameValuePairs gcData = new NameValuePairs
                {
                    {PaymentDeviceField.AccountNumber.ToString(), accountNumber},
                    {PaymentDeviceField.TokenizedAccountNumber.ToString(), tokenizedAccountNumber},
                    {PaymentDeviceField.AuthorizationNumber.ToString(), authorizationNumber},
                    {PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString()},
                    {PaymentDeviceField.CardType.ToString(), cardType},
                    {PaymentDeviceField.TransactionAmount.ToString(), amount.ToString()},
                    {PaymentDeviceField.ResponseText.ToString(), authorizationNumber},
                    {PaymentDeviceField.ExpirationDate.ToString(), expDate},
                    {PaymentDeviceField.CardEntryMethod.ToString(), entryMethod},
                    {PaymentDeviceField.CardData.ToString(), cardData},
                    {PaymentDeviceField.Cardholder.ToString(), cardHolder}
                };

            PaymentType? paymentType = PaymentDeviceClient.GetPaymentType(paymentDevicePaymentType);
            PaymentDevicePacker.SetAccountNumber(gcData, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(gcData, authorizationNumber);
            PaymentDevicePacker.SetPaymentType(gcData, paymentType);

            return new PaymentDeviceGiftCardResult(response.ResultCode, string.Empty, gcData, /*adjustedTotal*/ null);

        }

        /// <inheritdoc/>
        public PaymentDeviceGiftCardResult Adjust(PaymentDeviceGiftCardRequest request)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public override PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public override PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
        {
            // Opens a device session using only the merchant and terminal ids. On success the
            // response data is ignored and the result carries no message.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            IPaymentDevice paymentDevice = request.PaymentDevice;
            var initRequest = new PaymentDevicePackager()
               .Pack(PaymentDeviceField.MerchantNumber, this._fiPaySettings.MerchantId)
               .Pack(PaymentDeviceField.TerminalId, this._fiPaySettings.TerminalId)
               .PropertyBag;
            var response = paymentDevice.BeginSession(initRequest);

            if (response.ResultCode == PaymentDeviceResultCode.Success)
            {
                return new PaymentDeviceBeginSessionResult(PaymentDeviceResultCode.Success, (string)null);
            }
            else
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, response, 
                    (i, j) => new PaymentDeviceBeginSessionResult(i, j));
            }
        }

        /// <inheritdoc/>
        public override PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public PaymentDeviceGiftCardResult CashOut(PaymentDeviceGiftCardRequest request)
        {
            // Cash-out sends the card number but no RequestedAmount, so the amount in the result
            // is whatever the response reports as TransactionAmount. The rest follows the Activate
            // mapping.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            var order = this.GetCurrentOrder();
            var orderId = order?.Id ?? 0;

            var giftRequest = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber)
                .Pack(PaymentDeviceField.MerchantNumber, this._fiPaySettings.MerchantId)
                .Pack(PaymentDeviceField.TerminalId, this._fiPaySettings.TerminalId)               
                .PropertyBag;

            giftRequest.Add("OrderId", orderId);
            var response = request.GiftPaymentDevice.GiftCardCashOut(giftRequest);
            if (response.ResultCode != PaymentDeviceResultCode.Success)
            {
                IPaymentDevice paymentDevice = request.GiftPaymentDevice as IPaymentDevice;

                return base.ProcessUnsuccessfulResult(paymentDevice, response, 
                    (i, j) => new PaymentDeviceGiftCardResult(i, j));
            }

            var responsePackager = new PaymentDevicePackager(response.ResultData);
            string accountNumber = responsePackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            string tokenizedAccountNumber = responsePackager.Unpack<string>(PaymentDeviceField.TokenizedAccountNumber);
            decimal amount = responsePackager.Unpack<decimal>(PaymentDeviceField.TransactionAmount);
            string authorizationNumber = responsePackager.Unpack<string>(PaymentDeviceField.AuthorizationNumber);
            PaymentDevicePaymentType paymentDevicePaymentType = PaymentDevicePaymentType.Gift;
            string cardType = responsePackager.Unpack<string>(PaymentDeviceField.CardType);
            string expDate = responsePackager.Unpack<string>(PaymentDeviceField.ExpirationDate);
            string entryMethod = responsePackager.Unpack<string>(PaymentDeviceField.CardEntryMethod);
            string cardData = responsePackager.Unpack<string>(PaymentDeviceField.CardData);
            string cardHolder = responsePackager.Unpack<string>(PaymentDeviceField.Cardholder);

            NameValuePairs gcData = new NameValuePairs
                {
                    {PaymentDeviceField.AccountNumber.ToString(), accountNumber},
                    {PaymentDeviceField.TokenizedAccountNumber.ToString(), tokenizedAccountNumber},
                    {PaymentDeviceField.AuthorizationNumber.ToString(), authorizationNumber},
                    {PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString()},
                    {PaymentDeviceField.CardType.ToString(), cardType},
                    {PaymentDeviceField.TransactionAmount.ToString(), amount.ToString()},
                    {PaymentDeviceField.ResponseText.ToString(), authorizationNumber},
                    {PaymentDeviceField.ExpirationDate.ToString(), expDate},
                    {PaymentDeviceField.CardEntryMethod.ToString(), entryMethod},
                    {PaymentDeviceField.CardData.ToString(), cardData},
                    {PaymentDeviceField.Cardholder.ToString(), cardHolder}
                };                      

            PaymentType? paymentType = PaymentDeviceClient.GetPaymentType(paymentDevicePaymentType);
            PaymentDevicePacker.SetAccountNumber(gcData, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(gcData, authorizationNumber);
            PaymentDevicePacker.SetPaymentType(gcData, paymentType);
           

            return new PaymentDeviceGiftCardResult(response.ResultCode, string.Empty, gcData, /*adjustedTotal*/ null);

        }

        /// <inheritdoc/>
        public override PaymentDeviceCaptureCardDataResult CaptureCardData(PaymentDeviceCaptureCardDataRequest request)
        {
            // Asks the device to read a card and returns only a gift card number derived from the
            // captured Track2 data; no card number or amount is sent.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            IPaymentDevice paymentDevice = request.PaymentDevice;
            var order = this.GetCurrentOrder();
            var orderId = order?.Id ?? 0;

            var giftRequest = new PaymentDevicePackager()
               .Pack(PaymentDeviceField.MerchantNumber, this._fiPaySettings.MerchantId)
               .Pack(PaymentDeviceField.TerminalId, this._fiPaySettings.TerminalId)
               .PropertyBag;

            giftRequest.Add("OrderId", orderId);
            var giftResponse = paymentDevice.CaptureCardData(giftRequest);
            var giftPackager = new PaymentDevicePackager(giftResponse.ResultData);
            if (giftResponse.ResultCode == PaymentDeviceResultCode.Success)
            {
                // Track 2's account part is the captured gift card number, which is returned
                // under GiftCardNumber.
                var batchNumber = giftPackager.Unpack<string>(PaymentDeviceField.Track2)?.Split('=')[0];
                // The split above keeps everything before the first '=', or the whole string when
                // there is none: "1234567890=99" gives "1234567890". A missing Track2 value gives
                // a null GiftCardNumber entry through the null-conditional call.
                NameValuePairs nameValuePairs = new NameValuePairs
                {
                    { PaymentDeviceField.GiftCardNumber.ToString(), batchNumber }
                };

                var response = new PaymentDeviceCaptureCardDataResult(giftResponse.ResultCode, nameValuePairs);

                return response;
            }
            else
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, giftResponse, 
                    (i, j) => new PaymentDeviceCaptureCardDataResult(i, j));
            }
        }

        /// <inheritdoc/>
        public PaymentDeviceGiftCardResult CheckBalance(PaymentDeviceGiftCardRequest request)
        {
            // A balance inquiry sends the card number with no amount. It returns the response's
            // CurrentBalance both as a field entry and as the packed available balance.
            Guard.ArgumentNotNull(request, "request");

            var order = this.GetCurrentOrder();
            var orderId = order?.Id ?? 0;

            var giftRequest = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber)
                .Pack(PaymentDeviceField.MerchantNumber, this._fiPaySettings.MerchantId)
                .Pack(PaymentDeviceField.TerminalId, this._fiPaySettings.TerminalId)
                .PropertyBag;

            giftRequest.Add("OrderId", orderId);
            var response = request.GiftPaymentDevice.GiftCardCheckBalance(giftRequest);
            if (response.ResultCode != PaymentDeviceResultCode.Success)
            {
                IPaymentDevice paymentDevice = request.GiftPaymentDevice as IPaymentDevice;

                return base.ProcessUnsuccessfulResult(paymentDevice, response, 
                    (i, j) => new PaymentDeviceGiftCardResult(i, j));
            }

            var responsePackager = new PaymentDevicePackager(response.ResultData);
            string accountNumber = responsePackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            string tokenizedAccountNumber = responsePackager.Unpack<string>(PaymentDeviceField.TokenizedAccountNumber);           
            decimal amount = responsePackager.Unpack<decimal>(PaymentDeviceField.TransactionAmount);
            decimal balance = responsePackager.Unpack<decimal>(PaymentDeviceField.CurrentBalance);
            string authorizationNumber = responsePackager.Unpack<string>(PaymentDeviceField.AuthorizationNumber);
            PaymentDevicePaymentType paymentDevicePaymentType = PaymentDevicePaymentType.Gift;
            string cardType = responsePackager.Unpack<string>(PaymentDeviceField.CardType);           
           
            // ResponseText is empty here, and unlike the other gift operations no card type,
            // expiry, entry method, card data or cardholder entries are added.
            NameValuePairs gcData = new NameValuePairs
                {
                    {PaymentDeviceField.AccountNumber.ToString(), accountNumber},
                    {PaymentDeviceField.TokenizedAccountNumber.ToString(), tokenizedAccountNumber},
                    { PaymentDeviceField.CurrentBalance.ToString(), balance.ToString()},
                    { PaymentDeviceField.AuthorizationNumber.ToString(), authorizationNumber},
                    {PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString()},
                    {PaymentDeviceField.TransactionAmount.ToString(), amount.ToString()},
                    {PaymentDeviceField.ResponseText.ToString(), ""}
                };

            PaymentType? paymentType = PaymentDeviceClient.GetPaymentType(paymentDevicePaymentType);
            PaymentDevicePacker.SetAccountNumber(gcData, accountNumber);
            // The packed authorization code is set to an empty string while the
            // AuthorizationNumber entry keeps the device value, so readers of the packed code see
            // no authorization for a balance inquiry.
            PaymentDevicePacker.SetAuthorizationCode(gcData, "");
            PaymentDevicePacker.SetAvailableBalance(gcData, balance);
            PaymentDevicePacker.SetPaymentType(gcData, paymentType);

            return new PaymentDeviceGiftCardResult(response.ResultCode, string.Empty, gcData, /*adjustedTotal*/ null);
        }

        /// <inheritdoc/>
        public override PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
        {            
            // Batch closing is answered with Success without contacting the device, and the
            // request is not read.
            return new PaymentDeviceCloseBatchResult(PaymentDeviceResultCode.Success, "");
        }

        /// <inheritdoc/>
        public override PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(
            PaymentDeviceGetCustomerEmailAddressRequest request)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public override PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(
            PaymentDeviceGetCustomerPhoneNumberRequest request)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public override PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
        {
            // Connects the device using the configured TCP address and port; the merchant and
            // terminal ids are not part of this request.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var order = this.GetCurrentOrder();
            var orderId = order?.Id ?? 0;

            // Validate initialize request parameters.
            if (_fiPaySettings == null)
            {
                // A missing settings object stops initialization before any device call and
                // returns ConfigurationFailure instead of throwing.
                return new PaymentDeviceInitializeResult(
                    PaymentDeviceResultCode.ConfigurationFailure,
                    $"Error retrieving settings");
            }

            // Builds a text listing of every public settings property, which is passed to the
            // device as the LogSettings entry.
            var _logSettings = GetLogSettingsUsed(this._fiPaySettings);
            var initRequest = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.Hostname, _fiPaySettings.TcpIpAddress)
                .Pack(PaymentDeviceField.Port, _fiPaySettings.Port)
                .PropertyBag;

            initRequest.Add("OrderId", orderId);
            // Timeout and LogSettings are raw entries like OrderId, keyed by these exact strings.
            initRequest.Add("Timeout", this._fiPaySettings.Timeout);
            initRequest.Add("LogSettings", _logSettings);

            IPaymentDevice paymentDevice = request.PaymentDevice;
            var response = paymentDevice.Initialize(initRequest);

            if (response.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, response, 
                    (i, j) => new PaymentDeviceInitializeResult(i, j));
            }

            // Success returns the device's result code with a null message.
            return new PaymentDeviceInitializeResult(response.ResultCode, (string)null);

        }

        /// <inheritdoc/>
        public override PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>        
        public PaymentDeviceGiftCardResult Refund(PaymentDeviceGiftCardRequest request)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public override PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
        {
            // Refunds the amount using the payment type recorded in the request's AdditionalData,
            // mapped to the device's payment type enum.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var order = this.GetCurrentOrder();
            var orderId = order?.Id ?? 0;
            var paymentDevicePaymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(PaymentDevicePacker.GetPaymentType(request.AdditionalData));
            // Math.Abs sends only the magnitude, so request amounts of -12.50 and 12.50 both go
            // out as 12.50.
            var refundRequest = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.PaymentType, paymentDevicePaymentType)
                .Pack(PaymentDeviceField.MerchantNumber, this._fiPaySettings.MerchantId)
                .Pack(PaymentDeviceField.TerminalId, this._fiPaySettings.TerminalId)
                .Pack(PaymentDeviceField.RequestedAmount, Math.Abs(request.Amount))
                .PropertyBag;

            refundRequest.Add("OrderId", orderId);

            IPaymentDevice paymentDevice = request.PaymentDevice;
            var response = paymentDevice.Refund(refundRequest);
           
            // Printing happens only for a successful refund. ProcessPrintData throws through Guard
            // if ResultData is null.
            if (response.ResultCode == PaymentDeviceResultCode.Success)
            {
                // Exceptions from printing are not caught here, so they leave Refund before any
                // result is built.
                this.ProcessPrintData(response);
            }

            if (response.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, response, 
                    (i, j) => new PaymentDeviceRefundResult(i, j));
            }            

            var responsePackager = new PaymentDevicePackager(response.ResultData);
            string accountNumber = responsePackager.Unpack<string>(PaymentDeviceField.AccountNumber);         
            decimal amount = responsePackager.Unpack<decimal>(PaymentDeviceField.TransactionAmount);           
            string authorizationNumber = responsePackager.Unpack<string>(PaymentDeviceField.AuthorizationNumber);
            // CardType and PaymentType are unpacked as enums here, while the gift paths take the
            // card type as a string.
            CardType cardType = responsePackager.Unpack<CardType>(PaymentDeviceField.CardType);
            PaymentDevicePaymentType paymentType = responsePackager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            decimal tipAmount = responsePackager.Unpack<decimal>(PaymentDeviceField.TipAmount);
            string merchantNumber = responsePackager.Unpack<string>(PaymentDeviceField.MerchantNumber);
            string expDate = responsePackager.Unpack<string>(PaymentDeviceField.ExpirationDate);
            string entryMethod = responsePackager.Unpack<string>(PaymentDeviceField.CardEntryMethod);           
            string cardHolder = responsePackager.Unpack<string>(PaymentDeviceField.Cardholder);            
            

            // Amounts use the invariant culture, so the stored text reads 12.50 in any locale. The
            // signature, receipt and suppress-signature entries are present but empty.
            var paymentData = new NameValuePairs()
            {
                { PaymentDeviceField.AccountNumber.ToString(), accountNumber },                
                { PaymentDeviceField.TransactionAmount.ToString(), amount.ToString(CultureInfo.InvariantCulture) },
                { PaymentDeviceField.ResponseText.ToString(), authorizationNumber },
                { PaymentDeviceField.CardType.ToString(), cardType.ToString() },
                { PaymentDeviceField.PaymentType.ToString(), paymentType.ToString() },
                { PaymentDeviceField.TipAmount.ToString(), tipAmount.ToString(CultureInfo.InvariantCulture) },
                { PaymentDeviceField.CardEntryMethod.ToString(),  entryMethod },                
                { PaymentDeviceField.ExpirationDate.ToString(), expDate },
                { PaymentDeviceField.Cardholder.ToString(), cardHolder },
                { PaymentDeviceField.SuppressSignature.ToString(), string.Empty },
                { PaymentDeviceField.ReceiptData.ToString(), string.Empty },
                { PaymentDeviceField.SignatureData.ToString(), string.Empty }
               

            };

            // The device payment type read from the response is mapped back to the legacy
            // PaymentType for the packed value.
            var legacyPaymentType = PaymentDeviceClient.GetPaymentType(paymentType);
            PaymentDevicePacker.SetAccountNumber(paymentData, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(paymentData, authorizationNumber);
            PaymentDevicePacker.SetCardType(paymentData, cardType);
            PaymentDevicePacker.SetPaymentType(paymentData, legacyPaymentType);            
            PaymentDevicePacker.SetExpirationDate(paymentData, expDate);
            PaymentDevicePacker.SetCardholder(paymentData, cardHolder);

            // The result amount is the response's TransactionAmount, not the requested amount.
            return new PaymentDeviceRefundResult(response.ResultCode, amount, paymentData);
        }

        /// <inheritdoc/>
        public override PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public PaymentDeviceGiftCardResult Sale(PaymentDeviceGiftCardRequest request)
        {
            // Gift card sale follows the Activate request and response mapping and calls
            // GiftCardSale.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");
            var order = this.GetCurrentOrder();
            var orderId = order?.Id ?? 0;

            var giftRequest = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber)
                .Pack(PaymentDeviceField.MerchantNumber, this._fiPaySettings.MerchantId)
                .Pack(PaymentDeviceField.TerminalId, this._fiPaySettings.TerminalId)
                .Pack(PaymentDeviceField.RequestedAmount, request.Amount)
                .PropertyBag;

            giftRequest.Add("OrderId", orderId);
            var response = request.GiftPaymentDevice.GiftCardSale(giftRequest);
            if (response.ResultCode != PaymentDeviceResultCode.Success)
            {
                IPaymentDevice paymentDevice = request.GiftPaymentDevice as IPaymentDevice;

                return base.ProcessUnsuccessfulResult(paymentDevice, response, 
                    (i, j) => new PaymentDeviceGiftCardResult(i, j));
            }

            var responsePackager = new PaymentDevicePackager(response.ResultData);
            string accountNumber = responsePackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            string tokenizedAccountNumber = responsePackager.Unpack<string>(PaymentDeviceField.TokenizedAccountNumber);
            decimal amount = responsePackager.Unpack<decimal>(PaymentDeviceField.TransactionAmount);
            string authorizationNumber = responsePackager.Unpack<string>(PaymentDeviceField.AuthorizationNumber);
            PaymentDevicePaymentType paymentDevicePaymentType = PaymentDevicePaymentType.Gift;
            string cardType = responsePackager.Unpack<string>(PaymentDeviceField.CardType);
            string expDate = responsePackager.Unpack<string>(PaymentDeviceField.ExpirationDate);
            string entryMethod = responsePackager.Unpack<string>(PaymentDeviceField.CardEntryMethod);
            string cardData = responsePackager.Unpack<string>(PaymentDeviceField.CardData);
            string cardHolder = responsePackager.Unpack<string>(PaymentDeviceField.Cardholder);

            NameValuePairs gcData = new NameValuePairs
                {
                    {PaymentDeviceField.AccountNumber.ToString(), accountNumber},
                    {PaymentDeviceField.TokenizedAccountNumber.ToString(), tokenizedAccountNumber},
                    {PaymentDeviceField.AuthorizationNumber.ToString(), authorizationNumber},
                    {PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString()},
                    {PaymentDeviceField.CardType.ToString(), cardType},
                    {PaymentDeviceField.TransactionAmount.ToString(), amount.ToString()},
                    {PaymentDeviceField.ResponseText.ToString(), authorizationNumber},
                    {PaymentDeviceField.ExpirationDate.ToString(), expDate},
                    {PaymentDeviceField.CardEntryMethod.ToString(), entryMethod},
                    {PaymentDeviceField.CardData.ToString(), cardData},
                    {PaymentDeviceField.Cardholder.ToString(), cardHolder}
                };

            PaymentType? paymentType = PaymentDeviceClient.GetPaymentType(paymentDevicePaymentType);
            PaymentDevicePacker.SetAccountNumber(gcData, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(gcData, authorizationNumber);
            PaymentDevicePacker.SetPaymentType(gcData, paymentType);           

            return new PaymentDeviceGiftCardResult(response.ResultCode, string.Empty, gcData, /*adjustedTotal*/ null);


        }

        /// <inheritdoc/>
        public override PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var order = this.GetCurrentOrder();
            var orderId = order?.Id ?? 0;

            // The payment type and the manual-entry flag both come from the request's
            // AdditionalData. The order's tax, or 0 without an order, is added below as a raw
            // TaxAmount entry.
            var saleRequest = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.MerchantNumber, this._fiPaySettings.MerchantId)
                .Pack(PaymentDeviceField.TerminalId, this._fiPaySettings.TerminalId)
                .Pack(PaymentDeviceField.PaymentType, PaymentDeviceHelper.GetPaymentDevicePaymentType(PaymentDevicePacker.GetPaymentType(request.AdditionalData)))
                .Pack(PaymentDeviceField.RequestedAmount, request.Amount)
                .Pack(PaymentDeviceField.UseManualEntry, PaymentDevicePacker.GetUseManualEntry(request.AdditionalData))
                .PropertyBag;

            saleRequest.Add("OrderId", orderId);
            saleRequest.Add("TaxAmount", order?.Tax ?? 0);

            IPaymentDevice paymentDevice = request.PaymentDevice;
            var response = paymentDevice.Sale(saleRequest);
            // The receipt is attempted before the result code is checked, and PrintReceipt prints
            // nothing unless the code is Success or Authorized. An Authorized response is printed
            // but then takes the failure branch below, because only Success counts here. The
            // returned receipt text is discarded.
            this.PrintReceipt("SALE", response, orderId.ToString());
                        

            if (response.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, response, 
                    (i, j) => new PaymentDeviceSaleResult(i, j));
            }

            var responsePackager = new PaymentDevicePackager(response.ResultData);                       
            decimal amount = responsePackager.Unpack<decimal>(PaymentDeviceField.TransactionAmount);
            string authorizationNumber = responsePackager.Unpack<string>(PaymentDeviceField.AuthorizationNumber);
            CardType cardType = responsePackager.Unpack<CardType>(PaymentDeviceField.CardType);
            PaymentDevicePaymentType paymentType = responsePackager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            decimal tipAmount = responsePackager.Unpack<decimal>(PaymentDeviceField.TipAmount);
            string merchantNumber = responsePackager.Unpack<string>(PaymentDeviceField.MerchantNumber);
            string expDate = responsePackager.Unpack<string>(PaymentDeviceField.ExpirationDate);
            string entryMethod = responsePackager.Unpack<string>(PaymentDeviceField.CardEntryMethod);
            string cardData = responsePackager.Unpack<string>(PaymentDeviceField.CardData);
            string cardHolder = responsePackager.Unpack<string>(PaymentDeviceField.Cardholder);
            // The response's AccountNumber value is used for both the account number and the
            // tokenized account number entries below.
            string cardMask = responsePackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            string Last4 = responsePackager.Unpack<string>(PaymentDeviceField.Last4Digits);

            // Compared with the refund entries, a sale also adds TokenizedAccountNumber and
            // Last4Digits.
            var paymentData = new NameValuePairs()
            {
                { PaymentDeviceField.AccountNumber.ToString(), cardMask },                
                { PaymentDeviceField.TransactionAmount.ToString(), amount.ToString(CultureInfo.InvariantCulture) },
                { PaymentDeviceField.ResponseText.ToString(), authorizationNumber },
                { PaymentDeviceField.CardType.ToString(), cardType.ToString() },
                { PaymentDeviceField.PaymentType.ToString(), paymentType.ToString() },
                { PaymentDeviceField.TipAmount.ToString(), tipAmount.ToString(CultureInfo.InvariantCulture) },
                { PaymentDeviceField.CardEntryMethod.ToString(),  entryMethod },                
                { PaymentDeviceField.ExpirationDate.ToString(), expDate },
                { PaymentDeviceField.Cardholder.ToString(), cardHolder },
                { PaymentDeviceField.SuppressSignature.ToString(), string.Empty },
                { PaymentDeviceField.ReceiptData.ToString(), string.Empty },
                { PaymentDeviceField.SignatureData.ToString(), string.Empty },
                { PaymentDeviceField.TokenizedAccountNumber.ToString(), cardMask },
                { PaymentDeviceField.Last4Digits.ToString(), Last4 },

            };

            var legacyPaymentType = PaymentDeviceClient.GetPaymentType(paymentType);
            PaymentDevicePacker.SetAccountNumber(paymentData, cardMask);
            PaymentDevicePacker.SetAuthorizationCode(paymentData, authorizationNumber);
            PaymentDevicePacker.SetCardType(paymentData, cardType);
            PaymentDevicePacker.SetPaymentType(paymentData, legacyPaymentType);            
            PaymentDevicePacker.SetExpirationDate(paymentData, expDate);
            PaymentDevicePacker.SetCardholder(paymentData, cardHolder);

            // The tip amount is returned as the cash-back amount, and the change amount is the
            // transaction amount minus it. A TransactionAmount of 25.00 with a TipAmount of 5.00
            // gives 20.00 and 5.00, and with no tip the change equals the transaction amount.
            var tenderAmount = amount;
            var cashBackAmount = tipAmount;
            var changeAmount = tenderAmount - cashBackAmount;

            return new PaymentDeviceSaleResult(response.ResultCode, changeAmount, cashBackAmount, paymentData);  



        }

        /// <inheritdoc/>
        public override PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request)
        {            
            // Batch summaries are also answered with Success and an empty message, without any
            // device call.
            return new PaymentDeviceSummarizeBatchResult(PaymentDeviceResultCode.Success, "");
        }

        /// <inheritdoc/>
        public override PaymentDeviceUploadOrderDetailsResult UploadOrderDetails(PaymentDeviceUploadOrderDetailsRequest request)
        {
            // Sends the order details object itself, plus a Discounts entry listing the line items
            // that match configured discount names.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var orderDetailsRequest = new PaymentDevicePackager()
               .Pack(PaymentDeviceField.OrderedDetails, request.OrderedDetails)
               .Pack(PaymentDeviceField.MerchantNumber, this._fiPaySettings.MerchantId)
               .Pack(PaymentDeviceField.TerminalId, this._fiPaySettings.TerminalId)
               .PropertyBag;

            orderDetailsRequest.Add("Discounts", GetDiscounts(request.OrderedDetails));

            var response = request.PaymentDevice.UploadOrderDetails(orderDetailsRequest);

            // The null-conditional comparison also sends a null response down the failure branch,
            // because null is not equal to Success.
            if (response?.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(request.PaymentDevice, response, 
                    (i, j) => new PaymentDeviceUploadOrderDetailsResult(i, j));
            }

            return new PaymentDeviceUploadOrderDetailsResult(response.ResultCode, string.Empty);
        }
        /// <summary>
        /// Returns the line items whose Description exactly equals the Name of any configured
        /// location discount, using case-sensitive ordinal comparison. With no discounts configured
        /// the list is empty. Each match is added in line-item order, so two identical discount
        /// lines both appear. Every configured discount needs a non-null Name for the comparison to
        /// run.
        /// </summary>
        private IEnumerable<IPaymentDeviceOrderItem> GetDiscounts(IPaymentDeviceOrderDetails paymentDeviceOrderDetails)
        {
            var cmvDiscount = new List<IPaymentDeviceOrderItem>();
            if (this._locationSettings.Discounts != null) 
            {
                foreach (var item in paymentDeviceOrderDetails.LineItems) 
                {                     
                    if(this._locationSettings.Discounts.Where(x=>x.Value.Name.Equals(item.Description)).Count() > 0) 
                    {
                        cmvDiscount.Add(item);
                    }                    
                }
            }
            return cmvDiscount;
        }
        /// <inheritdoc/>
        public override PaymentDeviceVerifyRegistrationResult VerifyRegistration(
            PaymentDeviceVerifyRegistrationRequest request)
        {
            // Sends an empty property bag and passes the device's result code through with a null
            // message whether or not it succeeded; ProcessUnsuccessfulResult is not called here.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var initRequest = new PaymentDevicePackager()
                .PropertyBag;

            var response = request.PaymentDevice.VerifyRegistration(initRequest);
            return new PaymentDeviceVerifyRegistrationResult(response.ResultCode, null);
        }

        /// <inheritdoc/>        
        public PaymentDeviceGiftCardResult Void(PaymentDeviceGiftCardRequest request)
        {
            // A gift void identifies the transaction by the authorization number that
            // base.GetValue reads from AdditionalData, and it resends the amount; no card number
            // is packed.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");
            var order = this.GetCurrentOrder();
            var orderId = order?.Id ?? 0;
            var authCode = base.GetValue<string>(request.AdditionalData, PaymentDeviceField.AuthorizationNumber);
            var giftRequest = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.MerchantNumber, this._fiPaySettings.MerchantId)
                .Pack(PaymentDeviceField.TerminalId, this._fiPaySettings.TerminalId)
                .Pack(PaymentDeviceField.AuthorizationNumber, authCode)
                .Pack(PaymentDeviceField.RequestedAmount, request.Amount)                
                .PropertyBag;

            giftRequest.Add("OrderId", orderId);
            var response = request.GiftPaymentDevice.GiftCardVoid(giftRequest);
            if (response.ResultCode != PaymentDeviceResultCode.Success)
            {
                IPaymentDevice paymentDevice = request.GiftPaymentDevice as IPaymentDevice;

                return base.ProcessUnsuccessfulResult(paymentDevice, response, 
                    (i, j) => new PaymentDeviceGiftCardResult(i, j));
            }

            var responsePackager = new PaymentDevicePackager(response.ResultData);
            string accountNumber = responsePackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            string tokenizedAccountNumber = responsePackager.Unpack<string>(PaymentDeviceField.TokenizedAccountNumber);
            decimal amount = responsePackager.Unpack<decimal>(PaymentDeviceField.TransactionAmount);
            string authorizationNumber = responsePackager.Unpack<string>(PaymentDeviceField.AuthorizationNumber);
            PaymentDevicePaymentType paymentDevicePaymentType = PaymentDevicePaymentType.Gift;
            string cardType = responsePackager.Unpack<string>(PaymentDeviceField.CardType);
            string expDate = responsePackager.Unpack<string>(PaymentDeviceField.ExpirationDate);
            string entryMethod = responsePackager.Unpack<string>(PaymentDeviceField.CardEntryMethod);
            string cardData = responsePackager.Unpack<string>(PaymentDeviceField.CardData);
            string cardHolder = responsePackager.Unpack<string>(PaymentDeviceField.Cardholder);

            NameValuePairs gcData = new NameValuePairs
                {
                    {PaymentDeviceField.AccountNumber.ToString(), accountNumber},
                    {PaymentDeviceField.TokenizedAccountNumber.ToString(), tokenizedAccountNumber},
                    {PaymentDeviceField.AuthorizationNumber.ToString(), authorizationNumber},
                    {PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString()},
                    {PaymentDeviceField.CardType.ToString(), cardType},
                    {PaymentDeviceField.TransactionAmount.ToString(), amount.ToString()},
                    {PaymentDeviceField.ResponseText.ToString(), authorizationNumber},
                    {PaymentDeviceField.ExpirationDate.ToString(), expDate},
                    {PaymentDeviceField.CardEntryMethod.ToString(), entryMethod},
                    {PaymentDeviceField.CardData.ToString(), cardData},
                    {PaymentDeviceField.Cardholder.ToString(), cardHolder}
                };

            PaymentType? paymentType = PaymentDeviceClient.GetPaymentType(paymentDevicePaymentType);
            PaymentDevicePacker.SetAccountNumber(gcData, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(gcData, authorizationNumber);
            PaymentDevicePacker.SetPaymentType(gcData, paymentType);          

            return new PaymentDeviceGiftCardResult(response.ResultCode, string.Empty, gcData, /*adjustedTotal*/ null);
        }

        /// <inheritdoc/>
        public override PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request)
        {
            // Debit voids are carried out as refunds through VoidDebit, and every other payment
            // type value goes to VoidInternal.
            var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            if (paymentType == PaymentType.Debit)
            {
                return this.VoidDebit(request);
            }
            else
            {
                return this.VoidInternal(request);
            }          
        }

        /// <summary>
        /// Builds a refund request from the void's device, amount and AdditionalData, so Refund's
        /// sign handling, receipt printing and failure handling all apply. It then copies the code,
        /// message and additional data into a void result.
        /// </summary>
        private PaymentDeviceVoidResult VoidDebit(PaymentDeviceVoidRequest request)
        {
            var amount = request.Amount;
            // Refund the debit transaction
            var debitRequest = new PaymentDeviceRefundRequest(request.PaymentDevice, amount, request.AdditionalData);
            var refundResponse = this.Refund(debitRequest);

            return new PaymentDeviceVoidResult(refundResponse.ResultCode, refundResponse.Message, refundResponse.AdditionalData);
        }

        /// <summary>
        /// Voids a prior non-debit transaction on the device. The request's IsRefund flag is
        /// forwarded unchanged in the packed request.
        /// </summary>
        public PaymentDeviceVoidResult VoidInternal(PaymentDeviceVoidRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
                       

            var order = this.GetCurrentOrder();
            var orderId = order?.Id ?? 0;
            // The authorization number of the original sale or refund (its invoice) identifies
            // what to void; those results keep it as the packed authorization code.
            var authCode = PaymentDevicePacker.GetAuthorizationCode(request.AdditionalData);
            // The device payment type is derived from AdditionalData the same way as in Refund.
            var paymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(PaymentDevicePacker.GetPaymentType(request.AdditionalData));

            var voidRequest = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.PaymentType, paymentType)
                .Pack(PaymentDeviceField.MerchantNumber, this._fiPaySettings.MerchantId)
                .Pack(PaymentDeviceField.TerminalId, this._fiPaySettings.TerminalId)
                .Pack(PaymentDeviceField.AuthorizationNumber, authCode)
                .Pack(PaymentDeviceField.IsRefund, request.IsRefund)
                .PropertyBag;

            voidRequest.Add("OrderId", orderId);

            IPaymentDevice paymentDevice = request.PaymentDevice;
            var response = paymentDevice.Void(voidRequest);
            // As in Sale, printing is attempted first and PrintReceipt skips any code other than
            // Success or Authorized; the receipt type text printed is VOID.
            this.PrintReceipt("VOID", response, orderId.ToString());           

            if (response.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, response, 
                    (i, j) => new PaymentDeviceVoidResult(i, j));
            }

            var responsePackager = new PaymentDevicePackager(response.ResultData);
            string authNumber = responsePackager.Unpack<string>(PaymentDeviceField.AuthorizationNumber);
            decimal amount = responsePackager.Unpack<decimal>(PaymentDeviceField.TransactionAmount);
            string entryMethod = responsePackager.Unpack<string>(PaymentDeviceField.CardEntryMethod);
            string cardData = responsePackager.Unpack<string>(PaymentDeviceField.CardData);
            string cardHolder = responsePackager.Unpack<string>(PaymentDeviceField.Cardholder);


            // The void result leaves the account number and card type empty. It formats the amount
            // with the current culture, while Sale and Refund use the invariant culture.
            var paymentData = new NameValuePairs()
            {
                { PaymentDeviceField.AccountNumber.ToString(), string.Empty},
                { PaymentDeviceField.CardType.ToString(), string.Empty},               
                { PaymentDeviceField.TransactionAmount.ToString(), amount.ToString(CultureInfo.CurrentCulture) },
                { PaymentDeviceField.AuthorizationNumber.ToString(), authNumber },
                 {PaymentDeviceField.CardEntryMethod.ToString(), entryMethod},
                {PaymentDeviceField.CardData.ToString(), cardData},
                {PaymentDeviceField.Cardholder.ToString(), cardHolder}
            };

            // Both packed values are cleared, so readers of the packed account number and
            // authorization code get empty strings for a void.
            PaymentDevicePacker.SetAccountNumber(paymentData, string.Empty);
            PaymentDevicePacker.SetAuthorizationCode(paymentData, string.Empty);

            return new PaymentDeviceVoidResult(response.ResultCode, paymentData);
        }

        /// <summary>
        /// Overridable source of the current order. Every operation calls it once and treats a null
        /// order as id 0.
        /// </summary>
        protected virtual Order GetCurrentOrder()
        {
            return OrderController.GetCurrent();
        }

        /// <summary>
        /// Formats and prints a transaction receipt from the device's response fields. It returns
        /// the formatted text, or an empty string when nothing is printed.
        /// </summary>
        public string PrintReceipt(string receiptType, PaymentDeviceResult response, string orderId)
        {
            if (response == null)
            {
                return string.Empty;
            }
            // Both Authorized and Success results print, and any other code returns at once.
            if (response.ResultCode != PaymentDeviceResultCode.Authorized &&
                response.ResultCode != PaymentDeviceResultCode.Success)
            {
                return string.Empty;
            }


            // Any exception inside is caught and becomes an empty return, whether it comes from a
            // missing or null entry, XML that does not deserialize, or a printer error. Copies
            // already sent to the printer stay printed.
            try
            {
                var dataStr = response.ResultData?[PaymentDeviceField.PrintData.ToString()].ToString();
                // PrintData is XML deserialized into FiPayPrintData, and only its AID, alternate
                // AID, CMV and APP values are used, for the optional lines of the template.
                var printData = this.DeserializeResponse<Structures.FiPayPrintData>(dataStr);
                var cardEntryMode = response.ResultData[PaymentDeviceField.CardEntryMethod.ToString()].ToString();
                var creditCardSettings = this._integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(base.Settings);

                var transAmountStr = response.ResultData[PaymentDeviceField.TransactionAmount.ToString()].ToString();
                var transTime = response.ResultData["TransactionTime"].ToString();
                var transDate = response.ResultData["TransactionDate"].ToString();

                // Receipts are skipped when the ceiling is applied and the amount is below it.
                // With a ceiling of 25.00, a 10.00 transaction returns an empty string and prints
                // nothing, while exactly 25.00 still prints. An unparsable amount skips this
                // check.
                if (decimal.TryParse(transAmountStr, out var transAmount) &&
                    creditCardSettings.ApplyCeilingToSwipedCards &&
                    creditCardSettings.SignatureRequiredCeiling > transAmount)
                {
                    return string.Empty;
                }

                var balAmountStr = response.ResultData[PaymentDeviceField.RequestedAmount.ToString()].ToString();
                // A failed parse leaves balAmount at 0. The value comes from the requested amount
                // and is shown on the Amount line.
                decimal.TryParse(balAmountStr, out var balAmount);

                dynamic torr = new System.Dynamic.ExpandoObject();
                var cardTypeText = response.ResultData[PaymentDeviceField.CardType.ToString()].ToString();
                var cardNum = response.ResultData[PaymentDeviceField.TokenizedAccountNumber.ToString()].ToString();
                // The device's ResponseText is printed as the authorization number, and its
                // AuthorizationNumber is printed as the invoice number.
                var authNumber = response.ResultData[PaymentDeviceField.ResponseText.ToString()].ToString();
                var invoice = response.ResultData[PaymentDeviceField.AuthorizationNumber.ToString()].ToString();
                // GetCardType turns the card type text into a card type and a device payment type.
                // Gift cards print the word Gift instead of the card type.
                GetCardType(cardTypeText, out CardType cardType, out PaymentDevicePaymentType paymentDevicePaymentType);
                torr.AuthNumber = authNumber;
                torr.RespDate = transDate;
                torr.RespTime = transTime;
                torr.ReceiptType = receiptType;
                torr.CardType = paymentDevicePaymentType != PaymentDevicePaymentType.Gift ? cardType.ToString() : paymentDevicePaymentType.ToString();
                torr.CardNum = cardNum;
                torr.CardEntryMode = this.GetCardEntryMethod(cardEntryMode);
                torr.Invoice = invoice;
                torr.TransactionIdentifier = orderId;
                // Amounts print in the current culture's currency format, for example 12.5 as
                // $12.50 under en-US. A blank source string prints 0.00 without a symbol.
                torr.TransactionAmount = string.IsNullOrWhiteSpace(balAmountStr) ? "0.00" : balAmount.ToString("C2");   
                torr.TotalApprovedAmount = string.IsNullOrWhiteSpace(transAmountStr) ? "0.00" : transAmount.ToString("C2");
                // Each optional line is empty when its value is blank, so absent AID, CMV and APP
                // values collapse the template's combined line to nothing. AID falls back to
                // AID_Alt when AID is null.
                torr.AID = o("AID: ", (printData.AID ?? printData.AID_Alt), Environment.NewLine);
                torr.CMV = o("CMV: ", printData.CMV, Environment.NewLine);
                torr.APP = o("APP: ", printData.APP, Environment.NewLine);

                // Placeholders 0 to 11 are filled in order below. The card type and number share
                // one 39-column line, and so does each amount label with its value.
                var tempReceiptText =
            @"      
DATE: {0}   TIME: {1}
----------------------------------------
TYPE: {2}
----------------------------------------
 {3}    
ENTRY METHOD: {4}
AUTH NO: {5}
INVOICE#: {6}
{7}{8}{9}

{10}
{11}
            ";

                var printData2 = string.Format(tempReceiptText, new object[]
                {
                    torr.RespDate, torr.RespTime, (string)torr.ReceiptType, LeftRightAlign(torr.CardType, torr.CardNum, 39), torr.CardEntryMode,
                    torr.AuthNumber, torr.Invoice, torr.AID, torr.CMV, torr.APP,
                    LeftRightAlign("Amount:", torr.TransactionAmount, 39), LeftRightAlign("Authorized Amount:", torr.TotalApprovedAmount, 39)
                });


                // Splitting on Environment.NewLine relies on the template's embedded line breaks
                // matching the platform's newline.
                var printLines = printData2.Split(new[] { Environment.NewLine }, StringSplitOptions.None);



                // Send the receipt to the printer once for each draft copy
                var annotatedLines = new List<string>();
                // Wraps the receipt lines with the TransactionReceipt resource heading and a blank
                // line before them, and a blank line plus the copy label after them; it reads
                // printLines from the enclosing scope.
                List<string> AnnotatePrintData(string whiteSpace)
                {
                    var annotatedData = new List<string>
                                            {
                                                Resources.TransactionReceipt,
                                                string.Empty
                                            };

                    // Add the actual receipt from the payment device
                    annotatedData.AddRange(printLines);

                    annotatedData.Add(string.Empty);
                    annotatedData.Add(whiteSpace);
                    return annotatedData;
                }

                // Copies are numbered from 1. With zero draft copies nothing is printed, but the
                // formatted text is still returned. Each copy label is padded on the left to 27
                // characters, which leaves longer labels unchanged.
                for (var i = 1; i <= this.Settings.Options.Printing.Credit.DraftCopies; i++)
                {
                    var whiteSpace = base.GetDraftTextCopy(i);
                    annotatedLines = AnnotatePrintData(whiteSpace.PadLeft(27));
                    this.Print(annotatedLines);
                }
                // The returned text is the receipt body alone, without the heading or a copy
                // label.
                return printData2;
            }
            catch (Exception)
            {
                return "";
            }

        }
        /// <summary>
        /// Deserializes an XML string into T with XmlSerializer, skipping DTD declarations and
        /// resolving no external resources. A null string makes StringReader throw
        /// ArgumentNullException, and XML that does not match T makes Deserialize throw
        /// InvalidOperationException.
        /// </summary>
        public T DeserializeResponse<T>(string xmlStr)
        {

            var serializer = new XmlSerializer(typeof(T));
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };

            using (StringReader reader = new StringReader(xmlStr))
            using (XmlReader xmlReader = XmlReader.Create(reader, readerSettings))
            {
                return (T)serializer.Deserialize(xmlReader);
            }
        }
        /// <summary>
        /// Maps the device's entry-mode text to a receipt label by case-sensitive substring search.
        /// The checks run in a fixed order and the first hit wins, so text containing both *EMV and
        /// *CEM_Insert prints Insert. Blank input or no match gives an empty string.
        /// </summary>
        private string GetCardEntryMethod(string options)
        {
            if (string.IsNullOrWhiteSpace(options))
            {
                return "";
            }
            if (options.Contains("*CEM_Insert"))
            {
                return "Insert";
            }
            if (options.Contains("*Contactless"))
            {
                return "Contactless";
            }
            if (options.Contains("*EMV"))
            {
                return "EMV";
            }
            if (options.Contains("*CEM_Manual"))
            {
                return "Manual";
            }
            if (options.Contains("*CEM_Swiped"))
            {
                return "Swiped";
            }
            if (options.Contains("*Signature"))
            {
                return "Signature";
            }
            if (options.Contains("*NoSignature"))
            {
                return "No Signature";
            }
            return "";
        }
        /// <summary>
        /// Builds a heading line and then one "Name: value" line for each public instance property
        /// of the settings object, read through reflection. A Port of 9000 becomes "Port: 9000",
        /// and null values print as empty text. Reflection does not guarantee the order of the
        /// properties.
        /// </summary>
        private string GetLogSettingsUsed(FiPayPaymentDeviceSettings settings)
        {
            string logSettings = "FiPay Settings Initialized:\n";
            foreach (var item in settings.GetType().GetProperties())
            {
                PropertyInfo fi = item;

                logSettings += $"{fi.Name}: {fi.GetValue(settings, null)}\n";
            }

            return logSettings;
        }

        /// <summary>
        /// Pads between two texts so the line is maxWidth characters wide: "Amount:" (7) and
        /// "$12.50" (6) at width 39 get 26 spaces. A null text or a non-positive width falls back
        /// to a single space. When the texts together exceed the width, the space count is negative
        /// and PadLeft throws ArgumentOutOfRangeException, which PrintReceipt's catch turns into an
        /// empty result.
        /// </summary>
        private string LeftRightAlign(string leftText, string rightText, int maxWidth)
        {
            if (maxWidth <= 0 || leftText == null || rightText == null)
            {
                return leftText + " " + rightText;
            }

            int spaces = maxWidth - leftText.Length - rightText.Length;

            return leftText + "".PadLeft(spaces) + rightText;
        }

        /// <summary>
        /// Prints the receipt text the device returned in PrintData, once as the customer copy and
        /// then once per draft copy with its copy label appended. A DraftCopies value of 2 gives
        /// three prints.
        /// </summary>
        private void ProcessPrintData(PaymentDeviceResult result)
        {
            Guard.ArgumentNotNull(result, "result");
            Guard.ArgumentNotNull(result.ResultData, "result.ResultData");

            // Without a PrintData entry nothing is printed and the method returns quietly.
            if (!result.ResultData.ContainsKey(PaymentDeviceField.PrintData.ToString()) ||
                !result.ResultData.TryGetValue(PaymentDeviceField.PrintData.ToString(), out var vatReceipt))
            {
                return;
            }

            var responsePackager = new PaymentDevicePackager(result.ResultData);
            var settings = this._integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(base.Settings);
            var printData = responsePackager.Unpack<string>(PaymentDeviceField.PrintData);
            var transAmount = responsePackager.Unpack<decimal>(PaymentDeviceField.TransactionAmount);
            // && binds before ||, so printing is skipped when the ceiling applies and exceeds the
            // amount, or when PrintData unpacks to null.
            if (settings.ApplyCeilingToSwipedCards && settings.SignatureRequiredCeiling > transAmount || printData == null)
            {
                return;
            }

            // Print as Customer copy
            var data = vatReceipt.ToString().Split('\n').ToList();
            // Lines are split on '\n' only, so any carriage returns stay at the ends of the lines.
            this.Print(data);

            for (var i = 1; i <= this.Settings.Options.Printing.Credit.DraftCopies; i++)
            {
                var whiteSpace = base.GetDraftTextCopy(i);
                var receiptCopy = vatReceipt.ToString().Split('\n').ToList();
                // The copy label is padded to 27 characters, as in PrintReceipt.
                receiptCopy.Add(whiteSpace.PadLeft(27));
                this.Print(receiptCopy);
            }
        }

        /// <summary>
        /// Returns the three parts joined, or an empty string when the value is null, empty or
        /// whitespace, so a blank value drops its label too. ("APP: ", "x", newline) gives "APP: x"
        /// followed by a newline.
        /// </summary>
        internal static string o(string before, string value, string after = "")
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return "";
            }
            return before + value + after;
        }

    }

}
