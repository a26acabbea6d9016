/*
 * Minimal read view of a deposit element that reads only its nested Payment child, used to reach
 * that payment's OrderId.
 */
using Syrator.Foundation;

namespace Pos.State.Persistence.Conversion.V15
{
    [SerializeIgnore]
    internal class OrderDepositWithOrderId : IXmlSerialize
    {
        internal OrderPaymentWithOrderId Payment
        {
            get { return _payment; }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            _payment = reader.ReadObject<OrderPaymentWithOrderId>("Payment", _payment);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObject<OrderPaymentWithOrderId>("Payment", _payment);
        }

        private OrderPaymentWithOrderId _payment;
    }
}
