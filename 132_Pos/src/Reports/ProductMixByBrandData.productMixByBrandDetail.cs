/*
 * One item row of the product mix report: a name plus four decimals for quantity, value, average
 * price and percent. Read and Write handle them in one fixed order. All four decimals must keep
 * their positions on both sides, or values land in the wrong fields with no error.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ProductMixByBrandDetail : ISerialize
    {
        public string ItemName { get; set; }
        public decimal TotalQuantity { get; set; }
        public decimal TotalValue { get; set; }
        public decimal AveragePrice { get; set; }
        public decimal Percent { get; set; }

        void ISerialize.Read(IReader reader)
        {
            ItemName = reader.ReadString();
            TotalQuantity = reader.ReadDecimal();
            TotalValue = reader.ReadDecimal();
            AveragePrice = reader.ReadDecimal();
            Percent = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(ItemName);
            writer.WriteDecimal(TotalQuantity);
            writer.WriteDecimal(TotalValue);
            writer.WriteDecimal(AveragePrice);
            writer.WriteDecimal(Percent);
        }
    }
}
