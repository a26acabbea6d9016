/*
 * Holds one entry of a modifier group: the referenced item id, its position, its button colors and
 * style, how its price is chosen, and a fixed price. The defaults for the colors, style, price
 * method and price appear in four places: the attributes, the constructor, the XML read and the
 * XML write. The binary write also substitutes the default colors when they are null, so changing
 * a default means changing each of these. The list type stores a count followed by each entry.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class ModifierGroupItem : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		[XmlSerializeDefault("new ColorInfo(70, 130, 180)")]
public ColorInfo BackgroundColor { get; set; }
		[XmlSerializeDefault("ButtonStyleType.Gradient")]
public ButtonStyleType ButtonStyle { get; set; }
public int Id { get; set; }
public int ItemId { get; set; }
		[XmlSerializeDefault("ModifierPriceMethod.ItemPrice")]
public ModifierPriceMethod PriceMethod { get; set; }
public short Position { get; set; }
		[XmlSerializeDefault("0")]
public decimal Price { get; set; }
		[XmlSerializeDefault("new ColorInfo(255, 255, 255)")]
public ColorInfo TextColor { get; set; }

		// default constructor
		public ModifierGroupItem()
		{
// These are the same values as the XmlSerializeDefault attributes above.
BackgroundColor = new ColorInfo((byte)70, (byte)130, (byte)180);
ButtonStyle = ButtonStyleType.Gradient;
PriceMethod = ModifierPriceMethod.ItemPrice;
TextColor = new ColorInfo((byte)255, (byte)255, (byte)255);
}

void ISerialize.Read(IReader reader)
{
// Colors are read as nested objects. ButtonStyle is stored as Int16 and PriceMethod as SByte, so
// PriceMethod values must lie between -128 and 127 to read back unchanged.
BackgroundColor = reader.ReadObject<ColorInfo>();
ButtonStyle = (ButtonStyleType)reader.ReadInt16();
Id = reader.ReadInt32();
ItemId = reader.ReadInt32();
PriceMethod = (ModifierPriceMethod)reader.ReadSByte();
Position = reader.ReadInt16();
Price = reader.ReadDecimal();
TextColor = reader.ReadObject<ColorInfo>();
}

void ISerialize.Write(IWriter writer)
{
// A null color is written as its default rather than as a null object, so this method never puts a
// null color into the stream.
writer.WriteObject(this.BackgroundColor ?? new ColorInfo(70, 130, 180));
writer.WriteInt16((Int16)ButtonStyle);
writer.WriteInt32(Id);
writer.WriteInt32(ItemId);
writer.WriteSByte((SByte)PriceMethod);
writer.WriteInt16(Position);
writer.WriteDecimal(Price);
writer.WriteObject(this.TextColor ?? new ColorInfo(255, 255, 255));
}

void IXmlSerialize.Read(IXmlReader reader)
{
// Id, ItemId and Position default to their current values, but the colors, style, price method and
// price fall back to fixed defaults.
BackgroundColor = reader.ReadObject<ColorInfo>("BackgroundColor", new ColorInfo((byte)70, (byte)130, (byte)180));
ButtonStyle = reader.ReadEnum<ButtonStyleType>("ButtonStyle", ButtonStyleType.Gradient);
Id = reader.ReadInt32("Id", this.Id);
ItemId = reader.ReadInt32("ItemId", this.ItemId);
PriceMethod = reader.ReadEnum<ModifierPriceMethod>("PriceMethod", ModifierPriceMethod.ItemPrice);
Position = reader.ReadInt16("Position", this.Position);
Price = reader.ReadDecimal("Price", 0M);
TextColor = reader.ReadObject<ColorInfo>("TextColor", new ColorInfo((byte)255, (byte)255, (byte)255));
}

void IXmlSerialize.Write(IXmlWriter writer)
{
// Each write passes the same default that the read uses.
writer.WriteObject<ColorInfo>("BackgroundColor", BackgroundColor, new ColorInfo((byte)70, (byte)130, (byte)180));
writer.WriteEnum<ButtonStyleType>("ButtonStyle", ButtonStyle, ButtonStyleType.Gradient);
writer.WriteInt32("Id", Id);
writer.WriteInt32("ItemId", ItemId);
writer.WriteEnum<ModifierPriceMethod>("PriceMethod", PriceMethod, ModifierPriceMethod.ItemPrice);
writer.WriteInt16("Position", Position);
writer.WriteDecimal("Price", Price, 0M);
writer.WriteObject<ColorInfo>("TextColor", TextColor, new ColorInfo((byte)255, (byte)255, (byte)255));
}

	};

	[Serializable]
	public class ModifierGroupItems : List<ModifierGroupItem>, ISerialize, IXmlSerialize
	{
		#region Settings File Methods
		void ISerialize.Read(IReader reader)
		{
			Int32 itemCount = reader.ReadInt32();
			Capacity = itemCount;

			for (int index = 0; index < itemCount; ++index)
			{
				ModifierGroupItem item = reader.ReadObject<ModifierGroupItem>();
				base.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (ModifierGroupItem item in this)
				writer.WriteObject(item);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems<ModifierGroupItem>("ModifierGroupItem", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems<ModifierGroupItem>("ModifierGroupItem", this);
		}
		#endregion
	}
}
