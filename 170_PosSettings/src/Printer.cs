/*
 * Holds one printer's configuration as a named settings object. It covers port, baud rate, parity
 * and handshake settings, model and interface, label and stored image choices, item printing
 * options, a backup printer id and the owning terminal. Nearly every field is nullable, and Read
 * and Write handle each with the matching Null variant, so an unset value comes back as null
 * instead of a default. Read assigns backing fields directly rather than through the property
 * setters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A receipt or kitchen printer and its connection.
	/// </summary>
	[DataContract]
	public class Printer : NamedSettingsObject
	{
		/// <summary>
		/// BackupPrinterId, ItemLabelId, SummaryLabelId and
		/// PrintOnlyCustomizedItemsExceptionItemGroupId are stored as nullable integers. This class
		/// keeps them as raw numbers and never resolves them to objects.
		/// </summary>
		private int? _backupPrinterId;
		private int? _baudRate;
		private ChitType? _chitType;
		/// <summary>
		/// ComPort, StoredImageNumber and Width are nullable bytes, so any value that is set must
		/// lie between 0 and 255.
		/// </summary>
		private byte? _comPort;
		private bool _consolidateLikeItems;
		private DiscountChitPlacement? _discountChitPlacement;
		private PrinterHandshake? _handshake;
		private PrinterInterface? _interface;
		private bool _isKitchen;
		private int? _itemLabelId;
		private KeyIngredientSummaryPlacement? _keyIngredientSummaryPlacement;
		private PrinterModel? _model;
		private PrinterParity? _parity;
		private string _path;
		/// <summary>
		/// PrintAllItems and PrintOnlyCustomizedItems have three states: true, false or null.
		/// ReadBooleanNull and WriteBooleanNull keep the null state apart from false.
		/// </summary>
		private bool? _printAllItems;
		private bool? _printOnlyCustomizedItems;
		private int? _printOnlyCustomizedItemsExceptionItemGroupId;
		private byte? _storedImageNumber;
		private int? _summaryLabelId;
		/// <summary>
		/// TerminalId is the only non-nullable integer, so it is 0 on a new Printer until it is set
		/// or read.
		/// </summary>
		private int _terminalId;
		private byte? _width;

		[DataMember]
		public int? BackupPrinterId
		{
			get { return _backupPrinterId; }
			set { SetProperty(ref _backupPrinterId, value); }
		}

		[DataMember]
		public int? BaudRate
		{
			get { return _baudRate; }
			set { SetProperty(ref _baudRate, value); }
		}

		[DataMember]
		public ChitType? ChitType
		{
			get { return _chitType; }
			set { SetProperty(ref _chitType, value); }
		}

		[DataMember]
		public byte? ComPort
		{
			get { return _comPort; }
			set { SetProperty(ref _comPort, value); }
		}

		[DataMember]
		public bool ConsolidateLikeItems
		{
			get { return _consolidateLikeItems; }
			set { SetProperty(ref _consolidateLikeItems, value); }
		}

		[DataMember]
		public DiscountChitPlacement? DiscountChitPlacement
		{
			get { return _discountChitPlacement; }
			set { SetProperty(ref _discountChitPlacement, value); }
		}

		[DataMember]
		public PrinterHandshake? Handshake
		{
			get { return _handshake; }
			set { SetProperty(ref _handshake, value); }
		}

		[DataMember]
		public PrinterInterface? Interface
		{
			get { return _interface; }
			set { SetProperty(ref _interface, value); }
		}

		[DataMember]
		public bool IsKitchen
		{
			get { return _isKitchen; }
			set { SetProperty(ref _isKitchen, value); }
		}

		[DataMember]
		public int? ItemLabelId
		{
			get { return _itemLabelId; }
			set { SetProperty(ref _itemLabelId, value); }
		}

		[DataMember]
		public KeyIngredientSummaryPlacement? KeyIngredientSummaryPlacement
		{
			get { return _keyIngredientSummaryPlacement; }
			set { SetProperty(ref _keyIngredientSummaryPlacement, value); }
		}

		[DataMember]
		public PrinterModel? Model
		{
			get { return _model; }
			set { SetProperty(ref _model, value); }
		}

		[DataMember]
		public PrinterParity? Parity
		{
			get { return _parity; }
			set { SetProperty(ref _parity, value); }
		}

		[DataMember]
		public string Path
		{
			get { return _path; }
			set { SetProperty(ref _path, value); }
		}

		[DataMember]
		public bool? PrintAllItems
		{
			get { return _printAllItems; }
			set { SetProperty(ref _printAllItems, value); }
		}

		[DataMember]
		public bool? PrintOnlyCustomizedItems
		{
			get { return _printOnlyCustomizedItems; }
			set { SetProperty(ref _printOnlyCustomizedItems, value); }
		}

		[DataMember]
		public int? PrintOnlyCustomizedItemsExceptionItemGroupId
		{
			get { return _printOnlyCustomizedItemsExceptionItemGroupId; }
			set { SetProperty(ref _printOnlyCustomizedItemsExceptionItemGroupId, value); }
		}

		[DataMember]
		public byte? StoredImageNumber
		{
			get { return _storedImageNumber; }
			set { SetProperty(ref _storedImageNumber, value); }
		}

		[DataMember]
		public int? SummaryLabelId
		{
			get { return _summaryLabelId; }
			set { SetProperty(ref _summaryLabelId, value); }
		}

		[DataMember]
		public int TerminalId
		{
			get { return _terminalId; }
			set { SetProperty(ref _terminalId, value); }
		}

		[DataMember]
		public byte? Width
		{
			get { return _width; }
			set { SetProperty(ref _width, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_backupPrinterId = reader.ReadInt32Null();
			_baudRate = reader.ReadInt32Null();
			// Each enum-typed setting is stored as a nullable byte and cast back on read. The cast
			// accepts any byte value, so a number the enum does not define reads back unchanged as
			// that number.
			_chitType = (ChitType?)reader.ReadByteNull();
			_comPort = reader.ReadByteNull();
			_consolidateLikeItems = reader.ReadBoolean();
			_discountChitPlacement = (DiscountChitPlacement?)reader.ReadByteNull();
			_handshake = (PrinterHandshake?)reader.ReadByteNull();
			_interface = (PrinterInterface?)reader.ReadByteNull();
			_isKitchen = reader.ReadBoolean();
			_itemLabelId = reader.ReadInt32Null();
			_keyIngredientSummaryPlacement = (KeyIngredientSummaryPlacement?)reader.ReadByteNull();
			_model = (PrinterModel?)reader.ReadByteNull();
			_parity = (PrinterParity?)reader.ReadByteNull();
			// Path is read with ReadStringNull to match WriteStringNull in Write, so a null path
			// comes back as null.
			_path = reader.ReadStringNull();
			_printAllItems = reader.ReadBooleanNull();
			_printOnlyCustomizedItems = reader.ReadBooleanNull();
			_printOnlyCustomizedItemsExceptionItemGroupId = reader.ReadInt32Null();
			_storedImageNumber = reader.ReadByteNull();
			_summaryLabelId = reader.ReadInt32Null();
			// TerminalId uses plain ReadInt32 with no null marker, unlike the nullable integers
			// around it. Changing its read or write form on only one side would misalign every
			// later field, beginning with Width.
			_terminalId = reader.ReadInt32();
			_width = reader.ReadByteNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32Null(_backupPrinterId);
			writer.WriteInt32Null(_baudRate);
			// The enum-to-byte casts mirror the casts in Read. Widening one of them to an Int32 on
			// only one side would break the layout for every field after it.
			writer.WriteByteNull((byte?)_chitType);
			writer.WriteByteNull(_comPort);
			writer.WriteBoolean(_consolidateLikeItems);
			writer.WriteByteNull((byte?)_discountChitPlacement);
			writer.WriteByteNull((byte?)_handshake);
			writer.WriteByteNull((byte?)_interface);
			writer.WriteBoolean(_isKitchen);
			writer.WriteInt32Null(_itemLabelId);
			writer.WriteByteNull((byte?)_keyIngredientSummaryPlacement);
			writer.WriteByteNull((byte?)_model);
			writer.WriteByteNull((byte?)_parity);
			writer.WriteStringNull(_path);
			writer.WriteBooleanNull(_printAllItems);
			writer.WriteBooleanNull(_printOnlyCustomizedItems);
			writer.WriteInt32Null(_printOnlyCustomizedItemsExceptionItemGroupId);
			writer.WriteByteNull(_storedImageNumber);
			writer.WriteInt32Null(_summaryLabelId);
			writer.WriteInt32(_terminalId);
			writer.WriteByteNull(_width);
		}
	}
}
