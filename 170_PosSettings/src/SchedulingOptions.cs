/*
 * Holds the clock-in and clock-out punctuality settings: four minute windows stored as 16-bit
 * integers and three on/off switches. The class only stores and streams these values; it never
 * compares a punch time against them or checks one setting against another.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// How clock-ins and clock-outs are held to the schedule.
	/// </summary>
	[DataContract]
	public class SchedulingOptions : OwnedSettingsObject
	{
		/// <summary>
		/// A short holds -32768 to 32767; nothing in this class rejects a negative value, so -5 is
		/// stored and streamed as is.
		/// </summary>
		private short _earlyClockInMinutes;
		private short _earlyClockOutMinutes;
		/// <summary>
		/// These switches and the minute windows are independent fields; a window keeps its value
		/// even while its switch is false.
		/// </summary>
		private bool _enforceClockInPunctuality;
		private bool _enforceClockOutPunctuality;
		private short _lateClockInMinutes;
		private short _lateClockOutMinutes;
		private bool _useSchedule;

		[DataMember]
		public short EarlyClockInMinutes
		{
			get { return _earlyClockInMinutes; }
			set { SetProperty(ref _earlyClockInMinutes, value); }
		}

		[DataMember]
		public short EarlyClockOutMinutes
		{
			get { return _earlyClockOutMinutes; }
			set { SetProperty(ref _earlyClockOutMinutes, value); }
		}

		[DataMember]
		public bool EnforceClockInPunctuality
		{
			get { return _enforceClockInPunctuality; }
			set { SetProperty(ref _enforceClockInPunctuality, value); }
		}

		[DataMember]
		public bool EnforceClockOutPunctuality
		{
			get { return _enforceClockOutPunctuality; }
			set { SetProperty(ref _enforceClockOutPunctuality, value); }
		}

		[DataMember]
		public short LateClockInMinutes
		{
			get { return _lateClockInMinutes; }
			set { SetProperty(ref _lateClockInMinutes, value); }
		}

		[DataMember]
		public short LateClockOutMinutes
		{
			get { return _lateClockOutMinutes; }
			set { SetProperty(ref _lateClockOutMinutes, value); }
		}

		[DataMember]
		public bool UseSchedule
		{
			get { return _useSchedule; }
			set { SetProperty(ref _useSchedule, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Each short is read with ReadInt16 to match the WriteInt16 calls; a wider read would
			// consume part of the next field.
			_earlyClockInMinutes = reader.ReadInt16();
			_earlyClockOutMinutes = reader.ReadInt16();
			_enforceClockInPunctuality = reader.ReadBoolean();
			_enforceClockOutPunctuality = reader.ReadBoolean();
			_lateClockInMinutes = reader.ReadInt16();
			_lateClockOutMinutes = reader.ReadInt16();
			// UseSchedule is the last value, so new fields belong after it in both methods.
			_useSchedule = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt16(_earlyClockInMinutes);
			writer.WriteInt16(_earlyClockOutMinutes);
			writer.WriteBoolean(_enforceClockInPunctuality);
			writer.WriteBoolean(_enforceClockOutPunctuality);
			writer.WriteInt16(_lateClockInMinutes);
			writer.WriteInt16(_lateClockOutMinutes);
			writer.WriteBoolean(_useSchedule);
		}
	}
}
