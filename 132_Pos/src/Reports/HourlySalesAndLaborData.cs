/*
 * Holds the hourly sales and labor report as base report data plus a concurrent int-keyed
 * dictionary of HourlySalesAndLaborDetail. The dictionary is serialized by hand as a count
 * followed by key and value pairs.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// HourlySalesAndLabor report data
    /// </summary>
    [XmlSerializeIgnore]
    public class HourlySalesAndLaborData : ReportData
    {
        public System.Collections.Concurrent.ConcurrentDictionary<int, HourlySalesAndLaborDetail> Details
        {
            get;
            set;
        }

        public HourlySalesAndLaborData()
        {
            Details = new System.Collections.Concurrent.ConcurrentDictionary<int, HourlySalesAndLaborDetail>();
        }

        public HourlySalesAndLaborData(System.Collections.Concurrent.ConcurrentDictionary<int, HourlySalesAndLaborDetail> details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            int count = reader.ReadInt32();
            // Read always builds a fresh dictionary rather than filling the existing one, so
            // earlier contents are dropped.
            Details = new System.Collections.Concurrent.ConcurrentDictionary<int, HourlySalesAndLaborDetail>();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                HourlySalesAndLaborDetail value = reader.ReadObject<HourlySalesAndLaborDetail>();
                // TryAdd keeps the first value when a key repeats and silently drops later ones,
                // unlike Dictionary.Add.
                Details.TryAdd(key, value);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // The count goes first because Read loops exactly that many times.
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
