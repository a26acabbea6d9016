/*
 * One item group of a product mix: its name plus an int-keyed dictionary of item rows. Write puts
 * the name, then the entry count, then each key followed by its row. Read mirrors that into a
 * freshly sized dictionary.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ProductMixItemGroup : ISerialize
    {
        public string ItemGroupName { get; set; }

        public Dictionary<int, ProductMixByItemGroupDetail> Details { get; set; }

        public ProductMixItemGroup()
        {
            Details = new Dictionary<int, ProductMixByItemGroupDetail>();
        }

        void ISerialize.Read(IReader reader)
        {
            ItemGroupName = reader.ReadString();

            // A count of 3 means three key-and-row pairs follow. A repeated key makes Add throw
            // ArgumentException, and a negative count fails when sizing the dictionary.
            var dictionaryCount = reader.ReadInt32();
            Details = new Dictionary<int, ProductMixByItemGroupDetail>(dictionaryCount);
            for (var dictionaryIndex = 0; dictionaryIndex < dictionaryCount; ++dictionaryIndex)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<ProductMixByItemGroupDetail>();
                Details.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(ItemGroupName);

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
