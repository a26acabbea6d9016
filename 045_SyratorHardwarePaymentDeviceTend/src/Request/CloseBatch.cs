/*
 * Formats the batch close request as one fixed-width text record.
 */
using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.TenderRetail.Request
{
    internal class CloseBatch : BaseTenderRetailRequest
    {
        public override string GetTransactionType()
        {
            return "TS";
        }

        public override string ToString()
        {
            // Pads the type field with spaces to 69 characters and the terminal ID to 12, giving
            // an 81-character record before CR LF.
            return GetTransactionTypes().PadRight(69, TenderRetailConstants.Space) +
                   GetTerminalId().PadRight(12, TenderRetailConstants.Space) +
                   TenderRetailConstants.CarriageReturn + TenderRetailConstants.Linefeed;
        }
    }
}
