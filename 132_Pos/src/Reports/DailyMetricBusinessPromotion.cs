/*
 * Pairs a name with a per-key map of counts and amounts, reusing DiscountCountAmounts for its
 * Days. It serializes the name before the map, so Read must consume them in that same order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class DailyMetricBusinessPromotion : ISerialize
    {
        public string Name { get; set; }
        public DiscountCountAmounts Days { get; set; }

        public DailyMetricBusinessPromotion()
        {
            Days = new DiscountCountAmounts();
        }

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            Days = reader.ReadObject<DiscountCountAmounts>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteObject(Days);
        }
    }
}
