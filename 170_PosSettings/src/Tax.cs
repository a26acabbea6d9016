/*
 * Describes one tax: flat amount, compounding and priority, inclusive flag, minimum and exemption
 * settings, destination limits, modifier items, repeating and non-repeating brackets, order-total
 * basis, rounding, and type. Each field is exposed through SetProperty, and Read and Write stream
 * them after the base fields in one fixed order. Lists start empty and are replaced wholesale on
 * Read. Enum fields are narrowed to single bytes on the wire, some signed and some unsigned, so
 * their values must fit that byte width.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A tax: its rate or brackets and where it applies.
	/// </summary>
	[DataContract]
	public class Tax : NamedSettingsObject
	{
		/// <summary>
		/// Amount, ExemptionOrderAmount and MinimumAmount are decimals and go through the decimal
		/// reader and writer, keeping exact base-ten values rather than binary floating point.
		/// </summary>
		private decimal _amount;
		/// <summary>
		/// CompoundTax and CompoundTaxPriority are stored separately, and the priority is always
		/// written, even when compounding is off.
		/// </summary>
		private bool _compoundTax;
		private int _compoundTaxPriority;
		/// <summary>
		/// Destinations pairs with the LimitDestinations flag further down. Both are always
		/// streamed whatever the flag holds.
		/// </summary>
		private List<TaxDestination> _destinations = new List<TaxDestination>();
		private string _displayName;
		private bool _enableMarketplaceFacilitatorTax;
		private bool _exemptionEnabled;
		private int _exemptionItemGroupId;
		private decimal _exemptionOrderAmount;
		private bool _isInclusive;
		private bool _limitDestinations;
		private decimal _minimumAmount;
		private List<TaxItem> _modifierItems = new List<TaxItem>();
		/// <summary>
		/// Two bracket lists of the same TaxBracket type are kept apart and streamed at different
		/// positions: non-repeating before OrderTotalType, repeating after it.
		/// </summary>
		private List<TaxBracket> _nonRepeatingTaxBrackets = new List<TaxBracket>();
		private OrderTotalType _orderTotalType;
		private List<TaxBracket> _repeatingTaxBrackets = new List<TaxBracket>();
		private RoundingMethod _roundingMethod;
		private TaxType _type;
		private bool _useLocationRules;

		[DataMember]
		public decimal Amount
		{
			get { return _amount; }
			set { SetProperty(ref _amount, value); }
		}

		[DataMember]
		public bool CompoundTax
		{
			get { return _compoundTax; }
			set { SetProperty(ref _compoundTax, value); }
		}

		[DataMember]
		public int CompoundTaxPriority
		{
			get { return _compoundTaxPriority; }
			set { SetProperty(ref _compoundTaxPriority, value); }
		}

		[DataMember]
		public List<TaxDestination> Destinations
		{
			get { return _destinations; }
			set { SetProperty(ref _destinations, value); }
		}

		[DataMember]
		public string DisplayName
		{
			get { return _displayName; }
			set { SetProperty(ref _displayName, value); }
		}

		[DataMember]
		public bool EnableMarketplaceFacilitatorTax
		{
			get { return _enableMarketplaceFacilitatorTax; }
			set { SetProperty(ref _enableMarketplaceFacilitatorTax, value); }
		}

		[DataMember]
		public bool ExemptionEnabled
		{
			get { return _exemptionEnabled; }
			set { SetProperty(ref _exemptionEnabled, value); }
		}

		[DataMember]
		public int ExemptionItemGroupId
		{
			get { return _exemptionItemGroupId; }
			set { SetProperty(ref _exemptionItemGroupId, value); }
		}

		[DataMember]
		public decimal ExemptionOrderAmount
		{
			get { return _exemptionOrderAmount; }
			set { SetProperty(ref _exemptionOrderAmount, value); }
		}

		[DataMember]
		public bool IsInclusive
		{
			get { return _isInclusive; }
			set { SetProperty(ref _isInclusive, value); }
		}

		[DataMember]
		public bool LimitDestinations
		{
			get { return _limitDestinations; }
			set { SetProperty(ref _limitDestinations, value); }
		}

		[DataMember]
		public decimal MinimumAmount
		{
			get { return _minimumAmount; }
			set { SetProperty(ref _minimumAmount, value); }
		}

		[DataMember]
		public List<TaxItem> ModifierItems
		{
			get { return _modifierItems; }
			set { SetProperty(ref _modifierItems, value); }
		}

		[DataMember]
		public List<TaxBracket> NonRepeatingTaxBrackets
		{
			get { return _nonRepeatingTaxBrackets; }
			set { SetProperty(ref _nonRepeatingTaxBrackets, value); }
		}

		[DataMember]
		public OrderTotalType OrderTotalType
		{
			get { return _orderTotalType; }
			set { SetProperty(ref _orderTotalType, value); }
		}

		[DataMember]
		public List<TaxBracket> RepeatingTaxBrackets
		{
			get { return _repeatingTaxBrackets; }
			set { SetProperty(ref _repeatingTaxBrackets, value); }
		}

		[DataMember]
		public RoundingMethod RoundingMethod
		{
			get { return _roundingMethod; }
			set { SetProperty(ref _roundingMethod, value); }
		}

		[DataMember]
		public TaxType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value); }
		}

		[DataMember]
		public bool UseLocationRules
		{
			get { return _useLocationRules; }
			set { SetProperty(ref _useLocationRules, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_amount = reader.ReadDecimal();
			_compoundTax = reader.ReadBoolean();
			_compoundTaxPriority = reader.ReadInt32();
			_destinations = reader.ReadObjectList<TaxDestination>();
			_displayName = reader.ReadStringNull();
			_enableMarketplaceFacilitatorTax = reader.ReadBoolean();
			_exemptionEnabled = reader.ReadBoolean();
			_exemptionItemGroupId = reader.ReadInt32();
			_exemptionOrderAmount = reader.ReadDecimal();
			_isInclusive = reader.ReadBoolean();
			_limitDestinations = reader.ReadBoolean();
			_minimumAmount = reader.ReadDecimal();
			_modifierItems = reader.ReadObjectList<TaxItem>();
			_nonRepeatingTaxBrackets = reader.ReadObjectList<TaxBracket>();
			// OrderTotalType is read as a signed byte, range -128 to 127, the same width and sign
			// as WriteSByte in Write.
			_orderTotalType = (OrderTotalType)reader.ReadSByte();
			_repeatingTaxBrackets = reader.ReadObjectList<TaxBracket>();
			// Unlike the two neighbouring enums, RoundingMethod uses the unsigned byte pair, so
			// its values range from 0 to 255.
			_roundingMethod = (RoundingMethod)reader.ReadByte();
			_type = (TaxType)reader.ReadSByte();
			_useLocationRules = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(_amount);
			writer.WriteBoolean(_compoundTax);
			writer.WriteInt32(_compoundTaxPriority);
			writer.WriteObjectList(_destinations);
			writer.WriteStringNull(_displayName);
			writer.WriteBoolean(_enableMarketplaceFacilitatorTax);
			writer.WriteBoolean(_exemptionEnabled);
			writer.WriteInt32(_exemptionItemGroupId);
			writer.WriteDecimal(_exemptionOrderAmount);
			writer.WriteBoolean(_isInclusive);
			writer.WriteBoolean(_limitDestinations);
			writer.WriteDecimal(_minimumAmount);
			writer.WriteObjectList(_modifierItems);
			writer.WriteObjectList(_nonRepeatingTaxBrackets);
			// The signed cast keeps negative OrderTotalType values intact. In an unchecked context
			// a value of 200 would wrap to -56.
			writer.WriteSByte((sbyte)_orderTotalType);
			writer.WriteObjectList(_repeatingTaxBrackets);
			// RoundingMethod is cast to an unsigned byte to match ReadByte in Read.
			writer.WriteByte((byte)_roundingMethod);
			// TaxType uses the same signed byte width as OrderTotalType.
			writer.WriteSByte((sbyte)_type);
			writer.WriteBoolean(_useLocationRules);
		}
	}
}
