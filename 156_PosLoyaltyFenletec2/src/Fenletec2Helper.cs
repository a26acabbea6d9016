/*
 * Converts between UserLookupTuple values and compact "letter:text" customer account strings,
 * pulls pieces out of pipe-delimited single-scan values, and builds the keys for order additional
 * data. Each key starts with the Fenletec2 prefix from GetFieldName. Redemption keys add a
 * redemption code, and redemption-data keys also add a discount id, so one order can hold a
 * separate flag or value per code. GetRedeemedCodes reads those per-code flags back, using each
 * active discount's ExternalLoyaltyAccount as the code. The class is static and keeps no state;
 * the order is the only place values live.
 */
using Pos.Loyalty.Fenletec2.Constants;
using Pos.Loyalty.Fenletec2.Entities;
using Pos.State;
using Pos.State.Ordering;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Loyalty.Fenletec2
{
    public static class Fenletec2Helper
    {
        /// <summary>
        /// Builds the account string as one mode letter, a colon and the lookup text, so CardNumber
        /// with text "1234" gives "c:1234". GetUserLookupTuple reads the same letters back. Any
        /// mode without a case here throws ArgumentException.
        /// </summary>
        public static string GetCustomerAccountNumber(UserLookupTuple userLookupTuple) 
        {
            string modeIndicator;
            switch (userLookupTuple.Mode)
            {
                case UserLookupMode.CardNumber:
                    modeIndicator = "c";
                    break;
                case UserLookupMode.EmailAddress:
                    modeIndicator = "e";
                    break;
                case UserLookupMode.PhoneNumber:
                    modeIndicator = "p";
                    break;
                case UserLookupMode.QRCode:
                    modeIndicator = "q";
                    break;
                case UserLookupMode.SingleScanToken:
                    modeIndicator = "t";
                    break;
                case UserLookupMode.SingleScanPaymentToken:
                    modeIndicator = "s";
                    break;
                case UserLookupMode.SingleScanCode:
                    modeIndicator = "u";
                    break;
                case UserLookupMode.PaypalCI:
                    modeIndicator = "n";
                    break;
                case UserLookupMode.VenmoCI:
                    modeIndicator = "v";
                    break;
                default:
                    throw new ArgumentException("userLookupTuple.Mode");
            }

            // The text is appended unchanged, so it may itself contain ':' or '|';
            // GetUserLookupTuple takes everything after the second character as the text.
            return $"{modeIndicator}:{userLookupTuple.Text}";
        }

        public static string GetFieldName(Fenletec2Field field)
        {
            // Keys of order additional data are prefixed with "Fenletec2_", for example
            // "Fenletec2_ReceiptDetailsProcessed".
            return $"{nameof(Fenletec2)}_{field}";
        }

        /// <summary>
        /// Parses the account string and then reads the gift card number from it. For
        /// "t:111|222|333" the tuple is SingleScanToken with text "111|222|333", and the result is
        /// "111".
        /// </summary>
        public static string GetGiftCardNumberFromCustomerAccountNumber(string customerAccountNumber)
        {
            var user = Fenletec2Helper.GetUserLookupTuple(customerAccountNumber);
            return Fenletec2Helper.GetGiftCardNumberFromUserLookupTuple(user);
        }

        public static string GetGiftCardNumberFromUserLookupTuple(UserLookupTuple user)
        {
            // A null user or any mode other than SingleScanToken gives an empty string rather than
            // null.
            if (user != null && user.Mode == UserLookupMode.SingleScanToken)
            {
                return Fenletec2Helper.GetSingleScanTokenValuesInTuple(user.Text).Item1;
            }

            return "";
        }

        public static string GetEmailFromSingleScanCodeUserLookupTuple(UserLookupTuple user) 
        {
            if (user != null && user.Mode == UserLookupMode.SingleScanCode)
            {
                // The email is the fourth '|' part, so "a|b|c|d" gives "d". Fewer than four parts,
                // a null user or another mode gives null.
                var parm = user.Text.Split('|');

                if (parm.Length > 3)
                {
                    return parm[3];
                }
            }

            return null;
        }

        public static string GetSingleScanCodeFromAdditionalData(string text) 
        {
            // The value is read as "paymentType|code"; "X|Y" gives "Y". A single part with no '|'
            // gives null.
            var parts = text.Split(new char[] { '|' });
            if (parts.Length > 1)
            {
                return parts[1];
            }
            return null;
        }

        public static string GetPaymentTypeFromAdditionalData(string text)
        {
            // Same layout as GetSingleScanCodeFromAdditionalData: "X|Y" gives "X". A lone "X"
            // gives null, even though it is the first part.
            var parts = text.Split(new char[] { '|' });
            if (parts.Length > 1)
            {
                return parts[0];
            }
            return null;
        }

        /// <summary>
        /// Reads a Fenletec2 field from the order, returning defaultValue when the field is absent.
        /// </summary>
        public static T GetOrderAdditionalDataValue<T>(Order order, Fenletec2Field field, T defaultValue = default) 
            where T : System.IConvertible
        {
            return order.GetAdditionalDataValue(Fenletec2Helper.GetFieldName(field), defaultValue);
        }

        public static string GetReceiptDetailsProcessedFieldName()
        {
            return GetFieldName(Fenletec2Field.ReceiptDetailsProcessed);
        }

        /// <summary>
        /// Collects codes whose per-code redeemed flag is true on the order. The HashSet keeps one
        /// entry when several discounts share a code.
        /// </summary>
        public static ISet<string> GetRedeemedCodes(Order order)
        {
            var ret = new HashSet<string>();

            // Discounts with no ExternalLoyaltyAccount have no code to look up and are skipped.
            foreach (var discount in order.GetActiveDiscounts()
                .Where(i => !string.IsNullOrEmpty(i.ExternalLoyaltyAccount)))
            {
                var redeemedFieldName = Fenletec2Helper.GetRedemptionCodeRedeemedFieldName(discount.ExternalLoyaltyAccount);
                // A missing flag reads as false, so a code counts only once its flag has been set
                // to true.
                var redeemed = order.GetAdditionalDataValue(redeemedFieldName, defaultValue: false);
                if (redeemed)
                {
                    ret.Add(discount.ExternalLoyaltyAccount);
                }
            }

            return ret;
        }

        /// <summary>
        /// The code is appended so that each redemption has its own flag, for example
        /// "Fenletec2_RedemptionCodeRedeemed_SOLMEREN".
        /// </summary>
        public static string GetRedemptionCodeRedeemedFieldName(string redemptionCode)
        {
            return GetFieldName(Fenletec2Field.RedemptionCodeRedeemed) + "_" + redemptionCode;
        }

        public static string GetRedemptionCodeRedemptionIdFieldName(string redemptionCode)
        {
            return GetFieldName(Fenletec2Field.RedemptionCodeRedemptionId) + "_" + redemptionCode;
        }

        /// <summary>
        /// With discount id "42" and data "Points", the key is
        /// "Fenletec2_RedemptionData_DiscountId_42_Points".
        /// </summary>
        public static string GetRedemptionDataFieldName(string orderDiscountId, string redemptionData)
        { 
            return GetFieldName(Fenletec2Field.RedemptionData) + "_DiscountId_" + orderDiscountId + "_" + redemptionData;
        }

        public static Tuple<string, string, string> GetSingleScanTokenValuesInTuple(string singleScanToken)
        {
            // A null or empty token yields three empty strings instead of nulls.
            if (string.IsNullOrEmpty(singleScanToken))
            {
                return new Tuple<string, string, string>(string.Empty, string.Empty, string.Empty);
            }
            string[] singleScanCombinedString = singleScanToken.Split('|');
            // Only three or four parts are accepted, and the fourth is ignored. "a|b|c|d" gives
            // (a, b, c); two or five parts give three empty strings.
            if(singleScanCombinedString.Count() == 3 || singleScanCombinedString.Count() == 4) 
            {
                return new Tuple<string, string, string>(singleScanCombinedString[0], singleScanCombinedString[1], singleScanCombinedString[2]);
            }

            return new Tuple<string, string, string>(string.Empty, string.Empty, string.Empty);
        }

        public static UserLookupTuple GetUserLookupTuple(string customerAccountNumber)
        {
            // The string needs a mode letter, a colon at index 1 and at least one more character.
            // This rejects "c:" as well as null and short input.
            if (customerAccountNumber == null || customerAccountNumber.Length < 3 || customerAccountNumber[1] != ':')
            {
                return null;
            }

            UserLookupMode mode;
            // Any leading letter without a case here returns null instead of throwing.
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

            // Everything after the "x:" prefix becomes the text, so "c:1234" gives CardNumber with
            // "1234".
            return new UserLookupTuple(mode, customerAccountNumber.Substring(2));
        }
    }
}
