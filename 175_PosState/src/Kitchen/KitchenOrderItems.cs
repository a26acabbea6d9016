/*
 * Keeps kitchen order items in a list, serialized either as a count followed by each item or as
 * XML list items.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Kitchen
{
	[XmlSerializeKey("Id")]
	public class KitchenOrderItems : List<KitchenOrderItem>, ISerialize, IXmlSerialize
	{
		public void AddItem(KitchenOrderItem value)
		{
			if (value == null)
			{
				return;
			}

			// Only the first item with a matching Id is removed, and the new item is then
			// appended, so a replaced item moves to the end of the list.
			var existingItem = Find(item => item.Id == value.Id);
			if (existingItem != null)
			{
				Remove(existingItem);
			}

			Add(value);
		}

		public KitchenOrderItem GetById(int id)
		{
			return Find(x => x.Id == id);
		}

		#region Serialization

		void ISerialize.Read(IReader reader)
		{
			var count = reader.ReadInt32();
			for (var i = 0; i < count; i++)
			{
				// Items are added directly here, so duplicate Ids in the stream are kept rather
				// than replaced as AddItem would.
				Add(reader.ReadObject<KitchenOrderItem>());
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var item in this)
			{
				writer.WriteObject(item);
			}
		}

		public void Read(IXmlReader reader)
		{
			reader.ReadObjectListItems("KitchenOrderItem", this);
		}

		public void Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems("KitchenOrderItem", this);
		}

		#endregion
	}
}
