/*
 * Turns a Freedom Pay payment result into a flat name/value list for credit, gift card and void
 * responses. Each public method checks the result for null, wraps its ResultData in a
 * PaymentDevicePackager, and unpacks typed fields by PaymentDeviceField key. It reads the request
 * id from the packager's PropertyBag instead. It then adds the values as strings in a fixed order
 * and passes selected values again to the static PaymentDevicePacker setters on the same list. No
 * state is kept between calls, so the three methods are independent and may be called in any
 * order.
 */
using System.Collections.Generic;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Payment.Common;
using Pos.Utilities;
using Pos.State.Ordering;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Builds the additional data from the results of Freedom Pay payment requests.
    /// </summary>
    public class FreedomPayAdditionalDataBuilder : IFreedomPayAdditionalDataBuilder
    {
        /// <summary>
        /// Gets additional data for credit card. Refer to <see cref="PaymentDeviceField" /> for a list of potentially used additional data fields.
        /// </summary>
        /// <param name="result"><see cref="PaymentDeviceResult" />.</param>
        /// <returns>Additional data from response data fields stored in an IDictionary of strings.</returns>
        public NameValuePairs GetAdditionalDataForCreditCard(PaymentDeviceResult result)
        {
            // A null result is rejected before any unpacking, so every later read can use
            // result.ResultData directly.
            Guard.ArgumentNotNull(result, nameof(result));
            // One packager per call holds the response fields; all Unpack calls and the
            // PropertyBag lookup below read from this instance.
            var resultMessageService = new PaymentDevicePackager(result.ResultData);

            var maskedAccountNumber = resultMessageService.Unpack<string>(PaymentDeviceField.AccountNumber);
            var amount = resultMessageService.Unpack<decimal>(PaymentDeviceField.Amount);
            var authorizationCode = resultMessageService.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            // The card name field is unpacked as a CardType enum, so the list later stores the
            // enum member's name rather than the raw card name text.
            var cardType = resultMessageService.Unpack<CardType>(PaymentDeviceField.CardName);
            // This is the device's own payment type enum; it is stored as-is in the list and
            // converted to the point-of-sale type only further down.
            var paymentType = resultMessageService.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            // Gateway amount is kept separately from Amount so both figures reach the caller even
            // when they differ.
            var gatewayAmount = resultMessageService.Unpack<decimal>(PaymentDeviceField.GatewayAmount);
            // The request id is read straight from the property bag; if it is missing, requestId
            // stays null and a null value is stored below.
            resultMessageService.PropertyBag.TryGetValue(AdditionalDataFields.RequestId, out var requestId);
            var gatewayReferenceNumber = resultMessageService.Unpack<string>(PaymentDeviceField.GatewayReferenceNumber);
            var cardholderDataEntryMethod = resultMessageService.Unpack<string>(PaymentDeviceField.CardholderDataEntryMethod);
            var tenderNumber = resultMessageService.Unpack<string>(PaymentDeviceField.TenderNumber);
            var expirationDate = resultMessageService.Unpack<string>(PaymentDeviceField.ExpirationDate);
            var cardToken = resultMessageService.Unpack<string>(PaymentDeviceField.CardToken);
            // Cardholder is not added to the list below; it reaches the list only through
            // SetCardholder.
            var cardholder = resultMessageService.Unpack<string>(PaymentDeviceField.Cardholder);
            // The total (tip included) and the tip, which the client's sale and refund read.
            var totalAmount = resultMessageService.Unpack<decimal>(PaymentDeviceField.TotalAmount);
            var tipAmount = resultMessageService.Unpack<decimal>(PaymentDeviceField.TipAmount);

            // Maintain order when comparing changes to the existing plugin, any new field can be added below.
            var additionalDataKeyValuePairs = new NameValuePairs()
                                                {
                                                    { PaymentDeviceField.AccountNumber.ToString(), maskedAccountNumber },
                                                    { PaymentDeviceField.Amount.ToString(), amount.ToString() },
                                                    { PaymentDeviceField.AuthorizationCode.ToString(), authorizationCode },
                                                    { PaymentDeviceField.CardName.ToString(), cardType.ToString() },
                                                    { PaymentDeviceField.PaymentType.ToString(), paymentType.ToString() },
                                                    { PaymentDeviceField.GatewayAmount.ToString(), gatewayAmount.ToString() },
                                                    { AdditionalDataFields.RequestId.ToString(), requestId?.ToString() },
                                                    { PaymentDeviceField.GatewayReferenceNumber.ToString(), gatewayReferenceNumber },
                                                    { PaymentDeviceField.CardholderDataEntryMethod.ToString(), cardholderDataEntryMethod },
                                                    { PaymentDeviceField.TenderNumber.ToString(), tenderNumber },
                                                    { PaymentDeviceField.ExpirationDate.ToString(), expirationDate },
                                                    { PaymentDeviceField.CardToken.ToString(), cardToken },
                                                    { PaymentDeviceField.DebitApplicationLabel.ToString(), string.Empty },
                                                    { PaymentDeviceField.DebitApplicationPreferredName.ToString(), string.Empty },
                                                    { PaymentDeviceField.DebitApplicationIdentifier.ToString(), string.Empty },
                                                    { PaymentDeviceField.TotalAmount.ToString(), totalAmount.ToString() },
                                                    { PaymentDeviceField.TipAmount.ToString(), tipAmount.ToString() },
                                                };

            // This maps the device payment type to the point-of-sale payment type for
            // SetPaymentType, while the PaymentType entry above keeps the device enum's name.
            var posPaymentType = PaymentDeviceClient.GetPaymentType(paymentType);
            // The setters receive the same values already in the list; their exact effect on it is
            // decided inside PaymentDevicePacker.
            PaymentDevicePacker.SetAccountNumber(additionalDataKeyValuePairs, maskedAccountNumber);
            PaymentDevicePacker.SetAuthorizationCode(additionalDataKeyValuePairs, authorizationCode);
            PaymentDevicePacker.SetCardType(additionalDataKeyValuePairs, cardType);
            PaymentDevicePacker.SetPaymentType(additionalDataKeyValuePairs, posPaymentType);
            PaymentDevicePacker.SetExpirationDate(additionalDataKeyValuePairs, expirationDate);
            // SetCardholder is the only path by which the unpacked cardholder name enters the
            // result.
            PaymentDevicePacker.SetCardholder(additionalDataKeyValuePairs, cardholder);

            // Decimal entries were made with the parameterless ToString, so they follow the
            // current culture; for example 12.5 becomes "12.5" in an en-US culture and "12,5" in a
            // de-DE culture.
            return additionalDataKeyValuePairs;
        }

        /// <summary>
        /// Gets additional data for gift card. Refer to <see cref="PaymentDeviceField" /> for a list of potentially used additional data fields.
        /// </summary>
        /// <param name="result"><see cref="PaymentDeviceResult" />.</param>
        /// <returns>Additional data from response data fields stored in an IDictionary of strings.</returns>
        public NameValuePairs GetAdditionalDataForGiftCard(PaymentDeviceResult result)
        {
            Guard.ArgumentNotNull(result, nameof(result));
            // The gift card path builds its own packager over the same kind of ResultData, so its
            // fields come from the gift response rather than from any credit call.
            var resultMessageService = new PaymentDevicePackager(result.ResultData);

            var maskedAccountNumber = resultMessageService.Unpack<string>(PaymentDeviceField.AccountNumber);
            // The gift card number is read as its own field, separate from the masked account
            // number unpacked above.
            var giftCardNumber = resultMessageService.Unpack<string>(PaymentDeviceField.GiftCardNumber);
            var amount = resultMessageService.Unpack<decimal>(PaymentDeviceField.Amount);
            var authorizationCode = resultMessageService.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            // Available balance is specific to gift cards and has no counterpart in the credit or
            // void lists.
            var availableBalance = resultMessageService.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
            var cardholderDataEntryMethod = resultMessageService.Unpack<string>(PaymentDeviceField.CardholderDataEntryMethod);
            var gatewayAmount = resultMessageService.Unpack<decimal>(PaymentDeviceField.GatewayAmount);
            // The payment type is fixed to Gift here, whatever the response carries, so the list
            // and SetPaymentType always report a gift payment.
            var paymentType = PaymentDevicePaymentType.Gift;
            // As in the credit path, a missing request id leaves requestId null, and the list
            // entry below becomes null.
            resultMessageService.PropertyBag.TryGetValue(AdditionalDataFields.RequestId, out var requestId);
            var cardToken = resultMessageService.Unpack<string>(PaymentDeviceField.CardToken);

            // Maintain order when comparing changes to the existing plugin, any new field can be added below.
            var additionalDataKeyValuePairs = new NameValuePairs()
                                                {
                                                    { PaymentDeviceField.AccountNumber.ToString(), maskedAccountNumber },
                                                    { PaymentDeviceField.GiftCardNumber.ToString(), giftCardNumber },
                                                    // ApprovedAmount: the name PaymentDeviceGiftCardResult reads the amount under.
                                                    { PaymentDeviceField.ApprovedAmount.ToString(), amount.ToString() },
                                                    { PaymentDeviceField.AuthorizationCode.ToString(), authorizationCode },
                                                    { PaymentDeviceField.CardholderDataEntryMethod.ToString(), cardholderDataEntryMethod },
                                                    { PaymentDeviceField.PaymentType.ToString(), paymentType.ToString() },
                                                    { PaymentDeviceField.CardToken.ToString(), cardToken },
                                                    { AdditionalDataFields.RequestId.ToString(), requestId?.ToString() },
                                                    { PaymentDeviceField.GatewayAmount.ToString(), gatewayAmount.ToString() },
                                                    { PaymentDeviceField.AvailableBalance.ToString(), availableBalance.ToString() },
                                                };

            // Gift is mapped through the same conversion as the credit path, so both paths hand
            // SetPaymentType a point-of-sale type.
            var posPaymentType = PaymentDeviceClient.GetPaymentType(paymentType);
            // SetAccountNumber is given the gift card number here, while the AccountNumber entry
            // in the list holds maskedAccountNumber.
            PaymentDevicePacker.SetAccountNumber(additionalDataKeyValuePairs, giftCardNumber);
            PaymentDevicePacker.SetAuthorizationCode(additionalDataKeyValuePairs, authorizationCode);
            // Balance is passed as a decimal to its setter, while the list entry holds its
            // culture-formatted string.
            PaymentDevicePacker.SetAvailableBalance(additionalDataKeyValuePairs, availableBalance);
            PaymentDevicePacker.SetPaymentType(additionalDataKeyValuePairs, posPaymentType);

            // The gift list has no card type, expiration date or cardholder entries, so readers of
            // this result must not expect them.
            return additionalDataKeyValuePairs;
        }

        /// <summary>
        /// Gets additional data for void. Refer to <see cref="PaymentDeviceField" /> for a list of potentially used additional data fields.
        /// </summary>
        /// <param name="result"><see cref="PaymentDeviceResult" />.</param>
        /// <returns>Additional data from response data fields stored in an IDictionary of strings.</returns>
        public NameValuePairs GetAdditionalDataForVoid(PaymentDeviceResult result)
        {
            Guard.ArgumentNotNull(result, nameof(result));
            // A void reads only the fields needed to match the earlier sale: gateway reference,
            // request id, amount, entry method, tender number and token.
            var resultMessageService = new PaymentDevicePackager(result.ResultData);

            // The gateway reference number is the main link back to the transaction being voided,
            // so it is read first.
            var gatewayReferenceNumber = resultMessageService.Unpack<string>(PaymentDeviceField.GatewayReferenceNumber);
            resultMessageService.PropertyBag.TryGetValue(AdditionalDataFields.RequestId, out var requestId);
            // Amount is unpacked as a decimal; an absent amount yields whatever default Unpack
            // returns for decimal, which is then stored as text.
            var amount = resultMessageService.Unpack<decimal>(PaymentDeviceField.Amount);
            var cardholderDataEntryMethod = resultMessageService.Unpack<string>(PaymentDeviceField.CardholderDataEntryMethod);
            var tenderNumber = resultMessageService.Unpack<string>(PaymentDeviceField.TenderNumber);
            var cardToken = resultMessageService.Unpack<string>(PaymentDeviceField.CardToken);

            // Maintain order when comparing changes to the existing plugin, any new field can be added below.
            var additionalDataKeyValuePairs = new NameValuePairs()
                                                {
                                                    { PaymentDeviceField.AccountNumber.ToString(), string.Empty },
                                                    { PaymentDeviceField.AuthorizationCode.ToString(), string.Empty },
                                                    { PaymentDeviceField.Amount.ToString(), amount.ToString() },
                                                    { PaymentDeviceField.GatewayReferenceNumber.ToString(), gatewayReferenceNumber },
                                                    { AdditionalDataFields.RequestId.ToString(), requestId?.ToString() },
                                                    { PaymentDeviceField.CardholderDataEntryMethod.ToString(), cardholderDataEntryMethod },
                                                    { PaymentDeviceField.TenderNumber.ToString(), tenderNumber },
                                                    { PaymentDeviceField.CardToken.ToString(), cardToken },
                                                };

            // Account number and authorization code are blanked both as list entries and through
            // the setters, since a void response supplies neither.
            PaymentDevicePacker.SetAccountNumber(additionalDataKeyValuePairs, string.Empty);
            PaymentDevicePacker.SetAuthorizationCode(additionalDataKeyValuePairs, string.Empty);

            // The returned list carries only eight entries, so callers that expect the credit set
            // of keys will not find card type, payment type or tip here.
            return additionalDataKeyValuePairs;
        }
    }
}
