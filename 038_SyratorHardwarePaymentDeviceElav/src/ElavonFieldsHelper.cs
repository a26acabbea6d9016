/*
 * Translates between raw Elavon response fields and the payment layer's enums: card type text,
 * transaction qualifier codes, gateway result codes and the processing status carried in user
 * data. Each mapping falls back to a neutral value (NotSpecified, null, Other, Error or an empty
 * string) instead of throwing on unknown or blank input. The two qualifier mappings are inverses
 * for credit, debit and gift cards. A qualifier produced by MapPaymentTypeToTransactionQualifier
 * therefore maps back to the same PaymentType.
 */
using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
using System;
using System.Linq;

using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Credit;
using Payment.Common;
using Pos.State.Ordering;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public class ElavonFieldsHelper : IElavonFieldsHelper
    {
        /// <summary>
        /// Reads the CardType field and delegates to MapCardTypeTextToCardType, so blank or unknown
        /// text yields NotSpecified.
        /// </summary>
        public CardType GetCardType(BaseElavonRequestResponse response)
        {
            var cardTypeText = response.GetField(ElavonFieldNames.CardType);
            return MapCardTypeTextToCardType(cardTypeText);
        }

        /// <summary>
        /// Matches the code exactly, with no trimming or case folding. Null, space-padded or
        /// unlisted values, for example " 0000", all fall through to Error.
        /// </summary>
        public PaymentDeviceResultCode GetResultCode(string paymentDeviceResultCode)
        {
            switch (paymentDeviceResultCode)
            {
                // The SAF REC PENDING gateway message counts as approved alongside the listed
                // numeric codes.
                case ElavonFieldValues.GatewayResponseMessage_SafRecPending:
                case "0000":
                case "77":
                case "79":
                    return PaymentDeviceResultCode.Approved;
                case "0003":
                    return PaymentDeviceResultCode.InvalidPin;
                case "0030":
                case "258":
                    return PaymentDeviceResultCode.TimeOut;
                case "0060":
                    return PaymentDeviceResultCode.NotApproved;
            }

            return PaymentDeviceResultCode.Error;
        }

        /// <summary>
        /// Only credit and debit qualifiers give a specific device payment type. A gift card
        /// qualifier leaves paymentDevicePaymentType as Other with paymentType GiftCard; a missing
        /// or unknown one leaves it as Other with paymentType null.
        /// </summary>
        public void GetPaymentType(BaseElavonRequestResponse response, out PaymentDevicePaymentType paymentDevicePaymentType, out PaymentType? paymentType)
        {
            paymentType = MapTransactionQualifierToPaymentType(response.GetField(ElavonFieldNames.TransactionQualifierCode));
            paymentDevicePaymentType = PaymentDevicePaymentType.Other;

            switch (paymentType)
            {
                case PaymentType.CreditCard:
                    paymentDevicePaymentType = PaymentDevicePaymentType.Credit;
                    break;
                case PaymentType.Debit:
                    paymentDevicePaymentType = PaymentDevicePaymentType.Debit;
                    break;
            }
        }

        public ElavonProcessingStatus GetProcessingStatus(string userData)
        {
            if (!string.IsNullOrWhiteSpace(userData))
            {
                // Only the segment before the first '?' is examined, through Right(3); later
                // segments never affect the result.
                var firstProcessingData = userData.Split('?').FirstOrDefault();
                var statusCode = firstProcessingData?.Right(3);

                // "001" means processing and the listed codes mean manual entry; any other code,
                // and blank user data, give Other.
                switch (statusCode)
                {
                    case "001":
                        return ElavonProcessingStatus.Processing;
                    case "003":
                    case "004":
                    case "005":
                    case "007":
                    case "008":
                    case "018":
                    case "009":
                    case "019":
                    case "010":
                    case "020":
                        return ElavonProcessingStatus.ManualEntryInProgress;
                }
            }

            return ElavonProcessingStatus.Other;
        }

        public CardType MapCardTypeTextToCardType(string cardTypeText)
        {
            // Blank text returns early, so null never reaches Trim.
            if (string.IsNullOrWhiteSpace(cardTypeText))
            {
                return CardType.NotSpecified;
            }

            var cardType = CardType.NotSpecified;

            // Trimmed and upper-cased with the current culture, so spaces and letter case in the
            // device text don't matter. A constant containing lower-case letters could never
            // match.
            switch (cardTypeText.Trim().ToUpper())
            {
                case ElavonCardType.AmericanExpress:
                    cardType = CardType.AmericanExpress;
                    break;
                case ElavonCardType.MasterCard:
                    cardType = CardType.MasterCard;
                    break;
                case ElavonCardType.Visa:
                    cardType = CardType.Visa;
                    break;
                // Diners and Discover each accept two spellings that map to one CardType.
                case ElavonCardType.Diners:                
                case ElavonCardType.DinersAlt:
                    cardType = CardType.Diners;
                    break;
                case ElavonCardType.Discover:
                case ElavonCardType.DiscoverAlt:
                    cardType = CardType.Discover;
                    break;
                case ElavonCardType.JCB:
                    cardType = CardType.Jcb;
                    break;
                default:
                    cardType = CardType.NotSpecified;
                    break;
            }

            return cardType;
        }

        public string MapPaymentTypeToTransactionQualifier(PaymentType? paymentType)
        {
            // Null and any payment type other than the three listed return the empty string, which
            // MapTransactionQualifierToPaymentType maps back to null.
            string transactionQualifier = "";

            if (paymentType == PaymentType.CreditCard)
            {
                transactionQualifier = ElavonFieldValues.TransactionQualifierCreditCard;
            }
            else if (paymentType == PaymentType.Debit)
            {
                transactionQualifier = ElavonFieldValues.TransactionQualifierDebitCard;
            }
            else if (paymentType == PaymentType.GiftCard)
            {
                transactionQualifier = ElavonFieldValues.TransactionQualifierGiftCard;
            }

            return transactionQualifier;
        }

        public PaymentType? MapTransactionQualifierToPaymentType(string transactionQualifier)
        {
            if (string.IsNullOrWhiteSpace(transactionQualifier))
            {
                return null;
            }

            PaymentType? paymentType = null;

            // Trimmed but otherwise exact: " 030 " gives Debit, while "30" gives null.
            switch (transactionQualifier.Trim())
            {
                case ElavonFieldValues.TransactionQualifierCreditCard:
                    paymentType = PaymentType.CreditCard;
                    break;
                case ElavonFieldValues.TransactionQualifierDebitCard:
                    paymentType = PaymentType.Debit;
                    break;
                case ElavonFieldValues.TransactionQualifierGiftCard:
                    paymentType = PaymentType.GiftCard;
                    break;
            }

            return paymentType;
        }
    }
}
