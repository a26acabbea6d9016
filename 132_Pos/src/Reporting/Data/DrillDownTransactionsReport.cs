/*
 * Wraps the per-location rows of a drill-down transactions report and serializes them as an Int32
 * count followed by each row as an object.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reporting.Data
{
    [XmlSerializeIgnore]
    public class DrillDownTransactionsReport : ISerialize
    {
        public List<DrillDownTransactionsReportLocationData> Data { get; set; }

        public DrillDownTransactionsReport()
        {
            Data = new List<DrillDownTransactionsReportLocationData>();
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Replaces any rows already held.
            Data = new List<DrillDownTransactionsReportLocationData>(count);

            for (var i = 0; i < count; i++)
            {
                var data = reader.ReadObject<DrillDownTransactionsReportLocationData>();
                Data.Add(data);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Count goes first so Read can size the list before reading rows.
            writer.WriteInt32(Data.Count);

            foreach (var data in Data)
            {
                writer.WriteObject(data);
            }
        }
    }
}
