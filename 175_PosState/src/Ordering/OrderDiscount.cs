/*
 * Holds one discount applied to an order: its amounts, the order and item ids it covers, the
 * employee, customer and loyalty ids involved, and its source. It carries this data through a
 * positional binary stream and through named XML elements. Every serialization path handles the
 * base object's state first and then this class's fields. The binary Read and Write must list the
 * fields in the same order and with the same widths, because nothing in the stream names them. The
 * XML pair is matched by element name instead.
 */
using System;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos.State.Ordering
{
    /// <summary />
    public class OrderDiscount : ObjectBaseInt32
    {
        #region Properties

        /// <summary />
        public DateTime CreatedTime { get; set; }

        /// <summary />
        public Int64 OrderId { get; set; }

        /// <summary />
        public Int32 DiscountId { get; set; }

        /// <summary />
        public Decimal Amount { get; set; }

        /// <summary />
        public Decimal Percent { get; set; }

        /// <summary />
        [XmlSerializeDefault("0")]
        public Decimal MaxAmount { get; set; }

        /// <summary />
        [SerializeNull]
        public IdList OrderItemIds { get; set; }

        /// <summary />
        [SerializeNull]
        public String Name { get; set; }

        /// <summary />
        public Guid CustomerId { get; set; }

        /// <summary />
        public Int32 EmployeeId { get; set; }

        /// <summary />
        public Int32 ApproverEmployeeId { get; set; }

        /// <summary />
        public Int32 ForEmployeeId { get; set; }

        /// <summary />
        public Int32 LoyaltyAwardId { get; set; }

        /// <summary />
        public DiscountSource Source { get; set; }
        
        /// <summary />
        [SerializeNull]
        public String ExternalLoyaltyAccount { get; set; }

        #endregion

        /// <summary />
        public OrderDiscount()
        {
            // Starts with Guid.Empty and an empty, non-null item list. XML reading falls back to
            // current values, so these survive when those elements are absent.
            CustomerId = Guid.Empty;
            OrderItemIds = new IdList();
        }

        /// <summary />
        public OrderDiscount Clone()
        {
            // The copy comes from BinarySerializer.Clone, typed as OrderDiscount; no property is
            // copied member by member in this class.
            return BinarySerializer.Clone(this);
        }

        #region Serialization

        /// <summary />
        protected override void Read(IReader reader)
        {
            // Base fields come first here and at the first step of Write. Swapping the order on
            // one side would shift every later field in the stream.
            base.Read(reader);

            CreatedTime = reader.ReadDateTime();
            OrderId = reader.ReadInt64();
            DiscountId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
            Percent = reader.ReadDecimal();
            // A new field must be inserted at the same position in both Read and Write, as
            // MaxAmount is between Percent and OrderItemIds.
            MaxAmount = reader.ReadDecimal();
            // These Null variants pair with WriteObjectNull and WriteStringNull in Write. So
            // OrderItemIds, Name and ExternalLoyaltyAccount can come back null even though the
            // constructor sets a list.
            OrderItemIds = reader.ReadObjectNull<IdList>();
            Name = reader.ReadStringNull();
            CustomerId = reader.ReadGuid();
            EmployeeId = reader.ReadInt32();
            ApproverEmployeeId = reader.ReadInt32();
            ForEmployeeId = reader.ReadInt32();
            LoyaltyAwardId = reader.ReadInt32();
            // Source travels as one byte, so DiscountSource values must fit in 0 to 255. The byte
            // is cast back without a range check, so an unknown byte yields an undefined enum
            // value.
            Source = (DiscountSource) reader.ReadByte();
            ExternalLoyaltyAccount = reader.ReadStringNull();
        }

        /// <summary />
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDateTime(CreatedTime);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(DiscountId);
            writer.WriteDecimal(Amount);
            writer.WriteDecimal(Percent);
            writer.WriteDecimal(MaxAmount);
            writer.WriteObjectNull(OrderItemIds);
            writer.WriteStringNull(Name);
            writer.WriteGuid(CustomerId);
            writer.WriteInt32(EmployeeId);
            writer.WriteInt32(ApproverEmployeeId);
            writer.WriteInt32(ForEmployeeId);
            writer.WriteInt32(LoyaltyAwardId);
            writer.WriteByte((byte)Source);
            writer.WriteStringNull(ExternalLoyaltyAccount);
        }

        /// <summary />
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Each element falls back to the property's current value. On a freshly constructed
            // object, a missing CustomerId therefore stays Guid.Empty and a missing item list
            // stays empty.
            CreatedTime = reader.ReadDateTime("CreatedTime", CreatedTime);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            DiscountId = reader.ReadInt32("DiscountId", DiscountId);
            Amount = reader.ReadDecimal("Amount", Amount);
            Percent = reader.ReadDecimal("Percent", Percent);
            // MaxAmount alone falls back to a fixed 0 rather than its current value. This matches
            // the 0 passed to the writer and the XmlSerializeDefault attribute on the property.
            MaxAmount = reader.ReadDecimal("MaxAmount", 0);
            OrderItemIds = reader.ReadInt32List("OrderItemIds", "OrderItemId", OrderItemIds);
            Name = reader.ReadString("Name", Name);
            CustomerId = reader.ReadGuid("CustomerId", CustomerId);
            EmployeeId = reader.ReadInt32("EmployeeId", EmployeeId);
            ApproverEmployeeId = reader.ReadInt32("ApproverEmployeeId", ApproverEmployeeId);
            ForEmployeeId = reader.ReadInt32("ForEmployeeId", ForEmployeeId);
            LoyaltyAwardId = reader.ReadInt32("LoyaltyAwardId", LoyaltyAwardId);
            Source = reader.ReadEnum<DiscountSource>("Source", Source);
            ExternalLoyaltyAccount = reader.ReadString("ExternalLoyaltyAccount", ExternalLoyaltyAccount);
        }

        /// <summary />
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteDateTime("CreatedTime", CreatedTime);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteInt32("DiscountId", DiscountId);
            writer.WriteDecimal("Amount", Amount);
            writer.WriteDecimal("Percent", Percent);
            // The third argument 0 is the writer's default for MaxAmount. Keep it equal to the
            // reader's fallback so that a MaxAmount of 0 reads back as 0.
            writer.WriteDecimal("MaxAmount", MaxAmount, 0);
            // Items go under an OrderItemIds element with one OrderItemId child each. Read uses
            // the same two names.
            writer.WriteInt32List("OrderItemIds", "OrderItemId", OrderItemIds);
            writer.WriteString("Name", Name);
            writer.WriteGuid("CustomerId", CustomerId);
            writer.WriteInt32("EmployeeId", EmployeeId);
            writer.WriteInt32("ApproverEmployeeId", ApproverEmployeeId);
            writer.WriteInt32("ForEmployeeId", ForEmployeeId);
            writer.WriteInt32("LoyaltyAwardId", LoyaltyAwardId);
            writer.WriteEnum("Source", Source);
            writer.WriteString("ExternalLoyaltyAccount", ExternalLoyaltyAccount);
        }

        #endregion
    }
}
