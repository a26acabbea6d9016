/*
 * Running purchase and return totals and counts for a tender. They serialize in a fixed order:
 * purchase amount, purchase count, return amount, return count; Read must match that order.
 */
using Syrator.Foundation;

namespace Pos.State
{
    public class TenderState : ISerialize
    {
        public decimal PurchaseAmount { get; set; }

        public int PurchaseCount { get; set; }

        public decimal ReturnAmount { get; set; }

        public int ReturnCount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            this.PurchaseAmount = reader.ReadDecimal();
            this.PurchaseCount = reader.ReadInt32();
            this.ReturnAmount = reader.ReadDecimal();
            this.ReturnCount = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(this.PurchaseAmount);
            writer.WriteInt32(this.PurchaseCount);
            writer.WriteDecimal(this.ReturnAmount);
            writer.WriteInt32(this.ReturnCount);
        }
    }
}
