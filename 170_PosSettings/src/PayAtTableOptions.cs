/*
 * Holds the pay-at-table device: its type, an optional port and whether to prompt for a tip. Write
 * emits the base fields and then these fields in declaration order, and Read restores them in the
 * same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The pay-at-table device.
	/// </summary>
	[DataContract]
	public class PayAtTableOptions : OwnedSettingsObject
	{
		private PayAtTableType _payAtTableType;
		/// <summary>
		/// The port is nullable, so "no port" stays distinct from 0.
		/// </summary>
		private int? _portNumber;
		private bool _promptForTip;

		[DataMember]
		public PayAtTableType PayAtTableType
		{
			get { return _payAtTableType; }
			set { SetProperty(ref _payAtTableType, value); }
		}

		[DataMember]
		public int? PortNumber
		{
			get { return _portNumber; }
			set { SetProperty(ref _portNumber, value); }
		}

		[DataMember]
		public bool PromptForTip
		{
			get { return _promptForTip; }
			set { SetProperty(ref _promptForTip, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The device type travels as one unsigned byte, so its values must fit 0–255.
			_payAtTableType = (PayAtTableType)reader.ReadByte();
			// A null port round-trips as null.
			_portNumber = reader.ReadInt32Null();
			_promptForTip = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByte((byte)_payAtTableType);
			writer.WriteInt32Null(_portNumber);
			writer.WriteBoolean(_promptForTip);
		}
	}
}
