/*
 * Defines a charity donation rule: the charity items, a percent, a round-up flag, a non-revenue
 * item id, an optional per-order maximum, and optional day, date and time windows, each paired
 * with an Enforce flag. Every setter goes through SetProperty of the base class, and Read and
 * Write carry sixteen fields after the named base fields. The stream order is alphabetical by
 * field name and must match exactly on both sides.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A charity donation rule: the items it rounds up or adds, and when it applies.
	/// </summary>
	[DataContract]
	public class Charity : NamedSettingsObject
	{
		private bool _automaticallyApply;
		/// <summary>
		/// The days are nullable and travel as a nullable byte, so every Days value must fit 0 to
		/// 255; null means no days are stored.
		/// </summary>
		private Days? _days;
		private DateTime? _endDate;
		private TimeSpan? _endTime;
		/// <summary>
		/// Each window (date, days, time, per-order maximum) has its own Enforce flag stored apart
		/// from its values, so the flag and the values are set and stored independently.
		/// </summary>
		private bool _enforceDateRange;
		private bool _enforceDays;
		private bool _enforceMaximumPerOrder;
		private bool _enforceTimeRange;
		private bool _isActive;
		/// <summary>
		/// Starts empty; Read replaces it with the list built by the reader.
		/// </summary>
		private List<CharityItem> _items = new List<CharityItem>();
		/// <summary>
		/// The maximum is nullable and independent of EnforceMaximumPerOrder; both are written
		/// whatever the flag holds.
		/// </summary>
		private int? _maximumPerOrder;
		private int _nonRevenueItemId;
		/// <summary>
		/// Stored with WriteDecimal and ReadDecimal, so its decimal precision survives the round
		/// trip.
		/// </summary>
		private decimal _percent;
		private bool _roundUp;
		private DateTime? _startDate;
		private TimeSpan? _startTime;

		[DataMember]
		public bool AutomaticallyApply
		{
			get { return _automaticallyApply; }
			set { SetProperty(ref _automaticallyApply, value); }
		}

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
		public TimeSpan? EndTime
		{
			get { return _endTime; }
			set { SetProperty(ref _endTime, value); }
		}

		[DataMember]
		public bool EnforceDateRange
		{
			get { return _enforceDateRange; }
			set { SetProperty(ref _enforceDateRange, value); }
		}

		[DataMember]
		public bool EnforceDays
		{
			get { return _enforceDays; }
			set { SetProperty(ref _enforceDays, value); }
		}

		[DataMember]
		public bool EnforceMaximumPerOrder
		{
			get { return _enforceMaximumPerOrder; }
			set { SetProperty(ref _enforceMaximumPerOrder, value); }
		}

		[DataMember]
		public bool EnforceTimeRange
		{
			get { return _enforceTimeRange; }
			set { SetProperty(ref _enforceTimeRange, value); }
		}

		[DataMember]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value); }
		}

		[DataMember]
		public List<CharityItem> Items
		{
			get { return _items; }
			set { SetProperty(ref _items, value); }
		}

		[DataMember]
		public int? MaximumPerOrder
		{
			get { return _maximumPerOrder; }
			set { SetProperty(ref _maximumPerOrder, value); }
		}

		[DataMember]
		public int NonRevenueItemId
		{
			get { return _nonRevenueItemId; }
			set { SetProperty(ref _nonRevenueItemId, value); }
		}

		[DataMember]
		public decimal Percent
		{
			get { return _percent; }
			set { SetProperty(ref _percent, value); }
		}

		[DataMember]
		public bool RoundUp
		{
			get { return _roundUp; }
			set { SetProperty(ref _roundUp, value); }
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
			_automaticallyApply = reader.ReadBoolean();
			// A null byte becomes a null Days; any other byte is cast to Days unchecked.
			_days = (Days?)reader.ReadByteNull();
			// Dates and times use the Null variants, so a missing start or end round-trips as
			// null.
			_endDate = reader.ReadDateTimeNull();
			_endTime = reader.ReadTimeSpanNull();
			_enforceDateRange = reader.ReadBoolean();
			_enforceDays = reader.ReadBoolean();
			_enforceMaximumPerOrder = reader.ReadBoolean();
			_enforceTimeRange = reader.ReadBoolean();
			_isActive = reader.ReadBoolean();
			_items = reader.ReadObjectList<CharityItem>();
			_maximumPerOrder = reader.ReadInt32Null();
			_nonRevenueItemId = reader.ReadInt32();
			_percent = reader.ReadDecimal();
			_roundUp = reader.ReadBoolean();
			_startDate = reader.ReadDateTimeNull();
			_startTime = reader.ReadTimeSpanNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_automaticallyApply);
			writer.WriteByteNull((byte?)_days);
			writer.WriteDateTimeNull(_endDate);
			writer.WriteTimeSpanNull(_endTime);
			writer.WriteBoolean(_enforceDateRange);
			writer.WriteBoolean(_enforceDays);
			writer.WriteBoolean(_enforceMaximumPerOrder);
			writer.WriteBoolean(_enforceTimeRange);
			writer.WriteBoolean(_isActive);
			writer.WriteObjectList(_items);
			writer.WriteInt32Null(_maximumPerOrder);
			writer.WriteInt32(_nonRevenueItemId);
			writer.WriteDecimal(_percent);
			writer.WriteBoolean(_roundUp);
			writer.WriteDateTimeNull(_startDate);
			writer.WriteTimeSpanNull(_startTime);
		}
	}
}
