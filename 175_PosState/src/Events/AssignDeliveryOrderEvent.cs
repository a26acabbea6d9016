/*
 * Records that a delivery order was assigned to a driver. The two ids sit behind private
 * auto-properties and are exposed read-only, and the binary and XML overrides save and restore
 * both ids after the base fields.
 */
using Syrator.Foundation;

namespace Pos.State.Events {
    public class AssignDeliveryOrderEvent : EventBase, IOrderEvent {
        int _driverEmployeeId { get; set; }
        long _orderId { get; set; }
        public int DriverEmployeeId { get { return _driverEmployeeId; } }
        public long OrderId { get { return _orderId; } }

        public AssignDeliveryOrderEvent()
            : base(Event.DeliveryOrderAssigned, true) {
        }

        public AssignDeliveryOrderEvent(long orderId, int driverEmployeeId)
            : this() {
            _orderId = orderId;
            _driverEmployeeId = driverEmployeeId;
        }

        /// <summary>
        /// The driver id comes before the order id in the binary stream, and Write(IWriter) uses
        /// the same order; swapping one side alone misreads the Int32 and the Int64.
        /// </summary>
        protected override void Read(IReader reader) {
            base.Read(reader);
            _driverEmployeeId = reader.ReadInt32();
            _orderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteInt32(_driverEmployeeId);
            writer.WriteInt64(_orderId);
        }

        #region XML serialization
        /// <summary>
        /// These element names must match those in Write(IXmlWriter) for a round trip.
        /// </summary>
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            _driverEmployeeId = reader.ReadInt32("DriverEmployeeId", _driverEmployeeId);
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteInt32("DriverEmployeeId", _driverEmployeeId);
            writer.WriteInt64("OrderId", _orderId);
        }
        #endregion
    }
}
