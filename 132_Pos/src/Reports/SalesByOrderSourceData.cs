/*
 * Holds the sales-by-order-source report as base report data plus an int-keyed dictionary of
 * OrderSourceDetail. Write emits a count then key and row pairs, and Read rebuilds the dictionary
 * from the same layout.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class SalesByOrderSourceData : ReportData
    {
        public Dictionary<int, OrderSourceDetail> Details { get; set; }

        public SalesByOrderSourceData()
        {
            Details = new Dictionary<int, OrderSourceDetail>();
        }

        public SalesByOrderSourceData(Dictionary<int, OrderSourceDetail> details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            var count = reader.ReadInt32();
            // The dictionary is pre-sized to the stored count; a negative count makes the
            // constructor throw.
            Details = new Dictionary<int, OrderSourceDetail>(count);
            for (int i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<OrderSourceDetail>();
                // Add throws ArgumentException if the stream repeats a key.
                Details.Add(key, value);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // Writing Count first tells Read how many pairs follow.
            writer.WriteInt32(Details.Count);
            foreach (var kvp in Details)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }

        }
    }
}
