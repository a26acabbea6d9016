using System.Linq;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when promotions are removed.
    /// </summary>
    public class RemovePromotionsEvent : EventBase
        , IOrderEvent
        , IPaymentDeviceOrderEvent
    {
        private long _orderId;
        private IdList _orderPromotionIds;

        /// <summary>
        /// Gets the order ID.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// Gets the order promotion IDs.
        /// </summary>
        public IdList OrderPromotionIds
        {
            get { return _orderPromotionIds; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="RemovePromotionsEvent"/> class.
        /// </summary>
        public RemovePromotionsEvent()
            : base(Event.PromotionsRemoved, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemovePromotionsEvent"/> class.
        /// </summary>
        public RemovePromotionsEvent(long orderId, IdList orderPromotionIds)
            : this()
        {
            _orderId = orderId;
            // The caller's list is stored by reference.
            _orderPromotionIds = orderPromotionIds;
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Binary order is order ID then promotion IDs; Read and Write must agree.
            _orderId = reader.ReadInt64();
            _orderPromotionIds = reader.ReadObject<IdList>();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(_orderId);
            writer.WriteObject(_orderPromotionIds);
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
            // Each promotion ID is written as its own OrderPromotionId element.
            _orderPromotionIds = reader.ReadInt32List<IdList>("OrderPromotionIds", "OrderPromotionId", _orderPromotionIds, XmlReadListOptions.None);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32List("OrderPromotionIds", "OrderPromotionId", _orderPromotionIds);
        }
        #endregion
    }
}
