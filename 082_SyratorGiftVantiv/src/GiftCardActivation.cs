/*
 * Builds the gift-card activation request: message type 0200, bitmap type 80 and processing code
 * 61, with activation fields appended after the shared financial layout.
 */
using Syrator.Payment.Vantiv;

namespace Syrator.Gift.Vantiv
{
    public class GiftCardActivation : GiftCardFinancialRequest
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
            return 61;
        }

        public override string ToString()

        {
            // There are 37 spaces (4, 20, one, then 12) between the base body and the group data
            // record separator.
            return base.ToString() + new string(' ', 4) +
                   new string(' ', 20) + ' ' + new string(' ', 12) + Define.GroupDataRecordSeparator +
                   MerchantReferenceData + OptionalProcessingIndicators + Cvv2AndSecurityCode;
        }
    }
}
