/*
 * Sends a future order's id, the full Order object and a flag saying whether the order is still
 * being edited. Both sides handle the id first, then the object, then the flag, all after the base
 * fields.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Saves the changes to a future order, noting whether it is still being edited.
    /// </summary>
    [XmlSerializeIgnore]
    public class UpdateFutureOrderRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public Order Order { get; private set; }

        public bool IsOrderBeingEdited { get; private set; }

        public UpdateFutureOrderRequest()
        {
        }

        [JsonConstructor]
        public UpdateFutureOrderRequest(long orderId, Order order, bool isOrderBeingEdited)
        {
            OrderId = orderId;
            Order = order;
            IsOrderBeingEdited = isOrderBeingEdited;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            // The id is carried as its own field before the object, so it is read whatever the
            // object holds. The flag comes after the object and must be read last.
            Order = reader.ReadObjectNull<Order>();
            IsOrderBeingEdited = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteObjectNull(Order);
            writer.WriteBoolean(IsOrderBeingEdited);
        }
    }
}
