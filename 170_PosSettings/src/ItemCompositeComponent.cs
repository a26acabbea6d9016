/*
 * Describes one component of a composite item: an optional item group, a name, a price override
 * flag with an optional price, a roll-up flag, and lists of offered items and panels. The items
 * and panels are ItemCompositeComponentItem and ItemCompositeComponentPanel objects. They are
 * written and read as nested lists inside this object's own Write and Read, so storing a component
 * also stores its children.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A component of a composite item (a combo's side, drink...), with the items and panels it offers.
	/// </summary>
	[DataContract]
	public class ItemCompositeComponent : KeyedSettingsObject
	{
		int? _itemGroupId;
		string _name;
		bool _overridePrice;
		/// <summary>
		/// Nullable and kept separately from _overridePrice, so a price value and the override flag
		/// are each stored as they are set, independently of one another.
		/// </summary>
		decimal? _price;
		bool _rollupPrice;
		List<ItemCompositeComponentItem> _items;
		List<ItemCompositeComponentPanel> _panels;

		[DataMember]
		public int? ItemGroupId
		{
			get { return _itemGroupId; }
			set { SetProperty(ref _itemGroupId, value); }
		}

		[DataMember]
		public string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, value); }
		}

		[DataMember]
		public bool OverridePrice
		{
			get { return _overridePrice; }
			set { SetProperty(ref _overridePrice, value); }
		}

		[DataMember]
		public decimal? Price
		{
			get { return _price; }
			set { SetProperty(ref _price, value); }
		}

		[DataMember]
		public bool RollupPrice
		{
			get { return _rollupPrice; }
			set { SetProperty(ref _rollupPrice, value); }
		}

		[DataMember]
		public List<ItemCompositeComponentItem> Items
		{
			get { return _items; }
			set { SetProperty(ref _items, value); }
		}

		[DataMember]
		public List<ItemCompositeComponentPanel> Panels
		{
			get { return _panels; }
			set { SetProperty(ref _panels, value); }
		}

		/// <summary>
		/// Creates both lists here, so a new component has empty item and panel lists before any
		/// setter or Read replaces them.
		/// </summary>
		public ItemCompositeComponent()
		{
			_items = new List<ItemCompositeComponentItem>();
			_panels = new List<ItemCompositeComponentPanel>();
		}

		protected override void Read(IReader reader)
		{
			// The sequence matches Write: a nullable int, a string, a boolean, a nullable decimal,
			// a boolean, then the item list and the panel list.
			base.Read(reader);
			_itemGroupId = reader.ReadInt32Null();
			_name = reader.ReadStringNull();
			_overridePrice = reader.ReadBoolean();
			_price = reader.ReadDecimalNull();
			_rollupPrice = reader.ReadBoolean();
			// The two lists are read after all the scalar fields, the same place Write puts them,
			// and each replaces the list made by the constructor.
			_items = reader.ReadObjectList<ItemCompositeComponentItem>();
			_panels = reader.ReadObjectList<ItemCompositeComponentPanel>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32Null(_itemGroupId);
			writer.WriteStringNull(_name);
			writer.WriteBoolean(_overridePrice);
			writer.WriteDecimalNull(_price);
			writer.WriteBoolean(_rollupPrice);
			writer.WriteObjectList(_items);
			writer.WriteObjectList(_panels);
		}
	}
}
