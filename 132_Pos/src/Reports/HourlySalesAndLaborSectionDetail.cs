/*
 * One section of the hourly sales and labor report: its SectionId plus an int-keyed dictionary of
 * HourlySalesAndLaborDetail. Write emits SectionId, then the detail count, then each key and
 * value, and Read consumes them in exactly that order.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class HourlySalesAndLaborSectionDetail : ISerialize
    {
        public int SectionId { get; set; }
        public Dictionary<int, HourlySalesAndLaborDetail> Details { get; set; }

        public HourlySalesAndLaborSectionDetail()
        {
            // Details starts empty so that Write, which reads Details.Count, works on a freshly
            // built instance.
            Details = new Dictionary<int, HourlySalesAndLaborDetail>();
        }

        public HourlySalesAndLaborSectionDetail(Dictionary<int, HourlySalesAndLaborDetail> details)
        {
            // The passed dictionary itself is stored. A null argument leaves Details null, and
            // Write would then throw on Details.Count.
            Details = details;
        }

        void ISerialize.Read(IReader reader)
        {
            SectionId = reader.ReadInt32();

            var count = reader.ReadInt32();
            // A new dictionary sized to the stored count replaces Details, so entries present
            // before Read are discarded.
            Details = new Dictionary<int, HourlySalesAndLaborDetail>(count);
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<HourlySalesAndLaborDetail>();
                Details.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(SectionId);

            writer.WriteInt32(Details.Count);
            foreach (var item in Details)
            {
                var key = item.Key;
                writer.WriteInt32(key);
                var value = item.Value;
                writer.WriteObject(value);
            }
        }
    }
}
