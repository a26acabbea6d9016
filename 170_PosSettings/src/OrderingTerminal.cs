/*
 * Abstract base for terminals that take orders. Each derived class passes its TerminalType to
 * Terminal through the protected constructor. This class adds the barcode and magnetic-stripe
 * reader setup, the menu, screen, lane, section and destination ids, the payment device, an
 * optional local printer and a list of integrations. Write emits the Terminal fields and then
 * these fields in declaration order, and Read consumes the same sequence. A derived class must
 * call base.Read and base.Write before handling its own fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A terminal that takes orders: its input devices, menu, screen and integrations.
	/// </summary>
	[DataContract]
	public abstract class OrderingTerminal : Terminal
	{
		/// <summary>
		/// Fields without an access modifier are private.
		/// </summary>
		bool _autoOpenNewOrder;
		string _barcodeReaderName;
		/// <summary>
		/// The ports are nullable bytes, so "no port" is stored as null and a set port must fit
		/// 0–255.
		/// </summary>
		byte? _barcodeReaderPort;
		BarcodeReaderType _barcodeReaderType;
		int _defaultScreenId;
		int _destinationId;
		bool _expandKeyboard;
		/// <summary>
		/// The list starts empty, so Integrations is not null on a new terminal; Read replaces the
		/// instance.
		/// </summary>
		List<RegisterIntegration> _integrations = new List<RegisterIntegration>();
		int _laneId;
		int? _localPrinterId;
		string _magStripeReaderName;
		byte? _magStripeReaderPort;
		MagStripeReaderType _magStripeReaderType;
		int? _menuId;
		OrderEntryMethod _orderEntryMethod;
		int _paymentDeviceId;
		int _screenTimeoutSeconds;
		int _sectionId;
		bool _showMousePointer;
		bool _useBarCodeReader;

		/// <summary>
		/// The constructor is protected, so only derived terminals can be created, each with its
		/// own type.
		/// </summary>
		protected OrderingTerminal(TerminalType type) : base(type)
		{
		}

		[DataMember]
		public bool AutoOpenNewOrder { get { return _autoOpenNewOrder; } set { SetProperty(ref _autoOpenNewOrder, value); } }

		[DataMember]
		public string BarcodeReaderName { get { return _barcodeReaderName; } set { SetProperty(ref _barcodeReaderName, value); } }

		[DataMember]
		public byte? BarcodeReaderPort { get { return _barcodeReaderPort; } set { SetProperty(ref _barcodeReaderPort, value); } }

		[DataMember]
		public BarcodeReaderType BarcodeReaderType { get { return _barcodeReaderType; } set { SetProperty(ref _barcodeReaderType, value); } }

		[DataMember]
		public int DefaultScreenId { get { return _defaultScreenId; } set { SetProperty(ref _defaultScreenId, value); } }

		[DataMember]
		public int DestinationId { get { return _destinationId; } set { SetProperty(ref _destinationId, value); } }

		[DataMember]
		public bool ExpandKeyboard { get { return _expandKeyboard; } set { SetProperty(ref _expandKeyboard, value); } }

		[DataMember]
		public List<RegisterIntegration> Integrations { get { return _integrations; } set { SetProperty(ref _integrations, value); } }

		[DataMember]
		public int LaneId { get { return _laneId; } set { SetProperty(ref _laneId, value); } }

		[DataMember]
		public int? LocalPrinterId { get { return _localPrinterId; } set { SetProperty(ref _localPrinterId, value); } }

		[DataMember]
		public string MagStripeReaderName { get { return _magStripeReaderName; } set { SetProperty(ref _magStripeReaderName, value); } }

		[DataMember]
		public byte? MagStripeReaderPort { get { return _magStripeReaderPort; } set { SetProperty(ref _magStripeReaderPort, value); } }

		[DataMember]
		public MagStripeReaderType MagStripeReaderType { get { return _magStripeReaderType; } set { SetProperty(ref _magStripeReaderType, value); } }

		[DataMember]
		public int? MenuId { get { return _menuId; } set { SetProperty(ref _menuId, value); } }

		[DataMember]
		public OrderEntryMethod OrderEntryMethod { get { return _orderEntryMethod; } set { SetProperty(ref _orderEntryMethod, value); } }

		[DataMember]
		public int PaymentDeviceId { get { return _paymentDeviceId; } set { SetProperty(ref _paymentDeviceId, value); } }

		/// <summary>
		/// A timeout in seconds, stored as a full Int32 with no range check here.
		/// </summary>
		[DataMember]
		public int ScreenTimeoutSeconds { get { return _screenTimeoutSeconds; } set { SetProperty(ref _screenTimeoutSeconds, value); } }

		[DataMember]
		public int SectionId { get { return _sectionId; } set { SetProperty(ref _sectionId, value); } }

		[DataMember]
		public bool ShowMousePointer { get { return _showMousePointer; } set { SetProperty(ref _showMousePointer, value); } }

		[DataMember]
		public bool UseBarCodeReader { get { return _useBarCodeReader; } set { SetProperty(ref _useBarCodeReader, value); } }

		/// <summary>
		/// Reads the Terminal fields and then this class's fields in declaration order. Each reader
		/// call must match the width of its Write counterpart.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_autoOpenNewOrder = reader.ReadBoolean();
			_barcodeReaderName = reader.ReadStringNull();
			_barcodeReaderPort = reader.ReadByteNull();
			// The three enums in this class travel as full Int32 values, so no narrowing happens,
			// unlike the byte-width enums elsewhere.
			_barcodeReaderType = (BarcodeReaderType)reader.ReadInt32();
			_defaultScreenId = reader.ReadInt32();
			_destinationId = reader.ReadInt32();
			_expandKeyboard = reader.ReadBoolean();
			// The integration list replaces the field's current instance.
			_integrations = reader.ReadObjectList<RegisterIntegration>();
			_laneId = reader.ReadInt32();
			// The printer and menu ids are nullable Int32 values, so null is kept distinct from 0.
			_localPrinterId = reader.ReadInt32Null();
			_magStripeReaderName = reader.ReadStringNull();
			_magStripeReaderPort = reader.ReadByteNull();
			_magStripeReaderType = (MagStripeReaderType)reader.ReadInt32();
			_menuId = reader.ReadInt32Null();
			_orderEntryMethod = (OrderEntryMethod)reader.ReadInt32();
			_paymentDeviceId = reader.ReadInt32();
			_screenTimeoutSeconds = reader.ReadInt32();
			_sectionId = reader.ReadInt32();
			_showMousePointer = reader.ReadBoolean();
			_useBarCodeReader = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			// The Terminal fields come first, which Read relies on when it calls base.Read before
			// its own reads.
			base.Write(writer);
			writer.WriteBoolean(_autoOpenNewOrder);
			writer.WriteStringNull(_barcodeReaderName);
			writer.WriteByteNull(_barcodeReaderPort);
			writer.WriteInt32((int)_barcodeReaderType);
			writer.WriteInt32(_defaultScreenId);
			writer.WriteInt32(_destinationId);
			writer.WriteBoolean(_expandKeyboard);
			writer.WriteObjectList(_integrations);
			writer.WriteInt32(_laneId);
			writer.WriteInt32Null(_localPrinterId);
			writer.WriteStringNull(_magStripeReaderName);
			writer.WriteByteNull(_magStripeReaderPort);
			writer.WriteInt32((int)_magStripeReaderType);
			writer.WriteInt32Null(_menuId);
			writer.WriteInt32((int)_orderEntryMethod);
			writer.WriteInt32(_paymentDeviceId);
			writer.WriteInt32(_screenTimeoutSeconds);
			writer.WriteInt32(_sectionId);
			writer.WriteBoolean(_showMousePointer);
			writer.WriteBoolean(_useBarCodeReader);
		}
	}
}
