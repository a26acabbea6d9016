/*
 * Records a rush on an order, with a cell destination number, built on the base with
 * Event.OrderRushed and a true flag. The constructor takes the order id first, but both
 * serialization formats write the int32 cell destination before the int64 order id.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class RushOrderEvent : EventBase, IOrderEvent
    {
        private long _orderId;
        private int _cellDestination;

        public int CellDestination
        {
            get { return _cellDestination; }
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        public RushOrderEvent()
            : base(Event.OrderRushed, true)
        {
        }

        /// <summary>
        /// For example, new RushOrderEvent(42, 7) sets OrderId 42 and CellDestination 7, and binary
        /// Write then emits 7 followed by 42.
        /// </summary>
        public RushOrderEvent(long orderId, int cellDestination)
            : this()
        {
            _orderId = orderId;
            _cellDestination = cellDestination;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Reading must keep the cell-then-order order of Write; swapping them would misalign
            // the int32 and int64 fields.
            _cellDestination = reader.ReadInt32();
            _orderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_cellDestination);
            writer.WriteInt64(_orderId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _cellDestination = reader.ReadInt32(nameof(CellDestination), _cellDestination);
            _orderId = reader.ReadInt64(nameof(OrderId), _orderId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(nameof(CellDestination), _cellDestination);
            writer.WriteInt64(nameof(OrderId), _orderId);
        }
    }
}
