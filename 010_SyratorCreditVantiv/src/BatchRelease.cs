/*
 * Builds the fixed-width text of a batch release request. Its field order is the same as
 * BatchInquiry: base header, a literal code, STAN, IDs, filler zeros, return and sale counts and
 * totals, trace data, the separator and group records. Only the literal "930000" differs from the
 * inquiry, so layout changes must be made in both classes.
 */
using System.Text;
using Syrator.Credit.Vantiv.Request.GroupData;
using Syrator.Payment.Vantiv;

namespace Syrator.Credit.Vantiv
{
    internal class BatchRelease : CreditCardRequest
    {
        public decimal ReturnsAmount { get; set; }

        public int ReturnsCount { get; set; }

        public decimal SalesAmount { get; set; }

        public int SalesCount { get; set; }

        public string Stan { get; set; }

        public string TraceData { get; set; }

        public override string GetBitMapType()
        {
            return "01";
        }

        public override string GetMessageTypeIdentifier()
        {
            return "0500";
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            var result = base.ToString();
            result += "930000";
            result += Stan;
            result += BankId;
            result += TerminalId;
            // Zero left-padding to 12 turns "987" into "000000000987"; a longer merchant ID is not
            // shortened.
            result += MerchantId.PadLeft(12, '0');
            result += "00000000";
            result += "000";
            result += ReturnsCount.ToString("D6");
            result += SalesCount.ToString("D6");
            // The twelve-digit formatting comes from FormatHelper, and the return total comes
            // first, matching the order of the counts above.
            result += FormatHelper.DecimalToTwelveDigits(ReturnsAmount);
            result += FormatHelper.DecimalToTwelveDigits(SalesAmount);
            sb.Clear();
            // Trace data is right-aligned in 16 characters; "TRACE1" gets 10 leading spaces, and a
            // longer value passes through whole.
            if (TraceData.Length < 16)
            {
                sb.Append(' ', 16 - TraceData.Length);
            }
            sb.Append(TraceData);
            result += sb.ToString();
            result += Define.GroupDataRecordSeparator;
            result += OptionalProcessingIndicators;

            // The token group is added only when it holds a value, after the optional processing
            // indicators.
            if (Token != null && Token.HasValue())
            {
                result += Token;
            }

            return result;
        }
    }
}
