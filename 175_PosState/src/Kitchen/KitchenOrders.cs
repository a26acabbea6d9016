/*
 * Holds kitchen orders in a thread-safe dictionary keyed by Id, filled from a list or from binary
 * or XML data, and written back as a count followed by key/order pairs or as XML items.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.State.Interfaces;

namespace Pos.State.Kitchen
{
	public class KitchenOrders : ConcurrentDictionary<int, KitchenOrder>, ISerialize, IXmlSerialize
	{
		public KitchenOrders()
		{
		}

		public KitchenOrders(List<KitchenOrder> kitchenOrders)
		{
			foreach (var kitchenOrder in kitchenOrders)
			{
				// TryAdd skips an order whose Id is already present, so the first order in the
				// list with a given Id is the one kept.
				TryAdd(kitchenOrder.Id, kitchenOrder);
			}
		}

        #region Serialization

        void ISerialize.Read(IReader reader)
		{
			var count = reader.ReadInt32();
			for (var i = 0; i < count; i++)
			{
				var key = reader.ReadInt32();
				var value = reader.ReadObject<KitchenOrder>();
				// The key comes from the stream, not from the order's Id, and TryAdd drops
				// repeated keys without raising an error.
				TryAdd(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			// Count and entries come from one snapshot, so concurrent changes cannot make the count
			// differ from the entries written.
			var snapshot = ToArray();
			writer.WriteInt32(snapshot.Length);
			foreach (var item in snapshot)
			{
				var key = item.Key;
				writer.WriteInt32(key);
				var value = item.Value;
				writer.WriteObject(value);
			}
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectDictionaryItems("KitchenOrder", k => k.Id, this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems("KitchenOrder", this);
		}

		#endregion
	}
}
