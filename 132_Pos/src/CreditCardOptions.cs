/*
 * Holds the point-of-sale credit card settings and converts them to and from a positional binary
 * form and a named-element XML form. These settings cover which processor is configured, its
 * processor-specific options, unsolicited swipe handling, swipe scripts, CVV and ZIP rules for
 * manual entry, the signature ceiling and the mismatch flags. The binary Read and Write walk the
 * fields in one fixed order and must stay in step. The XML pair finds each value by element name
 * and supplies a fallback for a missing one. The processor options are polymorphic: the binary
 * form prefixes them with a one-byte type tag, and the XML form resolves the concrete class
 * through the name and type maps on ProcessorOptions.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class CreditCardOptions : ISerialize, IXmlSerialize
    {
        #region Legacy Properties

        /// <summary>
        /// XML Read and Write both use this as the fallback for the two manual-entry terminal-type
        /// fields, so changing it moves the default in both directions at once.
        /// </summary>
        private const ValidTerminalType DefaultTerminalType = ValidTerminalType.None;

        #endregion

        #region Properties

        /// <summary>
        /// Controls whether processor options exist at all in the binary form: None means no tag
        /// byte and no options payload follow it.
        /// </summary>
        public ProcessorType ProcessorType { get; set; }

        /// <summary>
        /// Expected to be one of the concrete ProcessorOptions classes; binary Write throws
        /// InvalidDerivedTypeException if this is null while ProcessorType is anything other than
        /// None.
        /// </summary>
        public ProcessorOptions ProcessorOptions { get; set; }

        [XmlSerializeDefault("true")]
        public bool AllowUnsolicitedSwipes { get; set; }

        /// <summary>
        /// A predefined script to run against Manual PCI when swiped.
        /// Should contain only one statement.
        /// </summary>
        [SerializeNull]
        public string CardSwipePreProcessScript { get; set; }

        /// <summary>
        /// A predefined script to run against Manual PCI after it is swiped (CardSwipePreProcessScript) and after the custom logic is executed.
        /// Should contain only one statement.
        /// </summary>
        [SerializeNull]
        public string CardSwipePostProcessScript { get; set; }

        [XmlSerializeDefault("DefaultTerminalType")]
        public ValidTerminalType RequireCvvForManualEntryTerminalTypes { get; set; }

        [XmlSerializeDefault("DefaultTerminalType")]
        public ValidTerminalType RequireZipForManualEntryTerminalTypes { get; set; }

        [XmlSerializeDefault("true")]
        public bool ShowCardWindowOnUnsolicitedSwipe { get; set; }

        /// <summary>
        /// Gets or sets the signature required ceiling.
        /// </summary>
        /// <value>
        /// The signature required ceiling.
        /// </value>
        [XmlSerializeDefault("0")]
        public decimal SignatureRequiredCeiling { get; set; }

        [XmlSerializeDefault("false")]
        public bool ApplyCeilingToManualCards { get; set; }

        [XmlSerializeDefault("false")]
        public bool ApplyCeilingToSwipedCards { get; set; }

        [XmlSerializeDefault("false")]
        public bool EnableStoredCreditCards { get; set; }

        /// <summary>
        /// Has no fixed XML default: XML Read keeps the current value when the element is absent,
        /// which on a new instance is false.
        /// </summary>
        public bool FailTransactionsOnCvvMismatch { get; set; }

        public bool FailTransactionsOnZipMismatch { get; set; }


        #endregion

        #region Constructors

        /// <summary>
        /// Only the two unsolicited-swipe flags start as true, matching the true defaults XML Read
        /// uses for them; every other property keeps its type's default value.
        /// </summary>
        public CreditCardOptions()
        {
            AllowUnsolicitedSwipes = true;
            ShowCardWindowOnUnsolicitedSwipe = true;
        }

        #endregion

        #region ISerialize Members

        /// <summary>
        /// Reads the fields in exactly the order ISerialize.Write emits them; inserting, removing
        /// or reordering a field in one method without the other shifts every later value.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            ProcessorType = (ProcessorType)reader.ReadInt32();
            // When ProcessorType is None, Write emitted no tag or payload, so nothing is read here
            // and ProcessorOptions is not assigned.
            if (ProcessorType != ProcessorType.None)
            {
                // One-byte tag naming the concrete options class, using the same numbers Write
                // chooses. Example: a stored 4 makes the reader build a TsysOptions, and any value
                // above 7 raises InvalidDerivedTypeException.
                var type = reader.ReadByte();
                if (type == 0) ProcessorOptions = reader.ReadObject<DrameMexOptions>();
                else if (type == 1) ProcessorOptions = reader.ReadObject<HeartlandOptions>();
                else if (type == 2) ProcessorOptions = reader.ReadObject<HypercomOptions>();
                else if (type == 3) ProcessorOptions = reader.ReadObject<MercuryOptions>();
                else if (type == 4) ProcessorOptions = reader.ReadObject<TsysOptions>();
                else if (type == 5) ProcessorOptions = reader.ReadObject<VantivOptions>();
                else if (type == 6) ProcessorOptions = reader.ReadObject<WorldPayOptions>();
                else if (type == 7) ProcessorOptions = reader.ReadObject<ProcessorOptions>();
                else throw new InvalidDerivedTypeException();
            }
            AllowUnsolicitedSwipes = reader.ReadBoolean();
            CardSwipePreProcessScript = reader.ReadStringNull();
            CardSwipePostProcessScript = reader.ReadStringNull();
            // Both terminal-type values are stored as single bytes, mirroring the byte casts in
            // Write.
            RequireCvvForManualEntryTerminalTypes = (ValidTerminalType)reader.ReadByte();
            RequireZipForManualEntryTerminalTypes = (ValidTerminalType)reader.ReadByte();
            ShowCardWindowOnUnsolicitedSwipe = reader.ReadBoolean();
            SignatureRequiredCeiling = reader.ReadDecimal();
            ApplyCeilingToManualCards = reader.ReadBoolean();
            ApplyCeilingToSwipedCards = reader.ReadBoolean();
            EnableStoredCreditCards = reader.ReadBoolean();
            FailTransactionsOnCvvMismatch = reader.ReadBoolean();
            FailTransactionsOnZipMismatch = reader.ReadBoolean();
        }

        /// <summary>
        /// Emits the fields in the same order ISerialize.Read consumes them, so any new field must
        /// be added at the same position in both.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32((int)ProcessorType);
            if (ProcessorType != ProcessorType.None)
            {
                // Each concrete class is tested before tag 7. Tag 7 matches any remaining non-null
                // instance, so that branch must stay last. A null ProcessorOptions with a non-None
                // ProcessorType throws instead of writing a tag.
                if (ProcessorOptions is DrameMexOptions) writer.WriteByte(0);
                else if (ProcessorOptions is HeartlandOptions) writer.WriteByte(1);
                else if (ProcessorOptions is HypercomOptions) writer.WriteByte(2);
                else if (ProcessorOptions is MercuryOptions) writer.WriteByte(3);
                else if (ProcessorOptions is TsysOptions) writer.WriteByte(4);
                else if (ProcessorOptions is VantivOptions) writer.WriteByte(5);
                else if (ProcessorOptions is WorldPayOptions) writer.WriteByte(6);
                else if (ProcessorOptions != null) writer.WriteByte(7);
                else throw new InvalidDerivedTypeException();
                // The payload follows its tag so that Read knows which class to create before
                // reading the object.
                writer.WriteObject(ProcessorOptions);
            }
            writer.WriteBoolean(AllowUnsolicitedSwipes);
            writer.WriteStringNull(CardSwipePreProcessScript);
            writer.WriteStringNull(CardSwipePostProcessScript);
            writer.WriteByte((byte)RequireCvvForManualEntryTerminalTypes);
            writer.WriteByte((byte)RequireZipForManualEntryTerminalTypes);
            writer.WriteBoolean(ShowCardWindowOnUnsolicitedSwipe);
            writer.WriteDecimal(SignatureRequiredCeiling);
            writer.WriteBoolean(ApplyCeilingToManualCards);
            writer.WriteBoolean(ApplyCeilingToSwipedCards);
            writer.WriteBoolean(EnableStoredCreditCards);
            writer.WriteBoolean(FailTransactionsOnCvvMismatch);
            writer.WriteBoolean(FailTransactionsOnZipMismatch);
        }

        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// Each value is looked up by element name, and the second argument is what the property
        /// receives when that element is missing.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            ProcessorType = reader.ReadEnum("ProcessorType", ProcessorType);
            // XmlNameTypeMap turns the stored type name into the concrete class to create; the
            // current ProcessorOptions is the fallback.
            ProcessorOptions = reader.ReadObjectTyped("ProcessorOptions", ProcessorOptions.XmlNameTypeMap, ProcessorOptions);
            // These unsolicited-swipe flags default to true, matching the constructor, while the
            // ceiling-application and stored-card flags below default to false and the ceiling to
            // zero.
            AllowUnsolicitedSwipes = reader.ReadBoolean("AllowUnsolicitedSwipes", true);
            CardSwipePreProcessScript = reader.ReadString("CardSwipePreProcessScript", CardSwipePreProcessScript);
            CardSwipePostProcessScript = reader.ReadString("CardSwipePostProcessScript", CardSwipePostProcessScript);
            RequireCvvForManualEntryTerminalTypes = reader.ReadEnum("RequireCvvForManualEntryTerminalTypes", DefaultTerminalType);
            RequireZipForManualEntryTerminalTypes = reader.ReadEnum("RequireZipForManualEntryTerminalTypes", DefaultTerminalType);
            ShowCardWindowOnUnsolicitedSwipe = reader.ReadBoolean("ShowCardWindowOnUnsolicitedSwipe", true);
            SignatureRequiredCeiling = reader.ReadDecimal("SignatureRequiredCeiling", Decimal.Zero);
            ApplyCeilingToManualCards = reader.ReadBoolean("ApplyCeilingToManualCards", false);
            ApplyCeilingToSwipedCards = reader.ReadBoolean("ApplyCeilingToSwipedCards", false);
            EnableStoredCreditCards = reader.ReadBoolean("EnableStoredCreditCards", false);
            // The two mismatch flags fall back to their current values rather than to a fixed
            // constant.
            FailTransactionsOnCvvMismatch = reader.ReadBoolean("FailTransactionsOnCvvMismatch", FailTransactionsOnCvvMismatch);
            FailTransactionsOnZipMismatch = reader.ReadBoolean("FailTransactionsOnZipMismatch", FailTransactionsOnZipMismatch);
        }

        /// <summary>
        /// Writes the same element names XML Read looks up; where a third argument is given, it is
        /// the same default Read uses for that element.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteEnum("ProcessorType", ProcessorType);
            // XmlTypeNameMap supplies the name recorded for the runtime class, which is the
            // inverse of the map Read uses.
            writer.WriteObjectTyped("ProcessorOptions", ProcessorOptions.XmlTypeNameMap, ProcessorOptions);
            writer.WriteBoolean("AllowUnsolicitedSwipes", AllowUnsolicitedSwipes, true);
            writer.WriteString("CardSwipePreProcessScript", CardSwipePreProcessScript);
            writer.WriteString("CardSwipePostProcessScript", CardSwipePostProcessScript);
            writer.WriteEnum("RequireCvvForManualEntryTerminalTypes", RequireCvvForManualEntryTerminalTypes, DefaultTerminalType);
            writer.WriteEnum("RequireZipForManualEntryTerminalTypes", RequireZipForManualEntryTerminalTypes, DefaultTerminalType);
            writer.WriteBoolean("ShowCardWindowOnUnsolicitedSwipe", ShowCardWindowOnUnsolicitedSwipe, true);
            writer.WriteDecimal("SignatureRequiredCeiling", SignatureRequiredCeiling, Decimal.Zero);
            writer.WriteBoolean("ApplyCeilingToManualCards", ApplyCeilingToManualCards, false);
            writer.WriteBoolean("ApplyCeilingToSwipedCards", ApplyCeilingToSwipedCards, false);
            writer.WriteBoolean("EnableStoredCreditCards", EnableStoredCreditCards, false);
            writer.WriteBoolean("FailTransactionsOnCvvMismatch", FailTransactionsOnCvvMismatch);
            writer.WriteBoolean("FailTransactionsOnZipMismatch", FailTransactionsOnZipMismatch);
        }

        #endregion
    }
}
