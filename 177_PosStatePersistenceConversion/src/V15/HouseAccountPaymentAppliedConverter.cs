/*
 * Converts old house account payment events, carrying only the account number into
 * ApplyHouseAccountPaymentInfo.
 */
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.Data;

namespace Pos.State.Persistence.Conversion.V15
{
    internal class HouseAccountPaymentAppliedConverter : PaymentOrRefundAppliedConverter<ApplyHouseAccountPaymentEvent, HouseAccountPayment>
    {
        protected override ApplyPaymentInfo GetAdditionalInfo(ApplyHouseAccountPaymentEvent oldEvent)
        {
            HouseAccountPayment oldPayment = oldEvent.Payment;

            // The first argument is passed as 0, as OrderPaymentIntercept also does when building
            // the new HouseAccountPayment.
            return new ApplyHouseAccountPaymentInfo(0, oldPayment.AcountNumber);
        }
    }
}
