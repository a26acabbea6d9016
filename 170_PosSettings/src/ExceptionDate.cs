using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A date with other opening hours, or closed.
	/// </summary>
	[DataContract]
	public class ExceptionDate : NamedSettingsObject
	{
		private TimeSpan _closeTime;
		private DateTime _date;
		private bool _isOpen;
		private TimeSpan _openTime;

		[DataMember]
		public TimeSpan CloseTime
		{
			get { return _closeTime; }
			set { SetProperty(ref _closeTime, value); }
		}

		[DataMember]
		public DateTime Date
		{
			get { return _date; }
			set { SetProperty(ref _date, value); }
		}

		[DataMember]
		public bool IsOpen
		{
			get { return _isOpen; }
			set { SetProperty(ref _isOpen, value); }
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
			_date = reader.ReadDateTime();
			_isOpen = reader.ReadBoolean();
			_openTime = reader.ReadTimeSpan();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteTimeSpan(_closeTime);
			writer.WriteDateTime(_date);
			writer.WriteBoolean(_isOpen);
			writer.WriteTimeSpan(_openTime);
		}
	}
}
