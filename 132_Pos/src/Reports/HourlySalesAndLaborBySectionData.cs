/*
 * Report data that holds per-section hourly sales and labor details keyed by an int. Read and
 * Write first let the ReportData base handle its own fields. They then handle a count followed by
 * key/value pairs, so the two methods must keep the same order for a written stream to read back.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class HourlySalesAndLaborBySectionData : ReportData
    {
        public Dictionary<int, HourlySalesAndLaborSectionDetail> Sections { get; set; }

        public HourlySalesAndLaborBySectionData()
        {
            Sections = new Dictionary<int, HourlySalesAndLaborSectionDetail>();
        }

        public HourlySalesAndLaborBySectionData(Dictionary<int, HourlySalesAndLaborSectionDetail> sections)
        {
            // The given dictionary is stored by reference, so later changes made by the caller
            // show up here.
            Sections = sections;
        }

        protected override void Read(IReader reader)
        {
            // The base fields come first on both sides, because Write also calls base.Write before
            // its own fields.
            base.Read(reader);

            var count = reader.ReadInt32();
            // A fresh dictionary sized to the count replaces Sections, so any entries held before
            // Read are dropped. A duplicate key in the stream throws from Add.
            Sections = new Dictionary<int, HourlySalesAndLaborSectionDetail>(count);
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<HourlySalesAndLaborSectionDetail>();
                Sections.Add(key, value);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(Sections.Count);
            foreach (var item in Sections)
            {
                var key = item.Key;
                writer.WriteInt32(key);
                var value = item.Value;
                writer.WriteObject(value);
            }
        }
    }
}
