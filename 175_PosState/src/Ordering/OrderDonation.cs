/*
 * Records one charity donation added to an order, with the charity, amount, employees involved and
 * the order items it covers. Both serializers call the base first and then handle the same eight
 * fields: the binary pair by position and the XML pair by element name. Clone copies a donation by
 * running it through the binary pair.
 */
using System.Xml.Serialization;
using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos.State.Ordering
{
    public class OrderDonation : ObjectBaseInt32
    {
        public decimal Amount { get; set; }

        public int ApproverEmployeeId { get; set; }

        public int CharityId { get; set; }

        public int EmployeeId { get; set; }

        public bool IsSystemApplied { get; set; }

        [SerializeNull]
        public string Name { get; set; }

        public long OrderId { get; set; }

        /// <summary>
        /// May be null; the binary path uses the null-aware calls for this list and for Name.
        /// </summary>
        [SerializeNull]
        public IdList OrderItemIds { get; set; }

        public OrderDonation Clone()
        {
            // Returns a _copy_ of us via serialization.
            return BinarySerializer.Clone(this);
        }

        protected override void Read(IReader reader)
        {
            // Binary fields are read strictly by position after the base fields, so this order
            // must match Write field for field.
            base.Read(reader);

            Amount = reader.ReadDecimal();
            ApproverEmployeeId = reader.ReadInt32();
            CharityId = reader.ReadInt32();
            EmployeeId = reader.ReadInt32();
            IsSystemApplied = reader.ReadBoolean();
            Name = reader.ReadStringNull();
            // OrderId is 64 bits wide while the other ids are 32-bit, so its reader and writer
            // calls must stay the 64-bit ones.
            OrderId = reader.ReadInt64();
            OrderItemIds = reader.ReadObjectNull<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(Amount);
            writer.WriteInt32(ApproverEmployeeId);
            writer.WriteInt32(CharityId);
            writer.WriteInt32(EmployeeId);
            writer.WriteBoolean(IsSystemApplied);
            writer.WriteStringNull(Name);
            writer.WriteInt64(OrderId);
            writer.WriteObjectNull(OrderItemIds);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // A missing XML element leaves the property at its current value, since each read
            // passes that value as the fallback.
            Amount = reader.ReadDecimal("Amount", Amount);
            ApproverEmployeeId = reader.ReadInt32("ApproverEmployeeId", ApproverEmployeeId);
            CharityId = reader.ReadInt32("CharityId", CharityId);
            EmployeeId = reader.ReadInt32("EmployeeId", EmployeeId);
            IsSystemApplied = reader.ReadBoolean("IsSystemApplied", IsSystemApplied);
            Name = reader.ReadString("Name", Name);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            OrderItemIds = reader.ReadObject<IdList>("OrderItemIds", OrderItemIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal("Amount", Amount);
            writer.WriteInt32("ApproverEmployeeId", ApproverEmployeeId);
            writer.WriteInt32("CharityId", CharityId);
            writer.WriteInt32("EmployeeId", EmployeeId);
            writer.WriteBoolean("IsSystemApplied", IsSystemApplied);
            writer.WriteString("Name", Name);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteObject("OrderItemIds", OrderItemIds);
        }
    }
}
