/*
 * Describes one scheduled price change as a named settings object: active and enforce flags, an
 * optional day set, optional date and time bounds, and two child lists of item price changes and
 * destinations. Properties go through SetProperty on the base, while Read overwrites the backing
 * fields directly and replaces both list instances with the ones the reader builds. Write
 * serializes the same fields in the same order. It hands each child list to WriteObjectList, so
 * each child type handles its own layout.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A scheduled change of item prices.
	/// </summary>
	[DataContract]
	public class PriceChange : NamedSettingsObject
	{
		private Days? _days;
		private DateTime? _endDate;
		private bool _enforceDateRanges;
		private bool _enforceDays;
		private bool _enforceTimeRanges;
		private TimeSpan? _endTime;
		private bool _isActive;
		/// <summary>
		/// Both lists start empty on construction, so a new object can be filled with Add. After
		/// Read they are whatever instances ReadObjectList returned, so any reference taken before
		/// Read no longer points at this object's lists.
		/// </summary>
		private List<ItemPriceChange> _itemPriceChanges = new List<ItemPriceChange>();
		private List<PriceChangeDestination> _priceChangeDestinations = new List<PriceChangeDestination>();
		private DateTime? _startDate;
		private TimeSpan? _startTime;

		[DataMember]
		public Days? Days
		{
			get { return _days; }
			set { SetProperty(ref _days, value); }
		}

		[DataMember]
		public DateTime? EndDate
		{
			get { return _endDate; }
			set { SetProperty(ref _endDate, value); }
		}

		[DataMember]
		public bool EnforceDateRanges
		{
			get { return _enforceDateRanges; }
			set { SetProperty(ref _enforceDateRanges, value); }
		}

		[DataMember]
		public bool EnforceDays
		{
			get { return _enforceDays; }
			set { SetProperty(ref _enforceDays, value); }
		}

		[DataMember]
		public bool EnforceTimeRanges
		{
			get { return _enforceTimeRanges; }
			set { SetProperty(ref _enforceTimeRanges, value); }
		}

		[DataMember]
		public TimeSpan? EndTime
		{
			get { return _endTime; }
			set { SetProperty(ref _endTime, value); }
		}

		[DataMember]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value); }
		}

		[DataMember]
		public List<ItemPriceChange> ItemPriceChanges
		{
			get { return _itemPriceChanges; }
			set { SetProperty(ref _itemPriceChanges, value); }
		}

		[DataMember]
		public List<PriceChangeDestination> PriceChangeDestinations
		{
			get { return _priceChangeDestinations; }
			set { SetProperty(ref _priceChangeDestinations, value); }
		}

		[DataMember]
		public DateTime? StartDate
		{
			get { return _startDate; }
			set { SetProperty(ref _startDate, value); }
		}

		[DataMember]
		public TimeSpan? StartTime
		{
			get { return _startTime; }
			set { SetProperty(ref _startTime, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Days travels as a nullable byte and is cast back, so a null Days stays null and only
			// enum values from 0 to 255 survive the round trip.
			_days = (Days?)reader.ReadByteNull();
			_endDate = reader.ReadDateTimeNull();
			_enforceDateRanges = reader.ReadBoolean();
			_enforceDays = reader.ReadBoolean();
			_enforceTimeRanges = reader.ReadBoolean();
			_endTime = reader.ReadTimeSpanNull();
			_isActive = reader.ReadBoolean();
			// The item price change list comes before the destination list here and in Write.
			// Swapping the order on one side alone would read one list's data as the other type.
			_itemPriceChanges = reader.ReadObjectList<ItemPriceChange>();
			_priceChangeDestinations = reader.ReadObjectList<PriceChangeDestination>();
			_startDate = reader.ReadDateTimeNull();
			_startTime = reader.ReadTimeSpanNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByteNull((byte?)_days);
			writer.WriteDateTimeNull(_endDate);
			writer.WriteBoolean(_enforceDateRanges);
			writer.WriteBoolean(_enforceDays);
			writer.WriteBoolean(_enforceTimeRanges);
			writer.WriteTimeSpanNull(_endTime);
			writer.WriteBoolean(_isActive);
			writer.WriteObjectList(_itemPriceChanges);
			writer.WriteObjectList(_priceChangeDestinations);
			writer.WriteDateTimeNull(_startDate);
			writer.WriteTimeSpanNull(_startTime);
		}
	}
}
