/*
 * Records a ComboBroken event for one order item, identified by order ID and order item ID, along
 * with the terminal and employee set on the base. Its IDs are public settable properties rather
 * than read-only fields. Both the binary and the XML form handle the base data first, then
 * OrderId, then OrderItemId.
 */
using System.Text.Json.Serialization;
using Pos.State.Ordering;
using Syrator.Foundation;
using Pos.State.Events.Data;

namespace Pos.State.Events
{
    /// <summary>
    /// ComboBrokenEvent
    /// </summary>
    [ShouldCloneState]
    public class ComboBrokenEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
    {
        #region Properties

        /// <summary>
        /// Order Id
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// OrderItem Id
        /// </summary>
        public int OrderItemId { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// ComboBrokenEvent
        /// </summary>
        public ComboBrokenEvent() : base(Event.ComboBroken, true)
        { }

        /// <summary>
        /// ComboBrokenEvent
        /// </summary>
        /// <param name="terminalId"></param>
        /// <param name="employeeId"></param>
        /// <param name="orderId"></param>
        /// <param name="orderItemId"></param>
        public ComboBrokenEvent(int terminalId, int employeeId, long orderId, int orderItemId) : this()
        {
            // TerminalId and EmployeeId are inherited members. They are assigned here alongside
            // the two IDs this class declares, after this() has passed Event.ComboBroken to the
            // base.
            TerminalId    = terminalId;
            EmployeeId    = employeeId;
            OrderId       = orderId;
            OrderItemId   = orderItemId;
        }

        #endregion

        #region Methods

        #region Serialization

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The binary stream holds a 64-bit OrderId followed by a 32-bit OrderItemId, exactly
            // as Write puts them. Changing one side alone misreads both values.
            OrderId = reader.ReadInt64();
            OrderItemId = reader.ReadInt32();
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderItemId);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Each XML read passes the current property as its default, which is 0 for a freshly
            // constructed event.
            OrderId = reader.ReadInt64(nameof(OrderId), OrderId);
            OrderItemId = reader.ReadInt32(nameof(OrderItemId), OrderItemId);
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(nameof(OrderId), OrderId);
            writer.WriteInt32(nameof(OrderItemId), OrderItemId);
        }

        #endregion

        #endregion
    }
}
