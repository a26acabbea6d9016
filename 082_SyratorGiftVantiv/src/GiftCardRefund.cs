/*
 * Builds a refund request with message type 0200 and processing code 63 on the shared financial
 * layout.
 */
using Syrator.Payment.Vantiv;

namespace Syrator.Gift.Vantiv
{
    public class GiftCardRefund : GiftCardFinancialRequest
    {
        public override string GetBitMapType()
        {
            return "80";
        }

        public override string GetMessageTypeIdentifier()
        {
            return "0200";
        }

        public override int GetProcessingCode()
        {
            return 63;
        }

        public override string ToString()
        {
            // There are 36 spaces (4, 20, 12) between the base body and the group data record
            // separator.
            return base.ToString() + new string(' ', 4) +
                   new string(' ', 20) + new string(' ', 12) + Define.GroupDataRecordSeparator +
                   MerchantReferenceData + OptionalProcessingIndicators + Cvv2AndSecurityCode;
        }
    }
}
