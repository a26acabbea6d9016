/*
 * Base of every changeset item: it holds only the item's type and routes binary and XML
 * serialization into protected virtual Read and Write methods, which subclasses override, usually
 * calling base first so fields stack from base to derived. ReadItem and WriteItem frame an item
 * with a leading type byte, so a reader can pick the concrete class before reading its body.
 */
using System;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// A base item.
	/// </summary>
	[Serializable]
	[XmlSerializeIgnore]
	public abstract class Item : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// The type of the item.
		/// </summary>
		public ItemType Type { get { return _type; } }

		private readonly ItemType _type;

		internal Item(ItemType itemType)
		{
			_type = itemType;
		}

		/// <summary>
		/// Reads an item.
		/// </summary>
		internal static Item ReadItem(IReader reader)
		{
			// The type byte that WriteItem writes picks the class; any value outside the four
			// handled types throws NotSupportedException.
			var type = (ItemType)reader.ReadByte();
			switch (type)
			{
				case ItemType.Delete:
					return reader.ReadObject<DeleteItem>();

				case ItemType.Edit:
					return reader.ReadObject<EditItem>();

				case ItemType.New:
					return reader.ReadObject<NewItem>();

				case ItemType.Target:
					return reader.ReadObject<TargetItem>();
			}
			throw new NotSupportedException();
		}

		/// <summary>
		/// Writes an item.
		/// </summary>
		internal static void WriteItem(IWriter writer, Item item)
		{
			writer.WriteByte((byte)item.Type);
			writer.WriteObject(item);
		}

		void ISerialize.Read(IReader reader)
		{
			Read(reader);
		}

		void ISerialize.Write(IWriter writer)
		{
			Write(writer);
		}

		protected virtual void Read(IReader reader)
		{
		}

		protected virtual void Write(IWriter writer)
		{
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			Read(reader);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			Write(writer);
		}

		protected virtual void Read(IXmlReader reader)
		{
		}

		protected virtual void Write(IXmlWriter writer)
		{
		}
	}
}
