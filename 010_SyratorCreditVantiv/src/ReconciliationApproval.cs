/*
 * Parses a reconciliation approval by fixed offsets into a settlement code, return and sale counts
 * and totals, trace data and a working key. Counts and amounts are parsed as numbers, so non-digit
 * text makes Parse throw FormatException.
 */
using Syrator.Payment.Vantiv;

namespace Syrator.Credit.Vantiv
{
    public class ReconciliationApproval : ResponseBase
    {
        public decimal ReturnsAmount { get; set; }

        public int ReturnsCount { get; set; }

        public decimal SalesAmount { get; set; }

        public int SalesCount { get; set; }

        public int SettlementCode { get; set; }

        public string TraceData1 { get; set; }

        public string WorkingKey { get; set; }

        public ReconciliationApproval(string response)
        {
            MessageTypeIdentifier = response.Substring(0, 4);
            BitMapType = response.Substring(4, 2);
            SystemTraceAuditNumber = response.Substring(6, 6);
            // The settlement code is a single character parsed as an int.
            SettlementCode = int.Parse(response.Substring(12, 1));
            ReturnsCount = int.Parse(response.Substring(13, 6));
            SalesCount = int.Parse(response.Substring(19, 6));
            // The amounts arrive as twelve digits with two implied decimals, so "000000012345"
            // becomes 123.45.
            ReturnsAmount = decimal.Parse(response.Substring(25, 12))/100;
            SalesAmount = decimal.Parse(response.Substring(37, 12))/100;
            TraceData1 = response.Substring(49, 16);
            // The last field ends at index 81, so a shorter response makes Substring throw.
            WorkingKey = response.Substring(65, 16);
        }
    }
}
