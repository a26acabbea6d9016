/*
 * Request to replace a combo item in an order. It names the original item and its component item
 * ids and supplies the replacement item and replacement components. It implements
 * IOriginatingTerminalConnectionRequiredSingle. After the base fields, the binary layout is
 * OrderId int64, OriginalOrderItemId int32, the replacement OrderItem object, an int32 list of
 * original component ids, and an object list of replacement components.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Ordering;

namespace Pos.InStoreClientService.Message
{
    public class ReplaceComboRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        public long OrderId { get; set; }
        public int OriginalOrderItemId { get; set; }
        public OrderItem ReplacementOrderItem { get; set; }
        public List<int> OriginalComponentOrderItemIds { get; set; }
        public List<OrderItem> ReplacementComponentItems { get; set; }

        public ReplaceComboRequest()
        {
        }
        
        [JsonConstructor]
        public ReplaceComboRequest(long orderId, int originalOrderItemId, OrderItem replacementOrderItem, List<int> originalComponentOrderItemIds, List<OrderItem> replacementComponentItems)
        {
            OrderId = orderId;
            OriginalOrderItemId = originalOrderItemId;
            ReplacementOrderItem = replacementOrderItem;
            OriginalComponentOrderItemIds = originalComponentOrderItemIds;
            ReplacementComponentItems = replacementComponentItems;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            OriginalOrderItemId = reader.ReadInt32();
            ReplacementOrderItem =  reader.ReadObject<OrderItem>();
            // The two lists are read with the helpers matching WriteInt32List and WriteObjectList.
            // Nothing here ties the number of originals to the number of replacements.
            OriginalComponentOrderItemIds = reader.ReadInt32List();
            ReplacementComponentItems = reader.ReadObjectList<OrderItem>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OriginalOrderItemId);
            writer.WriteObject(ReplacementOrderItem);
            writer.WriteInt32List(OriginalComponentOrderItemIds);
            writer.WriteObjectList(ReplacementComponentItems);

        }
    }
}
