/*
 * An order event pairing an Int32 lane id with an Int64 order id. Both are written after the base
 * event fields in both formats.
 */
namespace Pos.State.Events
{
    using Syrator.Foundation;

    public class ChangedOrderLaneEvent : EventBase, IOrderEvent
    {
        private int _laneId;
        private long _orderId;

        /// <summary>
        /// Leaves both ids at zero until a Read or the other constructor sets them.
        /// </summary>
        public ChangedOrderLaneEvent()
            : base(Event.ChangedOrderLane, true)
        {
        }

        public ChangedOrderLaneEvent(int laneId, long orderId)
            : this()
        {
            _laneId = laneId;
            _orderId = orderId;
        }

        public int LaneId
        {
            get { return _laneId; }
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// The lane id takes four bytes and the order id eight. Read must take an Int32, then an
        /// Int64, as Write emits them.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _laneId = reader.ReadInt32();
            _orderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_laneId);
            writer.WriteInt64(_orderId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _laneId = reader.ReadInt32("LaneId", _laneId);
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("LaneId", _laneId);
            writer.WriteInt64("OrderId", _orderId);
        }
    }
}
