/*
 * Holds one future-order lead time threshold: how many lead minutes apply, and the nullable item
 * count, item, item group and order amount that the Type selects between. Read and Write carry the
 * fields after the base keyed fields, in the same alphabetical order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// From what order size a future order needs more lead time.
	/// </summary>
	[DataContract]
	public class LeadTimeThreshold : KeyedSettingsObject
	{
		/// <summary>
		/// Each criterion is nullable and uses the Null read and write variants, so criteria that a
		/// given Type does not use can stay null through a round trip.
		/// </summary>
		private int? _itemCount;
		private int? _itemGroupId;
		private int? _itemId;
		/// <summary>
		/// Not nullable, so every threshold carries a lead time. A new instance has 0 until it is
		/// set.
		/// </summary>
		private int _leadMinutes;
		/// <summary>
		/// A nullable decimal, carried by the DecimalNull pair, for thresholds based on order
		/// amount.
		/// </summary>
		private decimal? _orderAmount;
		private FutureOrderingThresholdType _type;

		[DataMember]
		public int? ItemCount
		{
			get { return _itemCount; }
			set { SetProperty(ref _itemCount, value); }
		}

		[DataMember]
		public int? ItemGroupId
		{
			get { return _itemGroupId; }
			set { SetProperty(ref _itemGroupId, value); }
		}

		[DataMember]
		public int? ItemId
		{
			get { return _itemId; }
			set { SetProperty(ref _itemId, value); }
		}

		[DataMember]
		public int LeadMinutes
		{
			get { return _leadMinutes; }
			set { SetProperty(ref _leadMinutes, value); }
		}

		[DataMember]
		public decimal? OrderAmount
		{
			get { return _orderAmount; }
			set { SetProperty(ref _orderAmount, value); }
		}

		[DataMember]
		public FutureOrderingThresholdType Type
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
			_itemCount = reader.ReadInt32Null();
			_itemGroupId = reader.ReadInt32Null();
			_itemId = reader.ReadInt32Null();
			_leadMinutes = reader.ReadInt32();
			_orderAmount = reader.ReadDecimalNull();
			// The threshold type travels as a single byte and is cast back unchecked, so its
			// values must fit in 0 to 255.
			_type = (FutureOrderingThresholdType)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32Null(_itemCount);
			writer.WriteInt32Null(_itemGroupId);
			writer.WriteInt32Null(_itemId);
			writer.WriteInt32(_leadMinutes);
			writer.WriteDecimalNull(_orderAmount);
			writer.WriteByte((byte)_type);
		}
	}
}
