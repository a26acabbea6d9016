/*
 * Holds one discount applied to an order and moves it through the Syrator stream with explicit
 * ISerialize methods, so Read and Write are reached only through that interface. Read takes values
 * back in exactly the order and widths Write emits them, so a field added, removed or moved in one
 * method must be changed the same way in the other.
 */
using System;
using Syrator;
using Syrator.Foundation;

namespace Pos.Historical
{
	public class HistoricalDiscount : ISerialize
	{
        public int OrderDiscountId { get; set; }
        public int DiscountId { get; set; }
        public decimal Amount  { get; set; }
        public int EmployeeId { get; set; }
        public int ApproverEmployeeId { get; set; }
        public int LoyaltyRewardId { get; set; }
        [SerializeNull]
        public string Name { get; set; }
        public Guid? CustomerId { get; set; }
        [SerializeNull]
        public string ExternalLoyaltyAccount { get; set; }
        public int ForEmployeeId { get; set; }
        public DiscountSource Source { get; set; }

        void ISerialize.Read (IReader reader)
        {
            OrderDiscountId = reader.ReadInt32 ();
            DiscountId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
            EmployeeId = reader.ReadInt32 ();
            ApproverEmployeeId = reader.ReadInt32 ();
            LoyaltyRewardId = reader.ReadInt32();
            Name = reader.ReadStringNull();
            // CustomerId, Name and ExternalLoyaltyAccount use the null-aware calls that match
            // WriteGuidNull and WriteStringNull below, so a missing customer or name comes back as
            // null.
            CustomerId = reader.ReadGuidNull ();
            ExternalLoyaltyAccount = reader.ReadStringNull();
            ForEmployeeId = reader.ReadInt32();
            // Source is stored as a single byte, so only DiscountSource values from 0 to 255
            // round-trip unchanged.
            Source = (DiscountSource) reader.ReadByte ();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteInt32 (this.OrderDiscountId);
            writer.WriteInt32 (this.DiscountId);
            writer.WriteDecimal (this.Amount);
            writer.WriteInt32( this.EmployeeId );
            writer.WriteInt32( this.ApproverEmployeeId );
            writer.WriteInt32( this.LoyaltyRewardId );
            writer.WriteStringNull( this.Name );
            writer.WriteGuidNull( this.CustomerId );
            writer.WriteStringNull( this.ExternalLoyaltyAccount );
            writer.WriteInt32 (this.ForEmployeeId);
            writer.WriteByte( (byte)this.Source );
        }
    }
}
