/*
 * Links a promotion applied within an order to one order entry, holding the discount amount,
 * whether the entry is required for the promotion, and a priority. It implements
 * ISelectedPromotionItem and tags itself as OrderItemPromotion through TypeForSelection, which
 * both constructors set and both serialization forms persist. The binary and XML forms append its
 * fields after the base Id and Deleted.
 */
namespace Pos.State.Ordering
{
    using Syrator;
    using Syrator.Foundation;
    using Syrator.Foundation.Serialization;

    public class OrderItemPromotion :
        ObjectBaseInt32,
        ISelectedPromotionItem
    {
        public OrderItemPromotion()
        {
            // Set here as well as in the JSON constructor so every instance starts with this type
            // before any read replaces it.
            TypeForSelection = SelectedPromotionItemType.OrderItemPromotion;
        }

        /// <summary>
        /// Json.NET picks this constructor; the first argument becomes the base Id, and
        /// bIsRequiredItem fills IsRequiredItem.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public OrderItemPromotion(int orderItemPromotionId, long orderId, int orderPromotionId, int promotionId, int orderEntryId, decimal amount, bool bIsRequiredItem, ushort priority)
        {
            Id = orderItemPromotionId;
            OrderId = orderId;
            OrderPromotionId = orderPromotionId;
            PromotionId = promotionId;
            OrderEntryId = orderEntryId;
            Amount = amount;
            IsRequiredItem = bIsRequiredItem;
            Priority = priority;
            TypeForSelection = SelectedPromotionItemType.OrderItemPromotion;
        }

        public decimal Amount
        {
            get;
            set;
        }

        public bool IsRequiredItem
        {
            get;
            set;
        }

        public long OrderId
        {
            get;
            set;
        }

        public int OrderPromotionId
        {
            get;
            set;
        }

        /// <summary>Gets or sets the order entry id to this promotion.</summary>
        /// <value>The order entry id.</value>
        public int OrderEntryId
        {
            get;
            set;
        }

        public ushort Priority
        {
            get;
            set;
        }

        public int PromotionId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type for selection. Selected promotion item implements the interface method by returning its value. (Order entry promotion has a constant value).
        /// </summary>
        public SelectedPromotionItemType TypeForSelection
        {
            get;
            set;
        }

        /// <summary>
        /// Produces a copy through BinarySerializer, typed as the ObjectBaseInt32 base.
        /// </summary>
        public ObjectBaseInt32 CloneCore()
        {
            return BinarySerializer.Clone<OrderItemPromotion>(this);
        }

        /// <summary>
        /// Field order differs from the constructor's parameter order but must match Write: Amount,
        /// IsRequiredItem, OrderId, OrderPromotionId, OrderEntryId, PromotionId, type, Priority.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Amount = reader.ReadDecimal();
            IsRequiredItem = reader.ReadBoolean();
            OrderId = reader.ReadInt64();
            OrderPromotionId = reader.ReadInt32();
            OrderEntryId = reader.ReadInt32();
            PromotionId = reader.ReadInt32();
            // The enum travels as one byte, so its underlying values must fit in 0 to 255 and keep
            // their numbers for stored data to read back correctly.
            TypeForSelection = (SelectedPromotionItemType)reader.ReadByte();
            Priority = reader.ReadUInt16();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(Amount);
            writer.WriteBoolean(IsRequiredItem);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderPromotionId);
            writer.WriteInt32(OrderEntryId);
            writer.WriteInt32(PromotionId);
            writer.WriteByte((byte)TypeForSelection);
            writer.WriteUInt16(Priority);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Absent elements keep the current value, so a read into a fresh instance leaves
            // TypeForSelection as OrderItemPromotion when that element is missing.
            Amount = reader.ReadDecimal("Amount", Amount);
            IsRequiredItem = reader.ReadBoolean("IsRequiredItem", IsRequiredItem);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            OrderPromotionId = reader.ReadInt32("OrderPromotionId", OrderPromotionId);
            OrderEntryId = reader.ReadInt32("OrderEntryId", OrderEntryId);
            PromotionId = reader.ReadInt32("PromotionId", PromotionId);
            TypeForSelection = reader.ReadEnum("TypeForSelection", TypeForSelection);
            Priority = reader.ReadUInt16("Priority", Priority);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal("Amount", Amount);
            writer.WriteBoolean("IsRequiredItem", IsRequiredItem);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteInt32("OrderPromotionId", OrderPromotionId);
            writer.WriteInt32("OrderEntryId", OrderEntryId);
            writer.WriteInt32("PromotionId", PromotionId);
            // XML carries the enum through its own writer method rather than the byte cast used in
            // the binary form.
            writer.WriteEnum("TypeForSelection", TypeForSelection);
            writer.WriteUInt16("Priority", Priority);
        }
    }
}
