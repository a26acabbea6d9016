using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A kind of shift break: paid or not, and its minimum length.
	/// </summary>
	[DataContract]
	public class ShiftBreakType : NamedSettingsObject
	{
		private bool _enforceMinimum;
		private bool _isPaid;
		private byte _minimumMinutes;

		[DataMember]
		public bool EnforceMinimum
		{
			get { return _enforceMinimum; }
			set { SetProperty(ref _enforceMinimum, value); }
		}

		[DataMember]
		public bool IsPaid
		{
			get { return _isPaid; }
			set { SetProperty(ref _isPaid, value); }
		}

		[DataMember]
		public byte MinimumMinutes
		{
			get { return _minimumMinutes; }
			set { SetProperty(ref _minimumMinutes, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_enforceMinimum = reader.ReadBoolean();
			_isPaid = reader.ReadBoolean();
			_minimumMinutes = reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_enforceMinimum);
			writer.WriteBoolean(_isPaid);
			writer.WriteByte(_minimumMinutes);
		}
	}
}
