/*
 * A list of OrderItemDetail that serializes as an Int32 count followed by each item. Read uses
 * that count to know how many items to pull.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.InStoreClientService.Data
{
    [XmlSerializeIgnore]
    public class OrderItemDetails : List<OrderItemDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // Capacity is sized to the count before items are added. A count of 0 reads nothing. A
            // negative count, or one smaller than the items already in the list, makes the
            // Capacity setter throw.
            Int32 count = reader.ReadInt32();
            Capacity = count;

            for (Int32 i = 0; i < count; i++)
            {
                OrderItemDetail orderItemDetail = reader.ReadObject<OrderItemDetail>();
                Add(orderItemDetail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (OrderItemDetail orderItemDetail in this)
            {
                writer.WriteObject(orderItemDetail);
            }
        }
    }
}
