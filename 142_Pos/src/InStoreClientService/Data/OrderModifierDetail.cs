/*
 * One modifier on an order item, tied to its parent by ParentEntryId and carrying its own group,
 * code, price and nested modifiers. Read and Write walk the seven fields in the same order. Unlike
 * OrderItemDetail, Description uses the plain string calls rather than the Null variants.
 */
using System;
using Syrator.Foundation;
using Pos.State.Ordering;

namespace Pos.InStoreClientService.Data
{
    [XmlSerializeIgnore]
    public class OrderModifierDetail : ISerialize
    {
        public OrderModifierDetail()
        {
        }

        public OrderModifierDetail(Int32 parentEntryId, Int32 itemId, String desription, Decimal price, Int32 modifierGroupId, Int32 modifierCodeId, OrderItemModifiers modifiers)
        {
            ParentEntryId = parentEntryId;
            ItemId = itemId;
            Description = desription;
            Price = price;
            ModifierGroupId = modifierGroupId;
            ModifierCodeId = modifierCodeId;
            Modifiers = modifiers;
        }

        public Int32 ParentEntryId { get; set; }
        public Int32 ItemId { get; set; }
        public String Description { get; set; }
        public Int32 ModifierGroupId { get; set; }
        public Int32 ModifierCodeId { get; set; }
        public Decimal Price { get; set; }
        public OrderItemModifiers Modifiers { get; set; }

        /// <summary>
        /// The order here must match Write exactly: ParentEntryId, ItemId, Description, group,
        /// code, Price, Modifiers. Any shift would put each later value into the wrong property.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            ParentEntryId = reader.ReadInt32();
            ItemId = reader.ReadInt32();
            Description = reader.ReadString();
            ModifierGroupId = reader.ReadInt32();
            ModifierCodeId = reader.ReadInt32();
            Price = reader.ReadDecimal();
            Modifiers = reader.ReadObject<OrderItemModifiers>();
        }

        /// <summary>
        /// Description goes through WriteString, not WriteStringNull. Its null handling therefore
        /// follows the plain string call, unlike OrderItemDetail's strings.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(ParentEntryId);
            writer.WriteInt32(ItemId);
            writer.WriteString(Description);
            writer.WriteInt32(ModifierGroupId);
            writer.WriteInt32(ModifierCodeId);
            writer.WriteDecimal(Price);
            writer.WriteObject(Modifiers);
        }
    }
}
