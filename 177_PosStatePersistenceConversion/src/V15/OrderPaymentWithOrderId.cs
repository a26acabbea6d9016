/*
 * Minimal read view of an old payment element that reads only its OrderId; OrderDepositWithOrderId
 * uses it to find a deposit's order.
 */
using Syrator.Foundation;

namespace Pos.State.Persistence.Conversion.V15
{
    [SerializeIgnore]
    internal class OrderPaymentWithOrderId : IXmlSerialize
    {
        internal long OrderId
        {
            get { return _orderId; }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt64("OrderId", _orderId);
        }

        private long _orderId;
    }
}
