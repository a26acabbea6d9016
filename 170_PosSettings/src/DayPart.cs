using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A named part of the business day.
	/// </summary>
	[DataContract]
	public class DayPart : NamedSettingsObject
	{
		private TimeSpan _endTime;
		private TimeSpan _startTime;

		[DataMember]
		public TimeSpan EndTime
		{
			get { return _endTime; }
			set { SetProperty(ref _endTime, value); }
		}

		[DataMember]
		public TimeSpan StartTime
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
			_endTime = reader.ReadTimeSpan();
			_startTime = reader.ReadTimeSpan();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteTimeSpan(_endTime);
			writer.WriteTimeSpan(_startTime);
		}
	}
}
