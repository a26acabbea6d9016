/*
 * Converts old gift certificate payment events with no extra payment info, so the new event
 * carries only the base payment fields and amount.
 */
using Pos.State.Events;
using Pos.State.Data;

namespace Pos.State.Persistence.Conversion.V15
{
    internal class GiftCertificatePaymentAppliedConverter : PaymentOrRefundAppliedConverter<ApplyGiftCertificatePaymentEvent, GiftCertificatePayment>
    {
        protected override ApplyPaymentInfo GetAdditionalInfo(ApplyGiftCertificatePaymentEvent oldEvent)
        {
            return null;
        }
    }
}
