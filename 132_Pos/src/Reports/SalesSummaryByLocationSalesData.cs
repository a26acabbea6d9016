/*
 * Nine sales amounts for one location, written and read as decimals in a fixed order that forms
 * the binary layout. The list Merge in SalesSummaryByLocationExtensions adds each of these fields
 * from later details into the first.
 */
using System.Linq.Expressions;
using Syrator.Foundation;

namespace Pos.Reports
{
    public sealed class SalesSummaryByLocationSalesData : ISerialize
    {
        public decimal Discounts { get; set; }
        public decimal GrossSales { get; set; }
        public decimal NetSales { get; set; }
        public decimal NonTaxableSales { get; set; }
        public decimal Refunds { get; set; }
        public decimal Surcharges { get; set; }
        public decimal Tax { get; set; }
        public decimal TaxableSales { get; set; }
        public decimal Voided { get; set; }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // The read order must match Write exactly; reordering or inserting a field on one side
            // only shifts every later value.
            Discounts = reader.ReadDecimal();
            GrossSales = reader.ReadDecimal();
            NetSales = reader.ReadDecimal();
            NonTaxableSales = reader.ReadDecimal();
            Refunds = reader.ReadDecimal();
            Surcharges = reader.ReadDecimal();
            Tax = reader.ReadDecimal();
            TaxableSales = reader.ReadDecimal();
            Voided = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            // The write order defines the stored layout that Read walks through value by value.
            writer.WriteDecimal(Discounts);
            writer.WriteDecimal(GrossSales);
            writer.WriteDecimal(NetSales);
            writer.WriteDecimal(NonTaxableSales);
            writer.WriteDecimal(Refunds);
            writer.WriteDecimal(Surcharges);
            writer.WriteDecimal(Tax);
            writer.WriteDecimal(TaxableSales);
            writer.WriteDecimal(Voided);
        }

        #endregion
    }
}
