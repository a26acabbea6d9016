/*
 * Report data for a product mix split into intervals, held with the interval kind in an int-keyed
 * dictionary of ProductMixInterval. After the ReportData fields it writes the kind as an Int16,
 * then the entry count, then each key and value pair.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ProductMixByIntervalData : ReportData
    {
        public ReportInterval ReportInterval { get; set; }
        public Dictionary<int, ProductMixInterval> Intervals { get; set; }

        public ProductMixByIntervalData()
        {
            Intervals = new Dictionary<int, ProductMixInterval>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // non-standard types get serialized more manually than most
            ReportInterval = (ReportInterval)reader.ReadInt16();

            // Entries are rebuilt with Add, so a repeated key in the stream throws
            // ArgumentException. A negative count fails when sizing the dictionary.
            var dictionaryCount = reader.ReadInt32();
            Intervals = new Dictionary<int, ProductMixInterval>(dictionaryCount);
            for (var dictionaryIndex = 0; dictionaryIndex < dictionaryCount; ++dictionaryIndex)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<ProductMixInterval>();
                Intervals.Add(key, value);
            }
        }

        /// <summary>
        /// The interval kind is cast to short before writing, so its value must fit in 16 bits to
        /// come back unchanged.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // non-standard types get serialized more manually than most
            writer.WriteInt16((short)ReportInterval);

            writer.WriteInt32(Intervals.Count);
            // Dictionary order is not fixed, but each pair carries its key, so Read restores the
            // same mapping whatever the order.
            foreach (var aKey in Intervals)
            {
                var key = aKey.Key;
                writer.WriteInt32(key);
                var value = aKey.Value;
                writer.WriteObject(value);
            }
        }
    }
}
