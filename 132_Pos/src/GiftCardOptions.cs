/*
 * Holds the gift card settings: which processor is selected, its processor-specific options
 * object, and flags and decimal limits for manual versus swiped cards and for cashout. The values
 * travel two ways. The first is a positional binary format through ISerialize, where Read and
 * Write must handle the fields in exactly the same order. The second is a named XML format through
 * IXmlSerialize. The processor options are polymorphic, so the binary path records a one-byte tag
 * for the concrete subclass, and the XML path uses the type-name maps on GiftProcessorOptions.
 */
#region Using directives

using System;
using Syrator.Foundation;

#endregion

namespace Pos
{
	[Serializable]
	public class GiftCardOptions : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Written as an Int32 in binary; the value None suppresses the whole processor options
		/// block in that format.
		/// </summary>
		public GiftProcessorType ProcessorType { get; set; }
		/// <summary>
		/// With any ProcessorType other than None, a null here makes the binary Write throw
		/// InvalidDerivedTypeException.
		/// </summary>
		public GiftProcessorOptions ProcessorOptions { get; set; }
		/// <summary>
		/// Each XmlSerializeDefault string matches the fallback passed in the XML Read and Write
		/// calls below; keep both in step when changing a default.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool DisplayCvvForManualEntry { get; set; }
		[XmlSerializeDefault("false")]
		public bool DisplaySecurityCodeForManualEntry { get; set; }
		[XmlSerializeDefault("false")]
		public bool EnforceIssueReloadManualGiftCardMaximum { get; set; }
		[XmlSerializeDefault("false")]
		public bool EnforceIssueReloadSwipedGiftCardMaximum { get; set; }
		[XmlSerializeDefault("false")]
		public bool EnforceTenderManualGiftCardMaximum { get; set; }
		[XmlSerializeDefault("false")]
		public bool EnforceTenderSwipedGiftCardMaximum { get; set; }
		/// <summary>
		/// The limits are plain decimals with no range check in this class; the default is 0, and
		/// each paired Enforce flag is stored as a separate field.
		/// </summary>
		[XmlSerializeDefault("0")]
		public decimal IssueReloadManualGiftCardMaximum { get; set; }
		[XmlSerializeDefault("0")]
		public decimal IssueReloadSwipedGiftCardMaximum { get; set; }
		[XmlSerializeDefault("false")]
		public bool PromptForCashoutAmount { get; set; }
		[XmlSerializeDefault("false")]
		public bool RequireCvvForManualEntry { get; set; }
		[XmlSerializeDefault("false")]
		public bool RequireSecurityCodeForManualEntry { get; set; }
		[XmlSerializeDefault("0")]
		public decimal TenderManualGiftCardMaximum { get; set; }
		[XmlSerializeDefault("0")]
		public decimal TenderSwipedGiftCardMaximum { get; set; }
		[XmlSerializeDefault("false")]
		public bool AllowGiftCardMaximumCashout { get; set; }
		[XmlSerializeDefault("0")]
		public decimal GiftCardMaximumCashoutAmount { get; set; }

