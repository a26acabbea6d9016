/*
 * Holds one menu entry: the item id it points to, an optional image and price, a description, the
 * item options and modifier groups, and how price and modifiers are applied. Read and Write carry
 * these after the base named fields, in the same alphabetical order on both sides.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A menu entry for an item, with its options and modifier groups.
	/// </summary>
	[DataContract]
	public class MenuItem : NamedSettingsObject
	{
		private string _description;
		/// <summary>
		/// Optional, carried by the Int32Null pair, so an entry without an image reads back as
		/// null.
		/// </summary>
		private int? _imageId;
		/// <summary>
		/// Required and written as a plain Int32. A new instance points at item 0 until it is set.
		/// </summary>
		private int _itemId;
		private List<MenuItemOption> _itemOptions = new List<MenuItemOption>();
		private List<MenuItemModifierGroup> _modifierGroups = new List<MenuItemModifierGroup>();
		private MenuItemModifierMethod _modifierMethod;
		/// <summary>
		/// A nullable decimal, so the entry may carry no price of its own. How that combines with
		/// PriceMethod is not decided here.
		/// </summary>
		private decimal? _price;
		private MenuItemPriceMethod _priceMethod;

		[DataMember]
		public string Description
		{
			get { return _description; }
			set { SetProperty(ref _description, value); }
		}

		[DataMember]
		public int? ImageId
		{
			get { return _imageId; }
			set { SetProperty(ref _imageId, value); }
		}

		[DataMember]
		public int ItemId
		{
			get { return _itemId; }
			set { SetProperty(ref _itemId, value); }
		}

		[DataMember]
		public List<MenuItemOption> ItemOptions
		{
			get { return _itemOptions; }
			set { SetProperty(ref _itemOptions, value); }
		}

		[DataMember]
		public List<MenuItemModifierGroup> ModifierGroups
		{
			get { return _modifierGroups; }
			set { SetProperty(ref _modifierGroups, value); }
		}

		[DataMember]
		public MenuItemModifierMethod ModifierMethod
		{
			get { return _modifierMethod; }
			set { SetProperty(ref _modifierMethod, value); }
		}

		[DataMember]
		public decimal? Price
		{
			get { return _price; }
			set { SetProperty(ref _price, value); }
		}

		[DataMember]
		public MenuItemPriceMethod PriceMethod
		{
			get { return _priceMethod; }
			set { SetProperty(ref _priceMethod, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_description = reader.ReadStringNull();
			_imageId = reader.ReadInt32Null();
			_itemId = reader.ReadInt32();
			// Both lists start empty on a new instance and are replaced by the read lists, in the
			// same place as WriteObjectList in Write.
			_itemOptions = reader.ReadObjectList<MenuItemOption>();
			_modifierGroups = reader.ReadObjectList<MenuItemModifierGroup>();
			_modifierMethod = (MenuItemModifierMethod)reader.ReadByte();
			_price = reader.ReadDecimalNull();
			// ModifierMethod and PriceMethod each travel as one byte and are cast back without
			// checking, so their values must fit in 0 to 255.
			_priceMethod = (MenuItemPriceMethod)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_description);
			writer.WriteInt32Null(_imageId);
			writer.WriteInt32(_itemId);
			writer.WriteObjectList(_itemOptions);
			writer.WriteObjectList(_modifierGroups);
			writer.WriteByte((byte)_modifierMethod);
			writer.WriteDecimalNull(_price);
			writer.WriteByte((byte)_priceMethod);
		}
	}
}
