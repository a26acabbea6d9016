/*
 * Implements FreedomPay card and gift card transactions on top of the shared _client,
 * _clientEnvironment and _laneId of this partial class. Each call reads the order id first so that
 * its catch block can log it, unpacks the merchant and terminal, builds a typed request and sends
 * it with _client.ProcessRequest. Only an "A" decision leads to a packed result; any exception
 * becomes a generic TransactionError result. Sale and Refund share TransactionResult to pack their
 * replies, and every gift card call except refund goes through GiftRequest. A lambda builds the
 * type-specific request there, and GiftRequest fills in the common fields. Every success writes
 * the gateway's RequestId into the result, which Refund and Void later read back from their own
 * bag.
 */
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Resources;
using Payment.Common;
using System;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    using Resources = Properties.Resources;

    /// <summary>
    /// The card and gift card transactions of the FreedomPay device: each request goes to the FCC
    /// client as a POSRequest; a decision other than "A" ends in ProcessFailedRequest.
    /// </summary>
    public partial class FreedomPayPaymentDevice
    {
        /// <summary>
        /// Builds a new array on every read, so callers may keep or change it freely.
        /// </summary>
        public override IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes => new[]
        {
            PaymentDevicePaymentType.Credit, PaymentDevicePaymentType.Debit, PaymentDevicePaymentType.Gift
        };

        public override PaymentDeviceResult Sale(IDictionary<string, object> propertyBag)
        {
            // Read outside the try so that the catch can still log which order failed.
            var orderId = OrderIdOf(propertyBag);
            try
            {
                var bag = new PaymentDevicePackager(propertyBag);
                var parameters = UnpackParameters(propertyBag, PaymentDeviceField.MerchantId, PaymentDeviceField.TerminalId, PaymentDeviceField.PaymentType);
                // Only a boxed true selects keyed entry; a missing value, false, or a value of
                // another type leaves the entry mode empty.
                propertyBag.TryGetValue(PaymentDeviceField.UseManualEntry.ToString(), out var manualEntry);
                propertyBag.TryGetValue("TaxAmount", out var tax);
                // Convert.ToDecimal throws on a non-numeric tax value, which the catch turns into
                // TransactionError.
                var taxAmount = Convert.ToDecimal(tax ?? 0m);
                // The charge comes from AltTotalAmount, not RequestedAmount. Tax is sent as a
                // two-decimal string, so 1.5 becomes "1.50", and only when it is positive;
                // otherwise it is left null.
                var request = new FreedomPaySaleRequest
                {
                    ClientEnvironment = _clientEnvironment,
                    RequestType = "Sale",
                    CardType = GetFreedomPayCardType(parameters.PaymentType),
                    ChargeAmount = bag.Unpack<decimal>(PaymentDeviceField.AltTotalAmount),
                    ForcedEntryMode = (manualEntry as bool?) == true ? "keyed" : "",
                    StoreId = parameters.MerchantId,
                    TerminalId = parameters.TerminalId,
                    RegisterNumber = _laneId,
                    MerchantReferenceCode = GenerateUniqueReferenceCode(orderId),
                    InvoiceNumber = orderId,
                    TaxAmount = taxAmount > 0 ? taxAmount.ToString("F2") : null,
                    AllowPartial = "true",
                    LaneId = _laneId
                };
                var response = _client.ProcessRequest<FreedomPaySaleRequest, FreedomPayTransactionResponse>(request, "", orderId);
                if (response.Decision != "A")
                {
                    return ProcessFailedRequest(response.Decision, response);
                }
                // An approved sale can still be turned down when the card's type differs from the
                // one requested; requesting None skips this check.
                if (parameters.PaymentType != PaymentDevicePaymentType.None && GetSyratorPaymentType(response.CardType) != parameters.PaymentType)
                {
                    return ProcessCardTypeMismatch(propertyBag, parameters, response);
                }
                return TransactionResult(response);
            }
            catch (Exception exc)
            {
                // The exception text goes only to the log; the caller gets the generic
                // TransactionError message.
                _freedomPayLogger?.LogError(orderId, "Sale Error", exc);
                return PackPaymentDeviceResultError(Messages.TransactionError);
            }
        }

        public override PaymentDeviceResult Refund(IDictionary<string, object> propertyBag)
        {
            var orderId = OrderIdOf(propertyBag);
            try
            {
                var bag = new PaymentDevicePackager(propertyBag);
                var parameters = UnpackParameters(propertyBag, PaymentDeviceField.MerchantId, PaymentDeviceField.TerminalId, PaymentDeviceField.PaymentType);
                propertyBag.TryGetValue("TaxAmount", out var tax);
                // RequestId is read from the same key every result in this class writes, so a
                // refund built from an earlier result carries that result's request id.
                propertyBag.TryGetValue(AdditionalDataFields.RequestId, out var requestId);
                // An explicit RefundAmount wins, and AltTotalAmount is used only when that key is
                // absent.
                var amount = propertyBag.ContainsKey(PaymentDeviceField.RefundAmount.ToString())
                    ? bag.Unpack<decimal>(PaymentDeviceField.RefundAmount)
                    : bag.Unpack<decimal>(PaymentDeviceField.AltTotalAmount);
                // Unlike Sale, the tax is sent as a decimal even when it is zero, and there is no
                // card-type mismatch check.
                var request = new FreedomPayRefundRequest
                {
                    ClientEnvironment = _clientEnvironment,
                    RequestType = "Refund",
                    CardType = GetFreedomPayCardType(parameters.PaymentType),
                    ChargeAmount = amount,
                    RequestId = requestId?.ToString(),
                    TaxAmount = Convert.ToDecimal(tax ?? 0m),
                    StoreId = parameters.MerchantId,
                    TerminalId = parameters.TerminalId,
                    RegisterNumber = _laneId,
                    MerchantReferenceCode = GenerateUniqueReferenceCode(orderId),
                    InvoiceNumber = orderId,
                    LaneId = _laneId
                };
                var response = _client.ProcessRequest<FreedomPayRefundRequest, FreedomPayTransactionResponse>(request, "", orderId);
                return response.Decision != "A" ? ProcessFailedRequest(response.Decision, response) : TransactionResult(response);
            }
            catch (Exception exc)
            {
                _freedomPayLogger?.LogError(orderId, "Refund Error", exc);
                return PackPaymentDeviceResultError(Messages.TransactionError);
            }
        }

        public override PaymentDeviceResult Void(IDictionary<string, object> propertyBag)
        {
            var orderId = OrderIdOf(propertyBag);
            try
            {
                var parameters = UnpackParameters(propertyBag, PaymentDeviceField.TerminalId);
                propertyBag.TryGetValue(AdditionalDataFields.RequestId, out var requestId);
                // The store id here comes from MerchantAccountId, while the other calls use
                // MerchantId through UnpackParameters.
                var merchantId = new PaymentDevicePackager(propertyBag).Unpack<string>(PaymentDeviceField.MerchantAccountId);
                var request = new FreedomPayVoidRequest
                {
                    ClientEnvironment = _clientEnvironment,
                    RequestType = "Void",
                    RequestId = requestId?.ToString(),
                    StoreId = merchantId,
                    TerminalId = parameters.TerminalId,
                    RegisterNumber = _laneId,
                    MerchantReferenceCode = GenerateUniqueReferenceCode(orderId),
                    InvoiceNumber = orderId,
                    LaneId = _laneId
                };
                var response = _client.ProcessRequest<FreedomPayVoidRequest, FreedomPayVoidResponse>(request, "", orderId);
                if (response.Decision != "A")
                {
                    return ProcessFailedRequest(response.Decision, response);
                }
                // The fields the client's additional-data builder reads for a void.
                var result = new PaymentDevicePackager()
                    .Pack(PaymentDeviceField.AuthorizationCode, response.ApprovalCode)
                    .Pack(PaymentDeviceField.Amount, response.ApprovedAmount)
                    .Pack(PaymentDeviceField.GatewayReferenceNumber, response.TransactionId)
                    .Pack(PaymentDeviceField.CardholderDataEntryMethod, response.EntryMode)
                    .Pack(PaymentDeviceField.TenderNumber, response.MerchantReferenceCode)
                    .Pack(PaymentDeviceField.CardToken, response.TransactionId)
                    .PropertyBag;
                // RequestId has no PaymentDeviceField, so it is written straight into the
                // dictionary.
                result[AdditionalDataFields.RequestId] = response.RequestId;
                return new PaymentDeviceResult(PaymentDeviceResultCode.Success, result, null);
            }
            catch (Exception exc)
            {
                _freedomPayLogger?.LogError(orderId, "Void Error", exc);
                return PackPaymentDeviceResultError(Messages.TransactionError);
            }
        }

        public override PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each gift card call supplies only its type-specific fields; GiftRequest adds the store,
        /// terminal, lane and reference fields.
        /// </summary>
        public PaymentDeviceResult GiftCardActivate(IDictionary<string, object> propertyBag)
        {
            return GiftRequest(propertyBag, "Activate", (card, amount) => new FreedomPayGiftCardActivateRequest { RequestType = "Activate", CardNumber = card, ChargeAmount = amount, CardType = "gc", LaneId = _laneId });
        }

        public PaymentDeviceResult GiftCardAdjust(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public PaymentDeviceResult GiftCardCashOut(IDictionary<string, object> propertyBag)
        {
            // Cash-out and balance inquiry ignore the amount passed to the lambda.
            return GiftRequest(propertyBag, "CashOut", (card, amount) => new FreedomPayGiftCardCashoutRequest { RequestType = "CashOut", CardNumber = card, AllowPartial = "true", CardType = "gc", LaneId = _laneId });
        }

        public PaymentDeviceResult GiftCardCheckBalance(IDictionary<string, object> propertyBag)
        {
            return GiftRequest(propertyBag, "Inquiry", (card, amount) => new FreedomPayGiftCardCheckBalanceRequest { RequestType = "Inquiry", CardNumber = card, CardType = "gc", LaneId = _laneId });
        }

        /// <summary>
        /// Gift card refunds use the card Refund path unchanged, so the card type sent comes from
        /// the bag's PaymentType.
        /// </summary>
        public PaymentDeviceResult GiftCardRefund(IDictionary<string, object> propertyBag)
        {
            return Refund(propertyBag);
        }

        public PaymentDeviceResult GiftCardReload(IDictionary<string, object> propertyBag)
        {
            return GiftRequest(propertyBag, "Reload", (card, amount) => new FreedomPayGiftCardReloadRequest { RequestType = "Reload", CardNumber = card, ChargeAmount = amount, CardType = "gc", LaneId = _laneId });
        }

        public PaymentDeviceResult GiftCardSale(IDictionary<string, object> propertyBag)
        {
            return GiftRequest(propertyBag, "Sale", (card, amount) => new FreedomPayGiftCardSaleRequest { RequestType = "Sale", CardNumber = card, ChargeAmount = amount, AllowPartial = "true", CardType = "gc", LaneId = _laneId });
        }

        /// <summary>
        /// Sends one gift card request built from the card number and amount in the bag and packs
        /// the balance and approval the FCC client returns.
        /// </summary>
        private PaymentDeviceResult GiftRequest<TRequest>(IDictionary<string, object> propertyBag, string name, Func<string, decimal, TRequest> create)
            where TRequest : FreedomPayBaseRequest
        {
            var orderId = OrderIdOf(propertyBag);
            try
            {
                var bag = new PaymentDevicePackager(propertyBag);
                var parameters = UnpackParameters(propertyBag, PaymentDeviceField.MerchantId, PaymentDeviceField.TerminalId);
                // A missing AltTotalAmount gives 0, which the lambda may use or ignore.
                var amount = propertyBag.ContainsKey(PaymentDeviceField.AltTotalAmount.ToString()) ? bag.Unpack<decimal>(PaymentDeviceField.AltTotalAmount) : 0m;
                // The card number is keyed in from the bag, not read from the device.
                var request = create(bag.Unpack<string>(PaymentDeviceField.GiftCardNumber), amount);
                request.ClientEnvironment = _clientEnvironment;
                request.StoreId = parameters.MerchantId;
                request.TerminalId = parameters.TerminalId;
                request.RegisterNumber = _laneId;
                // Each request gets a fresh merchant reference code from the order id, while the
                // invoice number stays the order id itself.
                request.MerchantReferenceCode = GenerateUniqueReferenceCode(orderId);
                request.InvoiceNumber = orderId;
                var response = _client.ProcessRequest<TRequest, FreedomPayGiftResponse>(request, "", orderId);
                if (response.Decision != "A")
                {
                    return ProcessFailedRequest(response.Decision, response);
                }
                // Amount and GatewayAmount both carry the approved amount, and the payment type is
                // always reported as Gift.
                var result = new PaymentDevicePackager()
                    .Pack(PaymentDeviceField.AccountNumber, response.MaskedCardNumber)
                    .Pack(PaymentDeviceField.GiftCardNumber, response.MaskedCardNumber)
                    .Pack(PaymentDeviceField.Amount, response.ApprovedAmount)
                    .Pack(PaymentDeviceField.AvailableBalance, response.AccountBalance)
                    .Pack(PaymentDeviceField.AuthorizationCode, response.ApprovalCode)
                    .Pack(PaymentDeviceField.CardholderDataEntryMethod, response.EntryMode)
                    .Pack(PaymentDeviceField.GatewayAmount, response.ApprovedAmount)
                    .Pack(PaymentDeviceField.GatewayReferenceNumber, response.TransactionId)
                    .Pack(PaymentDeviceField.CardToken, response.TransactionId)
                    .Pack(PaymentDeviceField.PaymentType, PaymentDevicePaymentType.Gift)
                    .Pack(PaymentDeviceField.ReceiptText, response.ReceiptText)
                    .PropertyBag;
                result[AdditionalDataFields.RequestId] = response.RequestId;
                return new PaymentDeviceResult(PaymentDeviceResultCode.Success, result, null);
            }
            catch (Exception exc)
            {
                // The name given by the public method is used only to label this log entry.
                _freedomPayLogger?.LogError(orderId, $"Gift Card {name} Error", exc);
                return PackPaymentDeviceResultError(Messages.TransactionError);
            }
        }

        /// <summary>
        /// The approved transaction as the client's additional-data builder reads it.
        /// </summary>
        private PaymentDeviceResult TransactionResult(FreedomPayTransactionResponse response)
        {
            // Amount, TotalAmount and GatewayAmount all carry the approved amount, and the
            // transaction id serves as both reference number and card token. The raw gateway
            // response is passed through as EMVData.
            var result = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, response.MaskedCardNumber)
                .Pack(PaymentDeviceField.Amount, response.ApprovedAmount)
                .Pack(PaymentDeviceField.TotalAmount, response.ApprovedAmount)
                .Pack(PaymentDeviceField.TipAmount, response.TipAmount)
                .Pack(PaymentDeviceField.AuthorizationCode, response.ApprovalCode)
                .Pack(PaymentDeviceField.CardName, GetCardTypeByIssuerName(response.IssuerName))
                .Pack(PaymentDeviceField.PaymentType, GetSyratorPaymentType(response.CardType))
                .Pack(PaymentDeviceField.GatewayAmount, response.ApprovedAmount)
                .Pack(PaymentDeviceField.GatewayReferenceNumber, response.TransactionId)
                .Pack(PaymentDeviceField.CardholderDataEntryMethod, response.EntryMode)
                .Pack(PaymentDeviceField.TenderNumber, response.MerchantReferenceCode)
                .Pack(PaymentDeviceField.ExpirationDate, response.ExpiryDate)
                .Pack(PaymentDeviceField.CardToken, response.TransactionId)
                .Pack(PaymentDeviceField.Cardholder, response.NameOnCard)
                .Pack(PaymentDeviceField.ReceiptText, response.ReceiptText)
                .Pack(PaymentDeviceField.EMVData, response.RawResponse)
                .PropertyBag;
            result[AdditionalDataFields.RequestId] = response.RequestId;
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success, result, null);
        }

        /// <summary>
        /// A missing or null order id becomes an empty string, and every request and log entry then
        /// uses it.
        /// </summary>
        private static string OrderIdOf(IDictionary<string, object> propertyBag)
        {
            propertyBag.TryGetValue("OrderId", out var orderId);
            return orderId?.ToString() ?? "";
        }
    }
}
