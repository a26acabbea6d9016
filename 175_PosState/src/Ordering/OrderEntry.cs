/*
 * Defines the abstract base for order lines (items, modifier items and gift cards). Each entry has
 * an entry id passed to the base class, an owning order id, a price, a nullable description and an
 * entry type fixed at construction. The attributes register the same three concrete classes for
 * JSON, binary and XML. The binary and XML Read/Write pairs read and write these four fields after
 * the base fields. The static maps let XML code turn element names into types and back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Utility.Json;

namespace Pos.State.Ordering
{
    // NOTE: we implement both json and xml serialization methods below, so
    // we need to manually specify all derived types for serialization

    // json
    [JsonConverterPoly(typeof(OrderItem), (byte)OrderEntryType.Item)]
    [JsonConverterPoly(typeof(OrderItemModifier), (byte)OrderEntryType.ModifierItem)]
    [JsonConverterPoly(typeof(OrderGiftCard), (byte)OrderEntryType.GiftCardItem)]
    [CustomJsonConverter("Type")]

    // binary
    [SerializeDerived(typeof(OrderItem))]
    [SerializeDerived(typeof(OrderItemModifier))]
    [SerializeDerived(typeof(OrderGiftCard))]

    // xml
    [XmlSerializeDerived(typeof(OrderItem), "OrderItem")]
    [XmlSerializeDerived(typeof(OrderItemModifier), "OrderItemModifier")]
    [XmlSerializeDerived(typeof(OrderGiftCard), "OrderGiftCard")]
    public abstract class OrderEntry : ObjectBaseInt32, IEquatable<OrderEntry>
    {
        /// <summary>
        /// Readonly with no setter, so only the constructors can set it; deserialized entries get
        /// their type through the JSON constructor's type argument.
        /// </summary>
        private readonly OrderEntryType _type;

        [SerializeNull]
        public string Description { get; set; }

        public long OrderId { get; set; }

        public decimal Price { get; set; }

        public OrderEntryType Type
        {
            get { return _type; }
        }

        protected OrderEntry(OrderEntryType type)
        {
            _type = type;
        }

        /// <summary>
        /// JSON deserialization uses this overload, so the readonly type, base entry id and the
        /// three properties all come from the payload.
        /// </summary>
        [JsonConstructor]
        protected OrderEntry(OrderEntryType type,
                             Int32 entryId,
                             Int64 orderId,
                             String description,
                             Decimal price)
            : base(entryId)
        {
            _type = type;
            OrderId = orderId;
            Price = price;
            Description = description;
        }

        /// <summary>
        /// Checks base equality first, then type, order id, price and description; descriptions
        /// compare by string value, so two null descriptions match.
        /// </summary>
        protected bool Equals(OrderEntry other)
        {
            if(!base.Equals(other))
            {
                return false;
            }

            if (_type != other._type)
            {
                return false;
            }

            if (OrderId != other.OrderId)
            {
                return false;
            }

            if (Price != other.Price)
            {
                return false;
            }

            if (Description != other.Description)
            {
                return false;
            }

            return true;
        }

        /// <returns> Returns a number of item modifiers associated with an entry where each entry counts as 1!</returns>
        internal Int32 GetActiveOrderItemModifierCount()
        {
            // Example: an item with non-deleted modifiers A and B, where A has one non-deleted
            // sub-modifier, gives 0 + (A: 1 + 1) + (B: 1) = 3.
            var count = 0;
            OrderItemModifiers modifiers = null;

            // Only items and modifier items carry modifier lists; any other type leaves modifiers
            // null.
            switch(Type)
            {
                case OrderEntryType.Item:
                    modifiers = ((OrderItem)this).Modifiers;
                    break;
                case OrderEntryType.ModifierItem:
                    count++;
                    modifiers = ((OrderItemModifier)this).Modifiers;
                    break;
            }

            // Deleted modifiers are skipped together with their whole subtree; when modifiers is
            // null the lifted sum is null and ?? turns it into 0, so a gift card counts 0.
            return (count + modifiers?.Where(i => !i.Deleted).Sum(i => i.GetActiveOrderItemModifierCount())) ?? 0;
        }

        bool IEquatable<OrderEntry>.Equals(OrderEntry other) { return Equals(other); }

        #region xml serialization

        /// <summary>
        /// The binary field order must match Write exactly: base fields, nullable description,
        /// order id, then price.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Description = reader.ReadStringNull();
            OrderId = reader.ReadInt64();
            Price = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(Description);
            writer.WriteInt64(OrderId);
            writer.WriteDecimal(Price);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            Description = reader.ReadString(nameof(Description), Description);
            OrderId = reader.ReadInt64(nameof(OrderId), OrderId);
            Price = reader.ReadDecimal(nameof(Price), Price);
        }

        /// <summary>
        /// Element names come from nameof, so renaming a property changes the XML it writes and
        /// reads.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteString(nameof(Description), Description);
            writer.WriteInt64(nameof(OrderId), OrderId);
            writer.WriteDecimal(nameof(Price), Price);
        }

        /// <summary>
        /// These maps must stay in step with each other and with the XmlSerializeDerived attributes
        /// above when a derived type is added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap => _xmlNameTypeMap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>
        {
            { "OrderItem", typeof(OrderItem) },
            { "OrderItemModifier", typeof(OrderItemModifier) },
            { "OrderGiftCard", typeof(OrderGiftCard) },
        };

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap => _xmlTypeNameMap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>
        {
            { typeof(OrderItem), "OrderItem" },
            { typeof(OrderItemModifier), "OrderItemModifier" },
            { typeof(OrderGiftCard), "OrderGiftCard" },
        };

        #endregion
    }
}
