/*
 * Converts old apply-payment events into the current ApplyPaymentEvent. The generic base reads the
 * old event from XML and asks the subclass for type-specific payment info and the amount. It then
 * builds the new event from the old payment's order id, id, tender, till and tip, and copies the
 * shared event properties. The external-payment converter supplies only the additional data.
 */
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.Data;

namespace Pos.State.Persistence.Conversion.V15
{
    internal class PaymentAppliedConverter : PaymentOrRefundAppliedConverter<ApplyPaymentEvent, ExternalPayment>
    {
        protected override ApplyPaymentInfo GetAdditionalInfo(ApplyPaymentEvent oldEvent)
        {
            return new ApplyExternalPaymentInfo(oldEvent.Payment.AdditionalData);
        }
    }

    internal abstract class PaymentOrRefundAppliedConverter<TEvent, TPayment> : StateConverter
        where TEvent : EventBase, IApplyPaymentOrRefundEvent<TPayment>, new()
        where TPayment : Payment
    {
        /// <summary>
        /// Passes 14.0 to StateConverter, as the other converters here do.
        /// </summary>
        protected PaymentOrRefundAppliedConverter() : base(14.0m)
        {
        }

        internal override EventBase Execute(string xml, string rootName, decimal version)
        {
            TEvent oldEvent = XmlSerializer.ReadObject<TEvent>(rootName, xml);

            TPayment oldPayment = oldEvent.Payment;

            ApplyPaymentInfo applyPaymentInfo = GetAdditionalInfo(oldEvent);

            decimal amount = GetAmount(oldPayment);

            Pos.State.Events.ApplyPaymentEvent e = new Pos.State.Events.ApplyPaymentEvent(
                oldPayment.OrderId,
                oldPayment.Id,
                oldPayment.TenderId,
                oldPayment.TillNumber,
                amount,
                oldPayment.TipAmount,
                applyPaymentInfo,
                PaymentSource.Default,
                false);

            ConversionHelper.SetEventProperties(e, oldEvent);

            return e;
        }

        /// <summary>
        /// May return null, as the gift certificate converter does; the result goes straight into
        /// the new event.
        /// </summary>
        protected abstract ApplyPaymentInfo GetAdditionalInfo(TEvent oldEvent);

        /// <summary>
        /// Defaults to the base Amount; the gift card converters override it to use
        /// AuthorizedAmount and to negate refunds.
        /// </summary>
        protected virtual decimal GetAmount(TPayment payment)
        {
            return payment.Amount;
        }
    }
}
