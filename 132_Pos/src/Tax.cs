/*
 * Describes a tax setting and an int-keyed dictionary of such settings. A tax covers its amount,
 * compounding, exemption, destination, rounding and bracket options. Each Tax has two stored
 * forms: a binary stream whose field order is shared by Read and Write, and XML where many values
 * fall back to defaults when absent. The constructor creates the lists, so a fresh Tax can be
 * queried before any Read. Taxes stores its entries through each Tax's own serializers.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class Tax : Pos.SettingsObjectBase
	{
		public decimal Amount { get; set; }

		/// <summary>
		/// The XmlSerializeDefault values on these properties match the fallbacks passed in the XML
		/// Read method, so the two must be kept in step.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool CompoundTax { get; set; }

		[XmlSerializeDefault("0")]
		public int CompoundTaxPriority { get; set; }

		/// <summary>
		/// An empty list means every destination is taxable, as IsDestinationTaxable shows.
		/// </summary>
		public IdList DestinationIds { get; set; }

		/// <summary>
		/// DisplayName may be null, and the binary form uses the null-aware string methods for it.
		/// </summary>
		[SerializeNull]
		public string DisplayName { get; set; }

		[XmlSerializeDefault("false")]
		public bool EnableMarketplaceFacilitatorTax { get; set; }

		[XmlSerializeDefault("false")]
		public bool ExemptionEnabled { get; set; }

		[XmlSerializeDefault("0")]
		public int ExemptionItemGroupId { get; set; }

		[XmlSerializeDefault("0")]
		public decimal ExemptionOrderAmount { get; set; }

		[XmlSerializeDefault("false")]
		public bool Inclusive { get; set; }

		[XmlSerializeDefault("false")]
		public bool LimitDestinations { get; set; }

		[XmlSerializeDefault("0")]
		public decimal MinimumAmount { get; set; }

		public IdList ModifierItemIds { get; set; }
		public List<TaxBracket> NonRepeatingTaxBrackets { get; set; }
		/// <summary>
		/// Stored in binary as an sbyte.
		/// </summary>
		public OrderTotalType OrderTotalType { get; set; }
		public List<TaxBracket> RepeatingTaxBrackets { get; set; }

		/// <summary>
		/// Stored in binary as a byte. Nearest is used by the constructor, the XML fallback and
		/// this attribute alike.
		/// </summary>
		[XmlSerializeDefault("Nearest")]
		public RoundingMethod RoundingMethod { get; set; }

		/// <summary>
		/// Stored in binary as an sbyte.
		/// </summary>
		public TaxType Type { get; set; }

		[XmlSerializeDefault("false")]
		public bool UseLocationRules { get; set; }

		/// <summary>
		/// Creating the lists here keeps them non-null for code that reads a Tax that was built
		/// directly rather than deserialized.
		/// </summary>
		public Tax()
		{
			DestinationIds = new IdList();
			ModifierItemIds = new IdList();
			RoundingMethod = RoundingMethod.Nearest;
			NonRepeatingTaxBrackets = new List<TaxBracket>();
			RepeatingTaxBrackets = new List<TaxBracket>();
		}

		/// <summary>
		/// An empty DestinationIds means no restriction. For example, destination 7 is taxable when
		/// the list is empty, while with a list of 3 and 5 only ids 3 and 5 return true.
		/// </summary>
		public bool IsDestinationTaxable(int destinationId)
		{
			if (DestinationIds.Count == 0)
				return true;

			return DestinationIds.Contains(destinationId);
		}

		/// <summary>
		/// Base fields come first, then each property in a fixed order that Write mirrors exactly.
		/// Adding or moving a field on only one side makes every later value misread.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			Amount = reader.ReadDecimal();
			CompoundTax = reader.ReadBoolean();
			CompoundTaxPriority = reader.ReadInt32();
			DestinationIds = reader.ReadObject<IdList>();
			DisplayName = reader.ReadStringNull();
			EnableMarketplaceFacilitatorTax = reader.ReadBoolean();
			ExemptionEnabled = reader.ReadBoolean();
			ExemptionItemGroupId = reader.ReadInt32();
			ExemptionOrderAmount = reader.ReadDecimal();
			Inclusive = reader.ReadBoolean();
			LimitDestinations = reader.ReadBoolean();
			MinimumAmount = reader.ReadDecimal();
			ModifierItemIds = reader.ReadObject<IdList>();
			// Each bracket list is stored as a count followed by that many brackets, and the count
			// also sets the new list's initial capacity.
			var count1 = reader.ReadInt32();
			NonRepeatingTaxBrackets = new List<TaxBracket>(count1);
			for (var item = 0; item < count1; item++)
			{
				var taxBracket = reader.ReadObject<TaxBracket>();
				NonRepeatingTaxBrackets.Add(taxBracket);
			}

			// Enum values are cast back from the width Write uses. A stored number with no
			// matching named value is still accepted by the cast.
			OrderTotalType = (OrderTotalType)reader.ReadSByte();
			var count2 = reader.ReadInt32();
			RepeatingTaxBrackets = new List<TaxBracket>(count2);
			for (var item = 0; item < count2; item++)
			{
				var taxBracket = reader.ReadObject<TaxBracket>();
				RepeatingTaxBrackets.Add(taxBracket);
			}

			RoundingMethod = (RoundingMethod)reader.ReadByte();
			Type = (TaxType)reader.ReadSByte();
			UseLocationRules = reader.ReadBoolean();
		}

		/// <summary>
		/// Every value written here must line up with the read order in the binary Read above.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(Amount);
			writer.WriteBoolean(CompoundTax);
			writer.WriteInt32(CompoundTaxPriority);
			writer.WriteObject(DestinationIds);
			writer.WriteStringNull(DisplayName);
			writer.WriteBoolean(EnableMarketplaceFacilitatorTax);
			writer.WriteBoolean(ExemptionEnabled);
			writer.WriteInt32(ExemptionItemGroupId);
			writer.WriteDecimal(ExemptionOrderAmount);
			writer.WriteBoolean(Inclusive);
			writer.WriteBoolean(LimitDestinations);
			writer.WriteDecimal(MinimumAmount);
			writer.WriteObject(ModifierItemIds);
			// Each list's count is written before its brackets so Read knows how many to consume.
			writer.WriteInt32(NonRepeatingTaxBrackets.Count);
			foreach (var taxBracket1 in NonRepeatingTaxBrackets)
				writer.WriteObject(taxBracket1);

			writer.WriteSByte((sbyte)OrderTotalType);
			writer.WriteInt32(RepeatingTaxBrackets.Count);
			foreach (var taxBracket2 in RepeatingTaxBrackets)
				writer.WriteObject(taxBracket2);

			writer.WriteByte((byte)RoundingMethod);
			writer.WriteSByte((sbyte)Type);
			writer.WriteBoolean(UseLocationRules);
		}

		/// <summary>
		/// Reads each value by element name. Type, Amount and OrderTotalType fall back to their
		/// current values; the other scalars fall back to fixed defaults such as false, 0 or
		/// Nearest.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			Type = reader.ReadEnum("Type", Type);
			Amount = reader.ReadDecimal("Amount", Amount);
			CompoundTax = reader.ReadBoolean("CompoundTax", false);
			CompoundTaxPriority = reader.ReadInt32("CompoundTaxPriority", 0);
			DisplayName = reader.ReadString("DisplayName", null);
			EnableMarketplaceFacilitatorTax = reader.ReadBoolean("EnableMarketplaceFacilitatorTax", false);
			ExemptionEnabled = reader.ReadBoolean("ExemptionEnabled", false);
			ExemptionItemGroupId = reader.ReadInt32("ExemptionItemGroupId", 0);
			ExemptionOrderAmount = reader.ReadDecimal("ExemptionOrderAmount", 0M);
			Inclusive = reader.ReadBoolean("Inclusive", false);
			MinimumAmount = reader.ReadDecimal("MinimumAmount", 0M);
			LimitDestinations = reader.ReadBoolean("LimitDestinations", false);
			// Each list call names the outer element and the per-entry element, for example a
			// DestinationIds element holding DestinationId entries, and receives the current list.
			DestinationIds = reader.ReadInt32List("DestinationIds", "DestinationId", DestinationIds, default(XmlReadListOptions));
			ModifierItemIds = reader.ReadInt32List("ModifierItemIds", "ModifierItemId", ModifierItemIds, default(XmlReadListOptions));
			NonRepeatingTaxBrackets = reader.ReadObjectList<List<TaxBracket>, TaxBracket>("NonRepeatingTaxBrackets", "TaxBracket", NonRepeatingTaxBrackets, default(XmlReadListOptions));
			OrderTotalType = reader.ReadEnum("OrderTotalType", OrderTotalType);
			RepeatingTaxBrackets = reader.ReadObjectList<List<TaxBracket>, TaxBracket>("RepeatingTaxBrackets", "TaxBracket", RepeatingTaxBrackets, default(XmlReadListOptions));
			RoundingMethod = reader.ReadEnum("RoundingMethod", RoundingMethod.Nearest);
			UseLocationRules = reader.ReadBoolean("UseLocationRules", false);
		}

		/// <summary>
		/// Where a third argument is given, it is the same value the XML Read method uses as its
		/// fallback for that element.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteEnum("Type", Type);
			writer.WriteDecimal("Amount", Amount);
			writer.WriteBoolean("CompoundTax", CompoundTax, false);
			writer.WriteInt32("CompoundTaxPriority", CompoundTaxPriority, 0);
			writer.WriteString("DisplayName", DisplayName);
			writer.WriteBoolean("EnableMarketplaceFacilitatorTax", EnableMarketplaceFacilitatorTax);
			writer.WriteBoolean("ExemptionEnabled", ExemptionEnabled, false);
			writer.WriteInt32("ExemptionItemGroupId", ExemptionItemGroupId, 0);
			writer.WriteDecimal("ExemptionOrderAmount", ExemptionOrderAmount, 0M);
			writer.WriteBoolean("Inclusive", Inclusive, false);
			writer.WriteDecimal("MinimumAmount", MinimumAmount, 0M);
			writer.WriteBoolean("LimitDestinations", LimitDestinations, false);
			writer.WriteInt32List("DestinationIds", "DestinationId", DestinationIds);
			writer.WriteInt32List("ModifierItemIds", "ModifierItemId", ModifierItemIds);
			writer.WriteObjectList<TaxBracket>("NonRepeatingTaxBrackets", "TaxBracket", NonRepeatingTaxBrackets);
			writer.WriteEnum("OrderTotalType", OrderTotalType);
			writer.WriteObjectList<TaxBracket>("RepeatingTaxBrackets", "TaxBracket", RepeatingTaxBrackets);
			writer.WriteEnum("RoundingMethod", RoundingMethod, RoundingMethod.Nearest);
			writer.WriteEnum("UseLocationRules", UseLocationRules, false);
		}
	}

	/// <summary>
	/// Holds Tax objects keyed by an int. The binary form writes the count, then key and Tax pairs.
	/// The XML form writes Tax elements and takes each key from the Tax's Id.
	/// </summary>
	[Serializable]
	[XmlSerializeKey("Id")]
	public class Taxes : System.Collections.Generic.Dictionary<int, Pos.Tax>, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
	{
		public Taxes()
		{
		}

		public Taxes(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
		{
			var count = reader.ReadInt32();
			for (var i = 0; i < count; i++)
			{
				var k = reader.ReadInt32();
				// Add throws if the stream repeats a key, which stops the read partway through.
				base.Add(k, reader.ReadObject<Tax>());
			}
		}

		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var item in this)
			{
				writer.WriteInt32(item.Key);
				writer.WriteObject(item.Value);
			}
		}

		void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
		{
			reader.ReadObjectDictionaryItems<int, Tax>("Tax", x => x.Id, this, default(XmlReadListOptions));
		}

		void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems("Tax", (IDictionary<int, Tax>)this);
		}
	}
}
