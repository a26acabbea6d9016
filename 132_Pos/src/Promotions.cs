/*
 * Promotion settings and the combo pieces they hold are stored and loaded in two ways: as a
 * positional binary stream through IReader and IWriter, and as named XML elements through
 * IXmlReader and IXmlWriter. Every promotion override calls its base first, so base fields come
 * before its own. Each Read must consume fields in exactly the order the matching Write emits
 * them. XML reads give each element a fallback, and the writes pass that same fallback. The list
 * and dictionary types write a count followed by each element, and ItemRestrictedPromotion works
 * out which item ids a promotion discounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Syrator.Settings.Common;
using Newtonsoft.Json;

namespace Pos {
	/// <summary>
	/// Adds seat spanning, a pricing method, automatic application, an amount and the choice of
	/// free item to the item-restricted base. The XmlSerializeDefault values mirror the fallbacks
	/// used in the XML read and write below.
	/// </summary>
	[Serializable]
	public class BogoPromotion : ItemRestrictedPromotion, ISeatPromotion {
		[XmlSerializeDefault("false")]
		public bool CanSpanMultipleSeats { get; set; }
		public BogoPricingMethod PricingMethod { get; set; }
		[XmlSerializeDefault("false")]
		public bool AutomaticallyApply { get; set; }
		[XmlSerializeDefault("0")]
		public decimal Amount { get; set; }
		[Syrator.Foundation.XmlSerializeDefault("FreeItemType.GreatestPrice")]
		public FreeItemType FreeItemType { get; set; }

		public BogoPromotion() : base(PromotionType.Bogo) { }

		/// <summary>
		/// Binary layout after the base fields is: spanning flag, pricing method byte, apply flag,
		/// amount, then free-item byte. Inserting or reordering a field here without the same
		/// change in Write shifts every later read.
		/// </summary>
		protected override void Read(IReader reader) {
			base.Read(reader);
			CanSpanMultipleSeats = reader.ReadBoolean();
			// Enums travel as one byte, and the cast back does not check that the byte names a
			// defined member.
			PricingMethod = (BogoPricingMethod)reader.ReadByte();
			AutomaticallyApply = reader.ReadBoolean();
			Amount = reader.ReadDecimal();
			FreeItemType = (FreeItemType)reader.ReadByte();
		}

		protected override void Write(IWriter writer) {
			base.Write(writer);
			writer.WriteBoolean(CanSpanMultipleSeats);
			writer.WriteByte((byte)PricingMethod);
			writer.WriteBoolean(AutomaticallyApply);
			writer.WriteDecimal(Amount);
			writer.WriteByte((byte)FreeItemType);
		}

		protected override void Read(IXmlReader reader) {
			base.Read(reader);
			CanSpanMultipleSeats = reader.ReadBoolean("CanSpanMultipleSeats", false);
			// PricingMethod has no fixed fallback. When the element is absent, the value already
			// on this object is kept, and Write likewise passes no default for it.
			PricingMethod = reader.ReadEnum("PricingMethod", PricingMethod);
			AutomaticallyApply = reader.ReadBoolean("AutomaticallyApply", false);
			Amount = reader.ReadDecimal("Amount", 0m);
			// The element is named FreeItem, not FreeItemType, in both Read and Write. Renaming it
			// on one side only would make saved documents load as GreatestPrice.
			FreeItemType = reader.ReadEnum("FreeItem", FreeItemType.GreatestPrice);
		}

		protected override void Write(IXmlWriter writer) {
			base.Write(writer);
			writer.WriteBoolean("CanSpanMultipleSeats", CanSpanMultipleSeats, false);
			writer.WriteEnum("PricingMethod", PricingMethod);
			writer.WriteBoolean("AutomaticallyApply", AutomaticallyApply, false);
			writer.WriteDecimal("Amount", Amount, 0m);
			writer.WriteEnum("FreeItem", FreeItemType, FreeItemType.GreatestPrice);
		}
	}

	/// <summary>
	/// One selectable slot of a combo: the items that may fill it, an optional name whose null is
	/// kept by the binary format, and a Primary flag.
	/// </summary>
	[Serializable]
	public class ComboComponent : ISerialize, IUniqueKeyInt32, IXmlSerialize {
		public int Id { get; set; }
		public ComboItems Items { get; set; }
		[Syrator.Foundation.SerializeNull]
		public string Name { get; set; }
		public bool Primary { get; set; }

		/// <summary>
		/// Items starts as an empty list, so a new component never has a null Items. The binary
		/// read replaces it with the list from the stream.
		/// </summary>
		public ComboComponent() {
			Items = new ComboItems();
		}

		public ComboComponent Clone() {
			return Syrator.Foundation.Serialization.BinarySerializer.Clone(this);
		}

		/// <summary>
		/// Field order here must match ISerialize.Write: id, items, nullable name, then primary
		/// flag.
		/// </summary>
		void ISerialize.Read(IReader reader) {
			Id = reader.ReadInt32();
			Items = reader.ReadObject<ComboItems>();
			Name = reader.ReadStringNull();
			Primary = reader.ReadBoolean();
		}

		void ISerialize.Write(IWriter writer) {
			writer.WriteInt32(Id);
			writer.WriteObject(Items);
			writer.WriteStringNull(Name);
			writer.WriteBoolean(Primary);
		}

		void IXmlSerialize.Read(IXmlReader reader) {
			// Each XML fallback is the current property value, so absent elements leave what the
			// object already held.
			Id = reader.ReadInt32("Id", Id);
			Items = reader.ReadObjectList<ComboItems, ComboItem>("Items", "Item", Items, XmlReadListOptions.None);
			Name = reader.ReadString("Name", Name);
			Primary = reader.ReadBoolean("Primary", Primary);
		}

		void IXmlSerialize.Write(IXmlWriter writer) {
			writer.WriteInt32("Id", Id);
			writer.WriteObjectList("Items", "Item", Items);
			writer.WriteString("Name", Name);
			writer.WriteBoolean("Primary", Primary);
		}
	}

	/// <summary>
	/// The binary form is a 32-bit count followed by each component, and the XML form names each
	/// element ComboComponent.
	/// </summary>
	[Serializable]
	public class ComboComponents : List<ComboComponent>, ISerialize, IXmlSerialize {
		void ISerialize.Read(IReader reader) {
			var count = reader.ReadInt32();
			// this is much faster than looping Items.Add when the list is large
			Capacity = count;
			// Presizing to the count avoids growth reallocations. A negative count makes the
			// Capacity setter throw ArgumentOutOfRangeException.
			for (var i = 0; i < count; i++) {
				// Add appends, so any components already in the list stay ahead of the ones read.
				Add(reader.ReadObject<ComboComponent>());
			}
		}

		void ISerialize.Write(IWriter writer) {
			writer.WriteInt32(Count);
			foreach (ComboComponent component in this) {
				writer.WriteObject(component);
			}
		}

		void IXmlSerialize.Read(IXmlReader reader) {
			reader.ReadObjectListItems("ComboComponent", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer) {
			writer.WriteObjectListItems("ComboComponent", this);
		}
	}

	/// <summary>
	/// A combo slot entry that pairs its own Id with the ItemId of the item it allows.
	/// </summary>
	[Serializable]
	public class ComboItem : ISerialize, IUniqueKeyInt32, IXmlSerialize {
		public int Id { get; set; }
		public int ItemId { get; set; }

		public ComboItem Clone() {
			return Syrator.Foundation.Serialization.BinarySerializer.Clone(this);
		}

		void ISerialize.Read(IReader reader) {
			Id = reader.ReadInt32();
			ItemId = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer) {
			writer.WriteInt32(Id);
			writer.WriteInt32(ItemId);
		}

		void IXmlSerialize.Read(IXmlReader reader) {
			Id = reader.ReadInt32("Id", Id);
			ItemId = reader.ReadInt32("ItemId", ItemId);
		}

		void IXmlSerialize.Write(IXmlWriter writer) {
			writer.WriteInt32("Id", Id);
			writer.WriteInt32("ItemId", ItemId);
		}
	}

	/// <summary>
	/// Uses the same count-then-elements binary layout as ComboComponents, with ComboItem as the
	/// XML element name.
	/// </summary>
	[Serializable]
	public class ComboItems : List<ComboItem>, ISerialize, IXmlSerialize {
		void ISerialize.Read(IReader reader) {
			var count = reader.ReadInt32();
			// this is much faster than looping Items.Add when the list is large
			Capacity = count;
			// Like ComboComponents, it presizes to the stored count before appending.
			for (var i = 0; i < count; i++) {
				Add(reader.ReadObject<ComboItem>());
			}
		}

		void ISerialize.Write(IWriter writer) {
			writer.WriteInt32(Count);
			foreach (ComboItem component in this) {
				writer.WriteObject(component);
			}
		}

		void IXmlSerialize.Read(IXmlReader reader) {
			reader.ReadObjectListItems("ComboItem", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer) {
			writer.WriteObjectListItems("ComboItem", this);
		}
	}

	/// <summary>
	/// A fixed-price combo built from components. It is marked Obsolete, yet it still reads and
	/// writes both formats.
	/// </summary>
	[Serializable, Obsolete]
	public class ComboPromotion : Promotion, ISeatPromotion {
		[XmlSerializeDefault("false")]
		public bool CanSpanMultipleSeats { get; set; }
		public decimal Price { get; set; }
		[XmlSerializeDefault("false")]
		public bool AutomaticallyApply { get; set; }
		public ComboComponents Components { get; set; }

		public ComboPromotion() : base(PromotionType.Combo) {
			Components = new ComboComponents();
		}

		protected override void Read(IReader reader) {
			base.Read(reader);
			CanSpanMultipleSeats = reader.ReadBoolean();
			Price = reader.ReadDecimal();
			AutomaticallyApply = reader.ReadBoolean();
			// The stored component list replaces the empty one made in the constructor.
			Components = reader.ReadObject<ComboComponents>();
		}

		protected override void Write(IWriter writer) {
			base.Write(writer);
			writer.WriteBoolean(CanSpanMultipleSeats);
			writer.WriteDecimal(Price);
			writer.WriteBoolean(AutomaticallyApply);
			writer.WriteObject(Components);
		}

		protected override void Read(IXmlReader reader) {
			base.Read(reader);
			CanSpanMultipleSeats = reader.ReadBoolean("CanSpanMultipleSeats", false);
			// Price falls back to its current value, not zero, when the element is missing.
			Price = reader.ReadDecimal("Price", Price);
			AutomaticallyApply = reader.ReadBoolean("AutomaticallyApply", false);
			Components = reader.ReadObjectList<ComboComponents, ComboComponent>("Components", "Component", Components, XmlReadListOptions.None);
		}

		protected override void Write(IXmlWriter writer) {
			base.Write(writer);
			writer.WriteBoolean("CanSpanMultipleSeats", CanSpanMultipleSeats, false);
			writer.WriteDecimal("Price", Price);
			writer.WriteBoolean("AutomaticallyApply", AutomaticallyApply, false);
			writer.WriteObjectList("Components", "Component", Components);
		}
	}

	/// <summary>
	/// An upsell choice at a numbered level, giving the item and its price.
	/// </summary>
	[Serializable]
	public class ComboUpsellItem : ISerialize, IXmlSerialize {
		public int Level { get; set; }
		public int ItemId { get; set; }
		public decimal Price { get; set; }

		public ComboUpsellItem Clone() {
			return Syrator.Foundation.Serialization.BinarySerializer.Clone(this);
		}

		void ISerialize.Read(IReader reader) {
			Level = reader.ReadInt32();
			ItemId = reader.ReadInt32();
			Price = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer) {
			writer.WriteInt32(Level);
			writer.WriteInt32(ItemId);
			writer.WriteDecimal(Price);
		}

		void IXmlSerialize.Read(IXmlReader reader) {
			Level = reader.ReadInt32("Level", Level);
			ItemId = reader.ReadInt32("ItemId", ItemId);
			Price = reader.ReadDecimal("Price", Price);
		}

		void IXmlSerialize.Write(IXmlWriter writer) {
			writer.WriteInt32("Level", Level);
			writer.WriteInt32("ItemId", ItemId);
			writer.WriteDecimal("Price", Price);
		}
	}

	/// <summary>
	/// Upsell choices keyed by level. XmlSerializeKey names Level as the key, and the XML read
	/// takes each key from the item's own Level.
	/// </summary>
	[Serializable, XmlSerializeKey("Level")]
	public class ComboUpsellItems : Dictionary<int, ComboUpsellItem>, ISerialize, IXmlSerialize {
		public ComboUpsellItems() { }
		/// <summary>
		/// Constructor needed for runtime serialization of a Serializable Dictionary subclass. It
		/// hands the stored state to the base dictionary.
		/// </summary>
		public ComboUpsellItems(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }

		/// <summary>
		/// Each entry is stored as its key, then its value. Add throws ArgumentException on a
		/// repeated key, so a stream with two entries for one level fails to load. Because the
		/// binary key is stored apart from the value, it need not equal the value's Level.
		/// </summary>
		void ISerialize.Read(IReader reader) {
			var count = reader.ReadInt32();
			for (var i = 0; i < count; i++) {
				var key = reader.ReadInt32();
				var value = reader.ReadObject<ComboUpsellItem>();
				Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer) {
			writer.WriteInt32(Count);
			foreach (var kvp in this) {
				var key = kvp.Key;
				writer.WriteInt32(key);
				var value = kvp.Value;
				writer.WriteObject(value);
			}
		}

		void IXmlSerialize.Read(IXmlReader reader) {
			// The selector k => k.Level takes each dictionary key from the item itself. For
			// example, an element with Level 2 lands under key 2.
			reader.ReadObjectDictionaryItems("ComboUpsellItem", k => k.Level, this);
		}

		void IXmlSerialize.Write(IXmlWriter writer) {
			writer.WriteObjectDictionaryItems("ComboUpsellItem", this);
		}
	}

	/// <summary>
	/// A coupon over an item group, with a cap on discounted items, type, application and
	/// distribution enums, an amount, and a flag for whether modifiers count.
	/// </summary>
	[Serializable]
	public class CouponPromotion : ItemGroupRestrictedPromotion {
		public int DiscountedItemLimit { get; set; }
		public CouponType CouponType { get; set; }
		public CouponApplication Application { get; set; }
		public CouponDistribution Distribution { get; set; }
		[XmlSerializeDefault("0")]
		public decimal Amount { get; set; }
		[XmlSerializeDefault("false")]
		public bool AppliesToModifiers { get; set; }

		public CouponPromotion() : base(PromotionType.Coupon) {
		}

		protected override void Read(IReader reader) {
			base.Read(reader);
			DiscountedItemLimit = reader.ReadInt32();
			CouponType = (CouponType)reader.ReadByte();
			Application = (CouponApplication)reader.ReadByte();
			Distribution = (CouponDistribution)reader.ReadByte();
			Amount = reader.ReadDecimal();
			AppliesToModifiers = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer) {
			base.Write(writer);
			writer.WriteInt32(DiscountedItemLimit);
			writer.WriteByte((byte)CouponType);
			writer.WriteByte((byte)Application);
			writer.WriteByte((byte)Distribution);
			writer.WriteDecimal(Amount);
			writer.WriteBoolean(AppliesToModifiers);
		}

		protected override void Read(IXmlReader reader) {
			base.Read(reader);
			DiscountedItemLimit = reader.ReadInt32("DiscountedItemLimit", DiscountedItemLimit);
			CouponType = reader.ReadEnum("CouponType", CouponType);
			Application = reader.ReadEnum("Application", Application);
			Amount = reader.ReadDecimal("Amount", 0m);
			AppliesToModifiers = reader.ReadBoolean("AppliesToModifiers", false);

			// Fix for the incorrectly named value
			var dString = reader.ReadString("Distribution", null);
			// Distribution is read as text rather than through ReadEnum, so the stored spelling
			// AccrossItems can be rewritten to the member name AcrossItems before parsing. A
			// missing element leaves Distribution unchanged. Enum.Parse ignores case here and
			// throws ArgumentException for text that matches no member.
			if (dString != null) {
				if (dString == "AccrossItems") {
					dString = "AcrossItems";
				}
				Distribution = (CouponDistribution)Enum.Parse(typeof(CouponDistribution), dString, true);
			}
		}

		protected override void Write(IXmlWriter writer) {
			base.Write(writer);
			writer.WriteInt32("DiscountedItemLimit", DiscountedItemLimit);
			writer.WriteEnum("CouponType", CouponType);
			writer.WriteEnum("Application", Application);
			// WriteEnum emits the member name, so this method never produces the AccrossItems
			// spelling that Read rewrites.
			writer.WriteEnum("Distribution", Distribution);
			writer.WriteDecimal("Amount", Amount, 0m);
			writer.WriteBoolean("AppliesToModifiers", AppliesToModifiers, false);
		}
	}

	/// <summary>
	/// A gift card promotion on restricted items, with seat spanning, a reduction type, an amount
	/// and automatic application.
	/// </summary>
	[Serializable]
	public class GiftCardPromotion : ItemRestrictedPromotion, ISeatPromotion {
		[XmlSerializeDefault("false")]
		public bool CanSpanMultipleSeats { get; set; }
		public GiftCardPromotionReductionType ReductionType { get; set; }
		[XmlSerializeDefault("0")]
		public decimal Amount { get; set; }
		[XmlSerializeDefault("false")]
		public bool AutomaticallyApply { get; set; }

		public GiftCardPromotion() : base(PromotionType.GiftCard) { }

		/// <summary>
		/// Binary order is: spanning flag, reduction-type byte, amount, then apply flag. This
		/// differs from BogoPromotion, where the apply flag comes before the amount.
		/// </summary>
		protected override void Read(IReader reader) {
			base.Read(reader);
			CanSpanMultipleSeats = reader.ReadBoolean();
			ReductionType = (GiftCardPromotionReductionType)reader.ReadByte();
			Amount = reader.ReadDecimal();
			AutomaticallyApply = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer) {
			base.Write(writer);
			writer.WriteBoolean(CanSpanMultipleSeats);
			writer.WriteByte((byte)ReductionType);
			writer.WriteDecimal(Amount);
			writer.WriteBoolean(AutomaticallyApply);
		}

		protected override void Read(IXmlReader reader) {
			base.Read(reader);
			CanSpanMultipleSeats = reader.ReadBoolean("CanSpanMultipleSeats", false);
			ReductionType = reader.ReadEnum("ReductionType", ReductionType);
			Amount = reader.ReadDecimal("Amount", 0m);
			AutomaticallyApply = reader.ReadBoolean("AutomaticallyApply", false);
		}

		protected override void Write(IXmlWriter writer) {
			base.Write(writer);
			writer.WriteBoolean("CanSpanMultipleSeats", CanSpanMultipleSeats, false);
			writer.WriteEnum("ReductionType", ReductionType);
			writer.WriteDecimal("Amount", Amount, 0m);
			writer.WriteBoolean("AutomaticallyApply", AutomaticallyApply, false);
		}
	}
	/// <summary>
	/// Base for promotions that discount specific items. The items are listed directly in
	/// DiscountedItemIds or taken from one item group id, where 0 means no group.
	/// </summary>
	[Serializable]
	public abstract class ItemRestrictedPromotion : Promotion {
		public int DiscountedItemGroupId { get; set; }
		public PromotionEligibleItems DiscountedItemIds { get; set; }

		/// <summary>
		/// DiscountedItemIds starts empty, so GetIncludedItemIds can filter it on a new object
		/// without a null check.
		/// </summary>
		public ItemRestrictedPromotion(PromotionType type) : base(type) {
			DiscountedItemIds = new PromotionEligibleItems();
		}

		/// <summary>
		/// Returns the non-deleted direct item ids, preceded by the group's item ids when
		/// DiscountedItemGroupId is not 0. The group lookup runs at call time, but the filter over
		/// direct entries is deferred until the caller enumerates, and Concat keeps duplicates.
		/// Example: group 4 holds items 5 and 7, and the direct entries are 7 and a deleted 9, so
		/// the result is 5, 7, 7.
		/// </summary>
		public IEnumerable<int> GetIncludedItemIds(ItemGroups itemGroups) {
			var itemIds = DiscountedItemIds.Where(obj => !obj.IsDeleted).Select(obj => obj.ItemId);
			if (DiscountedItemGroupId == 0) {
				return itemIds;
			}
			return itemGroups.GetById(DiscountedItemGroupId).ItemIds.Concat(itemIds);
		}

		protected override void Read(IReader reader) {
			base.Read(reader);
			DiscountedItemGroupId = reader.ReadInt32();
			DiscountedItemIds = reader.ReadObject<PromotionEligibleItems>();
		}

		protected override void Write(IWriter writer) {
			base.Write(writer);
			writer.WriteInt32(DiscountedItemGroupId);
			writer.WriteObject(DiscountedItemIds);
		}

		protected override void Read(IXmlReader reader) {
			base.Read(reader);
			// The group id and the list fall back to their current values when their elements are
			// absent.
			DiscountedItemGroupId = reader.ReadInt32("DiscountedItemGroupId", DiscountedItemGroupId);
			DiscountedItemIds = reader.ReadObjectList<PromotionEligibleItems, PromotionEligibleItem>("DiscountedItemIds", "DiscountedItemId", DiscountedItemIds);
		}

		protected override void Write(IXmlWriter writer) {
			base.Write(writer);
			writer.WriteInt32("DiscountedItemGroupId", DiscountedItemGroupId);
			writer.WriteObjectList("DiscountedItemIds", "DiscountedItemId", DiscountedItemIds);
		}
	}
	/// <summary>
	/// An order-level reduction on an item group. It holds a minimum order total, an optional count
	/// and kind of discounted items, a reduction type and amount, and flags for automatic use,
	/// combo components, modifiers and required items.
	/// </summary>
	[Serializable]
	public class OrderReductionPromotion : ItemGroupRestrictedPromotion, ISeatPromotion {
		[XmlSerializeDefault("false")]
		public bool CanSpanMultipleSeats { get; set; }
		[XmlSerializeDefault("0")]
		public decimal OrderMinimum { get; set; }
		[XmlSerializeDefault("null")]
		public int? DiscountedItemCount { get; set; }
		[XmlSerializeDefault("null")]
		public FreeItemType? DiscountedItemType { get; set; }
		[XmlSerializeDefault("false")]
		public bool LimitDiscountedItems { get; set; }
		public OrderReductionType ReductionType { get; set; }
		[XmlSerializeDefault("0")]
		public decimal Amount { get; set; }
		[XmlSerializeDefault("false")]
		public bool AutomaticallyApply { get; set; }
		[XmlSerializeDefault("false")]
		public bool AppliesToComboComponents { get; set; }
		[XmlSerializeDefault("false")]
		public bool AppliesToModifiers { get; set; }
		[XmlSerializeDefault("false")]
		public bool OrderPromotionsRequiredItems { get; set; }

		public OrderReductionPromotion() : base(PromotionType.OrderReduction) { }

		/// <summary>
		/// Eleven fields follow the base fields. The two nullable ones use ReadInt32Null and
		/// ReadByteNull, which must pair with WriteInt32Null and WriteByteNull in Write.
		/// </summary>
		protected override void Read(IReader reader) {
			base.Read(reader);
			CanSpanMultipleSeats = reader.ReadBoolean();
			OrderMinimum = reader.ReadDecimal();
			DiscountedItemCount = reader.ReadInt32Null();
			var discountedItemTypeByte = reader.ReadByteNull();
			// A null byte maps to a null enum, and any other byte is cast to FreeItemType. For
			// example, a stored byte equal to (byte)FreeItemType.GreatestPrice gives
			// GreatestPrice.
			DiscountedItemType = discountedItemTypeByte == null ? (FreeItemType?)null : (FreeItemType)discountedItemTypeByte.Value;
			LimitDiscountedItems = reader.ReadBoolean();
			ReductionType = (OrderReductionType)reader.ReadByte();
			Amount = reader.ReadDecimal();
			AutomaticallyApply = reader.ReadBoolean();
			AppliesToComboComponents = reader.ReadBoolean();
			AppliesToModifiers = reader.ReadBoolean();
			OrderPromotionsRequiredItems = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer) {
			base.Write(writer);
			writer.WriteBoolean(CanSpanMultipleSeats);
			writer.WriteDecimal(OrderMinimum);
			writer.WriteInt32Null(DiscountedItemCount);
			// Casting the nullable enum to byte? keeps null as null, which matches the null check
			// in Read.
			writer.WriteByteNull((byte?)DiscountedItemType);
			writer.WriteBoolean(LimitDiscountedItems);
			writer.WriteByte((byte)ReductionType);
			writer.WriteDecimal(Amount);
			writer.WriteBoolean(AutomaticallyApply);
			writer.WriteBoolean(AppliesToComboComponents);
			writer.WriteBoolean(AppliesToModifiers);
			writer.WriteBoolean(OrderPromotionsRequiredItems);
		}

		protected override void Read(IXmlReader reader) {
			base.Read(reader);
			CanSpanMultipleSeats = reader.ReadBoolean("CanSpanMultipleSeats", false);
			OrderMinimum = reader.ReadDecimal("OrderMinimum", 0m);
			DiscountedItemCount = reader.ReadInt32Null("DiscountedItemCount", null);
			// Unlike ReadEnum, ReadEnumNull leaves the absent case as null instead of picking a
			// member.
			DiscountedItemType = reader.ReadEnumNull<FreeItemType>("DiscountedItemType", null);
			LimitDiscountedItems = reader.ReadBoolean("LimitDiscountedItems", false);
			// Like PricingMethod in BogoPromotion, ReductionType falls back to its current value.
			ReductionType = reader.ReadEnum("ReductionType", ReductionType);
			Amount = reader.ReadDecimal("Amount", 0m);
			AutomaticallyApply = reader.ReadBoolean("AutomaticallyApply", false);
			AppliesToComboComponents = reader.ReadBoolean("AppliesToComboComponents", false);
			AppliesToModifiers = reader.ReadBoolean("AppliesToModifiers", false);
			OrderPromotionsRequiredItems = reader.ReadBoolean("OrderPromotionsRequiredItems", false);
		}

		protected override void Write(IXmlWriter writer) {
			base.Write(writer);
			writer.WriteBoolean("CanSpanMultipleSeats", CanSpanMultipleSeats, false);
			writer.WriteDecimal("OrderMinimum", OrderMinimum, 0m);
			writer.WriteInt32Null("DiscountedItemCount", DiscountedItemCount, null);
			writer.WriteEnumNull("DiscountedItemType", DiscountedItemType, null);
			writer.WriteBoolean("LimitDiscountedItems", LimitDiscountedItems, false);
			writer.WriteEnum("ReductionType", ReductionType);
			writer.WriteDecimal("Amount", Amount, 0m);
			writer.WriteBoolean("AutomaticallyApply", AutomaticallyApply, false);
			writer.WriteBoolean("AppliesToComboComponents", AppliesToComboComponents, false);
			writer.WriteBoolean("AppliesToModifiers", AppliesToModifiers, false);
			writer.WriteBoolean("OrderPromotionsRequiredItems", OrderPromotionsRequiredItems, false);
		}
	}
}