		/// <summary>
		/// Reads in the exact order Write emits: the processor type, an optional tag and options
		/// object, then six booleans, two decimals, three booleans, two decimals, one boolean and
		/// one decimal.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			ProcessorType = (GiftProcessorType)reader.ReadInt32();
			// When the type is None, no tag or object follows in the stream, and ProcessorOptions
			// keeps whatever value it already had instead of being reset.
			if (ProcessorType != GiftProcessorType.None)
			{
				// The tag selects the concrete class to construct. For example, a stored 3 yields
				// the fourth subclass in the chain and 10 yields a plain GiftProcessorOptions. Any
				// other byte aborts the read with InvalidDerivedTypeException.
				byte processorOptionsType = reader.ReadByte();
				if (processorOptionsType == 0) ProcessorOptions = reader.ReadObject<DrameMexGiftOptions>();
				else if (processorOptionsType == 1) ProcessorOptions = reader.ReadObject<GivexGiftOptions>();
				else if (processorOptionsType == 2) ProcessorOptions = reader.ReadObject<HeartlandGiftOptions>();
				else if (processorOptionsType == 3) ProcessorOptions = reader.ReadObject<MercuryGiftOptions>();
				else if (processorOptionsType == 4) ProcessorOptions = reader.ReadObject<PaytronixGiftOptions>();
				else if (processorOptionsType == 5) ProcessorOptions = reader.ReadObject<SvsGiftOptions>();
				else if (processorOptionsType == 6) ProcessorOptions = reader.ReadObject<TccGiftOptions>();
				else if (processorOptionsType == 7) ProcessorOptions = reader.ReadObject<VantivGiftOptions>();
				else if (processorOptionsType == 8) ProcessorOptions = reader.ReadObject<WorldPayGiftOptions>();
				else if (processorOptionsType == 9) ProcessorOptions = reader.ReadObject<ValutecGiftOptions>();
				else if (processorOptionsType == 10) ProcessorOptions = reader.ReadObject<GiftProcessorOptions>();
				else throw new InvalidDerivedTypeException();
			}
			// Fixed-order tail: inserting or reordering a field here without the same change in
			// Write shifts every later value and misreads existing data.
			DisplayCvvForManualEntry = reader.ReadBoolean();
			DisplaySecurityCodeForManualEntry = reader.ReadBoolean();
			EnforceIssueReloadManualGiftCardMaximum = reader.ReadBoolean();
			EnforceIssueReloadSwipedGiftCardMaximum = reader.ReadBoolean();
			EnforceTenderManualGiftCardMaximum = reader.ReadBoolean();
			EnforceTenderSwipedGiftCardMaximum = reader.ReadBoolean();
			IssueReloadManualGiftCardMaximum = reader.ReadDecimal();
			IssueReloadSwipedGiftCardMaximum = reader.ReadDecimal();
			PromptForCashoutAmount = reader.ReadBoolean();
			RequireCvvForManualEntry = reader.ReadBoolean();
			RequireSecurityCodeForManualEntry = reader.ReadBoolean();
			TenderManualGiftCardMaximum = reader.ReadDecimal();
			TenderSwipedGiftCardMaximum = reader.ReadDecimal();
			AllowGiftCardMaximumCashout = reader.ReadBoolean();
			GiftCardMaximumCashoutAmount = reader.ReadDecimal();
		}
		/// <summary>
		/// Mirror of Read: every write here must have its matching read at the same position.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32((int)ProcessorType);
			// For None, nothing about ProcessorOptions is written, even when it is set.
			if (ProcessorType != GiftProcessorType.None)
			{
				// The is checks run top to bottom and the first match wins, so these tag numbers
				// must agree with the branches in Read. Any other non-null instance, including the
				// base class, gets tag 10. Null throws before the object is written.
				if (ProcessorOptions is DrameMexGiftOptions) writer.WriteByte(0);
				else if (ProcessorOptions is GivexGiftOptions) writer.WriteByte(1);
				else if (ProcessorOptions is HeartlandGiftOptions) writer.WriteByte(2);
				else if (ProcessorOptions is MercuryGiftOptions) writer.WriteByte(3);
				else if (ProcessorOptions is PaytronixGiftOptions) writer.WriteByte(4);
				else if (ProcessorOptions is SvsGiftOptions) writer.WriteByte(5);
				else if (ProcessorOptions is TccGiftOptions) writer.WriteByte(6);
				else if (ProcessorOptions is VantivGiftOptions) writer.WriteByte(7);
				else if (ProcessorOptions is WorldPayGiftOptions) writer.WriteByte(8);
				else if (ProcessorOptions is ValutecGiftOptions) writer.WriteByte(9);
				else if (ProcessorOptions != null) writer.WriteByte(10);
				else throw new InvalidDerivedTypeException();
				// The object follows its tag, so Read can construct the right type before reading
				// it.
				writer.WriteObject(ProcessorOptions);
			}
			writer.WriteBoolean(DisplayCvvForManualEntry);
			writer.WriteBoolean(DisplaySecurityCodeForManualEntry);
			writer.WriteBoolean(EnforceIssueReloadManualGiftCardMaximum);
			writer.WriteBoolean(EnforceIssueReloadSwipedGiftCardMaximum);
			writer.WriteBoolean(EnforceTenderManualGiftCardMaximum);
			writer.WriteBoolean(EnforceTenderSwipedGiftCardMaximum);
			writer.WriteDecimal(IssueReloadManualGiftCardMaximum);
			writer.WriteDecimal(IssueReloadSwipedGiftCardMaximum);
			writer.WriteBoolean(PromptForCashoutAmount);
			writer.WriteBoolean(RequireCvvForManualEntry);
			writer.WriteBoolean(RequireSecurityCodeForManualEntry);
			writer.WriteDecimal(TenderManualGiftCardMaximum);
			writer.WriteDecimal(TenderSwipedGiftCardMaximum);
			writer.WriteBoolean(AllowGiftCardMaximumCashout);
			writer.WriteDecimal(GiftCardMaximumCashoutAmount);
		}
		/// <summary>
		/// Elements are read by name, so order matters less here than in binary. ProcessorType and
		/// ProcessorOptions fall back to their current values when absent; every other field falls
		/// back to false or 0.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			ProcessorType = reader.ReadEnum("ProcessorType", ProcessorType);
			// The element's type name is resolved through XmlNameTypeMap; unlike the binary path,
			// this runs whatever the ProcessorType.
			ProcessorOptions = reader.ReadObjectTyped<GiftProcessorOptions>("ProcessorOptions", GiftProcessorOptions.XmlNameTypeMap, ProcessorOptions);
			DisplayCvvForManualEntry = reader.ReadBoolean("DisplayCvvForManualEntry", false);
			DisplaySecurityCodeForManualEntry = reader.ReadBoolean("DisplaySecurityCodeForManualEntry", false);
			EnforceIssueReloadManualGiftCardMaximum = reader.ReadBoolean("EnforceIssueReloadManualGiftCardMaximum", false);
			EnforceIssueReloadSwipedGiftCardMaximum = reader.ReadBoolean("EnforceIssueReloadSwipedGiftCardMaximum", false);
			EnforceTenderManualGiftCardMaximum = reader.ReadBoolean("EnforceTenderManualGiftCardMaximum", false);
			EnforceTenderSwipedGiftCardMaximum = reader.ReadBoolean("EnforceTenderSwipedGiftCardMaximum", false);
			IssueReloadManualGiftCardMaximum = reader.ReadDecimal("IssueReloadManualGiftCardMaximum", 0);
			IssueReloadSwipedGiftCardMaximum = reader.ReadDecimal("IssueReloadSwipedGiftCardMaximum", 0);
			PromptForCashoutAmount = reader.ReadBoolean("PromptForCashoutAmount", false);
			RequireCvvForManualEntry = reader.ReadBoolean("RequireCvvForManualEntry", false);
			RequireSecurityCodeForManualEntry = reader.ReadBoolean("RequireSecurityCodeForManualEntry", false);
			TenderManualGiftCardMaximum = reader.ReadDecimal("TenderManualGiftCardMaximum", 0);
			TenderSwipedGiftCardMaximum = reader.ReadDecimal("TenderSwipedGiftCardMaximum", 0);
			AllowGiftCardMaximumCashout = reader.ReadBoolean("AllowGiftCardMaximumCashout", false);
			GiftCardMaximumCashoutAmount = reader.ReadDecimal("GiftCardMaximumCashoutAmount", 0);
		}
		/// <summary>
		/// Writes the same element names Read looks for; renaming one on only one side breaks
		/// loading of existing XML.
		/// </summary>
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteEnum("ProcessorType", ProcessorType);
			// The options object is passed to WriteObjectTyped whatever the ProcessorType, unlike
			// the binary Write.
			writer.WriteObjectTyped("ProcessorOptions", GiftProcessorOptions.XmlTypeNameMap, ProcessorOptions);
			writer.WriteBoolean("DisplayCvvForManualEntry", DisplayCvvForManualEntry, false);
			writer.WriteBoolean("DisplaySecurityCodeForManualEntry", DisplaySecurityCodeForManualEntry, false);
			writer.WriteBoolean("EnforceIssueReloadManualGiftCardMaximum", EnforceIssueReloadManualGiftCardMaximum, false);
			writer.WriteBoolean("EnforceIssueReloadSwipedGiftCardMaximum", EnforceIssueReloadSwipedGiftCardMaximum, false);
			writer.WriteBoolean("EnforceTenderManualGiftCardMaximum", EnforceTenderManualGiftCardMaximum, false);
			writer.WriteBoolean("EnforceTenderSwipedGiftCardMaximum", EnforceTenderSwipedGiftCardMaximum, false);
			writer.WriteDecimal("IssueReloadManualGiftCardMaximum", IssueReloadManualGiftCardMaximum, 0);
			writer.WriteDecimal("IssueReloadSwipedGiftCardMaximum", IssueReloadSwipedGiftCardMaximum, 0);
			writer.WriteBoolean("PromptForCashoutAmount", PromptForCashoutAmount, false);
			writer.WriteBoolean("RequireCvvForManualEntry", RequireCvvForManualEntry, false);
			writer.WriteBoolean("RequireSecurityCodeForManualEntry", RequireSecurityCodeForManualEntry, false);
			writer.WriteDecimal("TenderManualGiftCardMaximum", TenderManualGiftCardMaximum, 0);
			writer.WriteDecimal("TenderSwipedGiftCardMaximum", TenderSwipedGiftCardMaximum, 0);
			writer.WriteBoolean("AllowGiftCardMaximumCashout", AllowGiftCardMaximumCashout, false);
			writer.WriteDecimal("GiftCardMaximumCashoutAmount", GiftCardMaximumCashoutAmount, 0);
		}
	}
}
