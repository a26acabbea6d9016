/*
 * Represents a modifier on a kitchen order item. A modifier can carry its own nested modifiers,
 * forming a tree that GetFullDescription flattens into text recursively. It persists in binary by
 * position and in XML by element name, and in XML its nested modifiers are keyed by Id.
 */
using System;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Pos.State.Interfaces;

namespace Pos.State.Kitchen
{
	public class KitchenOrderItemModifier : IKitchenOrderItemModifier, IModifier, ISerialize, IXmlSerialize
	{
		public string Description { get; set; }

		public int Id { get; set; }

		public int ItemId { get; set; }

        public int KitchenOrderId { get; set; }

		public int Level { get; set; }

		public int ModifierCodeId { get; set; }

        public KitchenOrderItemModifiers Modifiers { get; set; }

		/// <summary>
		/// The interface sees only the collection's values, meaning the nested modifiers without
		/// their keys.
		/// </summary>
		System.Collections.Generic.IEnumerable<IModifier> IModifier.Modifiers => Modifiers.Values;

		public int SortPriority { get; set; }

		public KitchenOrderItemModifier()
		{
            Modifiers = new KitchenOrderItemModifiers();
		}

		/// <summary>
		/// The description with those of the nested modifiers, for example "Burger (Cheese, Onion)".
		/// </summary>
		public string GetFullDescription()
		{
			// Recurses into each nested modifier, so deeper levels appear as parentheses inside
			// parentheses; a null or empty collection returns Description alone.
			return Modifiers == null || Modifiers.Count == 0 ? Description : $"{Description} ({string.Join(", ", System.Linq.Enumerable.Select(Modifiers.Values, m => m.GetFullDescription()))})";
		}

		public KitchenOrderItemModifier Clone()
		{
			return BinarySerializer.Clone(this);
		}

		void ISerialize.Read(IReader reader)
		{
			// Description uses the plain ReadString and WriteString here, not the Null variants
			// used by the item and order classes.
			Description = reader.ReadString();
			Id = reader.ReadInt32();
			ItemId = reader.ReadInt32();
            KitchenOrderId = reader.ReadInt32();
			Level = reader.ReadInt32();
			ModifierCodeId = reader.ReadInt32();
			SortPriority = reader.ReadInt32();
			
			Modifiers = reader.ReadObject<KitchenOrderItemModifiers>();
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			Description = reader.ReadString("Description", Description);
			Id = reader.ReadInt32("Id", Id);
			ItemId = reader.ReadInt32("ItemId", ItemId);
            KitchenOrderId = reader.ReadInt32("KitchenOrderId", KitchenOrderId);
			Level = reader.ReadInt32("Level", Level);
			ModifierCodeId = reader.ReadInt32("ModifierCodeId", ModifierCodeId);
			SortPriority = reader.ReadInt32("SortPriority", SortPriority);

			Func<KitchenOrderItemModifier, int> keySelector = k => k.Id;
			// Fills the existing Modifiers in place, keying each modifier read by its Id, from
			// elements named KitchenOrderItemModifier; the XML Write below uses the same name.
			reader.ReadObjectDictionaryItems(nameof(KitchenOrderItemModifier), keySelector, Modifiers);
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(Description);
			writer.WriteInt32(Id);
			writer.WriteInt32(ItemId);
            writer.WriteInt32(KitchenOrderId);
			writer.WriteInt32(Level);
			writer.WriteInt32(ModifierCodeId);
			writer.WriteInt32(SortPriority);

			writer.WriteObject(Modifiers);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString("Description", Description);
			writer.WriteInt32("Id", Id);
			writer.WriteInt32("ItemId", ItemId);
            writer.WriteInt32("KitchenOrderId", KitchenOrderId);
			writer.WriteInt32("Level", Level);
			writer.WriteInt32("ModifierCodeId", ModifierCodeId);
			writer.WriteInt32("SortPriority", SortPriority);

			writer.WriteObjectDictionaryItems(nameof(KitchenOrderItemModifier), Modifiers);
		}
	}
}
