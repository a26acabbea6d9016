using System;
using Syrator.Foundation;


namespace Pos.Settings
{
	/// <summary>
	/// Alternate menu to load during a specified time period
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class OnlineOrderingAlternateMenu : KeyedSettingsObject
	{
		/// <summary>
		/// A null Days value is kept distinct from any Days value and goes over the wire as a
		/// nullable byte.
		/// </summary>
		private Days? _days;
		/// <summary>
		/// Gets or sets a specified day
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Days? Days
		{
			get { return _days; }
			set { SetProperty(ref _days, value); }
		}

		private TimeSpan _endTime;
		/// <summary>
		/// Gets or sets an end time to use the alternate menu
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public TimeSpan EndTime
		{
			get { return _endTime; }
			set { SetProperty(ref _endTime, value); }
		}

		private int _menuId;
		/// <summary>
		/// Gets or sets the alternate menu to use during the start time and end time
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int MenuId
		{
			get { return _menuId; }
			set { SetProperty(ref _menuId, value); }
		}

		private TimeSpan _startTime;
		/// <summary>
		/// Gets or sets a start time to use the alternate menu
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public TimeSpan StartTime
		{
			get { return _startTime; }
			set { SetProperty(ref _startTime, value); }
		}

		private OnlineOrderingAlternateMenuTimeType _timeType;
		/// <summary>
		/// Gets or sets the type of time period that this alternate menu applies in
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public OnlineOrderingAlternateMenuTimeType TimeType
		{
			get { return _timeType; }
			set { SetProperty(ref _timeType, value); }
		}

		/// <summary>
		/// Read the contents of this object from the specified reader.
		/// </summary>
		/// <param name="reader">The IReader to read from.</param>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// Days goes through a byte in both directions, so every Days value, including any
			// combined flags, must fit in 0 to 255 or it will be cut short on write.
			_days = (Days?)reader.ReadByteNull();
			// End time is written before start time. Read and Write must keep this same order.
			_endTime = reader.ReadTimeSpan();
			_menuId = reader.ReadInt32();
			_startTime = reader.ReadTimeSpan();
			// Time type is stored as one byte, so its enum values must stay within 0 to 255.
			_timeType = (OnlineOrderingAlternateMenuTimeType)reader.ReadByte();
		}

		/// <summary>
		/// Writes the contents of this object to the specified writer.
		/// </summary>
		/// <param name="writer">The IWriter to write to.</param>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteByteNull((byte?)_days);
			writer.WriteTimeSpan(_endTime);
			writer.WriteInt32(_menuId);
			writer.WriteTimeSpan(_startTime);
			writer.WriteByte((byte)_timeType);
		}
	}
}
