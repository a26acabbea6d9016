/*
 * Builds a balance inquiry with message type 0100 and processing code 67 on top of the shared
 * financial layout.
 */
using Syrator.Payment.Vantiv;

namespace Syrator.Gift.Vantiv
{
    public class GiftCardBalanceInquiry : GiftCardFinancialRequest
    {
        public override string GetBitMapType()
        {
            return "80";
        }

        public override string GetMessageTypeIdentifier()
        {
            return "0100";
        }

        public override int GetProcessingCode()
        {
            return 67;
        }

        public override string ToString()

        {
            // Only 24 spaces precede the group data record separator here, compared with 36 or 37
            // in the other financial requests.
            return base.ToString() + new string(' ', 4) +
                   new string(' ', 20) + Define.GroupDataRecordSeparator + MerchantReferenceData +
                   OptionalProcessingIndicators + Cvv2AndSecurityCode;
        }
    }
}
