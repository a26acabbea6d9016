/*
 * Stores and reads payment-device values in a Syrator.NameValuePairs collection, each under a
 * fixed key string, so one stage of a payment can record card, authorization and order data that a
 * later stage reads back. Setters turn typed values into strings with ToString and hand them to
 * Add. Getters read with GetValue and parse the text back, returning the type's default (0, false
 * or the zero enum value) when the key is missing or the text does not parse. Every method first
 * passes the collection to Guard.ArgumentNotNull. Only some methods are extensions; the rest are
 * called as PaymentDevicePacker.Method(collection, ...).
 */
using System;
using System.Data;
using System.Linq.Expressions;

using Pos.Utilities;

using Syrator.Credit;
using Pos.State.Ordering;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public static class PaymentDevicePacker{
        /// <summary>
        /// Key strings shared by each getter and its matching setter; renaming one makes values
        /// already written under the old key unreadable through the getter.
        /// </summary>
        private const string AccountNumberName               = "AccountNumber_Packed";
        private const string PayAtTableTicketNumberName              = "PayAtTable_Ticket_Number";
        private const string AuthorizationCodeName           = "AuthorizationCode_Packed"; 
        private const string AvailableBalanceName            = "AvailableBalance_Packed";
        private const string CardholderName                  = "Cardholder_Packed";
        private const string CardTypeName                    = "CardType_Packed";
        private const string CardTokenName                   = "CardToken";
        private const string ExpirationDateName              = "ExpirationDate_Packed";
        private const string PaymentTypeName                 = "PaymentType_Packed";
        private const string ReferenceNumberName             = "ReferenceNumber";
        private const string Signature                       = "Signature";
        private const string SignatureMimeType               = "SignatureMimeType";
        private const string UseManualEntry                  = "UseManualEntry";
        private const string OrderId                         = "OrderId";
        private const string OriginTransactionIdName         = "TransactionIdentifier";
        private const string NonCashAdjustmentAmount         = "NonCashAdjustmentAmount";
        private const string IsPreAuthTransaction            = "IsPreAuthTransaction";
        private const string IsPostAuthTransaction           = "IsPostAuthTransaction";
        private const string GiftCardSecurityCode            = "GiftCardSecurityCode";
        

        /// <summary>
        /// Returns the stored text unchanged; the string getters in this class do no parsing or
        /// validation.
        /// </summary>
        public static string GetAccountNumber(this Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            return additionalData.GetValue(AccountNumberName);
        }

        /// <summary>
        /// Not an extension method, unlike GetAccountNumber, so it must be called through the class
        /// name.
        /// </summary>
        public static string GetPayAtTableNumber(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            return additionalData.GetValue(PayAtTableTicketNumberName);
        }

        public static string GetAuthorizationCode(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            return additionalData.GetValue(AuthorizationCodeName);
        }

        /// <summary>
        /// A missing or non-numeric value leaves availableBalance at 0, so a zero balance cannot be
        /// told apart from an absent one. decimal.TryParse here and ToString in SetAvailableBalance
        /// both use the current culture, so the text round-trips when both run under the same
        /// culture.
        /// </summary>
        public static decimal GetAvailableBalance(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            decimal availableBalance;
            decimal.TryParse(additionalData.GetValue(AvailableBalanceName), out availableBalance);
            return availableBalance;
        }

        public static string GetCardholder(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            return additionalData.GetValue(CardholderName);
        }

        public static string GetCardToken(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            return additionalData.GetValue(CardTokenName);
        }

        /// <summary>
        /// When the stored text is missing or names no CardType member, Enum.TryParse leaves
        /// cardType at its zero value, and that value is returned instead of an error. Numeric text
        /// is also accepted and maps to the enum value with that number.
        /// </summary>
        public static CardType GetCardType(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            CardType cardType;
            System.Enum.TryParse(additionalData.GetValue(CardTypeName), out cardType);
            return cardType;
        }

        public static string GetExpirationDate(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            return additionalData.GetValue(ExpirationDateName);
        }

        public static string GetOrderId(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            return additionalData.GetValue(OrderId);
        }

        public static string GetOriginTransactionId(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            return additionalData.GetValue(OriginTransactionIdName);
        }

        /// <summary>
        /// Unlike GetCardType, a missing or unparseable value returns null here rather than the
        /// enum's zero value.
        /// </summary>
        public static PaymentType? GetPaymentType(this Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            var paymentType = additionalData.GetValue(PaymentTypeName);
            if (paymentType == null) return null;

            PaymentType outType;
            if (!System.Enum.TryParse(paymentType, out outType))
                return null;

            return outType;
        }

        public static string GetReferenceNumber(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            return additionalData.GetValue(ReferenceNumberName);
        }

        public static string GetSignature(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            return additionalData.GetValue(Signature);
        }

        public static string GetSignatureMimeType(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            return additionalData.GetValue(SignatureMimeType);
        }

        /// <summary>
        /// bool.TryParse accepts the "True"/"False" text written by SetUseManualEntry in any letter
        /// case; anything else, including a missing key, reads as false.
        /// </summary>
        public static bool GetUseManualEntry(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            bool useManualEntry;
            bool.TryParse(additionalData.GetValue(UseManualEntry), out useManualEntry);
            return useManualEntry;
        }

        /// <summary>
        /// Reading changes the collection: after parsing, the method stores 0 under the same key
        /// through SetNonCashAdjustmentAmount, even when no value was present.
        /// </summary>
        public static decimal GetNonCashAdjustmentAmount(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            decimal amount;
            decimal.TryParse(additionalData.GetValue(NonCashAdjustmentAmount), out amount);
            // Runs after the parse, so the amount read is still returned even though the key is
            // then set to 0.
            SetNonCashAdjustmentAmount(additionalData, 0);
            return amount;
        }

        /// <summary>
        /// The pre-auth and post-auth flags are stored under separate keys; nothing here prevents
        /// both from reading true.
        /// </summary>
        public static bool GetIsPreAuthTransaction(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            bool isPreAuth;
            bool.TryParse(additionalData.GetValue(IsPreAuthTransaction), out isPreAuth);
            return isPreAuth;
        }

        public static bool GetIsPostAuthTransaction(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            bool isPostAuth;
            bool.TryParse( additionalData.GetValue(IsPostAuthTransaction), out isPostAuth);
            return isPostAuth;
        }

        public static string GetGiftCardSecurityCode(Syrator.NameValuePairs additionalData)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            return additionalData.GetValue(GiftCardSecurityCode);
        }





        /****************************************************/
        /*                 Set Value Functions              */
        /****************************************************/

        public static void SetAccountNumber(this Syrator.NameValuePairs additionalData, string accountNumber)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            // accountNumber is passed to Add as given; a null value is not checked here.
            additionalData.Add(AccountNumberName, accountNumber);
        }

        /// <summary>
        /// The ticket number is stored as given under the key GetPayAtTableNumber reads.
        /// </summary>
        public static void SetPayAtTableNumber (this Syrator.NameValuePairs additionalData, string galdeNoTicketNumber)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            additionalData.Add(PayAtTableTicketNumberName, galdeNoTicketNumber);
        }

        public static void SetAuthorizationCode(this Syrator.NameValuePairs additionalData, string authorizationCode)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            additionalData.Add(AuthorizationCodeName, authorizationCode);

        }

        /// <summary>
        /// Written with decimal.ToString in the current culture; GetAvailableBalance parses it
        /// back.
        /// </summary>
        public static void SetAvailableBalance(this Syrator.NameValuePairs additionalData, decimal availableBalance)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            additionalData.Add(AvailableBalanceName, availableBalance.ToString());
        }

        public static void SetCardholder(this Syrator.NameValuePairs additionalData, string cardholder)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            additionalData.Add(CardholderName, cardholder);
        }

        /// <summary>
        /// Stores the member name, or a number for a value with no named member, which GetCardType
        /// parses back.
        /// </summary>
        public static void SetCardType(this Syrator.NameValuePairs additionalData, CardType cardType)
        {            
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            additionalData.Add(CardTypeName, cardType.ToString());
        }

        public static void SetExpirationDate(this Syrator.NameValuePairs additionalData, string expirationDate)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            additionalData.Add(ExpirationDateName, expirationDate);
        }

        public static void SetOrderId(this Syrator.NameValuePairs additionalData, string orderId)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            // The order id is kept as text on both sides; no parsing happens.
            additionalData.Add(OrderId, orderId);
        }

        public static void SetOriginTransactionId(this Syrator.NameValuePairs additionalData, string transactionId)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            additionalData.Add(OriginTransactionIdName, transactionId);
        }

        /// <summary>
        /// A null paymentType becomes a null string and is still passed to Add when no value is
        /// present.
        /// </summary>
        public static void SetPaymentType(this Syrator.NameValuePairs additionalData, PaymentType? paymentType )
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            // DevNote: We do not by design overwrite the payment type!

            var paymentTypeString = paymentType?.ToString();
            // A null from GetValue is taken as "not set yet", and only then is Add called, so a
            // later call with a different type leaves the first one in place.
            if (additionalData.GetValue(PaymentTypeName) == null)
                additionalData.Add(PaymentTypeName, paymentTypeString);
        }

        /// <summary>
        /// Stores "True" or "False", which GetUseManualEntry parses back.
        /// </summary>
        public static void SetUseManualEntry(Syrator.NameValuePairs additionalData, bool useManualEntry)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            additionalData.Add(UseManualEntry, useManualEntry.ToString());
        }

        /// <summary>
        /// Also called by GetNonCashAdjustmentAmount with 0 to reset the value after it is read.
        /// </summary>
        public static void SetNonCashAdjustmentAmount(Syrator.NameValuePairs additionalData, decimal nonCashAdjustmentAmount)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            additionalData.Add(NonCashAdjustmentAmount, nonCashAdjustmentAmount.ToString());
        }

        public static void SetIsPreAuthTransaction(Syrator.NameValuePairs additionalData, bool isPreAuthTransaction)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            additionalData.Add(IsPreAuthTransaction, isPreAuthTransaction.ToString());
        }

        public static void SetIsPostAuthTransaction(Syrator.NameValuePairs additionalData, bool isPostAuthTransaction)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            additionalData.Add(IsPostAuthTransaction, isPostAuthTransaction.ToString());
        }

        public static void SetGiftCardSecurityCode(Syrator.NameValuePairs additionalData, string giftCardSecurityCode)
        {
            Guard.ArgumentNotNull(additionalData, nameof(additionalData));
            additionalData.Add(GiftCardSecurityCode, giftCardSecurityCode);
        }
    }
}
