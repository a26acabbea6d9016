/*
 * Holds two separate integer-keyed maps of hourly sales details on top of the base report data and
 * serializes them in one fixed layout: the base fields, then Details1 as a count followed by
 * key/value pairs, then Details2 the same way. Read must consume the stream in exactly the order
 * Write produces it.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ComparativeHourlySalesData : ReportData
    {
        public Dictionary<Int32, HourlySalesDetail> Details1 { get; set; }
        public Dictionary<Int32, HourlySalesDetail> Details2 { get; set; }

        public ComparativeHourlySalesData()
        {
            Details1 = new Dictionary<int, HourlySalesDetail>();
            Details2 = new Dictionary<int, HourlySalesDetail>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            {
                Int32 count = reader.ReadInt32();
                // Read replaces the constructor's empty dictionary rather than merging into it;
                // Add below throws if the stream holds the same key twice.
                Details1 = new Dictionary<int, HourlySalesDetail>(count);

                for (Int32 i = 0; i < count; i++)
                {
                    Int32 key = reader.ReadInt32();
                    HourlySalesDetail value = reader.ReadObject<HourlySalesDetail>();
                    Details1.Add(key, value);
                }
            }

            {
                Int32 count = reader.ReadInt32();
                Details2 = new Dictionary<int, HourlySalesDetail>(count);

                for (Int32 i = 0; i < count; i++)
                {
                    Int32 key = reader.ReadInt32();
                    HourlySalesDetail value = reader.ReadObject<HourlySalesDetail>();
                    Details2.Add(key, value);
                }
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // The count goes first so Read knows how many key/value pairs belong to Details1
            // before Details2 begins.
            writer.WriteInt32(Details1.Count);

            foreach (KeyValuePair<Int32, HourlySalesDetail> i in Details1)
            {
                Int32 key = i.Key;
                writer.WriteInt32(key);

                HourlySalesDetail value = i.Value;
                writer.WriteObject(value);
            }

            writer.WriteInt32(Details2.Count);

            foreach (KeyValuePair<Int32, HourlySalesDetail> i in Details2)
            {
                Int32 key = i.Key;
                writer.WriteInt32(key);

                HourlySalesDetail value = i.Value;
                writer.WriteObject(value);
            }
        }
    }
}
