/*
 * One item's line within an interval: name, total quantity, total value, average price and
 * percent. It is written as a string, an Int32 and three decimals in that order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ProductMixIntervalDetail : ISerialize
    {
        public string ItemName { get; set; }
        public int TotalQuantity { get; set; }
        public decimal TotalValue { get; set; }
        public decimal AveragePrice { get; set; }
        public decimal Percent { get; set; }

        public ProductMixIntervalDetail()
        {
        }

        /// <summary>
        /// Shares its layout with ProductMixByItemGroupDetail, but the two are separate types, so a
        /// change to one stream layout does not carry over to the other.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            ItemName = reader.ReadString();
            TotalQuantity = reader.ReadInt32();
            TotalValue = reader.ReadDecimal();
            AveragePrice = reader.ReadDecimal();
            Percent = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(ItemName);
            writer.WriteInt32(TotalQuantity);
            writer.WriteDecimal(TotalValue);
            writer.WriteDecimal(AveragePrice);
            writer.WriteDecimal(Percent);
        }
    }
}
