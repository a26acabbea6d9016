/*
 * Completes a sale request that carries address data. After the shared financial prefix with its
 * own processing code, it writes a fixed-width street address and a padded zip code. Then come
 * Origin of Purchase, the PO number, zero cash back, trace data, the separator and group records
 * ending with the optional tip and token. GetStreetAddress supplies the street field at an exact
 * width.
 */
using System.Text;
using Syrator.Credit.Vantiv.Request.GroupData;
using Syrator.Payment.Vantiv;
using static Syrator.Credit.Vantiv.Constants.RequestConstants;

namespace Syrator.Credit.Vantiv
{
    public class CreditCardSaleWithAvs : CreditCardFinancialRequest
    {
        public CardAddress Address { get; set; }

        internal TipGroup Tip { get; set; }

        public override string GetBitMapType()
        {
            return "25";
        }

        public override string GetMessageTypeIdentifier()
        {
            return "0200";
        }

        public override string GetProcessingCode()
        {
            return "524000";
        }

        /// <summary>
        /// Always returns exactly StreetAddressCharacterCount characters. A null Address or a blank
        /// street gives all spaces, a longer street is cut to the width, and a shorter one gets
        /// trailing spaces.
        /// </summary>
        private string GetStreetAddress()
        {
            if (string.IsNullOrWhiteSpace(Address?.StreetAddress))
            {
                return new StringBuilder().Append(' ', StreetAddressCharacterCount).ToString();
            }

            var sb = new StringBuilder();
            sb.Append(Address.StreetAddress);
            if (sb.Length > StreetAddressCharacterCount)
                return sb.ToString(0, StreetAddressCharacterCount);
            if (sb.Length < StreetAddressCharacterCount)
                return sb.Append(' ', StreetAddressCharacterCount - sb.Length).ToString();
            return sb.ToString();
        }

        public override string ToString()
        {
            var result = base.ToString();
            var sb = new StringBuilder();

            sb.Clear();
            sb.Append(GetStreetAddress());
            // The zip code follows the street field and gets trailing spaces up to
            // ZipCodeCharacterCount; a longer zip is not cut. Unlike the street, this reads
            // Address directly, so Address must be set.
            sb.Append(Address.ZipCode);
            if (Address.ZipCode.Length < ZipCodeCharacterCount)
            {
                sb.Append(' ', ZipCodeCharacterCount - Address.ZipCode.Length);
            }
            result += sb.ToString();

            result += "40"; //Origin of Purchase
            sb.Clear();
            sb.Append(PoNumber);
            // The PO number is padded with trailing spaces to 20 characters and must be non-null.
            if (PoNumber.Length < 20)
            {
                sb.Append(' ', 20 - PoNumber.Length);
            }
            result += sb.ToString();

            result += FormatHelper.DecimalToNineDigits(0.0m); //Cash Back Amount
            sb.Clear();
            // Trace data is right-aligned in 16 characters with leading spaces.
            if (TraceData.Length < 16)
            {
                sb.Append(' ', 16 - TraceData.Length);
            }
            sb.Append(TraceData);
            result += sb.ToString();
            result += Define.GroupDataRecordSeparator;
            result += MerchantReferenceData;
            result += OptionalProcessingIndicators;

            // The tip group is sent only when Tip is assigned and its amount is positive.
            if (Tip != null && Tip.TipAmount > 0)
            {
                result += Tip;
            }
            // The token group goes last, after the optional tip.
            if (Token != null && Token.HasValue())
            {
                result += Token;
            }

            return result;
        }
    }
}
