/*
 * One brand in the product mix report: its name and an int-keyed dictionary of item details. Write
 * emits the name, then the detail count and each key/value pair, and Read takes them back in that
 * order into a new dictionary.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ProductMixBrand : ISerialize
    {
        public string Name { get; set; }
        public Dictionary<int, ProductMixByBrandDetail> Details { get; set; }

        public ProductMixBrand()
        {
            // Details starts empty so Write can read its Count on an instance that was never
            // filled.
            Details = new Dictionary<int, ProductMixByBrandDetail>();
        }

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();

            var count = reader.ReadInt32();
            // Replacing Details drops anything added before Read, and duplicate keys in the stream
            // make Add throw.
            Details = new Dictionary<int, ProductMixByBrandDetail>(count);
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<ProductMixByBrandDetail>();
                Details.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);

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
