/*
 * Pairs two sales summary detail records, Detail1 and Detail2, on top of the base report data and
 * serializes them after the base fields. Each detail holds a long list of monetary and count
 * totals written in a fixed order, with OrderCount as the only Int32 among Decimals. Each detail
 * also exposes one computed value, OrderAverage, that is never serialized.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ComparativeSalesSummaryData : ReportData
    {
        public ComparativeSalesSummaryDetail Detail1 { get; set; }

        public ComparativeSalesSummaryDetail Detail2 { get; set; }

        public ComparativeSalesSummaryData()
        {
            // The constructor fills both details so callers can read totals before any data is
            // loaded; Read then swaps in the deserialized objects.
            Detail1 = new ComparativeSalesSummaryDetail();
            Detail2 = new ComparativeSalesSummaryDetail();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Detail1 is read before Detail2, matching Write's order; swapping either side alone
            // would cross the two records.
            Detail1 = reader.ReadObject<ComparativeSalesSummaryDetail>();
            Detail2 = reader.ReadObject<ComparativeSalesSummaryDetail>();
        }

        protected override void Write(IWriter writer)
        {
            // Base fields come first on both sides, so ReportData's layout precedes the two
            // details.
            base.Write(writer);

            writer.WriteObject(Detail1);
            writer.WriteObject(Detail2);
        }
    }

    [XmlSerializeIgnore]
    public class ComparativeSalesSummaryDetail : ISerialize
    {
        public decimal AdjustedGross { get; set; }
        public decimal Cash { get; set; }
        public decimal CashBack { get; set; }
        public decimal CashDepositsAccepted { get; set; }
        public decimal CashTips { get; set; }
        public decimal DepositsRedeemed { get; set; }
        public decimal DepositsTaken { get; set; }
        public decimal Discounts { get; set; }
        public decimal GiftCardPromotions { get; set; }
        public decimal GiftCards { get; set; }
        public decimal Gratuities { get; set; }
        public decimal GrossSales { get; set; }
        /// <summary>
        /// GuestCount is a Decimal while OrderCount below is an Int32, so they use different reader
        /// and writer calls.
        /// </summary>
        public decimal GuestCount { get; set; }
        public decimal NetSales { get; set; }
        public decimal NonCashPayments { get; set; }
        public decimal NonRevenueItemSales { get; set; }

        /// <summary>
        /// Computed on each get from NetSales and OrderCount and never serialized; for example
        /// NetSales 250.00 with OrderCount 10 gives 25.00, and an OrderCount of zero returns 0
        /// instead of throwing DivideByZeroException.
        /// </summary>
        public decimal OrderAverage
        {
            get
            {
                return (OrderCount == 0 ? 0 : NetSales / OrderCount);
            }
        }

        public int OrderCount { get; set; }
        public decimal Promotions { get; set; }
        public decimal Refunds { get; set; }
        public decimal Rounding { get; set; }
        public decimal ServiceCharges { get; set; }
        public decimal Surcharges { get; set; }
        public decimal Taxes { get; set; }
        public decimal Tips { get; set; }
        public decimal TotalSales { get; set; }
        public decimal Voids { get; set; }

        /// <summary>
        /// Reads all 26 stored fields, 25 Decimals and one Int32, in the same sequence Write uses.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            AdjustedGross = reader.ReadDecimal();
            Cash = reader.ReadDecimal();
            CashBack = reader.ReadDecimal();
            CashDepositsAccepted = reader.ReadDecimal();
            CashTips = reader.ReadDecimal();
            DepositsRedeemed = reader.ReadDecimal();
            DepositsTaken = reader.ReadDecimal();
            Discounts = reader.ReadDecimal();
            GiftCardPromotions = reader.ReadDecimal();
            GiftCards = reader.ReadDecimal();
            Gratuities = reader.ReadDecimal();
            GrossSales = reader.ReadDecimal();
            GuestCount = reader.ReadDecimal();
            NetSales = reader.ReadDecimal();
            NonCashPayments = reader.ReadDecimal();
            NonRevenueItemSales = reader.ReadDecimal();
            // OrderCount sits between NonRevenueItemSales and Promotions in the stream and is read
            // as an Int32; OrderAverage has no slot because it is derived.
            OrderCount = reader.ReadInt32();
            Promotions = reader.ReadDecimal();
            Refunds = reader.ReadDecimal();
            Rounding = reader.ReadDecimal();
            ServiceCharges = reader.ReadDecimal();
            Surcharges = reader.ReadDecimal();
            Taxes = reader.ReadDecimal();
            Tips = reader.ReadDecimal();
            TotalSales = reader.ReadDecimal();
            Voids = reader.ReadDecimal();
        }

        /// <summary>
        /// Any field added, removed or reordered here must be mirrored in Read, which reads them
        /// back sequentially in this same order.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(AdjustedGross);
            writer.WriteDecimal(Cash);
            writer.WriteDecimal(CashBack);
            writer.WriteDecimal(CashDepositsAccepted);
            writer.WriteDecimal(CashTips);
            writer.WriteDecimal(DepositsRedeemed);
            writer.WriteDecimal(DepositsTaken);
            writer.WriteDecimal(Discounts);
            writer.WriteDecimal(GiftCardPromotions);
            writer.WriteDecimal(GiftCards);
            writer.WriteDecimal(Gratuities);
            writer.WriteDecimal(GrossSales);
            writer.WriteDecimal(GuestCount);
            writer.WriteDecimal(NetSales);
            writer.WriteDecimal(NonCashPayments);
            writer.WriteDecimal(NonRevenueItemSales);
            writer.WriteInt32(OrderCount);
            writer.WriteDecimal(Promotions);
            writer.WriteDecimal(Refunds);
            writer.WriteDecimal(Rounding);
            writer.WriteDecimal(ServiceCharges);
            writer.WriteDecimal(Surcharges);
            writer.WriteDecimal(Taxes);
            writer.WriteDecimal(Tips);
            writer.WriteDecimal(TotalSales);
            writer.WriteDecimal(Voids);
        }
    }
}
