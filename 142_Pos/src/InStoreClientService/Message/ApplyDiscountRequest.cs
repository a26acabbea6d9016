/*
 * Request to apply a discount to an order, with amount, percent, a list of order item ids, a
 * loyalty award id, a customer and approver and beneficiary employees. It has only a parameterless
 * constructor, so callers fill in the settable properties before sending. Write sends the base
 * fields and then each property in declaration order, and Read mirrors that order exactly.
 */
namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Pos.State.Ordering;

    [XmlSerializeIgnore]
    public class ApplyDiscountRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        public long OrderId { get; set; }

        public int DiscountId { get; set; }

        public decimal Amount { get; set; }

        public decimal Percent { get; set; }

        /// <summary>
        /// Written with WriteObject and read back with ReadObject&lt;IdList&gt;, so its layout is
        /// decided by IdList's own serialisation.
        /// </summary>
        public IdList OrderItemIds { get; set; }

        public int LoyaltyAwardId { get; set; }

        [SerializeNull]
        public string Name { get; set; }

        public Guid CustomerId { get; set; }

        public int ApproverEmployeeId { get; set; }

        public int ForEmployeeId { get; set; }

        public DiscountSource Source { get; set; }

        [SerializeNull]
        public string ExternalLoyaltyAccount { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            OrderId = reader.ReadInt64();
            DiscountId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
            Percent = reader.ReadDecimal();
            OrderItemIds = reader.ReadObject<IdList>();
            LoyaltyAwardId = reader.ReadInt32();
            Name = reader.ReadStringNull();
            CustomerId = reader.ReadGuid();
            ApproverEmployeeId = reader.ReadInt32();
            ForEmployeeId = reader.ReadInt32();
            // Source travels as a single byte, so only DiscountSource values from 0 to 255 come
            // through the cast unchanged.
            Source = (DiscountSource)reader.ReadByte();
            ExternalLoyaltyAccount = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(OrderId);
            writer.WriteInt32(DiscountId);
            writer.WriteDecimal(Amount);
            writer.WriteDecimal(Percent);
            writer.WriteObject(OrderItemIds);
            writer.WriteInt32(LoyaltyAwardId);
            writer.WriteStringNull(Name);
            writer.WriteGuid(CustomerId);
            writer.WriteInt32(ApproverEmployeeId);
            writer.WriteInt32(ForEmployeeId);
            writer.WriteByte((byte)Source);
            writer.WriteStringNull(ExternalLoyaltyAccount);
        }

        public ApplyDiscountRequest()
        {
        }
    }
}
