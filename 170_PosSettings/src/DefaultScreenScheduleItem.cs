using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The screen a job starts on, from its start time on the given days.
	/// </summary>
	[DataContract]
	public class DefaultScreenScheduleItem : NamedSettingsObject
	{
		private Days? _daysAvailable;
		private int _defaultScreenId;
		private TimeSpan? _startTime;

		[DataMember]
		public Days? DaysAvailable
		{
			get { return _daysAvailable; }
			set { SetProperty(ref _daysAvailable, value); }
		}

		[DataMember]
		public int DefaultScreenId
		{
			get { return _defaultScreenId; }
			set { SetProperty(ref _defaultScreenId, value); }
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
			_daysAvailable = (Days?)reader.ReadByteNull();
			_defaultScreenId = reader.ReadInt32();
			_startTime = reader.ReadTimeSpanNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByteNull((byte?)_daysAvailable);
			writer.WriteInt32(_defaultScreenId);
			writer.WriteTimeSpanNull(_startTime);
		}
	}
}
