/*
 * Parses a card-capture reply without FiPayBaseResponse: the tracks come from fields 2 and 3, and
 * field 1 chooses between error text and input method.
 */
namespace Syrator.Hardware.PaymentDevice.FiPay.Responses
{
    public class FiPayCaptureCardResponse
    {
        public virtual void Deserialize(string msg)
        {
            string[] parts = msg.Split(',');

            if (int.TryParse(parts[0], out int command))
            {
                Command = command;
            }

            Track2 = parts[2];
            Track1 = parts[3];
            InputMethod = string.Empty;
            Error = string.Empty;

            // A field-1 value longer than one character counts as an error, so "*ERROR* Card read
            // failed" becomes "Card read failed"; otherwise InputMethod comes from field 20, which
            // needs 21 fields.
            if (parts[1].Length > 1)
            {
                Error = parts[1].Replace("*ERROR*", "").Trim();
            }
            else
            {
                InputMethod = parts[20];
            }
        }

        public int Command { get; set; }

        public string Track1 { get; set; }

        public string Track2 { get; set; }

        public string InputMethod { get; set; }

        public string Error { get; set; }
    }
}
