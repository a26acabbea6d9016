using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when an order is re opened.
    /// </summary>
    public class ReopenOrderEvent : EventBase
        , IOrderEvent
    {
        /// <summary>
        /// Declared as a private auto-property but read and written like a field; the MakeTab
        /// getter exposes it.
        /// </summary>
        private bool _makeTab { get; set; }
        private long _orderId;
        /// <summary>
        /// XML serialization treats 0 as the default table ID.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int _tableId { get; set; }
        private bool _wasLoyaltyProcessed;

        /// <summary>
        /// Gets if the order was made a tab.
        /// </summary>
        public bool MakeTab
        {
            get { return _makeTab; }
        }

        /// <summary>
        /// Gets the order ID.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// Gets the table id the tab is being created on.
        /// </summary>
        public int TableId
        {
            get { return _tableId; }
        }

        /// <summary>
        /// Gets if the order was loyalty processed when it last completed.
        /// </summary>
        public bool WasLoyaltyProcessed
        {
            get { return _wasLoyaltyProcessed; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="ReopenOrderEvent"/> class.
        /// </summary>
        public ReopenOrderEvent()
            : base(Event.OrderReopened, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReopenOrderEvent"/> class.
        /// </summary>
        public ReopenOrderEvent(long orderId, int tableId, bool makeTab, bool wasLoyaltyProcessed)
            : this()
        {
            _makeTab = makeTab;
            _orderId = orderId;
            _tableId = tableId;
            _wasLoyaltyProcessed = wasLoyaltyProcessed;
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Binary order is make-tab flag, order ID, table ID, then loyalty flag; Write must
            // match.
            _makeTab = reader.ReadBoolean();
            _orderId = reader.ReadInt64();
            _tableId = reader.ReadInt32();
            _wasLoyaltyProcessed = reader.ReadBoolean();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(_makeTab);
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_tableId);
            writer.WriteBoolean(_wasLoyaltyProcessed);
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

            _makeTab = reader.ReadBoolean("MakeTab", _makeTab);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            // A missing TableId element reads as 0, not as the current value, matching the default
            // Write passes.
            _tableId = reader.ReadInt32("TableId", 0);
            _wasLoyaltyProcessed = reader.ReadBoolean("WasLoyaltyProcessed", _wasLoyaltyProcessed);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean("MakeTab", _makeTab);
            writer.WriteInt64("OrderId", _orderId);
            // The third argument is the default 0, matching what Read falls back to.
            writer.WriteInt32("TableId", _tableId, 0);
            writer.WriteBoolean("WasLoyaltyProcessed", _wasLoyaltyProcessed);
        }
        #endregion
    }
}
