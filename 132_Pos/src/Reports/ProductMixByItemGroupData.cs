/*
 * Report data for a product mix grouped by item group, held as an int-keyed dictionary of
 * ProductMixItemGroup. After the ReportData fields it writes the entry count, then each key
 * followed by its group.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ProductMixByItemGroupData : ReportData
    {
        public Dictionary<int, ProductMixItemGroup> ItemGroups { get; set; }

        public ProductMixByItemGroupData()
        {
            ItemGroups = new Dictionary<int, ProductMixItemGroup>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Read replaces the dictionary rather than merging into it, and Add throws
            // ArgumentException if the stream repeats a key. Two entries read as 2, key, group,
            // key, group.
            var dictionaryCount = reader.ReadInt32();
            ItemGroups = new Dictionary<int, ProductMixItemGroup>(dictionaryCount);
            for (var dictionaryIndex = 0; dictionaryIndex < dictionaryCount; ++dictionaryIndex)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<ProductMixItemGroup>();
                ItemGroups.Add(key, value);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(ItemGroups.Count);
            foreach (var aKey in ItemGroups)
            {
                var key = aKey.Key;
                writer.WriteInt32(key);
                var value = aKey.Value;
                writer.WriteObject(value);
            }
        }
    }
}
