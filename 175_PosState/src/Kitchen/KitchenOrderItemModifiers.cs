/*
 * Stores kitchen order item modifiers keyed by Id, with lookup by id and two serialization forms:
 * binary, written as a count and then key/value pairs, and XML, which takes each key from the
 * modifier's Id.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Kitchen
{
	[XmlSerializeKey("Id")]
	public class KitchenOrderItemModifiers : Dictionary<int, KitchenOrderItemModifier>, ISerialize, IXmlSerialize
	{
		public void AddItem(KitchenOrderItemModifier value)
		{
			// Add throws if a modifier with the same Id is already present.
			Add(value.Id, value);
		}

		public KitchenOrderItemModifier GetById(int id)
		{
			KitchenOrderItemModifier item;
			// A missing id leaves item at its default value, which is returned instead of
			// throwing.
			TryGetValue(id, out item);

			return item;
		}

        #region Serialization

        void ISerialize.Read(IReader reader)
		{
			var count = reader.ReadInt32();
			for (var i = 0; i < count; i++)
			{
				var key = reader.ReadInt32();
				var value = reader.ReadObject<KitchenOrderItemModifier>();
				// The key read from the stream is used, not value.Id, and a repeated key throws.
				Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var item in this)
			{
				var key = item.Key;
				writer.WriteInt32(key);
				var value = item.Value;
				writer.WriteObject(value);
			}
		}

		public void Read(IXmlReader reader)
		{
			reader.ReadObjectDictionaryItems("KitchenOrderItemModifier", k => k.Id, this);
		}

		public void Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems("KitchenOrderItemModifier", this);
		}

		#endregion
	}
}
