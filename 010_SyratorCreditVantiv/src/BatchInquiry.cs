/*
 * Builds the fixed-width text of a batch inquiry request. After the base header it writes a
 * literal code, the STAN, bank and terminal IDs, the zero-padded merchant ID, filler zeros,
 * six-digit return and sale counts, twelve-digit return and sale totals and trace data. It then
 * writes the group-data separator and the group records. Its layout matches BatchRelease except
 * for the leading literal.
 */
using System.Text;
using Syrator.Credit.Vantiv.Request.GroupData;
using Syrator.Payment.Vantiv;

namespace Syrator.Credit.Vantiv
{
    internal class BatchInquiry : CreditCardRequest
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
            result += "920000";
            result += Stan;
            result += BankId;
            result += TerminalId;
            // Left-pads with zeros to 12 characters, so "12345" becomes "000000012345"; a longer
            // ID is kept whole.
            result += MerchantId.PadLeft(12, '0');
            result += "00000000";
            result += "000";
            // D6 zero-pads each count, so 42 gives "000042"; a count above 999999 writes more than
            // six digits.
            result += ReturnsCount.ToString("D6");
            result += SalesCount.ToString("D6");
            result += FormatHelper.DecimalToTwelveDigits(ReturnsAmount);
            result += FormatHelper.DecimalToTwelveDigits(SalesAmount);
            sb.Clear();
            // TraceData is right-aligned in 16 characters, so "ABC" gets 13 leading spaces and
            // longer text is appended uncut. It must be non-null because its Length is read.
            if (TraceData.Length < 16)
            {
                sb.Append(' ', 16 - TraceData.Length);
            }
            sb.Append(TraceData);
            result += sb.ToString();
            result += Define.GroupDataRecordSeparator;
            result += OptionalProcessingIndicators;

            // When the token holds a value, it is the last group record.
            if (Token != null && Token.HasValue())
            {
                result += Token;
            }

            return result;
        }
    }
}
