/*
 * Rebuilds a PaymentAdjustmentsRemoved event stored at format version 31.3 or below as the current
 * event type.
 */
using Pos.State.Events;
using Syrator.Foundation;

namespace Pos.State.Persistence.Conversion.V22
{
    internal class PaymentAdjustmentsRemovedConverter : StateConverter
    {
        internal PaymentAdjustmentsRemovedConverter()
            : base((decimal)31.3)
        {
        }

        internal override EventBase Execute(string xml, string rootName, decimal version)
        {
            PaymentAdjustmentsRemovedEvent evtOld = XmlSerializer.ReadObject<PaymentAdjustmentsRemovedEvent>(rootName, xml);
            // The old layout supplies no value for the third constructor argument, so 0 is passed,
            // and the shared header fields are copied afterwards.
            Pos.State.Events.PaymentAdjustmentsRemovedEvent evtNew = new Pos.State.Events.PaymentAdjustmentsRemovedEvent(evtOld.OrderId, evtOld.PaymentId, 0, evtOld.NewPaymentDetailId, evtOld.TillNumber, evtOld.TerminalTransactionNumber);
            ConversionHelper.SetEventProperties(evtNew, evtOld);
            return evtNew;
        }
    }
}
