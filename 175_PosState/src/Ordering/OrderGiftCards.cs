/*
 * Keeps an order's gift cards as a plain list and serializes them as a count followed by each
 * card, or in XML as OrderGiftCard elements.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Ordering
{
    public class OrderGiftCards : List<OrderGiftCard>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes the list from the stored count; a negative count, or a count below the
            // items already present, makes the Capacity setter throw.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var oi = reader.ReadObject<OrderGiftCard>();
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
            reader.ReadObjectListItems("OrderGiftCard", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<OrderGiftCard>("OrderGiftCard", this);
        }
    }
}
