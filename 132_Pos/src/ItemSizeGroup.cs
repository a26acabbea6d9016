/*
 * A SettingsObjectBase that owns a list of ItemSize objects. The binary form writes the base
 * fields, then an Int32 count and each ItemSize. The XML form wraps the items in an "ItemSizes"
 * element with "ItemSize" children.
 */
using Syrator.Foundation;
using System.Collections.Generic;
namespace Pos
{
	[System.Serializable]
	public class ItemSizeGroup : SettingsObjectBase
	{
		public List<ItemSize> ItemSizes { get; set; } = new List<ItemSize>();

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			int count = reader.ReadInt32();
			// Replaces the list instead of appending to it, so any items present before the read
			// are dropped.
			ItemSizes = new List<ItemSize>(count);
			for (int i = 0; i < count; i++)
			{
				ItemSize item = reader.ReadObject<ItemSize>();
				ItemSizes.Add(item);
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(ItemSizes.Count);
			foreach (ItemSize itemSize in ItemSizes)
			{
				writer.WriteObject(itemSize);
			}
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			// The current list is passed to the reader as its fallback.
			ItemSizes = reader.ReadObjectList<List<ItemSize>, ItemSize>("ItemSizes", "ItemSize", ItemSizes, XmlReadListOptions.None);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList("ItemSizes", "ItemSize", ItemSizes);
		}
	}
}
