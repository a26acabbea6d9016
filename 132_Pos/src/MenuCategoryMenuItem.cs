/*
 * Links a menu category to a menu item by id, with a short position. Each link is saved as three
 * fixed fields in binary or as three named XML elements, and a list type stores the links as a
 * count followed by each entry.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class MenuCategoryMenuItem : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
public int Id { get; set; }
public int MenuItemId { get; set; }
public short Position { get; set; }

void ISerialize.Read(IReader reader)
{
// Read as Int32, Int32, Int16 in this order, and Write must keep the same order and widths.
Id = reader.ReadInt32();
MenuItemId = reader.ReadInt32();
Position = reader.ReadInt16();
}

void ISerialize.Write(IWriter writer)
{
writer.WriteInt32(Id);
writer.WriteInt32(MenuItemId);
writer.WriteInt16(Position);
}

void IXmlSerialize.Read(IXmlReader reader)
{
// The current values are passed as the defaults.
Id = reader.ReadInt32("Id", this.Id);
MenuItemId = reader.ReadInt32("MenuItemId", this.MenuItemId);
Position = reader.ReadInt16("Position", this.Position);
}

void IXmlSerialize.Write(IXmlWriter writer)
{
writer.WriteInt32("Id", Id);
writer.WriteInt32("MenuItemId", MenuItemId);
writer.WriteInt16("Position", Position);
}

	};

	[Serializable]
	public class MenuCategoryMenuItems : List<MenuCategoryMenuItem>, ISerialize, IXmlSerialize
	{
		#region Settings File Methods
		void ISerialize.Read(IReader reader)
		{
			Int32 itemCount = reader.ReadInt32();
			Capacity = itemCount;

			for (int index = 0; index < itemCount; ++index)
			{
				MenuCategoryMenuItem item = reader.ReadObject<MenuCategoryMenuItem>();
				base.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (MenuCategoryMenuItem item in this)
				writer.WriteObject(item);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// This call uses the overload without an XmlReadListOptions argument, unlike the GL
			// export lists.
			reader.ReadObjectListItems<MenuCategoryMenuItem>("MenuCategoryMenuItem", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems<MenuCategoryMenuItem>("MenuCategoryMenuItem", this);
		}
		#endregion
	}
}
