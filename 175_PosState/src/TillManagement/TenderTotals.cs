/*
 * Holds one tender's payment count and total for a till. When serialized, the tender type is
 * written first as a single byte, then the count and the total.
 */
using Syrator.Foundation;

namespace Pos.State
{
    /// <summary>
    /// The count and total of the payments a till took in one tender.
    /// </summary>
    public class TenderTotals : ISerialize
    {
        public TenderTotals()
        {
        }

        public TenderTotals(int count, decimal total, TenderType tenderType)
        {
            Count = count;
            Total = total;
            TenderType = tenderType;
        }

        public int Count { get; set; }

        public decimal Total { get; set; }

        public TenderType TenderType { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // The tender type is stored as one byte, so its enum values must fit between 0 and
            // 255. Casting the byte back does not check that the value is a defined member.
            TenderType = (TenderType)reader.ReadByte();
            Count = reader.ReadInt32();
            Total = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte((byte)TenderType);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Total);
        }
    }
}
