/*
 * Builds the fixed-width card swipe request record sent to the terminal.
 */
using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.TenderRetail.Request
{
    internal class CardSwipe : BaseTenderRetailRequest
    {
        public override string GetTransactionType()
        {
            return "SW";
        }

        public override string ToString()
        {
            // PadRight pads but never truncates, so with a terminal ID of up to 12 characters the
            // record is 2+35+32+12+64 = 145 characters before CR LF.
            return GetTransactionType() +
                   "7".PadRight(35) +
                   "1".PadRight(32) +
                   GetTerminalId().PadRight(12) +
                   string.Empty.PadRight(64) +
                   TenderRetailConstants.CarriageReturn + TenderRetailConstants.Linefeed;
        }
    }
}
