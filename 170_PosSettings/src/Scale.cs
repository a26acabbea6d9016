/*
 * Stores a scale's serial connection settings and the terminal it belongs to. Most settings are
 * nullable, so an unset value can be told apart from a stored zero. The nullable enums are
 * streamed as nullable bytes by casting to byte? and back. PricePer is the one enum that is not
 * nullable, and it goes through the plain byte calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A scale and its serial connection.
	/// </summary>
	[DataContract]
	public class Scale : NamedSettingsObject
	{
		private int? _baudRate;
		private byte? _comPort;
		private ScaleHandshake? _handshake;
		private ScaleInterface? _interface;
		private ScaleModel? _model;
		private ScaleParity? _parity;
		private ScalePricePer _pricePer;
		private int? _terminalId;

		[DataMember]
		public int? BaudRate
		{
			get { return _baudRate; }
			set { SetProperty(ref _baudRate, value); }
		}

		[DataMember]
		public byte? ComPort
		{
			get { return _comPort; }
			set { SetProperty(ref _comPort, value); }
		}

		[DataMember]
		public ScaleHandshake? Handshake
		{
			get { return _handshake; }
			set { SetProperty(ref _handshake, value); }
		}

		[DataMember]
		public ScaleInterface? Interface
		{
			get { return _interface; }
			set { SetProperty(ref _interface, value); }
		}

		[DataMember]
		public ScaleModel? Model
		{
			get { return _model; }
			set { SetProperty(ref _model, value); }
		}

		[DataMember]
		public ScaleParity? Parity
		{
			get { return _parity; }
			set { SetProperty(ref _parity, value); }
		}

		[DataMember]
		public ScalePricePer PricePer
		{
			get { return _pricePer; }
			set { SetProperty(ref _pricePer, value); }
		}

		[DataMember]
		public int? TerminalId
		{
			get { return _terminalId; }
			set { SetProperty(ref _terminalId, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_baudRate = reader.ReadInt32Null();
			_comPort = reader.ReadByteNull();
			// Casting byte? to ScaleHandshake? keeps null as null and maps a present byte to the
			// enum value with that number, even if the enum declares no member for it.
			_handshake = (ScaleHandshake?)reader.ReadByteNull();
			_interface = (ScaleInterface?)reader.ReadByteNull();
			_model = (ScaleModel?)reader.ReadByteNull();
			_parity = (ScaleParity?)reader.ReadByteNull();
			// PricePer is never null, so it uses ReadByte; this must match the plain WriteByte
			// call in Write rather than the nullable form.
			_pricePer = (ScalePricePer)reader.ReadByte();
			_terminalId = reader.ReadInt32Null();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32Null(_baudRate);
			writer.WriteByteNull(_comPort);
			writer.WriteByteNull((byte?)_handshake);
			writer.WriteByteNull((byte?)_interface);
			writer.WriteByteNull((byte?)_model);
			writer.WriteByteNull((byte?)_parity);
			// Enum values of these types must fit in a byte, 0 to 255, for the casts here to carry
			// them unchanged.
			writer.WriteByte((byte)_pricePer);
			writer.WriteInt32Null(_terminalId);
		}
	}
}
