using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The opening hours of one day of the week.
	/// </summary>
	[DataContract]
	public class BusinessHourRange : KeyedSettingsObject
	{
		private TimeSpan _closeTime;
		private DayOfWeek _dayOfWeek;
		private TimeSpan _openTime;

		[DataMember]
		public TimeSpan CloseTime
		{
			get { return _closeTime; }
			set { SetProperty(ref _closeTime, value); }
		}

		[DataMember]
		public DayOfWeek DayOfWeek
		{
			get { return _dayOfWeek; }
			set { SetProperty(ref _dayOfWeek, value); }
		}

		[DataMember]
		public TimeSpan OpenTime
		{
			get { return _openTime; }
			set { SetProperty(ref _openTime, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_closeTime = reader.ReadTimeSpan();
			_dayOfWeek = (DayOfWeek)reader.ReadInt32();
			_openTime = reader.ReadTimeSpan();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteTimeSpan(_closeTime);
			writer.WriteInt32((int)_dayOfWeek);
			writer.WriteTimeSpan(_openTime);
		}
	}
}
