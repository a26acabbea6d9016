/*
 * Builds a card-capture request without FiPayBaseRequest: it writes no transaction type, and it
 * fills the action-code slot itself.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;

namespace Syrator.Hardware.PaymentDevice.FiPay.Requests
{
    public class FiPayCaptureCardRequest
    {
        public override string ToString()
        {
            string[] parts = FiPayDefault.EmptyMessageFormat.Split(',');

            parts[FiPayFieldNumber.Command] = Command.ToString();
            parts[FiPayFieldNumber.TimeOut] = TimeOut.ToString();
            parts[FiPayFieldNumber.StoreNumber] = StoreNumber.ToString();
            parts[FiPayFieldNumber.TerminalNumber] = TerminalNumber.ToString();
            // The action-code slot (index 3) gets the fixed value 4 here, and 16 of the 21 fields
            // stay empty, since only indices 0, 3, 4, 7 and 8 are written.
            parts[FiPayFieldNumber.ActionCode] = "4";

            return string.Join(",", parts);
        }

        public int Command { get; set; }

        public int TimeOut { get; set; }

        public int StoreNumber { get; set; }

        public int TerminalNumber { get; set; }
    }
}
