/*
 * Asks to remove modifiers from one order. It carries the order ID as an Int64 followed by an
 * OrderItemModifiers object, after the base request fields.
 */
using System;
using Syrator.Foundation;
using Pos.State.Ordering;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class RemoveModifiersRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        public RemoveModifiersRequest()
        {
            // Starts with an empty modifiers collection rather than null, while the JSON
            // constructor stores its argument as given.
            Modifiers = new OrderItemModifiers();
        }

        [Newtonsoft.Json.JsonConstructor]
        public RemoveModifiersRequest(Int64 orderId, OrderItemModifiers modifiers)
        {
            OrderId = orderId;
            Modifiers = modifiers;
        }

        public Int64 OrderId { get; set; }
        public OrderItemModifiers Modifiers { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read mirrors Write: order ID first, then modifiers.
            OrderId = reader.ReadInt64();
            Modifiers = reader.ReadObject<OrderItemModifiers>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteObject(Modifiers);
        }
    }
}
