/*
 * Product mix report data that groups brands under int keys. After the ReportData base fields,
 * Write emits the brand count and each key with its ProductMixBrand. Read rebuilds a new
 * dictionary from that same sequence.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ProductMixByBrandData : ReportData
    {
        public Dictionary<int, ProductMixBrand> Brands { get; set; }

        public ProductMixByBrandData()
        {
            Brands = new Dictionary<int, ProductMixBrand>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            var count = reader.ReadInt32();
            // A fresh dictionary sized to the count replaces Brands, so no earlier entries survive
            // Read. A duplicate key throws from Add.
            Brands = new Dictionary<int, ProductMixBrand>(count);
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<ProductMixBrand>();
                Brands.Add(key, value);
            }
        }

        protected override void Write(IWriter writer)
        {
            // The base fields are written first, matching the base.Read call that opens Read.
            base.Write(writer);

            writer.WriteInt32(Brands.Count);
            foreach (var item in Brands)
            {
                var key = item.Key;
                writer.WriteInt32(key);
                var value = item.Value;
                writer.WriteObject(value);
            }
        }
    }
}
