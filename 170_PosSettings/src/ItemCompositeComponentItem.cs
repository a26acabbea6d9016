/*
 * Represents one item offered by a composite item's component: the item id, whether it is the
 * default choice, and a price override flag with an optional price. ItemCompositeComponent holds a
 * list of these and writes them inside its own data. Each one appends its four values after the
 * keyed base object's data.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// An item offered by a composite item's component.
	/// </summary>
	[DataContract]
	public class ItemCompositeComponentItem : KeyedSettingsObject
	{
		bool _isDefault;
		int _itemId;
		bool _overridePrice;
		decimal? _price;

		[DataMember]
		public bool IsDefault
		{
			get { return _isDefault; }
			set { SetProperty(ref _isDefault, value); }
		}

		[DataMember]
		public int ItemId
		{
			get { return _itemId; }
			set { SetProperty(ref _itemId, value); }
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

		public ItemCompositeComponentItem()
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The order is boolean, int, boolean, nullable decimal; the two booleans are told
			// apart only by position, so Read and Write must stay in step.
			_isDefault = reader.ReadBoolean();
			_itemId = reader.ReadInt32();
			_overridePrice = reader.ReadBoolean();
			_price = reader.ReadDecimalNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_isDefault);
			writer.WriteInt32(_itemId);
			writer.WriteBoolean(_overridePrice);
			writer.WriteDecimalNull(_price);
		}
	}
}
