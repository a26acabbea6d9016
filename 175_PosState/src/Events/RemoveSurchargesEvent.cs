using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when surcharges are removed.
    /// </summary>
    public class RemoveSurchargesEvent : EventBase
        , IOrderEvent
        , IPaymentDeviceOrderEvent
    {
        private long _orderId;
        private IdList _orderSurchargeIds;

        /// <summary>
        /// Gets the order ID.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// Gets the order surcharge IDs.
        /// </summary>
        public IdList OrderSurchargeIds
        {
            get { return _orderSurchargeIds; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveSurchargesEvent"/> class.
        /// </summary>
        public RemoveSurchargesEvent()
            : base(Event.SurchargesRemoved, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveSurchargesEvent"/> class.
        /// </summary>
        public RemoveSurchargesEvent(long orderId, IdList orderSurchargeIds)
            : this()
        {
            _orderId = orderId;
            // The caller's list is stored by reference.
            _orderSurchargeIds = orderSurchargeIds;
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Binary order is order ID then surcharge IDs.
            _orderId = reader.ReadInt64();
            _orderSurchargeIds = reader.ReadObject<IdList>();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(_orderId);
            writer.WriteObject(_orderSurchargeIds);
        }
        #endregion

        #region XmlSerialization Code
        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _orderId = reader.ReadInt64("OrderId", _orderId);
            // Surcharge IDs are stored as one object element in XML, not as one element per ID.
            _orderSurchargeIds = reader.ReadObject<IdList>("OrderSurchargeIds", _orderSurchargeIds);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64("OrderId", _orderId);
            writer.WriteObject<IdList>("OrderSurchargeIds", _orderSurchargeIds);
        }
        #endregion
    }
}
