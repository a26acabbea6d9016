/*
 * Holds an Id paired with a SKU string, and a list of them. In binary, a pair is written as fields
 * in fixed Id-then-Sku order; in XML, as named elements. The list's binary form is its count
 * followed by each item, and its XML form passes "Sku" as the name for every item.
 */
using System.Collections.Generic;

using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    public class ItemSku : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public int Id { get; set; }

        public string Sku { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();

            // Uses ReadString to match the WriteString call in Write, so the two must stay paired.
            Sku = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);

            writer.WriteString(Sku);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);

            Sku = reader.ReadString("Sku", Sku);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);

            writer.WriteString("Sku", Sku);
        }
    }

    public class ItemSkus : List<ItemSku>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            // Reserves room for all items up front. Read adds to the existing contents instead of
            // replacing them.
            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                ItemSku item = reader.ReadObject<ItemSku>();

                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (ItemSku item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("Sku", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("Sku", this);
        }
    }
}
