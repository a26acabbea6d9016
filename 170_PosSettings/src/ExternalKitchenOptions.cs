/*
 * Holds the connection settings of an external kitchen system: an IP address string, an optional
 * port, an on-the-fly flag and the system type. Read and Write carry the four fields after the
 * base fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The external kitchen system orders are sent to.
	/// </summary>
	[DataContract]
	public class ExternalKitchenOptions : OwnedSettingsObject
	{
		/// <summary>
		/// Kept as a plain string; nothing in this type parses or checks the address.
		/// </summary>
		private string _iPAddress;
		private bool _onTheFlyEnabled;
		/// <summary>
		/// Nullable, so having no port is a valid state, carried through the Int32 Null variants.
		/// </summary>
		private int? _port;
		private ExternalKitchenType _type;

		[DataMember]
		public string IPAddress
		{
			get { return _iPAddress; }
			set { SetProperty(ref _iPAddress, value); }
		}

		[DataMember]
		public bool OnTheFlyEnabled
		{
			get { return _onTheFlyEnabled; }
			set { SetProperty(ref _onTheFlyEnabled, value); }
		}

		[DataMember]
		public int? Port
		{
			get { return _port; }
			set { SetProperty(ref _port, value); }
		}

		[DataMember]
		public ExternalKitchenType Type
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
			_iPAddress = reader.ReadStringNull();
			_onTheFlyEnabled = reader.ReadBoolean();
			_port = reader.ReadInt32Null();
			// The type travels as one byte, so its enum values must fit 0 to 255.
			_type = (ExternalKitchenType)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_iPAddress);
			writer.WriteBoolean(_onTheFlyEnabled);
			writer.WriteInt32Null(_port);
			writer.WriteByte((byte)_type);
		}
	}
}
