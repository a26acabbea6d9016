/*
 * Describes a shift break type: whether a minimum length is enforced, the minimum in minutes, and
 * whether the break is paid. These fields are stored after those of SettingsObjectBase. The list
 * type writes a count and then each entry, and BreakOptions holds one such list.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class ShiftBreakType : SettingsObjectBase
	{
		[XmlSerializeDefault("false")]
public bool EnforceMinimum { get; set; }
		[XmlSerializeDefault("0")]
public byte MinimumMinutes { get; set; }
		[XmlSerializeDefault("false")]
public bool Paid { get; set; }

		protected override void Read(IReader reader)
		{
			// Base fields come first so the stream order matches Write, and the three fields
			// follow as Boolean, Byte, Boolean.
			base.Read(reader);
			EnforceMinimum = reader.ReadBoolean();
			// Stored as a byte, so the minimum runs from 0 to 255 minutes.
			MinimumMinutes = reader.ReadByte();
			Paid = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(EnforceMinimum);
			writer.WriteByte(MinimumMinutes);
			writer.WriteBoolean(Paid);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			// The fixed defaults of false, 0 and false match the XmlSerializeDefault attributes
			// and the defaults that Write passes.
			EnforceMinimum = reader.ReadBoolean("EnforceMinimum", false);
			MinimumMinutes = reader.ReadByte("MinimumMinutes", 0);
			Paid = reader.ReadBoolean("Paid", false);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean("EnforceMinimum", EnforceMinimum, false);
			writer.WriteByte("MinimumMinutes", MinimumMinutes, 0);
			writer.WriteBoolean("Paid", Paid, false);
		}
	};

	[Serializable]
	public class ShiftBreakTypes : List<ShiftBreakType>, ISerialize, IXmlSerialize
	{
		#region Settings File Methods
		void ISerialize.Read(IReader reader)
		{
			Int32 itemCount = reader.ReadInt32();
			Capacity = itemCount;

			for (int index = 0; index < itemCount; ++index)
			{
				ShiftBreakType item = reader.ReadObject<ShiftBreakType>();
				base.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (ShiftBreakType item in this)
				writer.WriteObject(item);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems<ShiftBreakType>("ShiftBreakType", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems<ShiftBreakType>("ShiftBreakType", this);
		}
		#endregion
	}
}
