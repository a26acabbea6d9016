/*
 * Holds an order's surcharge taxes as a list that can be copied and saved in binary as a count
 * followed by each item, or in XML as OrderSurchargeTax items.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos.State.Ordering
{
    public class OrderSurchargeTaxes : List<OrderSurchargeTax>, ISerialize, IXmlSerialize
    {
        public OrderSurchargeTaxes Clone()
        {
            // The copy is made entirely by BinarySerializer.Clone.
            return BinarySerializer.Clone(this);
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var r = reader.ReadObject<OrderSurchargeTax>();
                Add(r);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Writing the count first lets Read presize the list and know how many objects follow:
            // 3 taxes give 3, then three objects.
            writer.WriteInt32(Count);
            foreach (var r in this)
            {
                writer.WriteObject(r);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("OrderSurchargeTax", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("OrderSurchargeTax", this);
        }
    }
}
