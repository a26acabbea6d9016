/*
 * Persists a list of KitchenOrderItem as a count followed by each item in list order.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.State.Kitchen
{
	public class KitchenOrderItemList : List<KitchenOrderItem>, ISerialize
	{
		/// <summary>
		/// Reads the count, presizes Capacity to it, then appends that many items.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			int numItems = reader.ReadInt32();
			Capacity = numItems;
			for (int i = 0; i < numItems; i++)
			{
				KitchenOrderItem order = reader.ReadObject<KitchenOrderItem>();
				Add(order);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var kitchenOrderInfo in this)
			{
				writer.WriteObject(kitchenOrderInfo);
			}
		}
	}
}
