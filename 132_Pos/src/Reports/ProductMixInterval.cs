/*
 * One named time interval of a product mix, with start and end times and an int-keyed dictionary
 * of item rows. It writes the name and times, then the row count, then each key with its row. Read
 * takes them back in that order into a new dictionary.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ProductMixInterval : ISerialize
    {
        public string Name { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        /// <summary>
        /// Keys come from whoever fills the dictionary. The serialized form keeps them, so lookups
        /// by key work the same after a round trip.
        /// </summary>
        public Dictionary<int, ProductMixIntervalDetail> Details { get; set; }

        public ProductMixInterval()
        {
            Details = new Dictionary<int, ProductMixIntervalDetail>();
        }

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            StartTime = reader.ReadDateTime();
            EndTime = reader.ReadDateTime();

            var dictionaryCount = reader.ReadInt32();
            Details = new Dictionary<int, ProductMixIntervalDetail>(dictionaryCount);
            for (var dictionaryIndex = 0; dictionaryIndex < dictionaryCount; ++dictionaryIndex)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<ProductMixIntervalDetail>();
                Details.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteDateTime(StartTime);
            writer.WriteDateTime(EndTime);

            writer.WriteInt32(Details.Count);
            foreach (var aKey in Details)
            {
                var key = aKey.Key;
                writer.WriteInt32(key);
                var value = aKey.Value;
                writer.WriteObject(value);
            }
        }
    }
}
