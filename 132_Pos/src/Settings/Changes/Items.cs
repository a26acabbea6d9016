using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// List of <see cref="Item"/>.
	/// </summary>
	[Serializable]
	[SerializeIgnore]
	[XmlSerializeIgnore]
	public class Items : List<Item>
	{
		public Items()
		{
		}

		public Items(int capacity)
			: base(capacity)
		{
		}

		/// <summary>
		/// Reads <see cref="Item"/>s from a serialization reader.
		/// </summary>
		internal void ReadItems(IReader reader)
		{
			// Binary form: a count, then each item with its own type prefix.
			var count = reader.ReadInt32();

			// ReSharper disable once RedundantAssignment
			this.Capacity = count;

			for (int i = 0; i < count; i++)
			{
				var item = Item.ReadItem(reader);

				this.Add(item);
			}
		}

		/// <summary>
		/// Reads <see cref="Item"/>s from a XML serialization reader.
		/// </summary>
		internal void ReadItems(IXmlReader reader)
		{
			// In XML the element name selects the type; any name other than the three fixed ones
			// becomes a TargetItem named after the element.
			reader.ReadChildren(i =>
				{
					Item item;

					switch (i)
					{
						case "DeleteItem":
							item = reader.ReadObject<DeleteItem>();
							break;

						case "EditItem":
							item = reader.ReadObject<EditItem>();
							break;

						case "NewItem":
							item = reader.ReadObject<NewItem>();
							break;

						// A target named "DeleteItem", "EditItem" or "NewItem" would be read back
						// as that kind instead, so those names cannot round-trip as targets.
						default:
							var target = reader.ReadObject<TargetItem>();
							target.Name = i;
							item = target;
							break;
					}

					this.Add(item);
				});
		}

		/// <summary>
		/// Writes <see cref="Item"/>s to a serialization writer.
		/// </summary>
		internal void WriteItems(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (var item in this)
			{
				Item.WriteItem(writer, item);
			}
		}

		/// <summary>
		/// Writes <see cref="Item"/>s to a XML serialization writer.
		/// </summary>
		internal void WriteItems(IXmlWriter writer)
		{
			// No count is written in XML; the child elements alone define the list.
			foreach (var item in this)
			{
				string name;

				switch (item.Type)
				{
					case ItemType.Delete:
						name = "DeleteItem";
						break;

					case ItemType.Edit:
						name = "EditItem";
						break;

					case ItemType.New:
						name = "NewItem";
						break;

					case ItemType.Target:
						// The target's own name becomes the element name, so it must be a valid
						// XML element name.
						name = ((TargetItem)item).Name;
						break;

					default:
						throw new NotSupportedException();
				}

				writer.WriteObject(name, item);
			}
		}
	}
}
