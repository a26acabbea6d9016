/*
 * Defines the gift card settings for a point of sale and the options types for two gift card
 * processors, all serialized by hand. GiftCardOptions holds prompt flags, enforcement flags,
 * amount limits, the selected processor and a polymorphic ProcessorOptions object. Every settings
 * type routes its property setters through SetProperty and overrides Read and Write, which stream
 * the backing fields in one fixed positional order after calling the base implementation.
 * GiftCardOptions writes its fixed fields first. Only when a processor is selected does it then
 * write a one-byte type tag and the nested options object, and Read uses that tag to pick which
 * derived options type to read back. GivexGiftOptions also streams a list of card number ranges,
 * prefixed with its count.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System.Runtime.Serialization;

namespace Pos.Settings
{

	#region GiftCardOptions

	/// <summary>
	/// Top-level gift card settings. Its positional binary format is the sixteen fixed fields in
	/// declaration order, then an optional tagged ProcessorOptions tail whose presence depends only
	/// on _processor.
	/// </summary>
	[DataContract]
	public class GiftCardOptions : OwnedSettingsObject
	{
		#region Serializable fields (explicit backing fields)

		/// <summary>
		/// These are explicit backing fields so that SetProperty can take them by reference. Read
		/// assigns them directly, so loading from a stream does not pass through the property
		/// setters.
		/// </summary>
		private bool _displayCvvForManualEntry;
		private bool _displaySecurityCodeForManualEntry;
		private bool _enforceIssueReloadManualGiftCardMaximum;
		private bool _enforceIssueReloadSwipedGiftCardMaximum;
		private bool _enforceTenderManualGiftCardMaximum;
		private bool _enforceTenderSwipedGiftCardMaximum;
		/// <summary>
		/// Amount limits are plain decimals. Nothing in this class checks their range or sign, or
		/// ties them to the matching Enforce flag.
		/// </summary>
		private decimal _issueReloadManualGiftCardMaximum;
		private decimal _issueReloadSwipedGiftCardMaximum;
		private bool _promptForCashoutAmount;
		private GiftProcessor _processor;
		private bool _requireCvvForManualEntry;
		private bool _requireSecurityCodeForManualEntry;
		private decimal _tenderManualGiftCardMaximum;
		private decimal _tenderSwipedGiftCardMaximum;
		private bool _allowGiftCardMaximumCashout;
		private decimal _giftCardMaximumCashoutAmount;

		#endregion

		#region Serializable properties (with change notification)

		/// <summary>
		/// Display CVV prompt when manual card entry
		/// </summary>
		[DataMember]
		public bool DisplayCvvForManualEntry
		{
			get { return _displayCvvForManualEntry; }
			// Every setter in this file passes the backing field by reference and the property's
			// own name to SetProperty, which comes from the base settings type. A renamed property
			// keeps its nameof string in step automatically.
			set { SetProperty(ref _displayCvvForManualEntry, value, nameof(DisplayCvvForManualEntry)); }
		}

		/// <summary>
		/// Display Security prompt when manual card entry
		/// </summary>
		[DataMember]
		public bool DisplaySecurityCodeForManualEntry
		{
			get { return _displaySecurityCodeForManualEntry; }
			set { SetProperty(ref _displaySecurityCodeForManualEntry, value, nameof(DisplaySecurityCodeForManualEntry)); }
		}

		/// <summary>
		/// Enforce maximum issue reload amount for manually entered gift card
		/// </summary>
		[DataMember]
		public bool EnforceIssueReloadManualGiftCardMaximum
		{
			get { return _enforceIssueReloadManualGiftCardMaximum; }
			set { SetProperty(ref _enforceIssueReloadManualGiftCardMaximum, value, nameof(EnforceIssueReloadManualGiftCardMaximum)); }
		}

		/// <summary>
		/// Enforce maximum issue reload amount for swiped gift card
		/// </summary>
		[DataMember]
		public bool EnforceIssueReloadSwipedGiftCardMaximum
		{
			get { return _enforceIssueReloadSwipedGiftCardMaximum; }
			set { SetProperty(ref _enforceIssueReloadSwipedGiftCardMaximum, value, nameof(EnforceIssueReloadSwipedGiftCardMaximum)); }
		}

		/// <summary>
		/// Enforce maximum tender amount for manually entered gift card
		/// </summary>
		[DataMember]
		public bool EnforceTenderManualGiftCardMaximum
		{
			get { return _enforceTenderManualGiftCardMaximum; }
			set { SetProperty(ref _enforceTenderManualGiftCardMaximum, value, nameof(EnforceTenderManualGiftCardMaximum)); }
		}

		/// <summary>
		/// Enforce maximum tender amount for swiped gift card
		/// </summary>
		[DataMember]
		public bool EnforceTenderSwipedGiftCardMaximum
		{
			get { return _enforceTenderSwipedGiftCardMaximum; }
			set { SetProperty(ref _enforceTenderSwipedGiftCardMaximum, value, nameof(EnforceTenderSwipedGiftCardMaximum)); }
		}

		/// <summary>
		/// The maximum issue reload amount for manually entered gift cards
		/// </summary>
		[DataMember]
		public decimal IssueReloadManualGiftCardMaximum
		{
			get { return _issueReloadManualGiftCardMaximum; }
			set { SetProperty(ref _issueReloadManualGiftCardMaximum, value, nameof(IssueReloadManualGiftCardMaximum)); }
		}

		/// <summary>
		/// The maximum issue reload amount for swiped gift cards
		/// </summary>
		[DataMember]
		public decimal IssueReloadSwipedGiftCardMaximum
		{
			get { return _issueReloadSwipedGiftCardMaximum; }
			set { SetProperty(ref _issueReloadSwipedGiftCardMaximum, value, nameof(IssueReloadSwipedGiftCardMaximum)); }
		}

		/// <summary>
		/// Whether to prompt for the Gift Card cashout amount
		/// </summary>
		[DataMember]
		public bool PromptForCashoutAmount
		{
			get { return _promptForCashoutAmount; }
			set { SetProperty(ref _promptForCashoutAmount, value, nameof(PromptForCashoutAmount)); }
		}

		/// <summary>
		/// The options of the configured gift card processor.
		/// </summary>
		[DataMember]
		public GiftProcessorOptions ProcessorOptions { get; set; }

		/// <summary>
		/// Which gift card processor is setup.
		/// </summary>
		[DataMember]
		public GiftProcessor Processor
		{
			// This field, not ProcessorOptions.Processor, is what Read and Write test to decide
			// whether the options tail exists. Nothing here checks that the two agree.
			get { return _processor; }
			set { SetProperty(ref _processor, value, nameof(Processor)); }
		}

		/// <summary>
		/// Require for CVV for manual entry
		/// </summary>
		[DataMember]
		public bool RequireCvvForManualEntry
		{
			get { return _requireCvvForManualEntry; }
			set { SetProperty(ref _requireCvvForManualEntry, value, nameof(RequireCvvForManualEntry)); }
		}

		/// <summary>
		/// Require for Security for manual entry
		/// </summary>
		[DataMember]
		public bool RequireSecurityCodeForManualEntry
		{
			get { return _requireSecurityCodeForManualEntry; }
			set { SetProperty(ref _requireSecurityCodeForManualEntry, value, nameof(RequireSecurityCodeForManualEntry)); }
		}

		/// <summary>
		/// The maximum tender amount for manually entered gift cards
		/// </summary>
		[DataMember]
		public decimal TenderManualGiftCardMaximum
		{
			get { return _tenderManualGiftCardMaximum; }
			set { SetProperty(ref _tenderManualGiftCardMaximum, value, nameof(TenderManualGiftCardMaximum)); }
		}

		/// <summary>
		/// The maximum tender amount for swiped gift cards
		/// </summary>
		[DataMember]
		public decimal TenderSwipedGiftCardMaximum
		{
			get { return _tenderSwipedGiftCardMaximum; }
			set { SetProperty(ref _tenderSwipedGiftCardMaximum, value, nameof(TenderSwipedGiftCardMaximum)); }
		}

		/// <summary>
		/// Whether to allow a cashout of the Gift Card maximum
		/// </summary>
		[DataMember]
		public bool AllowGiftCardMaximumCashout
		{
			get { return _allowGiftCardMaximumCashout; }
			set { SetProperty(ref _allowGiftCardMaximumCashout, value, nameof(AllowGiftCardMaximumCashout)); }
		}

		/// <summary>
		/// The Gift Card maximum cashout amount amount for the General settings
		/// </summary>
		[DataMember]
		public decimal GiftCardMaximumCashoutAmount
		{
			get { return _giftCardMaximumCashoutAmount; }
			set { SetProperty(ref _giftCardMaximumCashoutAmount, value, nameof(GiftCardMaximumCashoutAmount)); }
		}

		#endregion

		/// <summary>
		/// Must consume exactly what Write produced, in the same order and with the same widths.
		/// Any field added to Write has to be read at the matching position here, or every later
		/// field shifts and decodes from the wrong bytes.
		/// </summary>
		protected override void Read(IReader reader)
		{
			// The base state comes first because Write also emits base state first. Both sides
			// must agree on this prefix before this class's own fields begin.
			base.Read(reader);

			// SEE BELOW!!!   ... Deserialization order of fields MUST EQUAL serialization order in Write(). Deserialization
			// of the nested ProcessorOptions is deferred until after their processor enum datamember.


			_displayCvvForManualEntry = reader.ReadBoolean();
			_displaySecurityCodeForManualEntry = reader.ReadBoolean();
			_enforceIssueReloadManualGiftCardMaximum = reader.ReadBoolean();
			_enforceIssueReloadSwipedGiftCardMaximum = reader.ReadBoolean();
			_enforceTenderManualGiftCardMaximum = reader.ReadBoolean();
			_enforceTenderSwipedGiftCardMaximum = reader.ReadBoolean();
			_issueReloadManualGiftCardMaximum = reader.ReadDecimal();
			_issueReloadSwipedGiftCardMaximum = reader.ReadDecimal();
			_promptForCashoutAmount = reader.ReadBoolean();

			// Read back from the single byte Write emits with a (byte) cast. It is kept in a local
			// because the same value decides below whether the options tail is present.
			var pNow = (GiftProcessor)reader.ReadByte();
			_processor = pNow;

			_requireCvvForManualEntry = reader.ReadBoolean();
			_requireSecurityCodeForManualEntry = reader.ReadBoolean();
			_tenderManualGiftCardMaximum = reader.ReadDecimal();
			_tenderSwipedGiftCardMaximum = reader.ReadDecimal();
			_allowGiftCardMaximumCashout = reader.ReadBoolean();
			// This is the last fixed-width field. After it the stream either ends for this object
			// (processor None) or continues with a tag byte and a nested object.
			_giftCardMaximumCashoutAmount = reader.ReadDecimal();

			// Now read the variable length ProcessorOptions field.
			// But if there is no processor configured yet we don't read any further.
			if (pNow != GiftProcessor.None)
			{
				// This tag is independent of pNow. The concrete options type comes only from this
				// byte, not from the processor enum read earlier.
				var opType = reader.ReadByte();
				// The tag byte picks the concrete options type and must match the mapping in
				// Write: 0 DrameMex, 1 Givex, 2 Heartland, 3 Mercury, 4 Paytronix, 5 Svs, 6 Tcc,
				// 7 Valutec, 8 Vantiv, 9 WorldPay. Adding a type means adding the same number in
				// both places and never renumbering existing ones, or stored settings decode as
				// the wrong type.
				switch (opType)
				{
					case 0: ProcessorOptions = reader.ReadObject<DrameMexGiftOptions>(); break;
					case 1: ProcessorOptions = reader.ReadObject<GivexGiftOptions>(); break;
					case 2: ProcessorOptions = reader.ReadObject<HeartlandGiftOptions>(); break;
					case 3: ProcessorOptions = reader.ReadObject<MercuryGiftOptions>(); break;
					case 4: ProcessorOptions = reader.ReadObject<PaytronixGiftOptions>(); break;
					case 5: ProcessorOptions = reader.ReadObject<SvsGiftOptions>(); break;
					case 6: ProcessorOptions = reader.ReadObject<TccGiftOptions>(); break;
					case 7: ProcessorOptions = reader.ReadObject<ValutecGiftOptions>(); break;
					case 8: ProcessorOptions = reader.ReadObject<VantivGiftOptions>(); break;
					case 9: ProcessorOptions = reader.ReadObject<WorldPayGiftOptions>(); break;

					// Any tag outside 0 to 9 stops deserialization with
					// InvalidDerivedTypeException, for example a tag of 10 written by a type that
					// Read does not map.
					default: throw new InvalidDerivedTypeException();
				}
			}
		}

		/// <summary>
		/// Produces the layout Read expects. It writes base state, the sixteen fixed fields in the
		/// same order Read consumes them, then the tag and the object only when a processor is
		/// selected.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_displayCvvForManualEntry);
			writer.WriteBoolean(_displaySecurityCodeForManualEntry);
			writer.WriteBoolean(_enforceIssueReloadManualGiftCardMaximum);
			writer.WriteBoolean(_enforceIssueReloadSwipedGiftCardMaximum);
			writer.WriteBoolean(_enforceTenderManualGiftCardMaximum);
			writer.WriteBoolean(_enforceTenderSwipedGiftCardMaximum);
			writer.WriteDecimal(_issueReloadManualGiftCardMaximum);
			writer.WriteDecimal(_issueReloadSwipedGiftCardMaximum);
			writer.WriteBoolean(_promptForCashoutAmount);
			// The enum is written as one byte, matching the ReadByte and cast in Read.
			writer.WriteByte((byte)_processor);
			writer.WriteBoolean(_requireCvvForManualEntry);
			writer.WriteBoolean(_requireSecurityCodeForManualEntry);
			writer.WriteDecimal(_tenderManualGiftCardMaximum);
			writer.WriteDecimal(_tenderSwipedGiftCardMaximum);
			writer.WriteBoolean(_allowGiftCardMaximumCashout);
			writer.WriteDecimal(_giftCardMaximumCashoutAmount);

			// INTENTIONAL, patterned after other settings types. ProcessorOptions may be null, so it 
			// should appear *last* in the field order so as to avoid deserializatoin problems.
			if (_processor != GiftProcessor.None)
			{
				// The runtime type of ProcessorOptions picks the tag, checked in the same order as
				// the numbers in Read. A null ProcessorOptions fails every is test and reaches the
				// throw, so a selected processor requires a non-null options object. For example,
				// Processor = Givex with a GivexGiftOptions instance writes tag 1 and then that
				// object.
				if (ProcessorOptions is DrameMexGiftOptions)
					writer.WriteByte(0);
				else if (ProcessorOptions is GivexGiftOptions)
					writer.WriteByte(1);
				else if (ProcessorOptions is HeartlandGiftOptions)
					writer.WriteByte(2);
				else if (ProcessorOptions is MercuryGiftOptions)
					writer.WriteByte(3);
				else if (ProcessorOptions is PaytronixGiftOptions)
					writer.WriteByte(4);
				else if (ProcessorOptions is SvsGiftOptions)
					writer.WriteByte(5);
				else if (ProcessorOptions is TccGiftOptions)
					writer.WriteByte(6);
				else if (ProcessorOptions is ValutecGiftOptions)
					writer.WriteByte(7);
				else if (ProcessorOptions is VantivGiftOptions)
					writer.WriteByte(8);
				else if (ProcessorOptions is WorldPayGiftOptions)
					writer.WriteByte(9);
				else
					throw new InvalidDerivedTypeException();
				// The object follows its tag directly, so Read can call ReadObject with the
				// concrete type the tag named.
				writer.WriteObject(ProcessorOptions);
			}
		}
	}

	#endregion

	#region GiftProcessorOptions

	// Abstract base for per-processor options. Each of the ten concrete types is registered three
	// times, through DerivedTypeAlias, KnownType and SerializeDerived, so the attribute-driven
	// serializers can handle a derived instance held through this base type. A new options type
	// belongs in all three lists and in the tag mapping of GiftCardOptions.
	[DataContract]
	[DerivedTypeAlias(typeof(DrameMexGiftOptions), "DrameMexGiftOptions")]
	[DerivedTypeAlias(typeof(GivexGiftOptions), "GivexGiftOptions")]
	[DerivedTypeAlias(typeof(HeartlandGiftOptions), "HeartlandGiftOptions")]
	[DerivedTypeAlias(typeof(MercuryGiftOptions), "MercuryGiftOptions")]
	[DerivedTypeAlias(typeof(PaytronixGiftOptions), "PaytronixGiftOptions")]
	[DerivedTypeAlias(typeof(SvsGiftOptions), "SvsGiftOptions")]
	[DerivedTypeAlias(typeof(TccGiftOptions), "TccGiftOptions")]
	[DerivedTypeAlias(typeof(VantivGiftOptions), "VantivGiftOptions")]
	[DerivedTypeAlias(typeof(WorldPayGiftOptions), "WorldPayGiftOptions")]
	[DerivedTypeAlias(typeof(ValutecGiftOptions), "ValutecGiftOptions")]
	[KnownType(typeof(DrameMexGiftOptions))]
	[KnownType(typeof(GivexGiftOptions))]
	[KnownType(typeof(HeartlandGiftOptions))]
	[KnownType(typeof(MercuryGiftOptions))]
	[KnownType(typeof(PaytronixGiftOptions))]
	[KnownType(typeof(SvsGiftOptions))]
	[KnownType(typeof(TccGiftOptions))]
	[KnownType(typeof(ValutecGiftOptions))]
	[KnownType(typeof(VantivGiftOptions))]
	[KnownType(typeof(WorldPayGiftOptions))]
	[SerializeDerived(typeof (DrameMexGiftOptions))]
	[SerializeDerived(typeof (GivexGiftOptions))]
	[SerializeDerived(typeof (HeartlandGiftOptions))]
	[SerializeDerived(typeof (MercuryGiftOptions))]
	[SerializeDerived(typeof (PaytronixGiftOptions))]
	[SerializeDerived(typeof (SvsGiftOptions))]
	[SerializeDerived(typeof (TccGiftOptions))]
	[SerializeDerived(typeof (ValutecGiftOptions))]
	[SerializeDerived(typeof (VantivGiftOptions))]
	[SerializeDerived(typeof (WorldPayGiftOptions))]
	public abstract class GiftProcessorOptions : OwnedSettingsObject

	{
		// Derived types call this with their own fixed processor value, for example
		// GiftProcessor.Givex from GivexGiftOptions. The constructor is the only place in this
		// class where _processor is assigned.
		protected GiftProcessorOptions(GiftProcessor processor)
		{
			_processor = processor;
		}

		// The field is readonly and marked DataMember, and only the constructor shown assigns it.
		// The Read and Write overrides shown never stream it, so after hand-written
		// deserialization its value comes from the constructor of the concrete type.
		[DataMember]
		readonly internal GiftProcessor _processor;
		public GiftProcessor Processor
		{
			get { return _processor; }
		}
	}

	#endregion

	#region DrameMexGiftOptions

	/// <summary>
	/// Options for the DrameMex processor. Its Read and Write stream seventeen strings and then two
	/// integers, in field declaration order.
	/// </summary>
	[DataContract]
	public class DrameMexGiftOptions : GiftProcessorOptions
	{
		#region Serializable fields (explicit backing fields)

		/// <summary>
		/// Fields marked SerializeNull pair with ReadStringNull and WriteStringNull. The unmarked
		/// string fields (application, datawire, merchant, service and terminal id) use ReadString
		/// and WriteString. Each field must use the same variant on both sides.
		/// </summary>
		[SerializeNull] private string _address1;
		[SerializeNull] private string _alternateMerchantId;
		private string _applicationId;
		private string _datawireId;
		[SerializeNull] private string _ecommerceAlternateMerchantId;
		[SerializeNull] private string _ecommerceDatawireId;
		[SerializeNull] private string _ecommerceGroupId;
		[SerializeNull] private string _ecommerceMerchantCategoryCode;
		[SerializeNull] private string _ecommerceMerchantId;
		[SerializeNull] private string _ecommerceTerminalId;
		[SerializeNull] private string _ecommerceTokenType;
		[SerializeNull] private string _groupId;
		[SerializeNull] private string _merchantCategoryCode;
		private string _merchantId;
		private string _serviceId;
		private string _terminalId;
		[SerializeNull] private string _tokenType;
		/// <summary>
		/// The retry values are plain ints with no range check here. They are the last two items in
		/// the stream.
		/// </summary>
		private int _retryCount;
		private int _retryDelay;
		#endregion

		#region Serializable properties (with change notification)

		/// <summary>
		/// The FD Address1
		/// </summary>
		[DataMember]
		public string Address1
		{
			get { return _address1; }
			set { SetProperty(ref _address1, value, nameof(Address1)); }
		}

		/// <summary>
		/// The FD AlternateMerchantID
		/// </summary>
		[DataMember]
		[TypingIgnore]
		public string AlternateMerchantId
		{
			get { return _alternateMerchantId; }
			set { SetProperty(ref _alternateMerchantId, value, nameof(AlternateMerchantId)); }
		}

		/// <summary>
		/// The FD Application Id
		/// </summary>
		[DataMember]
		public string ApplicationId
		{
			get { return _applicationId; }
			set { SetProperty(ref _applicationId, value, nameof(ApplicationId)); }
		}

		/// <summary>
		/// The FD DatawireId
		/// </summary>
		[DataMember]
		public string DatawireId
		{
			get { return _datawireId; }
			set { SetProperty(ref _datawireId, value, nameof(DatawireId)); }
		}

		[DataMember]
		[TypingIgnore]
		public string ECommerceAlternateMerchantId
		{
			get { return _ecommerceAlternateMerchantId; }
			set { SetProperty(ref _ecommerceAlternateMerchantId, value, nameof(ECommerceAlternateMerchantId)); }
		}

		[DataMember]
		public string ECommerceDatawireId
		{
			get { return _ecommerceDatawireId; }
			set { SetProperty(ref _ecommerceDatawireId, value, nameof(ECommerceDatawireId)); }
		}

		[DataMember]
		public string ECommerceGroupId
		{
			get { return _ecommerceGroupId; }
			set { SetProperty(ref _ecommerceGroupId, value, nameof(ECommerceGroupId)); }
		}

		[DataMember]
		public string ECommerceMerchantCategoryCode
		{
			get { return _ecommerceMerchantCategoryCode; }
			set { SetProperty(ref _ecommerceMerchantCategoryCode, value, nameof(ECommerceMerchantCategoryCode)); }
		}

		[DataMember]
		[TypingIgnore]
		public string ECommerceMerchantId
		{
			get { return _ecommerceMerchantId; }
			set { SetProperty(ref _ecommerceMerchantId, value, nameof(ECommerceMerchantId)); }
		}

		[DataMember]
		public string ECommerceTerminalId
		{
			get { return _ecommerceTerminalId; }
			set { SetProperty(ref _ecommerceTerminalId, value, nameof(ECommerceTerminalId)); }
		}

		[DataMember]
		public string ECommerceTokenType
		{
			get { return _ecommerceTokenType; }
			set { SetProperty(ref _ecommerceTokenType, value, nameof(ECommerceTokenType)); }
		}

		[DataMember]
		public string GroupId
		{
			get { return _groupId; }
			set { SetProperty(ref _groupId, value, nameof(GroupId)); }
		}

		[DataMember]
		public string MerchantCategoryCode
		{
			get { return _merchantCategoryCode; }
			set { SetProperty(ref _merchantCategoryCode, value, nameof(MerchantCategoryCode)); }
		}

		[DataMember]
		[TypingIgnore]
		public string MerchantId
		{
			get { return _merchantId; }
			set { SetProperty(ref _merchantId, value, nameof(MerchantId)); }
		}

		[DataMember]
		public string ServiceId
		{
			get { return _serviceId; }
			set { SetProperty(ref _serviceId, value, nameof(ServiceId)); }
		}

		[DataMember]
		public string TerminalId
		{
			get { return _terminalId; }
			set { SetProperty(ref _terminalId, value, nameof(TerminalId)); }
		}

		[DataMember]
		public string TokenType
		{
			get { return _tokenType; }
			set { SetProperty(ref _tokenType, value, nameof(TokenType)); }
		}

		[DataMember]
		[TypingIgnore]
		public int RetryCount
		{
			get { return _retryCount; }
			set { SetProperty(ref _retryCount, value, nameof(RetryCount)); }
		}

		[DataMember]
		[TypingIgnore]
		public int RetryDelay
		{
			get { return _retryDelay; }
			set { SetProperty(ref _retryDelay, value, nameof(RetryDelay)); }
		}


		#endregion

		/// <summary>
		/// The processor kind is fixed as DrameMex for this options type.
		/// </summary>
		public DrameMexGiftOptions() : base(GiftProcessor.DrameMex) { }

		/// <summary>
		/// Reads the base state first, then every field in exactly the order Write emits them.
		/// Changing the order or the null/non-null variant on only one side corrupts every field
		/// after that point.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_address1 = reader.ReadStringNull();
			_alternateMerchantId = reader.ReadStringNull();
			// This is one of the five fields read with the non-null variant, matching WriteString
			// in Write.
			_applicationId = reader.ReadString();
			_datawireId = reader.ReadString();
			_ecommerceAlternateMerchantId = reader.ReadStringNull();
			_ecommerceDatawireId = reader.ReadStringNull();
			_ecommerceGroupId = reader.ReadStringNull();
			_ecommerceMerchantCategoryCode = reader.ReadStringNull();
			_ecommerceMerchantId = reader.ReadStringNull();
			_ecommerceTerminalId = reader.ReadStringNull();
			_ecommerceTokenType = reader.ReadStringNull();
			_groupId = reader.ReadStringNull();
			_merchantCategoryCode = reader.ReadStringNull();
			_merchantId = reader.ReadString();
			_serviceId = reader.ReadString();
			_terminalId = reader.ReadString();
			_tokenType = reader.ReadStringNull();
			// These two ints come after all seventeen strings, mirroring the final two WriteInt32
			// calls.
			_retryCount = reader.ReadInt32();
			_retryDelay = reader.ReadInt32();
		}

		/// <summary>
		/// Mirrors Read one for one. It uses WriteStringNull exactly for the SerializeNull fields
		/// and WriteString for the other five strings.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteStringNull(_address1);
			writer.WriteStringNull(_alternateMerchantId);
			writer.WriteString(_applicationId);
			writer.WriteString(_datawireId);
			writer.WriteStringNull(_ecommerceAlternateMerchantId);
			writer.WriteStringNull(_ecommerceDatawireId);
			writer.WriteStringNull(_ecommerceGroupId);
			writer.WriteStringNull(_ecommerceMerchantCategoryCode);
			writer.WriteStringNull(_ecommerceMerchantId);
			writer.WriteStringNull(_ecommerceTerminalId);
			writer.WriteStringNull(_ecommerceTokenType);
			writer.WriteStringNull(_groupId);
			writer.WriteStringNull(_merchantCategoryCode);
			writer.WriteString(_merchantId);
			writer.WriteString(_serviceId);
			writer.WriteString(_terminalId);
			writer.WriteStringNull(_tokenType);
			writer.WriteInt32(_retryCount);
			writer.WriteInt32(_retryDelay);
		}
	}

	#endregion

	#region GivexGiftOptions

	/// <summary>
	/// Options for the Givex processor: five nullable strings followed by a count-prefixed list of
	/// card number ranges.
	/// </summary>
	[DataContract]
	public class GivexGiftOptions : GiftProcessorOptions
	{
		#region Serializable fields (explicit backing fields)

		/// <summary>
		/// All five strings are marked SerializeNull and go through the null-aware reader and
		/// writer calls.
		/// </summary>
		[SerializeNull] private string _address1;
		[SerializeNull] private string _address2;
		[SerializeNull] private string _password;
		[SerializeNull] private string _token;
		[SerializeNull] private string _userId;

		#endregion

		#region Serializable properties (with change notification)

		/// <summary>
		/// The Givex Address1
		/// </summary>
		[DataMember]
		public string Address1
		{
			get { return _address1; }
			set { SetProperty(ref _address1, value, nameof(Address1)); }
		}

		/// <summary>
		/// The Givex Address2
		/// </summary>
		[DataMember]
		public string Address2
		{
			get { return _address2; }
			set { SetProperty(ref _address2, value, nameof(Address2)); }
		}

		/// <summary>
		/// The List of Card Number Ranges
		/// </summary>
		[DataMember]
		public List<GivexCardNumberRange> CardNumberRanges { get; set; }

		/// <summary>
		/// The Givex Password
		/// </summary>
		[DataMember]
		public string Password
		{
			get { return _password; }
			set { SetProperty(ref _password, value, nameof(Password)); }
		}

		/// <summary>
		/// The Givex Token
		/// </summary>
		[DataMember]
		public string Token
		{
			get { return _token; }
			set { SetProperty(ref _token, value, nameof(Token)); }
		}

		/// <summary>
		/// The Givex UserID
		/// </summary>
		[DataMember]
		public string UserId
		{
			get { return _userId; }
			set { SetProperty(ref _userId, value, nameof(UserId)); }
		}

		#endregion

		/// <summary>
		/// Starting with an empty list means a new instance writes a count of 0 and no range
		/// objects.
		/// </summary>
		public GivexGiftOptions() : base(GiftProcessor.Givex)
		{
			CardNumberRanges = new List<GivexCardNumberRange>();
		}

		/// <summary>
		/// Reads the five strings, then an Int32 count, then that many range objects. This matches
		/// the shape Write produces.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_address1 = reader.ReadStringNull();
			_address2 = reader.ReadStringNull();
			_password = reader.ReadStringNull();
			_token = reader.ReadStringNull();
			_userId = reader.ReadStringNull();
			// The count sets how many objects follow. A count of 3 means exactly three ReadObject
			// calls, after which the next bytes belong to whatever comes after this object. A
			// negative count makes the List constructor throw ArgumentOutOfRangeException.
			int cardNumberRangeCount = reader.ReadInt32();
			// A new list is created with its capacity preset to the count. It replaces any
			// existing list rather than adding to it.
			CardNumberRanges = new List<GivexCardNumberRange>(cardNumberRangeCount);
			for (int i = 0; i < cardNumberRangeCount; i++)
			{
				GivexCardNumberRange objNew = reader.ReadObject<GivexCardNumberRange>();
				CardNumberRanges.Add(objNew);
			}
		}

		/// <summary>
		/// Writes the five strings in Read's order, then the range count, then each range in list
		/// order.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteStringNull(_address1);
			writer.WriteStringNull(_address2);
			writer.WriteStringNull(_password);
			writer.WriteStringNull(_token);
			writer.WriteStringNull(_userId);
			// The count goes before the items so Read knows when to stop. This step needs
			// CardNumberRanges to be non-null, as the constructor and Read both leave it.
			writer.WriteInt32(CardNumberRanges.Count);

			foreach (GivexCardNumberRange card in CardNumberRanges)
			{
				writer.WriteObject(card);
			}
		}
	}
	#endregion
}
