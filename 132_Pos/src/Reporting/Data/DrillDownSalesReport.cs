/*
 * Holds the per-location sales rows of a drill-down sales report and serializes them as an Int32
 * count followed by each row written as an object.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reporting.Data
{
    [XmlSerializeIgnore]
    public class DrillDownSalesReport : ISerialize
    {
        public List<DrillDownSalesReportLocationData> Data { get; set; }

        public DrillDownSalesReport()
        {
            // Starting with an empty list lets Write run on a fresh instance.
            Data = new List<DrillDownSalesReportLocationData>();
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Replaces any existing rows; a count of zero leaves an empty list.
            Data = new List<DrillDownSalesReportLocationData>(count);
            for (var i = 0; i < count; i++)
            {
                var data = reader.ReadObject<DrillDownSalesReportLocationData>();
                Data.Add(data);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Data.Count);

            foreach (var data in Data)
            {
                writer.WriteObject(data);
            }
        }
    }
}
