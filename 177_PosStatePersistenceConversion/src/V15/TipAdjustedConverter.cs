/*
 * Turns an old tip-adjustment event into the new AdjustPaymentEvent, carrying over the order id,
 * payment id, tip amount, new reference number and terminal transaction number.
 */
using Syrator.Foundation;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Ordering;

namespace Pos.State.Persistence.Conversion.V15
{
    internal class TipAdjustedConverter : StateConverter
    {
        internal TipAdjustedConverter() : base(14.0m)
        {
        }

        internal override EventBase Execute(string xml, string rootName, decimal version)
        {
            AdjustTipEvent oldTipEvent = XmlSerializer.ReadObject<AdjustTipEvent>(rootName, xml);

            // The remaining arguments are fixed as 0 or null.
            AdjustPaymentEvent e = new AdjustPaymentEvent(oldTipEvent.OrderId, oldTipEvent.PaymentId, 0,  null, oldTipEvent.TipAmount, oldTipEvent.NewRefNo, oldTipEvent.TerminalTransactionNumber, 0, null);

            ConversionHelper.SetEventProperties(e, oldTipEvent);

            return e;
        }
    }
}
