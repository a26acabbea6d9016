/*
 * Formats the batch summary request as a fixed-width record, using the same layout as the batch
 * close request.
 */
using Syrator.Hardware.PaymentDevice.Core;
using System.Text;

namespace Syrator.Hardware.PaymentDevice.TenderRetail.Request
{
    internal class SummarizeBatch : BaseTenderRetailRequest
    {
        public override string GetTransactionType()
        {
            return "TT";
        }

        public override string ToString()
        {
            var sb = new StringBuilder(GetTransactionTypes().PadRight(69, TenderRetailConstants.Space));
            // AppendLine adds Environment.NewLine, which is CR LF only on Windows.
            sb.Append(GetTerminalId()
                .PadRight(12, TenderRetailConstants.Space))
                .AppendLine();

            return sb.ToString();
        }
    }
}
