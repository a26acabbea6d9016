/*
 * Parses the fields shared by all these responses from a comma-separated reply: command, action
 * code and, when present, receipt text; subclasses call it before reading their own fields.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;

namespace Syrator.Hardware.PaymentDevice.FiPay.Responses
{
    public class FiPayBaseResponse
    {
        public virtual void Deserialize(string msg)
        {
            string[] parts = msg.Split(',');

            if (int.TryParse(parts[FiPayFieldNumber.Command], out int command))
            {
                Command = command;
            }

            // The reply needs at least four fields or index 3 throws; an unparseable value leaves
            // ActionCode as it was.
            if (int.TryParse(parts[FiPayFieldNumber.ActionCode], out int actionCode))
            {
                ActionCode = actionCode;
            }

            // Index 37 needs 38 fields, and a shorter reply or an empty slot leaves ResponseText
            // unchanged.
            if (parts.Length >= (FiPayFieldNumber.ReceiptDisplay + 1) && !string.IsNullOrEmpty(parts[FiPayFieldNumber.ReceiptDisplay]))
            {
                ResponseText = parts[FiPayFieldNumber.ReceiptDisplay];
            }
        }

        public int Command { get; set; }

        public int ActionCode { get; set; }

        public string ResponseText { get; set; }
    }
}
