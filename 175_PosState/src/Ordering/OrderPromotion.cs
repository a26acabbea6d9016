/*
 * Holds one promotion applied to an order: its amount, code, promotion and external offer ids, the
 * order items it covers and those it requires. It serializes this data as a positional binary
 * stream and as named XML elements. It also serves as an ISelectedPromotionItem whose
 * TypeForSelection the constructor sets to OrderPromotion. The binary Read and Write must keep the
 * same field order, which does not follow the property declarations; Priority, for one, comes last
 * in the stream. Clone and CloneCore both obtain their copy through BinarySerializer.
 */
using System;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos.State.Ordering
{
    /// <summary />
    public class OrderPromotion : ObjectBaseInt32, ISelectedPromotionItem
    {
        #region Properties

        /// <summary />
        public Decimal Amount { get; set; }

        /// <summary />
        public Int32 ApproverEmployeeId { get; set; }

        /// <summary />
        [SerializeNull]
        public String Code { get; set; }

        /// <summary />
        public Guid CustomerId { get; set; }

        /// <summary />
        public DateTime CreatedTime { get; set; }

        /// <summary />
        public Int32 EmployeeId { get; set; }

        /// <summary />
        [SerializeNull]
        public Int32? ExternalOfferId { get; set; }

        /// <summary />
        public Boolean IsSystemApplied { get; set; }

        /// <summary />
        [SerializeNull]
        public String Name { get; set; }

        /// <summary />
        public Int64 OrderId { get; set; }

        /// <summary />
        public IdList OrderItemIds { get; set; }

        /// <summary />
        public Int32 PromotionId { get; set; }

        /// <summary />
        public UInt16 Priority { get; set; }

        /// <summary />
        [XmlSerializeDefault("SingleUsePromotionProcessor.None")]
        public SingleUsePromotionProcessor PromotionProcessor { get; set; }

        /// <summary />
        [SerializeNull]
        public IdList RequiredOrderItemIds { get; set; }

        /// <summary />
        public SelectedPromotionItemType TypeForSelection { get; set; }

        #endregion

        /// <summary />
        public OrderPromotion()
        {
            // Both id lists start non-null and empty. XML reading keeps them when their elements
            // are absent, because each read falls back to the current value.
            OrderItemIds = new IdList();
            RequiredOrderItemIds = new IdList();

            // Default selection type for a new promotion. Binary and XML reading overwrite it with
            // whatever value was stored.
            TypeForSelection = SelectedPromotionItemType.OrderPromotion;
        }

        /// <summary />
        public OrderPromotion Clone()
        {
            return BinarySerializer.Clone(this);
        }

        /// <summary />
        public ObjectBaseInt32 CloneCore()
        {
            // Returns the same new OrderPromotion as Clone, typed as ObjectBaseInt32.
            return Clone();
        }

        #region Serialization

        /// <summary />
        protected override void Read(IReader reader)
        {
            // Base state comes first in the stream, matching the first step of Write; every later
            // field depends on this position.
            base.Read(reader);

            Amount = reader.ReadDecimal();
            ApproverEmployeeId = reader.ReadInt32();
            Code = reader.ReadStringNull();
            CustomerId = reader.ReadGuid();
            CreatedTime = reader.ReadDateTime();
            EmployeeId = reader.ReadInt32();
            // The nullable read pairs with WriteInt32Null, so an offer id that was absent comes
            // back null rather than 0.
            ExternalOfferId = reader.ReadInt32Null();
            IsSystemApplied = reader.ReadBoolean();
            Name = reader.ReadStringNull();
            OrderId = reader.ReadInt64();
            // OrderItemIds uses the plain object read and write, while RequiredOrderItemIds, three
            // fields later, uses the Null variants. Only the required list is encoded to allow
            // null.
            OrderItemIds = reader.ReadObject<IdList>();
            PromotionId = reader.ReadInt32();
            // PromotionProcessor and TypeForSelection are each stored as one byte and cast back
            // unchecked, so their values must fit in 0 to 255.
            PromotionProcessor = (SingleUsePromotionProcessor) reader.ReadByte();
            RequiredOrderItemIds = reader.ReadObjectNull<IdList>();
            TypeForSelection = (SelectedPromotionItemType) reader.ReadByte();
            // Priority is last in the stream, after TypeForSelection. A field appended here must
            // also be appended after WriteUInt16 in Write.
            Priority = reader.ReadUInt16();
        }

        /// <summary />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(Amount);
            writer.WriteInt32(ApproverEmployeeId);
            writer.WriteStringNull(Code);
            writer.WriteGuid(CustomerId);
            writer.WriteDateTime(CreatedTime);
            writer.WriteInt32(EmployeeId);
            writer.WriteInt32Null(ExternalOfferId);
            writer.WriteBoolean(IsSystemApplied);
            writer.WriteStringNull(Name);
            writer.WriteInt64(OrderId);
            writer.WriteObject(OrderItemIds);
            writer.WriteInt32(PromotionId);
            writer.WriteByte((Byte) PromotionProcessor);
            writer.WriteObjectNull(RequiredOrderItemIds);
            writer.WriteByte((byte)TypeForSelection);
            writer.WriteUInt16(Priority);
        }

        /// <summary />
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Every element falls back to the current value. Missing elements therefore leave
            // constructor defaults in place, such as TypeForSelection staying OrderPromotion and
            // both lists staying empty.
            Amount = reader.ReadDecimal("Amount", Amount);
            ApproverEmployeeId = reader.ReadInt32("ApproverEmployeeId", ApproverEmployeeId);
            Code = reader.ReadString("Code", Code);
            CustomerId = reader.ReadGuid("CustomerId", CustomerId);
            CreatedTime = reader.ReadDateTime("CreatedTime", CreatedTime);
            EmployeeId = reader.ReadInt32("EmployeeId", EmployeeId);
            // The nullable XML read keeps ExternalOfferId null when the element is absent on a new
            // object, mirroring WriteInt32Null in the XML Write.
            ExternalOfferId = reader.ReadInt32Null("ExternalOfferId", ExternalOfferId);
            IsSystemApplied = reader.ReadBoolean("IsSystemApplied", IsSystemApplied);
            Name = reader.ReadString("Name", Name);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            OrderItemIds = reader.ReadInt32List("OrderItemIds", "OrderItemId", OrderItemIds);
            PromotionId = reader.ReadInt32("PromotionId", PromotionId);
            PromotionProcessor = reader.ReadEnum<SingleUsePromotionProcessor>("PromotionProcessor", PromotionProcessor);
            // The list name RequiredOrderItemIds and the child name RequiredOrderItemId must match
            // those passed to WriteInt32List in Write.
            RequiredOrderItemIds = reader.ReadInt32List("RequiredOrderItemIds", "RequiredOrderItemId", RequiredOrderItemIds);
            TypeForSelection = reader.ReadEnum<SelectedPromotionItemType>("TypeForSelection", TypeForSelection);
            Priority = reader.ReadUInt16("Priority", Priority);
        }

        /// <summary />
        protected override void Write(IXmlWriter writer)
        {
            // Base state is written before this class's elements, and Read above reads it in the
            // same place.
            base.Write(writer);

            writer.WriteDecimal("Amount", Amount);
            writer.WriteInt32("ApproverEmployeeId", ApproverEmployeeId);
            writer.WriteString("Code", Code);
            writer.WriteGuid("CustomerId", CustomerId);
            writer.WriteDateTime("CreatedTime", CreatedTime);
            writer.WriteInt32("EmployeeId", EmployeeId);
            writer.WriteInt32Null("ExternalOfferId", ExternalOfferId);
            writer.WriteBoolean("IsSystemApplied", IsSystemApplied);
            writer.WriteString("Name", Name);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteInt32List("OrderItemIds", "OrderItemId", OrderItemIds);
            writer.WriteInt32("PromotionId", PromotionId);
            // Enums are written through WriteEnum and read back with ReadEnum of the same type
            // under the same element name.
            writer.WriteEnum("PromotionProcessor", PromotionProcessor);
            writer.WriteInt32List("RequiredOrderItemIds", "RequiredOrderItemId", RequiredOrderItemIds);
            writer.WriteEnum("TypeForSelection", TypeForSelection);
            writer.WriteUInt16("Priority", Priority);
        }

        #endregion
    }
}
