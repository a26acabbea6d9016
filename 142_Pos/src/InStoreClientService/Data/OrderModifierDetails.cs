/*
 * A list of OrderModifierDetail, stored on the wire as an Int32 count followed by each modifier,
 * in list order.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.InStoreClientService.Data
{
    [XmlSerializeIgnore]
    public class OrderModifierDetails : List<OrderModifierDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            Int32 count = reader.ReadInt32();
            // Capacity is preset from the count. Zero reads nothing. Negative values, or values
            // below the current Count, make the setter throw. New items are appended after any
            // already present.
            Capacity = count;

            for (Int32 i = 0; i < count; i++)
            {
                OrderModifierDetail orderModifierDetail = reader.ReadObject<OrderModifierDetail>();
                Add(orderModifierDetail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (OrderModifierDetail orderModifierDetail in this)
            {
                writer.WriteObject(orderModifierDetail);
            }
        }
    }
}
