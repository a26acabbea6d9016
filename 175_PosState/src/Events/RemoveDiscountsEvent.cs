using System.Linq;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when a discounts are removed.
    /// </summary>
    public class RemoveDiscountsEvent : EventBase
        , IOrderEvent
        , IPaymentDeviceOrderEvent
    {
        private IdList _discountIds;
        private long _orderId;

        /// <summary>  
        /// Gets a list of discount ids that were removed.
        /// </summary>
        public IdList DiscountIds
        {
            get { return _discountIds; }
        }
        
        /// <summary>
        /// Gets the order ID.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveDiscountsEvent"/> class.
        /// </summary>
        public RemoveDiscountsEvent()
            : base(Event.DiscountsRemoved, true)
        {
            // Starts as an empty list so a default-built event has a list to write.
            _discountIds = new IdList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveDiscountsEvent"/> class.
        /// </summary>
        public RemoveDiscountsEvent(long orderId, IdList discountIds)
            : this()
        {
            _orderId = orderId;
            // Replaces the empty default list with the caller's list, shared by reference.
            _discountIds = discountIds;
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Discount IDs come before the order ID here, unlike most sibling events; Write must
            // keep the same order.
            _discountIds = reader.ReadObject<IdList>();
            _orderId = reader.ReadInt64();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(_discountIds);
            writer.WriteInt64(_orderId);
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

            // The XML element names must match those used by Write so saved documents round-trip.
            _discountIds = reader.ReadInt32List<IdList>("DiscountIds", "DiscountId", _discountIds, XmlReadListOptions.None);
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32List("DiscountIds", "DiscountId", _discountIds);
            writer.WriteInt64("OrderId", _orderId);
        }
        #endregion
    }
}
