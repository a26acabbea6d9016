/*
 * One sold-item line and a list of such lines, both serialized through IReader/IWriter.
 * SoldItemDetail writes its seven fields in a fixed order and hands the quantity to the Fraction
 * object's own serialization. SoldItemDetails writes a count and then each item, and reading
 * rebuilds them in the same sequence.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class SoldItemDetail : ISerialize
    {
        public DateTime BusinessDate { get; set; }
        public long OrderId { get; set; }
        public string FormattedOrderId { get; set; }
        public Pos.MathEntities.Fraction QuantitySold { get; set; }
        public string SoldName { get; set; }
        public decimal SoldPrice { get; set; }
        public DateTime SoldTime { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Field order here must match Write one for one, because reordering either side shifts
            // every later value onto the wrong field.
            BusinessDate = reader.ReadDateTime();
            OrderId = reader.ReadInt64();
            FormattedOrderId = reader.ReadString();
            // QuantitySold is a Fraction, so it is read as a nested object rather than as a
            // primitive.
            QuantitySold = reader.ReadObject<Pos.MathEntities.Fraction>();
            SoldName = reader.ReadString();
            SoldPrice = reader.ReadDecimal();
            SoldTime = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(BusinessDate);
            writer.WriteInt64(OrderId);
            writer.WriteString(FormattedOrderId);
            writer.WriteObject(QuantitySold);
            writer.WriteString(SoldName);
            writer.WriteDecimal(SoldPrice);
            writer.WriteDateTime(SoldTime);
        }
    }

    [XmlSerializeIgnore]
    public class SoldItemDetails : List<SoldItemDetail>, ISerialize
    {
        public SoldItemDetails()
        { }

        public SoldItemDetails(int count)
            : base(count)
        { }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Capacity is set to the stored count before adding, so the list grows once instead of
            // repeatedly. A negative count makes the setter throw.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<SoldItemDetail>();
                // Items are appended after any the list already holds.
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
