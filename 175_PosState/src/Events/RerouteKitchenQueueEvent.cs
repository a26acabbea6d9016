using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when a kitchen queue is rerouted to another kitchen queue.
    /// </summary>
    public class RerouteKitchenQueueEvent : EventBase
    {
        private int _fromKitchenQueueId;
        private int _toKitchenQueueId;

        /// <summary>
        /// Gets the from kitchen queue ID for the queue that is being rerouted.
        /// </summary>
        public int FromKitchenQueueId
        {
            get { return _fromKitchenQueueId; }
        }

        /// <summary>
        /// Gets if the routing should persist to the end of the day.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool PersistAtEndOfDay { get; private set; }

        /// <summary>
        /// Gets the kitchen queue ID for the queue to route messages to.
        /// </summary>
        public int ToKitchenQueueId
        {
            get { return _toKitchenQueueId; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="RerouteKitchenQueueEvent"/> class.
        /// </summary>
        public RerouteKitchenQueueEvent()
            : base(Event.KitchenQueueRerouted, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RerouteKitchenQueueEvent"/> class.
        /// </summary>
        public RerouteKitchenQueueEvent(int fromKitchenQueueId, int toKitchenQueueId, bool persistAtEndOfDay)
            : this()
        {
            // PersistAtEndOfDay is an auto-property, while the two queue IDs are backing fields.
            _fromKitchenQueueId = fromKitchenQueueId;
            PersistAtEndOfDay = persistAtEndOfDay;
            _toKitchenQueueId = toKitchenQueueId;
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

            _fromKitchenQueueId = reader.ReadInt32("FromKitchenQueueId", _fromKitchenQueueId);
            PersistAtEndOfDay = reader.ReadBoolean("PersistAtEndOfDay", false);
            // The element name is spelled TOKitchenQueueId in both Read and Write, so the two
            // names must stay identical for XML to round-trip.
            _toKitchenQueueId = reader.ReadInt32("TOKitchenQueueId", _toKitchenQueueId);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32("FromKitchenQueueId", _fromKitchenQueueId);
            writer.WriteBoolean("PersistAtEndOfDay", PersistAtEndOfDay, false);
            writer.WriteInt32("TOKitchenQueueId", _toKitchenQueueId);
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Binary order is from-queue, persist flag, then to-queue; Read and Write must agree.
            _fromKitchenQueueId = reader.ReadInt32();
            PersistAtEndOfDay = reader.ReadBoolean();
            _toKitchenQueueId = reader.ReadInt32();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_fromKitchenQueueId);
            writer.WriteBoolean(PersistAtEndOfDay);
            writer.WriteInt32(_toKitchenQueueId);
        }
        #endregion
    }
}
