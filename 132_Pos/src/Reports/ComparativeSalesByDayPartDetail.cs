/*
 * Holds one day part's id and name plus order count, people and sales figures in two parallel sets
 * suffixed 1 and 2, and serializes all eight fields in one fixed order.
 */
using System;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ComparativeSalesByDayPartDetail : ISerialize
    {
        public Int32 DayPartId { get; set; }
        public String DayPartName { get; set; }
        /// <summary>
        /// The counts are Decimal, not integer, so they are written with WriteDecimal; changing a
        /// type here means changing Read and Write together.
        /// </summary>
        public Decimal OrderCount1 { get; set; }
        public Decimal People1 { get; set; }
        public Decimal Sales1 { get; set; }
        public Decimal OrderCount2 { get; set; }
        public Decimal People2 { get; set; }
        public Decimal Sales2 { get; set; }

        public ComparativeSalesByDayPartDetail() { }

        /// <summary>
        /// Read must follow Write's order field for field.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            DayPartId = reader.ReadInt32();
            DayPartName = reader.ReadString();
            OrderCount1 = reader.ReadDecimal();
            People1 = reader.ReadDecimal();
            Sales1 = reader.ReadDecimal();
            OrderCount2 = reader.ReadDecimal();
            People2 = reader.ReadDecimal();
            Sales2 = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(DayPartId);
            writer.WriteString(DayPartName);
            writer.WriteDecimal(OrderCount1);
            writer.WriteDecimal(People1);
            writer.WriteDecimal(Sales1);
            writer.WriteDecimal(OrderCount2);
            writer.WriteDecimal(People2);
            writer.WriteDecimal(Sales2);
        }
    }
}
