/*
 * Links a menu item to a modifier group by id, with a short position. Each link goes to binary as
 * Int32, Int32, Int16 or to three XML elements, and the list type stores a count followed by each
 * entry.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class MenuItemModifierGroup : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
public int Id { get; set; }
public int ModifierGroupId { get; set; }
public short Position { get; set; }

void ISerialize.Read(IReader reader)
{
Id = reader.ReadInt32();
ModifierGroupId = reader.ReadInt32();
// Position is 16 bits wide, so on both paths its values run from -32768 to 32767.
Position = reader.ReadInt16();
}

void ISerialize.Write(IWriter writer)
{
writer.WriteInt32(Id);
writer.WriteInt32(ModifierGroupId);
writer.WriteInt16(Position);
}

void IXmlSerialize.Read(IXmlReader reader)
{
Id = reader.ReadInt32("Id", this.Id);
ModifierGroupId = reader.ReadInt32("ModifierGroupId", this.ModifierGroupId);
// ReadInt16 matches the Int16 write, and each read takes the current property value as its
// default.
Position = reader.ReadInt16("Position", this.Position);
}

void IXmlSerialize.Write(IXmlWriter writer)
{
writer.WriteInt32("Id", Id);
writer.WriteInt32("ModifierGroupId", ModifierGroupId);
writer.WriteInt16("Position", Position);
}

	};

	[Serializable]
	public class MenuItemModifierGroups : List<MenuItemModifierGroup>, ISerialize, IXmlSerialize
	{
		#region Settings File Methods
		void ISerialize.Read(IReader reader)
		{
			Int32 itemCount = reader.ReadInt32();
			// Capacity is sized from the stored count before items are appended, which expects an
			// empty list and a non-negative count.
			Capacity = itemCount;

			for (int index = 0; index < itemCount; ++index)
			{
				MenuItemModifierGroup item = reader.ReadObject<MenuItemModifierGroup>();
				base.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (MenuItemModifierGroup item in this)
				writer.WriteObject(item);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems<MenuItemModifierGroup>("MenuItemModifierGroup", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems<MenuItemModifierGroup>("MenuItemModifierGroup", this);
		}
		#endregion
	}
}
