using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// From how many hours (a day or a week) overtime pays which factor.
	/// </summary>
	[DataContract]
	public class OvertimeRule : KeyedSettingsObject
	{
		private byte _day;
		private decimal _factor;
		private byte _hours;
		private OvertimeRuleType _type;

		[DataMember]
		public byte Day
		{
			get { return _day; }
			set { SetProperty(ref _day, value); }
		}

		[DataMember]
		public decimal Factor
		{
			get { return _factor; }
			set { SetProperty(ref _factor, value); }
		}

		[DataMember]
		public byte Hours
		{
			get { return _hours; }
			set { SetProperty(ref _hours, value); }
		}

		[DataMember]
		public OvertimeRuleType Type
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
			_day = reader.ReadByte();
			_factor = reader.ReadDecimal();
			_hours = reader.ReadByte();
			_type = (OvertimeRuleType)reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByte(_day);
			writer.WriteDecimal(_factor);
			writer.WriteByte(_hours);
			writer.WriteInt32((int)_type);
		}
	}
}
