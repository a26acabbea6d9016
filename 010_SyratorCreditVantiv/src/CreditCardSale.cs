/*
 * Completes a sale request. The shared financial prefix with this class's processing code is
 * followed by Origin of Purchase, the PO number, zero cash back and trace data. The separator then
 * precedes the merchant reference, the indicators, an optional tip group and the token group.
 */
using System.Text;
using Syrator.Credit.Vantiv.Request.GroupData;
using Syrator.Payment.Vantiv;

namespace Syrator.Credit.Vantiv
{
    public class CreditCardSale : CreditCardFinancialRequest
    {
        internal TipGroup Tip { get; set; }

        public override string GetBitMapType()
        {
            return "22";
        }

        public override string GetMessageTypeIdentifier()
        {
            return "0200";
        }

        public override string GetProcessingCode()
        {
            return "004000";
        }

        public override string ToString()
        {
            var result = base.ToString();
            var sb = new StringBuilder();

            result += "40"; //Origin of Purchase

            sb.Clear();
            // The PO number is left-aligned with trailing spaces to 20; "PO1" gets 17 spaces, and
            // PoNumber must be non-null.
            sb.Append(PoNumber);
            if (PoNumber.Length < 20)
            {
                sb.Append(' ', 20 - PoNumber.Length);
            }
            result += sb.ToString();

            result += FormatHelper.DecimalToNineDigits(0.0m); //Cash Back Amount
            sb.Clear();
            // Trace data is right-aligned in 16 characters, and longer data is appended uncut.
            if (TraceData.Length < 16)
            {
                sb.Append(' ', 16 - TraceData.Length);
            }
            sb.Append(TraceData);
            result += sb.ToString();
            result += Define.GroupDataRecordSeparator;
            // A null MerchantReferenceData adds nothing to the result.
            result += MerchantReferenceData;
            result += OptionalProcessingIndicators;

            // The tip group is sent only when Tip is assigned and its amount is positive.
            if (Tip != null && Tip.TipAmount > 0)
            {
                result += Tip;
            }
            // The token group follows the tip group and is added only when it holds a value.
            if (Token != null && Token.HasValue())
            {
                result += Token;
            }

            return result;
        }
    }
}
