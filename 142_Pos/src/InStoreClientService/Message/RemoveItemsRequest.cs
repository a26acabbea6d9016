namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Pos.State;
    using Pos.State.Data;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;

    /// <summary>
    /// Request for a remove items transaction
    /// </summary>
    [XmlSerializeIgnore]
    public class RemoveItemsRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// The list stays null when no additional data changes follow the request. Read and Write
        /// carry that null state with a leading flag.
        /// </summary>
        [SerializeNull]
        private List<OrderItemAdditionalDataChange> _orderItemAdditionalDataChanges = null;
        /// <summary>
        /// Gets or sets the order id of the order being changed
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Client-provided additional data changes to write upon successful completion
        /// of this operation. May be null if no additional data updates are to follow this request.
        /// </summary>
        public List<OrderItemAdditionalDataChange> OrderItemAdditionalDataChanges => _orderItemAdditionalDataChanges;

        /// <summary>
        /// Gets or sets the collection of order item IDs to remove from the order
        /// </summary>
        public IdList OrderItemIds { get; set; }

        /// <summary>
        /// Initializes a new instance of the<see cref="RemoveItemsRequest" /> class.
        /// </summary>
        public RemoveItemsRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="RemoveItemsRequest" /> class.
        /// </summary>
        /// <param name="orderId">See property documentation</param>
        /// <param name="orderItemIds">See property documentation</param>
        /// <param name="orderItemAdditionalDataChanges">See property documentation</param>
        [JsonConstructor]
        public RemoveItemsRequest(
            long orderId,
            IdList orderItemIds,
            IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges)
        {
            OrderId = orderId;
            OrderItemIds = orderItemIds;
            // A null input is kept as null and not turned into an empty list, so "no changes"
            // stays different from "zero changes".
            if (orderItemAdditionalDataChanges != null)
            {
                // ToList takes a snapshot, so later changes to the caller's sequence do not affect
                // the request.
                _orderItemAdditionalDataChanges = orderItemAdditionalDataChanges.ToList();
            }
        }

        /// <summary>
        /// Read the fields from the given reader
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // A presence flag comes first. When it is false, no count or entries follow in the
            // stream.
            if (reader.ReadBoolean())
            {
                int count = reader.ReadInt32();
                // The count read from the stream sets the initial capacity. Each entry that
                // follows is a non-null object.
                _orderItemAdditionalDataChanges = new List<OrderItemAdditionalDataChange>(count);
                for (int i = 0; i < count; i++)
                {
                    OrderItemAdditionalDataChange entry = reader.ReadObject<OrderItemAdditionalDataChange>();
                    _orderItemAdditionalDataChanges.Add(entry);
                }
            }
            else
            {
                _orderItemAdditionalDataChanges = null;
            }

            // The order id and item ids come after the additional data block, matching Write.
            OrderId = reader.ReadInt64();
            OrderItemIds = reader.ReadObject<IdList>();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Writing false for null lets Read tell a missing list apart from an empty one. An
            // empty list is written as true with a count of zero.
            if (_orderItemAdditionalDataChanges == null)
            {
                writer.WriteBoolean(false);
            }
            else
            {
                writer.WriteBoolean(true);
                writer.WriteInt32(_orderItemAdditionalDataChanges.Count);
                foreach (var item in _orderItemAdditionalDataChanges)
                {
                    writer.WriteObject(item);
                }
            }

            // OrderItemIds must not be null, because the plain WriteObject is used.
            writer.WriteInt64(OrderId);
            writer.WriteObject(OrderItemIds);
        }
    }
}
