/*
 * Per-item sales summaries: each SoldItemSummary carries an item id, name, price and its
 * SoldItemDetails list, and SoldItemSummaries keys those summaries by an int. Both serialize
 * fields, or a count plus key/value pairs, in a fixed order that Read mirrors.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class SoldItemSummary : ISerialize
    {
        public int ItemId { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public SoldItemDetails Details { get; set; }

        public SoldItemSummary()
        {
            // Details starts as an empty list so lines can be added right away and Write has an
            // object to emit.
            Details = new SoldItemDetails();
        }

        void ISerialize.Read(IReader reader)
        {
            ItemId = reader.ReadInt32();
            Name = reader.ReadString();
            Price = reader.ReadDecimal();
            // The nested list is read as one object, and that object brings its own count and
            // items.
            Details = reader.ReadObject<SoldItemDetails>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(ItemId);
            writer.WriteString(Name);
            writer.WriteDecimal(Price);
            writer.WriteObject(Details);
        }
    }

    [XmlSerializeIgnore]
    public class SoldItemSummaries : Dictionary<int, SoldItemSummary>, ISerialize
    {
        public SoldItemSummaries()
        { }

        public SoldItemSummaries(int count)
            : base(count)
        { }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Read adds to whatever the dictionary already holds, and a repeated key makes Add
            // throw an ArgumentException.
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<SoldItemSummary>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                var key = item.Key;
                // The dictionary key is written separately from the summary, so it is not tied to
                // the summary's ItemId by this code.
                writer.WriteInt32(key);
                var value = item.Value;
                writer.WriteObject(value);
            }
        }
    }
}
