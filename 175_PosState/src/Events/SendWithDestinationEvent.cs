using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to send a order
    /// </summary>
    public class SendWithDestinationEvent : EventBase, IOrderEvent
    {
        /// <summary>
        /// The binary layout puts the destination id before the order id.
        /// </summary>
        private int _destinationId;
        private long _orderId;

        /// <summary>
        /// This will return the destination id
        /// </summary>
        public int DestinationId
        {
            get { return _destinationId; }
        }

        /// <summary>
        /// This will return the order id
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// Send a order
        /// </summary>
        public SendWithDestinationEvent() : base(Event.OrderSentWithDestination, true)
        {
        }

        /// <summary>
        /// Send a order
        /// </summary>
        public SendWithDestinationEvent(long orderId, int destinationId)
            : this()
        {
            // The arguments arrive order-first but are written destination-first; only the Read
            // and Write order matter for the stream.
            _orderId = orderId;
            _destinationId = destinationId;
        }

        #region Read/Save/Write

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _destinationId = reader.ReadInt32();
            // The reader must take the int destination before the long order id, as Write emits
            // them.
            _orderId = reader.ReadInt64();
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt32(_destinationId);
            writer.WriteInt64(_orderId);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _destinationId = reader.ReadInt32("DestinationId", _destinationId);
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt32("DestinationId", _destinationId);
            writer.WriteInt64("OrderId", _orderId);
        }

        #endregion
    }
}
