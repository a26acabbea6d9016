/*
 * Describes a register terminal's attached devices and display options on top of the
 * ordering-terminal base, and fixes the terminal type to Register. Every property setter goes
 * through SetProperty, while Read fills the fields directly from the stream in the same order
 * Write emits them after the base fields. Enum fields are streamed as 32-bit integers here.
 * Nullable ports and device names go through the Null variants of the reader and writer calls,
 * which take and return the nullable types, so each of these may be null on either side.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A register terminal and the devices attached to it.
	/// </summary>
	[DataContract]
	public class RegisterTerminal : OrderingTerminal
	{
		bool _allowMaster;
		string _coinDispenserName;
		CoinDispenserType _coinDispenserType;
		string _customerDisplayName;
		byte? _customerDisplayPort;
		CustomerDisplayType _customerDisplayType;
		/// <summary>
		/// Not initialized at the field; the constructor creates the empty list, and Read replaces
		/// it.
		/// </summary>
		List<DefaultScreenScheduleItem> _defaultScreenScheduleItems;
		DialogPlacementType _dialogPlacementType;
		bool _excludeFromTopology;
		string _fingerprintReaderName;
		FingerprintReaderType _fingerprintReaderType;
		byte? _labelPrinterPort;
		LabelPrinterType _labelPrinterType;
		/// <summary>
		/// A plain decimal, not nullable, so a new terminal has 0 until set or read.
		/// </summary>
		decimal _minBillAmount;
		bool _playKitchenSounds;
		int? _screenSaverImageId;

		[DataMember]
		public bool AllowMaster
		{
			get { return _allowMaster; }
			set { SetProperty(ref _allowMaster, value); }
		}

		[DataMember]
		public string CoinDispenserName
		{
			get { return _coinDispenserName; }
			set { SetProperty(ref _coinDispenserName, value); }
		}

		[DataMember]
		public CoinDispenserType CoinDispenserType
		{
			get { return _coinDispenserType; }
			set { SetProperty(ref _coinDispenserType, value); }
		}

		[DataMember]
		public string CustomerDisplayName
		{
			get { return _customerDisplayName; }
			set { SetProperty(ref _customerDisplayName, value); }
		}

		[DataMember]
		public byte? CustomerDisplayPort
		{
			get { return _customerDisplayPort; }
			set { SetProperty(ref _customerDisplayPort, value); }
		}

		[DataMember]
		public CustomerDisplayType CustomerDisplayType
		{
			get { return _customerDisplayType; }
			set { SetProperty(ref _customerDisplayType, value); }
		}

		[DataMember]
		public List<DefaultScreenScheduleItem> DefaultScreenScheduleItems
		{
			get { return _defaultScreenScheduleItems; }
			set { SetProperty(ref _defaultScreenScheduleItems, value); }
		}

		[DataMember]
		public DialogPlacementType DialogPlacementType
		{
			get { return _dialogPlacementType; }
			set { SetProperty(ref _dialogPlacementType, value); }
		}

		[DataMember]
		public bool ExcludeFromTopology
		{
			get { return _excludeFromTopology; }
			set { SetProperty(ref _excludeFromTopology, value); }
		}

		[DataMember]
		public string FingerprintReaderName
		{
			get { return _fingerprintReaderName; }
			set { SetProperty(ref _fingerprintReaderName, value); }
		}

		[DataMember]
		public FingerprintReaderType FingerprintReaderType
		{
			get { return _fingerprintReaderType; }
			set { SetProperty(ref _fingerprintReaderType, value); }
		}

		[DataMember]
		public byte? LabelPrinterPort
		{
			get { return _labelPrinterPort; }
			set { SetProperty(ref _labelPrinterPort, value); }
		}

		[DataMember]
		public LabelPrinterType LabelPrinterType
		{
			get { return _labelPrinterType; }
			set { SetProperty(ref _labelPrinterType, value); }
		}

		[DataMember]
		public decimal MinBillAmount
		{
			get { return _minBillAmount; }
			set { SetProperty(ref _minBillAmount, value); }
		}

		[DataMember]
		public bool PlayKitchenSounds
		{
			get { return _playKitchenSounds; }
			set { SetProperty(ref _playKitchenSounds, value); }
		}

		[DataMember]
		public int? ScreenSaverImageId
		{
			get { return _screenSaverImageId; }
			set { SetProperty(ref _screenSaverImageId, value); }
		}

		/// <summary>
		/// Passing TerminalType.Register fixes the terminal type for every instance. The schedule
		/// list is created here so DefaultScreenScheduleItems is non-null before any Read.
		/// </summary>
		public RegisterTerminal() : base(TerminalType.Register)
		{
			_defaultScreenScheduleItems = new List<DefaultScreenScheduleItem>();
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_allowMaster = reader.ReadBoolean();
			_coinDispenserName = reader.ReadStringNull();
			// Enums in this class are read as Int32, and that width must stay the same on both
			// sides; switching one side to a byte would shift every later field.
			_coinDispenserType = (CoinDispenserType)reader.ReadInt32();
			_customerDisplayName = reader.ReadStringNull();
			_customerDisplayPort = reader.ReadByteNull();
			_customerDisplayType = (CustomerDisplayType)reader.ReadInt32();
			// The schedule list sits in the middle of the scalar fields, so Read must consume it
			// fully before the dialog placement value.
			_defaultScreenScheduleItems = reader.ReadObjectList<DefaultScreenScheduleItem>();
			_dialogPlacementType = (DialogPlacementType)reader.ReadInt32();
			_excludeFromTopology = reader.ReadBoolean();
			_fingerprintReaderName = reader.ReadStringNull();
			_fingerprintReaderType = (FingerprintReaderType)reader.ReadInt32();
			_labelPrinterPort = reader.ReadByteNull();
			_labelPrinterType = (LabelPrinterType)reader.ReadInt32();
			_minBillAmount = reader.ReadDecimal();
			_playKitchenSounds = reader.ReadBoolean();
			// Last value in the stream; anything added after it must be appended at the same point
			// in Write.
			_screenSaverImageId = reader.ReadInt32Null();
		}

		protected override void Write(IWriter writer)
		{
			// Base fields go first, matching the base.Read call that opens Read.
			base.Write(writer);
			writer.WriteBoolean(_allowMaster);
			writer.WriteStringNull(_coinDispenserName);
			// Casting to int carries the full enum value, unlike the byte casts used by Scale and
			// Surcharge in this namespace.
			writer.WriteInt32((int)_coinDispenserType);
			writer.WriteStringNull(_customerDisplayName);
			writer.WriteByteNull(_customerDisplayPort);
			writer.WriteInt32((int)_customerDisplayType);
			writer.WriteObjectList(_defaultScreenScheduleItems);
			writer.WriteInt32((int)_dialogPlacementType);
			writer.WriteBoolean(_excludeFromTopology);
			writer.WriteStringNull(_fingerprintReaderName);
			writer.WriteInt32((int)_fingerprintReaderType);
			writer.WriteByteNull(_labelPrinterPort);
			writer.WriteInt32((int)_labelPrinterType);
			writer.WriteDecimal(_minBillAmount);
			writer.WriteBoolean(_playKitchenSounds);
			writer.WriteInt32Null(_screenSaverImageId);
		}
	}
}
