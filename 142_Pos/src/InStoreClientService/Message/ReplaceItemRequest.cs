namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Pos.State;
    using Pos.State.Ordering;
    using Newtonsoft.Json;

    /// <summary>
    /// Replace an item
    /// </summary>
    [XmlSerializeIgnore]
    public class ReplaceItemRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// Gets or sets the ID of the order being changed.
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Gets or sets the original order item id
        /// </summary>
        public int OriginalOrderItemId { get; set; }

        /// <summary>
        /// Gets or sets the card number
        /// </summary>
        [SerializeNull]
        public string CardNumber { get; set; }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        [SerializeNull]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the item ID
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// Gets or sets the composite order item ID
        /// </summary>
        public int CompositeOrderItemId { get; set; }

        /// <summary>
        /// Gets or sets the composite component ID
        /// </summary>
        public int CompositeComponentId { get; set; }

        /// <summary>
        /// Gets or sets the modifiers
        /// </summary>
        public OrderItemModifiers Modifiers { get; set; }

        /// <summary>
        /// Gets or sets the deferred modifiers
        /// </summary>
        public DeferredModifiers DeferredModifiers { get; set; }

        /// <summary>
        /// Gets or sets the person number
        /// </summary>
        public sbyte Person { get; set; }

        /// <summary>
        /// Gets or sets the price
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Gets or sets the quantity
        /// </summary>
        public short Quantity { get; set; }

        /// <summary>
        /// Gets or sets the item notes
        /// </summary>
        [SerializeNull]
        public string Note { get; set; }

        /// <summary>
        /// Gets or sets the item quantity
        /// </summary>
        public decimal Units { get; set; }

        /// <summary>
        /// Initializes a new instance of the<see cref="ReplaceItemRequest" /> class.
        /// </summary>
        public ReplaceItemRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="ReplaceItemRequest" /> class.
        /// </summary>
        /// <param name="orderId">See property documentation</param>
        /// <param name="originalOrderItemId">See property documentation</param>
        /// <param name="cardNumber">See property documentation</param>
        /// <param name="description">See property documentation</param>
        /// <param name="itemId">See property documentation</param>
        /// <param name="compositeOrderItemId">See property documentation</param>
        /// <param name="compositeComponentId">See property documentation</param>
        /// <param name="modifiers">See property documentation</param>
        /// <param name="person">See property documentation</param>
        /// <param name="price">See property documentation</param>
        /// <param name="quantity">See property documentation</param>
        /// <param name="note">See property documentation</param>
        /// <param name="units">See property documentation</param>
        /// <param name="deferredModifiers">See property documentation</param>
        [JsonConstructor]
        public ReplaceItemRequest(long orderId,
                                  int originalOrderItemId,
                                  string cardNumber,
                                  string description,
                                  int itemId,
                                  int compositeOrderItemId,
                                  int compositeComponentId,
                                  OrderItemModifiers modifiers,
                                  sbyte person,
                                  decimal price,
                                  short quantity,
                                  string note,
                                  decimal units,
                                  DeferredModifiers deferredModifiers)
        {
            OrderId = orderId;
            OriginalOrderItemId = originalOrderItemId;
            CardNumber = cardNumber;
            Description = description;
            ItemId = itemId;
            CompositeOrderItemId = compositeOrderItemId;
            CompositeComponentId = compositeComponentId;
            // Modifiers are deep-cloned so that later changes to the caller's object do not alter
            // this request. A null argument throws here.
            Modifiers = modifiers.Clone(); // EE-30021 -- Changed this to a deep clone since the modifiers that is being
                                           //              passed down from the UI can get pulled out from under us later.
            Person = person;
            Price = price;
            Quantity = quantity;
            Note = note;
            Units = units;
            // Unlike Modifiers, DeferredModifiers is stored by reference without a clone.
            DeferredModifiers = deferredModifiers;
        }

        /// <summary>
        /// Read the fields from the given reader
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The wire order does not follow the constructor's parameter order. DeferredModifiers
            // is sent straight after Modifiers, not last. Read and Write must stay in the same
            // sequence.
            OrderId = reader.ReadInt64();
            OriginalOrderItemId = reader.ReadInt32();
            CardNumber = reader.ReadStringNull();
            Description = reader.ReadStringNull();
            ItemId = reader.ReadInt32();
            CompositeOrderItemId = reader.ReadInt32();
            CompositeComponentId = reader.ReadInt32();
            // Modifiers and DeferredModifiers use the plain object calls, so neither may be null
            // when the request is written.
            Modifiers = reader.ReadObject<OrderItemModifiers>();
            DeferredModifiers = reader.ReadObject<DeferredModifiers>();
            // Person is a signed byte and Quantity is a 16-bit value. Widening either one changes
            // the wire format.
            Person = reader.ReadSByte();
            Price = reader.ReadDecimal();
            Quantity = reader.ReadInt16();
            Note = reader.ReadStringNull();
            Units = reader.ReadDecimal();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(OrderId);
            writer.WriteInt32(OriginalOrderItemId);
            writer.WriteStringNull(CardNumber);
            writer.WriteStringNull(Description);
            writer.WriteInt32(ItemId);
            writer.WriteInt32(CompositeOrderItemId);
            writer.WriteInt32(CompositeComponentId);
            // Both modifier objects are written with the plain WriteObject, so a null
            // DeferredModifiers fails here.
            writer.WriteObject(Modifiers);
            writer.WriteObject(DeferredModifiers);
            writer.WriteSByte(Person);
            writer.WriteDecimal(Price);
            writer.WriteInt16(Quantity);
            // The card number, description and note may each be null. All three use the null-aware
            // string calls.
            writer.WriteStringNull(Note);
            writer.WriteDecimal(Units);
        }
    }
}
