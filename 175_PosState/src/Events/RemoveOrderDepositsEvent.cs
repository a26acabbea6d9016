using System.Linq;
using Syrator.Foundation;
using Pos.State.Data;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when a order deposit is removed.
    /// </summary>
    public class RemoveOrderDepositsEvent : EventBase
        , IOrderEvent
        , IPaymentDeviceOrderEvent
    {
        private RemoveOrderDepositEntries _entries;
        /// <summary>
        /// The order may be null; it is written with a null-aware call in binary form.
        /// </summary>
        [SerializeNull]
        private Order _order;
        private long _orderId;

        /// <summary>
        /// Gets the order deposit entries that are being voided.
        /// </summary>
        public RemoveOrderDepositEntries Entries
        {
            get { return _entries; }
        }

        /// <summary>
        /// Gets the order.
        /// </summary>
        public Order Order
        {
            get { return _order; }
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
        /// Initializes a new instance of the <see cref="RemoveOrderDepositsEvent"/> class.
        /// </summary>
        public RemoveOrderDepositsEvent()
            : base(Event.OrderDepositsRemoved, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveOrderDepositsEvent"/> class.
        /// </summary>
        public RemoveOrderDepositsEvent(long orderId, Order order, RemoveOrderDepositEntries entries)
            : this()
        {
            _orderId = orderId;
            _order = order;
            _entries = entries;
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Binary order is entries, order, then order ID; Write must keep the same sequence.
            _entries = reader.ReadObject<RemoveOrderDepositEntries>();
            // Pairs with WriteObjectNull, so a null order round-trips as null.
            _order = reader.ReadObjectNull<Order>();
            _orderId = reader.ReadInt64();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(_entries);
            writer.WriteObjectNull(_order);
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

            // Entries are read as a list of Entry elements inside an Entries element.
            _entries = reader.ReadObjectList<RemoveOrderDepositEntries, RemoveOrderDepositEntry>("Entries", "Entry", _entries, XmlReadListOptions.None);
            _order = reader.ReadObject<Order>("Order", _order);
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObjectList("Entries", "Entry", _entries);
            writer.WriteObject("Order", _order);
            writer.WriteInt64("OrderId", _orderId);
        }
        #endregion
    }
}
