/*
 * Holds one modifier group item: the item id it points to, its position, its price, its price
 * method and the colours and style of its button. Write emits the base fields and then these
 * fields in declaration order, and Read restores them in the same order. The enum fields are
 * stored at fixed widths, so their values must fit those widths to come back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One item of a modifier group, with its button look and price.
	/// </summary>
	[DataContract]
	public class ModifierGroupItem : KeyedSettingsObject
	{
		private Color _backgroundColor;
		private ButtonStyle _buttonStyle;
		/// <summary>
		/// Item id of the item this entry stands for, stored as a full 32-bit value.
		/// </summary>
		private int _itemId;
		private short _position;
		private decimal _price;
		private ModifierPriceMethod _priceMethod;
		private Color _textColor;

		[DataMember]
		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set { SetProperty(ref _backgroundColor, value); }
		}

		[DataMember]
		public ButtonStyle ButtonStyle
		{
			get { return _buttonStyle; }
			set { SetProperty(ref _buttonStyle, value); }
		}

		[DataMember]
		public int ItemId
		{
			get { return _itemId; }
			set { SetProperty(ref _itemId, value); }
		}

		[DataMember]
		public short Position
		{
			get { return _position; }
			set { SetProperty(ref _position, value); }
		}

		[DataMember]
		public decimal Price
		{
			get { return _price; }
			set { SetProperty(ref _price, value); }
		}

		[DataMember]
		public ModifierPriceMethod PriceMethod
		{
			get { return _priceMethod; }
			set { SetProperty(ref _priceMethod, value); }
		}

		[DataMember]
		public Color TextColor
		{
			get { return _textColor; }
			set { SetProperty(ref _textColor, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The colours are written as nullable objects, so an unset colour round-trips as null.
			_backgroundColor = reader.ReadObjectNull<Color>();
			// ButtonStyle travels as a single unsigned byte, so only values 0–255 survive the cast
			// back; Read casts the byte without checking it.
			_buttonStyle = (ButtonStyle)reader.ReadByte();
			_itemId = reader.ReadInt32();
			_position = reader.ReadInt16();
			_price = reader.ReadDecimal();
			// PriceMethod travels as a signed byte, so its values must lie within -128..127 to
			// round-trip.
			_priceMethod = (ModifierPriceMethod)reader.ReadSByte();
			_textColor = reader.ReadObjectNull<Color>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectNull(_backgroundColor);
			writer.WriteByte((byte)_buttonStyle);
			writer.WriteInt32(_itemId);
			writer.WriteInt16(_position);
			writer.WriteDecimal(_price);
			writer.WriteSByte((sbyte)_priceMethod);
			writer.WriteObjectNull(_textColor);
		}
	}
}
