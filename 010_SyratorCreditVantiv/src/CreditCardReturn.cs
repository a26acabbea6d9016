/*
 * Completes a return request. The shared financial prefix, with this class's processing code, is
 * followed by Origin of Purchase, the PO number padded to 20, a zero cash-back field and
 * right-aligned trace data. The group-data separator then precedes the merchant reference, the
 * indicators and the token.
 */
using System.Text;
using Syrator.Payment.Vantiv;

namespace Syrator.Credit.Vantiv
{
    public class CreditCardReturn : CreditCardFinancialRequest
    {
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
            return "204000";
        }

        public override string ToString()
        {
            var result = base.ToString();
            var sb = new StringBuilder();

            result += "40"; //Origin of Purchase

            sb.Clear();
            sb.Append(PoNumber);
            // PoNumber must be non-null; "AB" gets 18 trailing spaces, and values over 20
            // characters pass whole.
            if (PoNumber.Length < 20)
            {
                sb.Append(' ', 20 - PoNumber.Length);
            }
            result += sb.ToString();

            result += FormatHelper.DecimalToNineDigits(0.0m); //Cash Back Amount
            sb.Clear();
            // Trace data is right-aligned in 16 characters and not truncated when longer.
            if (TraceData.Length < 16)
            {
                sb.Append(' ', 16 - TraceData.Length);
            }
            sb.Append(TraceData);
            result += sb.ToString();
            result += Define.GroupDataRecordSeparator;
            // A null MerchantReferenceData contributes nothing to the concatenated string.
            result += MerchantReferenceData;
            result += OptionalProcessingIndicators;
            // The token group goes last and only when it holds a value.
            if (Token != null && Token.HasValue())
            {
                result += Token;
            }

            return result;
        }
    }
}
