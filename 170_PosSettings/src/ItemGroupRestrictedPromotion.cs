/*
 * Serves as the abstract base for promotions that discount particular item groups and items. It
 * keeps a single discounted item group id alongside a list of eligible item groups and a list of
 * eligible items. It passes the promotion type given by a subclass to Promotion, and it appends
 * its three values after the promotion's own data in Read and Write.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A promotion that discounts chosen items and item groups.
	/// </summary>
	[DataContract]
	public abstract class ItemGroupRestrictedPromotion : Promotion
	{
		private int _discountedItemGroupId;
		private List<PromotionEligibleItemGroup> _discountedItemGroups = new List<PromotionEligibleItemGroup>();
		private List<PromotionEligibleItem> _discountedItemIds = new List<PromotionEligibleItem>();

		/// <summary>
		/// Protected, so instances come only from subclasses, and each one supplies its own
		/// PromotionType.
		/// </summary>
		protected ItemGroupRestrictedPromotion(PromotionType type)
			: base(type)
		{
		}

		[DataMember]
		public int DiscountedItemGroupId
		{
			get { return _discountedItemGroupId; }
			set { SetProperty(ref _discountedItemGroupId, value); }
		}

		[DataMember]
		public List<PromotionEligibleItemGroup> DiscountedItemGroups
		{
			get { return _discountedItemGroups; }
			set { SetProperty(ref _discountedItemGroups, value); }
		}

		[DataMember]
		public List<PromotionEligibleItem> DiscountedItemIds
		{
			get { return _discountedItemIds; }
			set { SetProperty(ref _discountedItemIds, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The id comes before the two lists, as in Write; a subclass whose Read calls
			// base.Read first gets its own fields after these three.
			_discountedItemGroupId = reader.ReadInt32();
			_discountedItemGroups = reader.ReadObjectList<PromotionEligibleItemGroup>();
			_discountedItemIds = reader.ReadObjectList<PromotionEligibleItem>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_discountedItemGroupId);
			writer.WriteObjectList(_discountedItemGroups);
			writer.WriteObjectList(_discountedItemIds);
		}
	}
}
