/*
 * Serializes the fields most requests share into a 21-field comma-separated line; subclasses call
 * it, split the result again and fill their own indices.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;

namespace Syrator.Hardware.PaymentDevice.FiPay.Requests
{
    public class FiPayBaseRequest
    {
        public override string ToString()
        {
            string[] parts = FiPayDefault.EmptyMessageFormat.Split(',');

            parts[FiPayFieldNumber.Command] = Command.ToString();
            parts[FiPayFieldNumber.TimeOut] = TimeOut.ToString();
            parts[FiPayFieldNumber.StoreNumber] = StoreNumber.ToString();
            parts[FiPayFieldNumber.TerminalNumber] = TerminalNumber.ToString();
            // Subclasses re-split this output, so a comma inside any value would shift every later
            // field; a null TransactionType joins as an empty field.
            parts[FiPayFieldNumber.TranType] = TransactionType;

            return string.Join(",", parts);
        }

        public int Command { get; set; }

        public int TimeOut { get; set; }

        public int StoreNumber { get; set; }

        public int TerminalNumber { get; set; }

        public string TransactionType { get; set; }
    }
}
