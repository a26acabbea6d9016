using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One item group a promotion discounts, with its limit and items.
	/// </summary>
	[DataContract]
	public class PromotionEligibleItemGroup : KeyedSettingsObject
	{
		private List<PromotionEligibleItem> _eligibleItems = new List<PromotionEligibleItem>();
		private int _itemGroupId;
		private byte _limit;

		[DataMember]
		public List<PromotionEligibleItem> EligibleItems
		{
			get { return _eligibleItems; }
			set { SetProperty(ref _eligibleItems, value); }
		}

		[DataMember]
		public int ItemGroupId
		{
			get { return _itemGroupId; }
			set { SetProperty(ref _itemGroupId, value); }
		}

		[DataMember]
		public byte Limit
		{
			get { return _limit; }
			set { SetProperty(ref _limit, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_eligibleItems = reader.ReadObjectList<PromotionEligibleItem>();
			_itemGroupId = reader.ReadInt32();
			_limit = reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList(_eligibleItems);
			writer.WriteInt32(_itemGroupId);
			writer.WriteByte(_limit);
		}
	}
}
