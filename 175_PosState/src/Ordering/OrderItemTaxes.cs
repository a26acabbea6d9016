/*
 * Holds an item's taxes as a list, copied through BinarySerializer by Clone and serialized as a
 * count followed by each tax, or as OrderItemTax elements in XML.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos.State.Ordering
{
    public class OrderItemTaxes : List<OrderItemTax>, ISerialize, IXmlSerialize
    {
        public OrderItemTaxes Clone()
        {
            // This method just uses the binary serializer to do its magic.

            return BinarySerializer.Clone(this);
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes from the stored count; Read appends, so the Capacity setter throws if the
            // list already holds more items than the count.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var oi = reader.ReadObject<OrderItemTax>();
                Add(oi);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var oi in this)
            {
                writer.WriteObject(oi);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("OrderItemTax", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<OrderItemTax>("OrderItemTax", this);
        }
    }
}
