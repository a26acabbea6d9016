/*
 * Rebuilds an old deposit-added event as the new AddOrderDepositEvent, whose constructor takes an
 * order id as its first argument.
 */
using Syrator.Foundation;
using Pos.State.Events;
using Pos.State.EventArguments;

namespace Pos.State.Persistence.Conversion.V15
{
    internal class OrderDepositAddedConverter : StateConverter
    {
        internal OrderDepositAddedConverter() : base(14.0m)
        {
        }

        internal override EventBase Execute(string xml, string rootName, decimal version)
        {
            AddOrderDepositEvent oldOrderDepositEvent = XmlSerializer.ReadObject<AddOrderDepositEvent>(rootName, xml);
            // The same XML is read a second time through a narrow view that reads only Deposit,
            // then Payment, then OrderId, and that value supplies the new event's order id.
            long orderId = XmlSerializer.ReadObject<AddOrderDepositEventWithOrderId>(rootName, xml).Deposit.Payment.OrderId;

            AddOrderDepositEvent e = new AddOrderDepositEvent(orderId, oldOrderDepositEvent.Deposit, oldOrderDepositEvent.TerminalTransactionNumber, oldOrderDepositEvent.TillNumber, null);

            ConversionHelper.SetEventProperties(e, oldOrderDepositEvent);

            return e;
        }
    }
}
