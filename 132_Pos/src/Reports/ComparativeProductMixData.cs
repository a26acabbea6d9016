/*
 * Adds a map of product mix groups, keyed by integer, to the base report data and serializes it
 * after the base fields as a count followed by each key and its group object.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ComparativeProductMixData : ReportData
    {
        public Dictionary<int, ComparativeProductMixGroup> Groups { get; set; }

        public ComparativeProductMixData()
        {
            Groups = new Dictionary<int, ComparativeProductMixGroup>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Int32 count = reader.ReadInt32();
            // Replaces, rather than fills, the existing map; it is presized to the stored count,
            // and a repeated key in the stream makes Add throw.
            Groups = new Dictionary<int, ComparativeProductMixGroup>(count);

            for (Int32 i = 0; i < count; i++)
            {
                Int32 key = reader.ReadInt32();
                ComparativeProductMixGroup value = reader.ReadObject<ComparativeProductMixGroup>();
                Groups.Add(key, value);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Written before the pairs so Read knows its loop bound.
            writer.WriteInt32(Groups.Count);

            foreach (KeyValuePair<Int32, ComparativeProductMixGroup> i in Groups)
            {
                Int32 key = i.Key;
                writer.WriteInt32(key);

                ComparativeProductMixGroup value = i.Value;
                writer.WriteObject(value);
            }
        }
    }
}
