/*
 * Encodes and decodes the "prefix:text" customer account strings that pair a lookup mode with its
 * text, and splits the pipe-separated payloads carried by single-scan lookups. It also builds the
 * "Fenletec_"-prefixed keys under which loyalty state is stored in an order's additional data.
 * GetCustomerAccountNumber and GetUserLookupTuple are the two directions of the account-string
 * format, and the gift-card helpers chain them: account string, then lookup tuple, then the first
 * token segment. GetRedeemedCodes reads back the per-code flags whose keys
 * GetRedemptionCodeRedeemedFieldName builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos;
using Pos.Extensions;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Historical;
using Pos.Utilities;

namespace Pos.Loyalty.Fenletec
{
    public class FenletecHelper
    {
        /// <summary>
        /// Maps the lookup mode to one letter and joins it to the text with a colon, so CardNumber
        /// with text "1234" gives "c:1234". Any mode not listed throws ArgumentException.
        /// </summary>
        public static string GetCustomerAccountNumber(UserLookupTuple userLookupTuple)
        {
            char prefix;
            switch (userLookupTuple.Mode)
            {
                case UserLookupMode.CardNumber:
                    prefix = 'c';
                    break;
                case UserLookupMode.EmailAddress:
                    prefix = 'e';
                    break;
                case UserLookupMode.PhoneNumber:
                    prefix = 'p';
                    break;
                case UserLookupMode.QRCode:
                    prefix = 'q';
                    break;
                case UserLookupMode.SingleScanToken:
                    prefix = 't';
                    break;
                case UserLookupMode.SingleScanPaymentToken:
                    prefix = 's';
                    break;
                case UserLookupMode.SingleScanCode:
                    prefix = 'u';
                    break;
                case UserLookupMode.PaypalCI:
                    prefix = 'n';
                    break;
                case UserLookupMode.VenmoCI:
                    prefix = 'v';
                    break;

                default:
                    throw new ArgumentException("userLookupTuple.Mode");

            }
            // GetUserLookupTuple reads this back by checking the letter at index 0 and the colon
            // at index 1.
            return $"{prefix}:{userLookupTuple.Text}";
        }

        /// <summary>
        /// Additional-data keys are "Fenletec_" plus the enum member name, so renaming a FenletecField
        /// member changes the stored key.
        /// </summary>
        public static string GetFieldName(FenletecField field)
        {
            return $"Fenletec_{field}";
        }

        public static string GetGiftCardNumberFromCustomerAccountNumber(string customerAccountNumber)
        {
            // Both steps can yield nothing: an unparseable account string gives a null tuple, and
            // the next call turns that into an empty string.
            return GetGiftCardNumberFromUserLookupTuple(GetUserLookupTuple(customerAccountNumber));
        }

        public static string GetGiftCardNumberFromUserLookupTuple(UserLookupTuple user)
        {
            // Only SingleScanToken tuples carry a gift card; every other mode and a null tuple
            // give String.Empty, never null.
            return user?.Mode == UserLookupMode.SingleScanToken
                ? FenletecHelper.GetSingleScanTokenValuesInTuple(user.Text).Item1
                : String.Empty;
        }

        public static string GetEmailFromSingleScanCodeUserLookupTuple(UserLookupTuple user)
        {
            // For a SingleScanCode tuple the email is the fourth pipe-separated segment, so
            // "a|b|c|x@y" gives "x@y". Fewer than four segments, another mode or a null tuple give
            // null.
            if (user?.Mode == UserLookupMode.SingleScanCode)
            {
                string[] parts = user.Text.Split('|');
                if (parts.Length > 3)
                {
                    return parts[3];
                }
            }
            return null;
        }

        public static string GetSingleScanCodeFromAdditionalData(string text)
        {
            // Returns the second pipe-separated segment, so "a|b|c" gives "b". Text without a pipe
            // gives null.
            string[] parts = text.Split('|');
            if (parts.Length > 1)
            {
                return parts[1];
            }

            return null;
        }

        public static T GetOrderAdditionalDataValue<T>(Order order, FenletecField field, T defaultValue = default(T))
            where T : IConvertible
        {
            // Typed read of a Fenletec field; the order's getter receives defaultValue to use when
            // the key is absent.
            return order.GetAdditionalDataValue(GetFieldName(field), defaultValue);
        }

        public static string GetReceiptDetailsProcessedFieldName()
        {
            return GetFieldName(FenletecField.ReceiptDetailsProcessed);
        }

        /// <summary>
        /// Returns the Set of unique Redemption Codes that have been redeemed on the specified order.
        /// </summary>
        /// <param name="order">The order to retrieve from.</param>
        /// <returns>An enumerable containing all of the redeemed Redemption Codes on an order.</returns>
        public static ISet<string> GetRedeemedCodes(Order order)
        {
            HashSet<string> redeemedCodes = new HashSet<string>();

            // Each active discount's ExternalLoyaltyAccount is treated as a redemption code;
            // discounts without one are skipped.
            foreach (var discount in order.GetActiveDiscounts().Where(i => !String.IsNullOrEmpty(i.ExternalLoyaltyAccount)))
            {
                string fieldName = GetRedemptionCodeRedeemedFieldName(discount.ExternalLoyaltyAccount);
                // A code counts as redeemed only when its per-code flag reads true; a missing flag
                // defaults to false.
                if (order.GetAdditionalDataValue(fieldName, false))
                {
                    // The HashSet keeps each code once, even when several discounts carry the same
                    // code.
                    redeemedCodes.Add(discount.ExternalLoyaltyAccount);
                }
            }

            return redeemedCodes;
        }

        /// <summary>
        /// Key is per code, e.g. code "SOLMEREN" gives "Fenletec_RedemptionCodeRedeemed_SOLMEREN".
        /// </summary>
        public static string GetRedemptionCodeRedeemedFieldName(string redemptionCode)
        {
            return $"{GetFieldName(FenletecField.RedemptionCodeRedeemed)}_{redemptionCode}";
        }

        public static string GetRedemptionCodeRedemptionIdFieldName(string redemptionCode)
        {
            // Same per-code key pattern as the redeemed flag, e.g.
            // "Fenletec_RedemptionCodeRedemptionId_SOLMEREN".
            return $"{GetFieldName(FenletecField.RedemptionCodeRedemptionId)}_{redemptionCode}";
        }

        public static string GetRedemptionDataFieldName(string orderDiscountId, string redemptionData)
        {
            // Keyed by both discount id and data, so id "42" with data "X" gives
            // "Fenletec_RedemptionData_DiscountId_42_X".
            return $"{GetFieldName(FenletecField.RedemptionData)}_DiscountId_{orderDiscountId}_{redemptionData}";
        }

        // sigle scan token is gifcard|paymentToken|email
        public static Tuple<String, String, String> GetSingleScanTokenValuesInTuple(string singleScanToken)
        {
            // Null or empty input gives three empty strings rather than nulls.
            if (String.IsNullOrEmpty(singleScanToken))
            {
                return new Tuple<String, String, String>(String.Empty, String.Empty, String.Empty);
            }
            string[] splittedValues = singleScanToken.Split('|');
            // Exactly three or four segments are accepted and a fourth segment is ignored; any
            // other count gives three empty strings. For example "G1|P1|a@b" gives ("G1", "P1",
            // "a@b").
            return (splittedValues.Count() == 3 || splittedValues.Count() == 4) ? 
                new Tuple<String, String, String>(splittedValues[0], splittedValues[1], splittedValues[2]) // item1 is gift card number, item2 is payment token, item3 is email
                : new Tuple<String, String, String>(String.Empty, String.Empty, String.Empty);
        }

        public static UserLookupTuple GetUserLookupTuple(string customerAccountNumber)
        {
            // Needs a letter, a colon and at least one character of text, so "c:" and "c1234" both
            // give null.
            if (customerAccountNumber == null || customerAccountNumber.Length < 3 || customerAccountNumber[1] != ':')
                return null;

            UserLookupMode mode;
            // Only the letters c, e, p, q, t, s and u are recognised; any other first character
            // gives null instead of throwing.
            switch (customerAccountNumber[0])
            {
                case 'c':
                    mode = UserLookupMode.CardNumber;
                    break;
                case 'e':
                    mode = UserLookupMode.EmailAddress;
                    break;
                case 'p':
                    mode = UserLookupMode.PhoneNumber;
                    break;
                case 'q':
                    mode = UserLookupMode.QRCode;
                    break;
                case 't':
                    mode = UserLookupMode.SingleScanToken;
                    break;
                case 's':
                    mode = UserLookupMode.SingleScanPaymentToken;
                    break;
                case 'u':
                    mode = UserLookupMode.SingleScanCode;
                    break;
                default:
                    return null;
            }

            // Everything after the colon becomes the text, so "e:a:b" gives EmailAddress with text
            // "a:b".
            return new UserLookupTuple(mode, customerAccountNumber.Substring(2));
        }
    }
}
