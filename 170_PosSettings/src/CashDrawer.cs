/*
 * Describes one cash drawer tied to a terminal by id: how it is reached (a COM port, a path or a
 * printer id), its drawer number, default bank, attempt count, open-status phase and the
 * cash-limit warning values. Each setter goes through SetProperty of the base class. Read and
 * Write carry fourteen fields after the named base fields, and the stream type differs from field
 * to field, so reader and writer must agree on each width as well as on the order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A cash drawer of a terminal: its port or path, bank and cash limit rules.
	/// </summary>
	[DataContract]
	public class CashDrawer : NamedSettingsObject
	{
		private byte _attemptsAllowed;
		/// <summary>
		/// Null when no COM port is set; it is written with the byte Null variant, so a port number
		/// must fit 0 to 255.
		/// </summary>
		private byte? _comPort;
		private decimal _defaultBank;
		private byte _drawerNumber;
		private bool _isCompulsory;
		private bool _isPublic;
		/// <summary>
		/// A nullable enum stored as a nullable 32-bit integer: null stays null, and any other
		/// value is cast back without a range check.
		/// </summary>
		private CashDrawerOpenStatusPhase? _openStatusPhase;
		private string _path;
		private int? _printerId;
		private int _terminalId;
		private CashDrawerType _type;
		private bool _cashLimitWarningEnabled;
		/// <summary>
		/// Kept as a double while the default bank is a decimal; each round-trips through its own
		/// reader and writer call, so changing either type changes the stream layout.
		/// </summary>
		private double _cashInDrawerLimit;
		private int _transactionFrequency;

		[DataMember]
		public byte AttemptsAllowed
		{
			get { return _attemptsAllowed; }
			set { SetProperty(ref _attemptsAllowed, value); }
		}

		[DataMember]
		public byte? ComPort
		{
			get { return _comPort; }
			set { SetProperty(ref _comPort, value); }
		}

		[DataMember]
		public decimal DefaultBank
		{
			get { return _defaultBank; }
			set { SetProperty(ref _defaultBank, value); }
		}

		[DataMember]
		public byte DrawerNumber
		{
			get { return _drawerNumber; }
			set { SetProperty(ref _drawerNumber, value); }
		}

		[DataMember]
		public bool IsCompulsory
		{
			get { return _isCompulsory; }
			set { SetProperty(ref _isCompulsory, value); }
		}

		[DataMember]
		public bool IsPublic
		{
			get { return _isPublic; }
			set { SetProperty(ref _isPublic, value); }
		}

		[DataMember]
		public CashDrawerOpenStatusPhase? OpenStatusPhase
		{
			get { return _openStatusPhase; }
			set { SetProperty(ref _openStatusPhase, value); }
		}

		[DataMember]
		public string Path
		{
			get { return _path; }
			set { SetProperty(ref _path, value); }
		}

		[DataMember]
		public int? PrinterId
		{
			get { return _printerId; }
			set { SetProperty(ref _printerId, value); }
		}

		[DataMember]
		public int TerminalId
		{
			get { return _terminalId; }
			set { SetProperty(ref _terminalId, value); }
		}

		[DataMember]
		public CashDrawerType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value); }
		}

		[DataMember]
		public bool CashLimitWarningEnabled
		{
			get { return _cashLimitWarningEnabled; }
			set { SetProperty(ref _cashLimitWarningEnabled, value); }
		}

		[DataMember]
		public double CashInDrawerLimit
		{
			get { return _cashInDrawerLimit; }
			set { SetProperty(ref _cashInDrawerLimit, value); }
		}

		[DataMember]
		public int TransactionFrequency
		{
			get { return _transactionFrequency; }
			set { SetProperty(ref _transactionFrequency, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_attemptsAllowed = reader.ReadByte();
			_comPort = reader.ReadByteNull();
			_defaultBank = reader.ReadDecimal();
			_drawerNumber = reader.ReadByte();
			_isCompulsory = reader.ReadBoolean();
			_isPublic = reader.ReadBoolean();
			_openStatusPhase = (CashDrawerOpenStatusPhase?)reader.ReadInt32Null();
			_path = reader.ReadStringNull();
			_printerId = reader.ReadInt32Null();
			_terminalId = reader.ReadInt32();
			// The drawer type goes out as a 32-bit integer, unlike the byte-sized enums of other
			// settings objects here, and must be read back with ReadInt32.
			_type = (CashDrawerType)reader.ReadInt32();
			_cashLimitWarningEnabled = reader.ReadBoolean();
			_cashInDrawerLimit = reader.ReadDouble();
			_transactionFrequency = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByte(_attemptsAllowed);
			writer.WriteByteNull(_comPort);
			writer.WriteDecimal(_defaultBank);
			writer.WriteByte(_drawerNumber);
			writer.WriteBoolean(_isCompulsory);
			writer.WriteBoolean(_isPublic);
			// Casting to int? keeps null as null, matching ReadInt32Null in Read.
			writer.WriteInt32Null((int?)_openStatusPhase);
			writer.WriteStringNull(_path);
			writer.WriteInt32Null(_printerId);
			writer.WriteInt32(_terminalId);
			writer.WriteInt32((int)_type);
			writer.WriteBoolean(_cashLimitWarningEnabled);
			writer.WriteDouble(_cashInDrawerLimit);
			writer.WriteInt32(_transactionFrequency);
		}
	}
}
