/*
 * Links a menu to a menu category by id, with a short position. Each link is saved as Int32,
 * Int32, Int16 in binary or as three named XML elements. The list type writes a count and then
 * each link, and reads back that many.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class MenuMenuCategory : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
public int Id { get; set; }
public int MenuCategoryId { get; set; }
public short Position { get; set; }

void ISerialize.Read(IReader reader)
{
Id = reader.ReadInt32();
MenuCategoryId = reader.ReadInt32();
Position = reader.ReadInt16();
}

void ISerialize.Write(IWriter writer)
{
// This is the order Read expects, because the binary stream holds no field names.
writer.WriteInt32(Id);
writer.WriteInt32(MenuCategoryId);
writer.WriteInt16(Position);
}

void IXmlSerialize.Read(IXmlReader reader)
{
Id = reader.ReadInt32("Id", this.Id);
MenuCategoryId = reader.ReadInt32("MenuCategoryId", this.MenuCategoryId);
Position = reader.ReadInt16("Position", this.Position);
}

void IXmlSerialize.Write(IXmlWriter writer)
{
writer.WriteInt32("Id", Id);
writer.WriteInt32("MenuCategoryId", MenuCategoryId);
writer.WriteInt16("Position", Position);
}

	};

	[Serializable]
	public class MenuMenuCategories : List<MenuMenuCategory>, ISerialize, IXmlSerialize
	{
		#region Settings File Methods
		void ISerialize.Read(IReader reader)
		{
			// Items are appended after Capacity is set, and the setter throws if the count is
			// below the current Count, so the list is expected to start empty.
			Int32 itemCount = reader.ReadInt32();
			Capacity = itemCount;

			for (int index = 0; index < itemCount; ++index)
			{
				MenuMenuCategory item = reader.ReadObject<MenuMenuCategory>();
				base.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (MenuMenuCategory item in this)
				writer.WriteObject(item);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems<MenuMenuCategory>("MenuMenuCategory", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems<MenuMenuCategory>("MenuMenuCategory", this);
		}
		#endregion
	}
}
