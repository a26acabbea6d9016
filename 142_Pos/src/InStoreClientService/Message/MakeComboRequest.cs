/*
 * Asks to make a combo on an order from a composite item and the component items it takes. After
 * the base request's fields it writes the order id, the composite item as one object, and the
 * components as an object list. Read takes them back in that order.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Ordering;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Makes a combo on an order out of a composite item and the component items it takes.
    /// </summary>
    [XmlSerializeIgnore]
    public class MakeComboRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public OrderItem CompositeItem { get; private set; }

        public List<OrderItem> ComponentItems { get; private set; }

        public MakeComboRequest()
        {
        }

        [JsonConstructor]
        public MakeComboRequest(long orderId, OrderItem compositeItem, List<OrderItem> componentItems)
        {
            OrderId = orderId;
            CompositeItem = compositeItem;
            ComponentItems = componentItems;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            CompositeItem = reader.ReadObjectNull<OrderItem>();
            // The components use ReadObjectList and WriteObjectList, which must stay paired
            // between Read and Write.
            ComponentItems = reader.ReadObjectList<OrderItem>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteObjectNull(CompositeItem);
            writer.WriteObjectList(ComponentItems);
        }
    }
}
