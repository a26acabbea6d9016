/*
 * Holds a list of deferred modifiers and a dictionary of such lists keyed by order item id. In
 * binary, both write a count followed by each entry. The dictionary's XML form also carries a
 * state version, and on read that version selects one of two layouts.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
	public class DeferredModifiers : List<DeferredModifier>, ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Deep-copies the list, then gives each copy a fresh Id from the caller's counter,
		/// advancing it once per item. For example, with the counter at 10 and three items, the ids
		/// become 10, 11 and 12, and the counter ends at 13.
		/// </summary>
		public DeferredModifiers Clone(ref int nextOrderItemId)
		{
			var clone = BinarySerializer.Clone(this);

			foreach (var item in clone)
			{
				item.Id = nextOrderItemId++;
			}

			return clone;
		}

		public void Read(IReader reader)
		{
			var c = reader.ReadInt32();
			// Capacity is set to the stored count before items are added. Items are appended to
			// whatever the list already holds.
			Capacity = c;

			for (var i = 0; i < c; i++)
			{
				var item = reader.ReadObject<DeferredModifier>();
				Add(item);
			}
		}

		public void Write(IWriter writer)
		{
			writer.WriteInt32(Count);

			foreach (var i in this)
				writer.WriteObject(i);
		}

		public void Read(IXmlReader reader)
		{
			reader.ReadObjectListItems("DeferredModifier", this);
		}

		public void Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems("DeferredModifier", this);
		}

		#region Explicit Interface Methods
		void ISerialize.Read(IReader reader)
		{
			Read(reader);
		}

		void ISerialize.Write(IWriter writer)
		{
			Write(writer);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			Read(reader);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			Write(writer);
		}

		#endregion
	}

	[XmlSerializeKey("ModifierGroupId")]
	public class DeferredModifiersByOrderItem : Dictionary<int, DeferredModifiers>, ISerialize, IXmlSerialize
	{
		private void ReadXml(IXmlReader reader)
		{
			var stateVersion = reader.ReadDecimal("StateVersion", 0.0m);

			// Because && binds tighter than ||, the keyed layout is used for 35.0030 and above, or
			// for 34.13 up to but not including 35.0010. Each key comes from the first modifier's
			// OrderItemId, and an empty list gets key 0. A missing version reads as 0 and falls
			// through to the older layout.
			if (stateVersion >= 35.0030m ||
			    stateVersion >= 34.13m &&
			    stateVersion < 35.0010m)
			{
				reader.ReadObjectDictionaryItems("DeferredModifiers", i => i.FirstOrDefault()?.OrderItemId ?? 0, this);
				return;
			}

			//Backwards compatible with 3.4.x
			var count = reader.ReadInt32("Count", 0);
			for (var i = 0; i < count; ++i)
			{
				var key = reader.ReadInt32("OrderItemId", 0);
				var value = reader.ReadObject<DeferredModifiers>("DeferredModifiers", null);
				// Dictionary.Add throws if two entries carry the same OrderItemId.
				Add(key, value);
			}
		}

		private void WriteXml(IXmlWriter writer)
		{
			// Writing always stamps 50.0160, which lies in the first range above, so anything
			// written here is read back through the keyed layout.
			writer.WriteDecimal("StateVersion", 50.0160m);
			writer.WriteObjectDictionaryItems("DeferredModifiers", this);
		}

		public void Read(IReader reader)
		{
			var count = reader.ReadInt32();
			for (var i = 0; i < count; ++i)
			{
				// The binary form carries no version and is simply key/value pairs in the order
				// Write produced them.
				int key = reader.ReadInt32();
				DeferredModifiers value = reader.ReadObject<DeferredModifiers>();
				Add(key, value);
			}
		}

		public void Write(IWriter writer)
		{
			writer.WriteInt32(Count);

			foreach (var kvp in this)
			{
				var key = kvp.Key;
				writer.WriteInt32(key);

				var value = kvp.Value;
				writer.WriteObject(value);
			}
		}

		#region Explicit Interface Methods
		void ISerialize.Read(IReader reader)
		{
			Read(reader);
		}

		void ISerialize.Write(IWriter writer)
		{
			Write(writer);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			ReadXml(reader);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			WriteXml(writer);
		}
		#endregion
	}
}
