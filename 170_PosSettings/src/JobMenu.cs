using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A menu a job uses, from its start time on the given days.
	/// </summary>
	[DataContract]
	public class JobMenu : KeyedSettingsObject
	{
		private Days? _days;
		private int _menuId;
		private TimeSpan? _startTime;

		[DataMember]
		public Days? Days
		{
			get { return _days; }
			set { SetProperty(ref _days, value); }
		}

		[DataMember]
		public int MenuId
		{
			get { return _menuId; }
			set { SetProperty(ref _menuId, value); }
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
			_days = (Days?)reader.ReadByteNull();
			_menuId = reader.ReadInt32();
			_startTime = reader.ReadTimeSpanNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByteNull((byte?)_days);
			writer.WriteInt32(_menuId);
			writer.WriteTimeSpanNull(_startTime);
		}
	}
}
