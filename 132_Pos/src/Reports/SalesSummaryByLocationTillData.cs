/*
 * Till activity for one location (deposits, donations, paid in and out, tips and a count of
 * no-sale events), serialised in a fixed field order. The list Merge adds each field from later
 * details into the first.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public sealed class SalesSummaryByLocationTillData : ISerialize
    {
        #region Properties

        public decimal DepositsAccepted { get; set; }
        public decimal DepositsRedeemed { get; set; }
        public decimal Donations { get; set; }
        public int NoSaleCount { get; set; }
        public decimal PaidIn { get; set; }
        public decimal PaidOut { get; set; }
        public decimal Tips { get; set; }

        #endregion

        #region ISerialize methods

        void ISerialize.Read(IReader reader)
        {
            DepositsAccepted = reader.ReadDecimal();
            DepositsRedeemed = reader.ReadDecimal();
            Donations = reader.ReadDecimal();
            // NoSaleCount is the only int among the decimals here, so Read and Write must both use
            // Int32 at this position.
            NoSaleCount = reader.ReadInt32();
            PaidIn = reader.ReadDecimal();
            PaidOut = reader.ReadDecimal();
            Tips = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(DepositsAccepted);
            writer.WriteDecimal(DepositsRedeemed);
            writer.WriteDecimal(Donations);
            writer.WriteInt32(NoSaleCount);
            writer.WriteDecimal(PaidIn);
            writer.WriteDecimal(PaidOut);
            writer.WriteDecimal(Tips);
        }

        #endregion
    }
}
