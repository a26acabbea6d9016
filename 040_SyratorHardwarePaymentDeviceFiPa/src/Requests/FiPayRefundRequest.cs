/*
 * Builds a refund line from the sale line and, when they are set, adds a card token at field 33
 * and a masked account at field 12.
 */
using System;
using Syrator.Hardware.PaymentDevice.FiPay.Constants;

namespace Syrator.Hardware.PaymentDevice.FiPay.Requests
{
    public class FiPayRefundRequest : FiPaySaleRequest
    {
        public override string ToString()
        {
            string[] parts = base.ToString().Split(',');

            if (!string.IsNullOrEmpty(CardToken))
            {
                if (parts.Length <= FiPayFieldNumber.PosEchoField)
                {
                    // The sale line has only 21 fields, so writing index 33 first grows the array
                    // to 34; the new slots are null and join as empty fields.
                    Array.Resize(ref parts, FiPayFieldNumber.PosEchoField + 1);
                }
                parts[FiPayFieldNumber.PosEchoField] = CardToken;
            }

            if (!string.IsNullOrEmpty(MaskedAccountNumber))
            {
                parts[FiPayFieldNumber.Account] = MaskedAccountNumber;
            }
 
            return string.Join(",", parts);
        }

        public string CardToken { get; set; }

        public string MaskedAccountNumber { get; set; }
    }
}
