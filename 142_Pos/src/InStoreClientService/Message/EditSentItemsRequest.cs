/*
 * Packages an order ID, a destination ID and a list of order item IDs as a request. After the base
 * fields, Write emits them as an Int64, an Int32 and an IdList object, and Read must consume them
 * in exactly that order.
 */
using System;
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class EditSentItemsRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
	{
		public EditSentItemsRequest()
		{
            // Starts with an empty IdList rather than null, while the JSON constructor stores
            // whatever list it is given.
            this.OrderItems = new IdList();
		}

        [Newtonsoft.Json.JsonConstructor]
        public EditSentItemsRequest(Int64 orderId, int destinationId, IdList orderItems)
		{
            this.OrderId = orderId;
            this.DestinationId = destinationId;
            this.OrderItems = orderItems;
		}

        public Int64 OrderId { get; set; }
        public int DestinationId { get; set; }
        public IdList OrderItems { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.OrderId = reader.ReadInt64();
            this.DestinationId = reader.ReadInt32();
            this.OrderItems = reader.ReadObject<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(this.OrderId);
            writer.WriteInt32(this.DestinationId);
            writer.WriteObject(this.OrderItems);
        }
    }
}
