/*
 * Holds one promotion qualification: an optional amount, an item group id, a list of qualification
 * items and a type. These are exposed as data contract members and streamed through Read and Write
 * after the base keyed fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One condition an order must meet for a promotion.
	/// </summary>
	[DataContract]
	public class PromotionQualification : KeyedSettingsObject
	{
		private decimal? _amount;
		private int _itemGroupId;
		/// <summary>
		/// Starts as an empty list so Items is non-null on a new object; Read replaces it with the
		/// list from the stream.
		/// </summary>
		private List<PromotionQualificationItem> _items = new List<PromotionQualificationItem>();
		private QualificationType _type;

		[DataMember]
		public decimal? Amount
		{
			get { return _amount; }
			set { SetProperty(ref _amount, value); }
		}

		[DataMember]
		public int ItemGroupId
		{
			get { return _itemGroupId; }
			set { SetProperty(ref _itemGroupId, value); }
		}

		[DataMember]
		public List<PromotionQualificationItem> Items
		{
			get { return _items; }
			set { SetProperty(ref _items, value); }
		}

		[DataMember]
		public QualificationType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_amount = reader.ReadDecimalNull();
			_itemGroupId = reader.ReadInt32();
			_items = reader.ReadObjectList<PromotionQualificationItem>();
			// Type travels as a single byte, so its values must stay within 0 to 255; a value of
			// 256 would come back as 0.
			_type = (QualificationType)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimalNull(_amount);
			writer.WriteInt32(_itemGroupId);
			writer.WriteObjectList(_items);
			writer.WriteByte((byte)_type);
		}
	}
}
