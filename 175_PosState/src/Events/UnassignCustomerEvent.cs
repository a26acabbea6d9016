/*
 * Records that the customer was removed from an order, and the only payload is the order id, which
 * also satisfies IOrderEvent. Binary writes it as a single Int64 after the base fields, and XML
 * writes it as an OrderId element.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class UnassignCustomerEvent : EventBase, IOrderEvent
    {
        private long _orderId;

        #region IOrderEvent Members

        public long OrderId
        {
            get { return _orderId; }
        }

        #endregion

        public UnassignCustomerEvent() : base(Event.CustomerUnassigned, true)
        {
            /* Do Nothing */
        }

        /// <summary>
        /// The parameterless constructor leaves OrderId at zero, so this constructor is the only
        /// way to give it a value outside Read.
        /// </summary>
        public UnassignCustomerEvent(long orderId) : this()
        {
            _orderId = orderId;
        }

        #region Read

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _orderId = reader.ReadInt64();
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        #endregion //Read

        #region Write

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(_orderId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64("OrderId", _orderId);
        }

        #endregion //Write
    }
}
