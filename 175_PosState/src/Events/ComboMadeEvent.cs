/*
 * Records a ComboMade event for an order. It holds the component order items, the composite order
 * item, the deferred modifiers grouped by order item, and the order ID, plus the terminal and
 * employee set on the base. The full constructor validates the items before storing them. The
 * binary and XML Read/Write pairs each handle the base data first and then these four values in
 * the same order.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Pos.State.Ordering;
using Syrator.Foundation;
using Pos.State.Events.Data;
using Pos.Utilities;

namespace Pos.State.Events
{
    /// <summary>
    /// ComboMadeEvent
    /// </summary>
    [ShouldCloneState]
    public class ComboMadeEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
    {
        #region Properties

        /// <summary>
        /// Component OrderItems
        /// </summary>
        public List<OrderItem> ComponentItems { get; set; }

        /// <summary>
        /// Composite OrderItem
        /// </summary>
        public OrderItem CompositeItem { get; set; }

        /// <summary>
        /// DeferredModifiersByOrderItem
        /// </summary>
        public DeferredModifiersByOrderItem DeferredModifiersByOrderItem { get; set; }

        /// <summary>
        /// Order Id
        /// </summary>
        public long OrderId { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// ComboMadeEvent
        /// </summary>
        public ComboMadeEvent() : base(Event.ComboMade, true)
        {
            // Starts with an empty component list and an empty DeferredModifiersByOrderItem. The
            // XML Read then has non-null current values to pass as defaults, and the binary Write
            // can take ComponentItems.Count on an event built this way.
            ComponentItems = new List<OrderItem>();
            DeferredModifiersByOrderItem = new DeferredModifiersByOrderItem();
        }

        /// <summary>
        /// ComboMadeEvent
        /// </summary>
        /// <param name="terminalId"></param>
        /// <param name="employeeId"></param>
        /// <param name="orderId"></param>
        /// <param name="compositeItem"></param>
        /// <param name="componentItems"></param>
        /// <param name="deferredModifiersByOrderItem"></param>
        public ComboMadeEvent(int terminalId, int employeeId, long orderId, OrderItem compositeItem, List<OrderItem> componentItems, DeferredModifiersByOrderItem deferredModifiersByOrderItem) : this()
        {
            // The component list must be non-null and non-empty, so an empty list fails here
            // before any property is assigned. The composite item is checked later, at its own
            // assignment. DeferredModifiersByOrderItem gets no check and is stored as given.
            Guard.ArgumentNotNullOrEmpty(componentItems, nameof(componentItems));

            TerminalId = terminalId;
            EmployeeId = employeeId;
            OrderId = orderId;
            ComponentItems = componentItems;
            CompositeItem = Guard.ArgumentNotNull(compositeItem, nameof(compositeItem));
            DeferredModifiersByOrderItem = deferredModifiersByOrderItem;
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

            // The binary list is count-prefixed: the Int32 read first sizes the list and drives
            // the loop. For example, three components arrive as 3 followed by three OrderItem
            // objects.
            int componentItemsCount = reader.ReadInt32();
            ComponentItems = new List<OrderItem>(componentItemsCount);
            for(int i = 0; i < componentItemsCount; i++)
            {
                OrderItem orderItem = reader.ReadObject<OrderItem>();
                ComponentItems.Add(orderItem);
            }

            // The composite item, the deferred modifiers and the order ID follow the component
            // list, in the order Write uses.
            CompositeItem   = reader.ReadObject<OrderItem>();
            DeferredModifiersByOrderItem  = reader.ReadObject<DeferredModifiersByOrderItem>();
            OrderId         = reader.ReadInt64();
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // The count is written before the items so Read knows how many objects to consume. It
            // is taken from ComponentItems, which must not be null at this point.
            writer.WriteInt32(ComponentItems.Count);
            foreach (OrderItem orderItem in ComponentItems)
            {
                writer.WriteObject(orderItem);
            }
            writer.WriteObject(CompositeItem);
            writer.WriteObject(DeferredModifiersByOrderItem);
            writer.WriteInt64(OrderId);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // In XML the components sit under a ComponentItems element with one ComponentItem
            // child each. The other three values are single named elements.
            ComponentItems = reader.ReadObjectList<List<OrderItem>, OrderItem>(nameof(ComponentItems), "ComponentItem", ComponentItems);
            CompositeItem  = reader.ReadObject<OrderItem>(nameof(CompositeItem), CompositeItem);
            DeferredModifiersByOrderItem = reader.ReadObject<DeferredModifiersByOrderItem>(nameof(DeferredModifiersByOrderItem), DeferredModifiersByOrderItem);
            OrderId       = reader.ReadInt64(nameof(OrderId), OrderId);
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObjectList(nameof(ComponentItems), "ComponentItem", ComponentItems);
            writer.WriteObject(nameof(CompositeItem), CompositeItem);
            writer.WriteObject(nameof(DeferredModifiersByOrderItem), DeferredModifiersByOrderItem);
            writer.WriteInt64(nameof(OrderId), OrderId);
        }

        #endregion

        #endregion
    }
}
