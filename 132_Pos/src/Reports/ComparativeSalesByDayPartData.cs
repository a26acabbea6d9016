/*
 * Adds a list of day-part comparison details to the base report data and serializes it after the
 * base fields as a count followed by each detail object, in list order.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ComparativeSalesByDayPartData : ReportData
    {
        public List<ComparativeSalesByDayPartDetail> Details { get; set; }

        public ComparativeSalesByDayPartData()
        {
            Details = new List<ComparativeSalesByDayPartDetail>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Int32 count = reader.ReadInt32();
            // Read replaces the list built by the constructor and presizes it to the stored count.
            Details = new List<ComparativeSalesByDayPartDetail>(count);

            for (Int32 i = 0; i < count; i++)
            {
                ComparativeSalesByDayPartDetail value = reader.ReadObject<ComparativeSalesByDayPartDetail>();
                Details.Add(value);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Count first, so Read can size and bound its loop.
            writer.WriteInt32(Details.Count);

            foreach (ComparativeSalesByDayPartDetail value in Details)
            {
                writer.WriteObject(value);
            }
        }
    }
}
