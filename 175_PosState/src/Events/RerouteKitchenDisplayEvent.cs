using System;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when a kitchen view is rerouted to another kitchen queue.
    /// </summary>
    public class RerouteKitchenDisplayEvent : EventBase
    {
        /// <summary>
        /// Gets the kitchen terminal ID for the terminal that is routing messages.
        /// </summary>
        [Obsolete]
        public int KitchenTerminalId { get; private set; }

        /// <summary>
        /// Gets the kitchen view ID for the view that is being rerouted.
        /// </summary>
        public int KitchenViewId { get; private set; }

        /// <summary>
        /// Gets if the routing should persist to the end of the day.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool PersistAtEndOfDay { get; private set; }

        /// <summary>
        /// Gets the kitchen queue ID for the queue to route messages to.
        /// </summary>
        public int ToKitchenQueueId { get; private set; }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="RerouteKitchenDisplayEvent"/> class.
        /// </summary>
        public RerouteKitchenDisplayEvent()
            : base(Event.KitchenDisplayRerouted, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RerouteKitchenDisplayEvent"/> class.
        /// </summary>
        public RerouteKitchenDisplayEvent(int kitchenViewId, int toKitchenQueueId, bool persistAtEndOfDay)
            : this()
        {
            // KitchenTerminalId is not set here, so it stays 0 for events built with this
            // constructor, yet it is still serialized.
            KitchenViewId = kitchenViewId;
            PersistAtEndOfDay = persistAtEndOfDay;
            ToKitchenQueueId = toKitchenQueueId;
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

            // The obsolete terminal ID is still read and written in both forms, keeping the stored
            // layout unchanged.
            KitchenTerminalId = reader.ReadInt32("KitchenTerminalId", KitchenTerminalId);
            KitchenViewId = reader.ReadInt32("KitchenViewId", KitchenViewId);
            // A missing PersistAtEndOfDay reads as false, matching the default passed to Write.
            PersistAtEndOfDay = reader.ReadBoolean("PersistAtEndOfDay", false);
            ToKitchenQueueId = reader.ReadInt32("ToKitchenQueueId", ToKitchenQueueId);
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Binary order is terminal ID, view ID, persist flag, then queue ID; Write must keep
            // the same order.
            KitchenTerminalId = reader.ReadInt32();
            KitchenViewId = reader.ReadInt32();
            PersistAtEndOfDay = reader.ReadBoolean();
            ToKitchenQueueId = reader.ReadInt32();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32("KitchenTerminalId", KitchenTerminalId);
            writer.WriteInt32("KitchenViewId", KitchenViewId);
            // The third argument is the default false, matching what Read falls back to.
            writer.WriteBoolean("PersistAtEndOfDay", PersistAtEndOfDay, false);
            writer.WriteInt32("ToKitchenQueueId", ToKitchenQueueId);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(KitchenTerminalId);
            writer.WriteInt32(KitchenViewId);
            writer.WriteBoolean(PersistAtEndOfDay);
            writer.WriteInt32(ToKitchenQueueId);
        }
        #endregion
    }
}
