using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class HourlySalesAndLaborDetail : ISerialize
    {
        /// <summary>
        /// The int value associated with the hour of the day
        /// </summary>
        public int Hour { get; set; }

        /// <summary>
        /// The total amount of Syrator Order(s) in dollars, not including taxes, for each Hour, Day of the Week, and Location
        /// </summary>
        public decimal GrossSales { get; set; }

        /// <summary>
        /// The net total amount of Syrator Order(s) in dollars, not including taxes, for each Hour, Day of the Week, and Location. On a zero tax rate property or when tax inclusion unique, Net Sales = Gross Sales
        /// </summary>
        public decimal NetSales { get; set; }

        /// <summary>
        /// The tax amount of Syrator Order(s) in dollars for each Hour, Day of the Week, and Location. On a zero tax rate property or when tax inclusion unique, Taxes = zero
        /// </summary>
        public decimal Taxes { get; set; }

        /// <summary>
        /// The sum of the total number of guests for all the Syrator Order(s) for each Hour, Day of the Week, and Location
        /// </summary>
        public decimal People { get; set; }

        /// <summary>
        /// The total number of Syrator Order(s) for each Hour, Day of the Week, and Location
        /// </summary>
        public int OrderCount { get; set; }

        /// <summary>
        /// The total number of minutes worked by Syrator employees locally for each Hour, Day of the Week, at the Location
        /// </summary>
        public int LaborMinutes { get; set; }

        /// <summary>
        /// The total amount in dollars of the Labor Minutes
        /// </summary>
        public decimal LaborDollars { get; set; }

        /// <summary>
        /// Order is Hour, GrossSales, NetSales, Taxes, People, OrderCount, LaborMinutes,
        /// LaborDollars. People is a decimal, not an int.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Hour = reader.ReadInt32();
            GrossSales = reader.ReadDecimal();
            NetSales = reader.ReadDecimal();
            Taxes = reader.ReadDecimal();
            People = reader.ReadDecimal();
            OrderCount = reader.ReadInt32();
            LaborMinutes = reader.ReadInt32();
            LaborDollars = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Hour);
            writer.WriteDecimal(GrossSales);
            writer.WriteDecimal(NetSales);
            writer.WriteDecimal(Taxes);
            writer.WriteDecimal(People);
            writer.WriteInt32(OrderCount);
            writer.WriteInt32(LaborMinutes);
            writer.WriteDecimal(LaborDollars);
        }
    }
}
