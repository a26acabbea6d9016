/*
 * Holds one charity donation on an order, with employee and approver ids, an optional name and
 * whether the system applied it. The explicit ISerialize methods define its stream layout: Read
 * must take the fields in the same order and types that Write produces, and Name uses the
 * null-aware string calls so a null survives.
 */
using Syrator;
using Syrator.Foundation;

namespace Pos.Historical
{
	public class HistoricalDonation : ISerialize
	{
        public int OrderDonationId { get; set; }
        public int CharityId { get; set; }
        public decimal Amount  { get; set; }
        public int EmployeeId { get; set; }
        public int ApproverEmployeeId { get; set; }
        [SerializeNull]
        public string Name { get; set; }
        public bool IsSystemApplied { get; set; }

        void ISerialize.Read (IReader reader)
        {
            OrderDonationId = reader.ReadInt32 ();
            CharityId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
            EmployeeId = reader.ReadInt32 ();
            ApproverEmployeeId = reader.ReadInt32 ();
            Name = reader.ReadStringNull();
            IsSystemApplied = reader.ReadBoolean ();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteInt32 (this.OrderDonationId);
            writer.WriteInt32 (this.CharityId);
            writer.WriteDecimal (this.Amount);
            writer.WriteInt32( this.EmployeeId );
            writer.WriteInt32( this.ApproverEmployeeId );
            writer.WriteStringNull( this.Name );
            writer.WriteBoolean (this.IsSystemApplied);
        }
    }
}
