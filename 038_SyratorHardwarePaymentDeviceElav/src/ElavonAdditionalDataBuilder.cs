/*
 * Turns a parsed Elavon response into the NameValuePairs of additional payment data, with one
 * method for credit or debit cards and one for gift cards. Both start from an empty collection and
 * return it empty when the response is null. Otherwise they fill the shared entries through
 * SetCommonData before adding their card-specific keys. For credit cards, card type and payment
 * type come from the fields helper, which the parameterless constructor creates itself and the
 * second constructor lets a caller supply.
 */
using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
using Syrator.Hardware.PaymentDevice.Core;
using Payment.Common;
using Syrator.Credit;
using Pos.State.Ordering;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public class ElavonAdditionalDataBuilder : IElavonAdditionalDataBuilder
    {
        /// <summary>
        /// Decodes card type and payment type from response fields; only the credit card path uses
        /// it.
        /// </summary>
        IElavonFieldsHelper _fieldsHelper;

        public ElavonAdditionalDataBuilder()
        {
            _fieldsHelper = new ElavonFieldsHelper();
        }

        /// <summary>
        /// The helper is stored without a null check, so a null helper only fails once
        /// GetAdditionalDataForCreditCard calls into it.
        /// </summary>
        public ElavonAdditionalDataBuilder(IElavonFieldsHelper fieldsHelper)
        {
            _fieldsHelper = fieldsHelper;
        }

        public NameValuePairs GetAdditionalDataForCreditCard(BaseElavonRequestResponse response)
        {
            var returnValue = new NameValuePairs();

            if (response == null)
            {
                return returnValue;
            }

            SetCommonData(returnValue, response);

            // Blank or unrecognised card type text comes back as NotSpecified, and that name is
            // still stored rather than the key being left out.
            var cardType = _fieldsHelper.GetCardType(response);
            // One call yields both the device-level kind (Credit, Debit or Other) and the nullable
            // PaymentType; the first is stored as text, the second through PaymentDevicePacker.
            _fieldsHelper.GetPaymentType(response, out var paymentDevicePaymentType, out var paymentType);

            returnValue.Add(PaymentDeviceField.CardType.ToString(), cardType.ToString());
            returnValue.Add(PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString());
            returnValue.Add(PaymentDeviceField.PartialCardNumber.ToString(), response.GetField(ElavonFieldNames.TransactionIdentifier));
            returnValue.Add(PaymentDeviceField.CardPluginVersion.ToString(), response.GetField(ElavonFieldNames.ExpirationDate));
            PaymentDevicePacker.SetCardType(returnValue, cardType);
            PaymentDevicePacker.SetPaymentType(returnValue, paymentType);

            return returnValue;
        }

        public NameValuePairs GetAdditionalDataForGiftCard(BaseElavonRequestResponse response)
        {
            var returnValue = new NameValuePairs();

            if (response == null)
            {
                return returnValue;
            }

            SetCommonData(returnValue, response);

            returnValue.Add(PaymentDeviceField.AccountNumber.ToString(), response.GetField(ElavonFieldNames.CardNumber));
            returnValue.Add(PaymentDeviceField.PartialCardNumber.ToString(), response.GetField(2));
            returnValue.Add(PaymentDeviceField.CardType.ToString(), response.GetField(ElavonFieldNames.CardType));
            // Payment type is fixed to GiftCard here instead of being read from the transaction
            // qualifier, so this path never consults the fields helper.
            returnValue.Add(PaymentDeviceField.PaymentType.ToString(), PaymentType.GiftCard.ToString());
            returnValue.Add(PaymentDeviceField.Product.ToString(), response.GetField(ElavonFieldNames.HeaderText));
            returnValue.Add(PaymentDeviceField.CardPluginName.ToString(), response.GetField(ElavonFieldNames.StoragePayload));

            return returnValue;
        }

        /// <summary>
        /// Adds the entries shared by both card paths. Account number and authorization code go in
        /// both as plain keys and through PaymentDevicePacker, while expiration date and cardholder
        /// go in only through the packer.
        /// </summary>
        private void SetCommonData(NameValuePairs additionalData, BaseElavonRequestResponse response)
        {
            additionalData.Add(PaymentDeviceField.Company.ToString(), response.GetField(ElavonFieldNames.ApprovalCode));
            additionalData.Add(PaymentDeviceField.AuthCode.ToString(), response.GetField(ElavonFieldNames.AuthorizationCode));
            additionalData.Add(PaymentDeviceField.ApprovalCode.ToString(), response.GetField(ElavonFieldNames.ApprovalCode));
            additionalData.Add(PaymentDeviceField.AccountNumber.ToString(), response.GetField(ElavonFieldNames.CardNumber));
            PaymentDevicePacker.SetAccountNumber(additionalData, response.GetField(ElavonFieldNames.CardNumber));
            PaymentDevicePacker.SetAuthorizationCode(additionalData, response.GetField(ElavonFieldNames.AuthorizationCode));
            PaymentDevicePacker.SetExpirationDate(additionalData, response.GetField(ElavonFieldNames.ExpirationDate));
            PaymentDevicePacker.SetCardholder(additionalData, response.GetField(ElavonFieldNames.AdditionalOptions));
            // ApprovedAmount and PinBypass are present but empty whatever the response holds, so
            // consumers always find the keys.
            additionalData.Add(PaymentDeviceField.ApprovedAmount.ToString(), string.Empty);
            additionalData.Add(PaymentDeviceField.PinBypass.ToString(), string.Empty);
            additionalData.Add(PaymentDeviceField.PaymentDeviceTransactionId.ToString(), response.GetField(ElavonFieldNames.ApprovalCode));
            // The unparsed response text is kept next to the extracted fields.
            additionalData.Add(PaymentDeviceField.RawData.ToString(), response.RawText);
        }
    }
}
