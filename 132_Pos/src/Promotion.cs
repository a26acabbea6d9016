/*
 * Holds the settings shared by every kind of promotion, and converts them to and from a positional
 * binary stream and named XML elements. The settings are eligibility switches for days, dates,
 * times, terminals, destinations, sections, codes and qualifications, plus discount limits and
 * ordering flags. Concrete promotions derive from the abstract class, and the five known subtypes
 * are registered for polymorphic serialization twice: by attributes, and by two static name/type
 * maps that the Promotions dictionary uses for XML. The seven weekday properties are views over
 * the single Days flags value. Binary Read and Write must list fields in the same order, while XML
 * reading falls back to a per-field default for each missing element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syrator;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// The subtype list in these attributes, the two static maps at the bottom of the class and the
    /// derivation bytes in Promotions must be kept in step when a promotion kind is added; the XML
    /// names here match the keys of XmlNameTypeMap.
    /// </summary>
    [Serializable]
    [SerializeDerived(typeof (BogoPromotion))]
    [SerializeDerived(typeof (ComboPromotion))]
    [SerializeDerived(typeof (CouponPromotion))]
    [SerializeDerived(typeof (GiftCardPromotion))]
    [SerializeDerived(typeof (OrderReductionPromotion))]
    [XmlSerializeDerived(typeof (BogoPromotion), "BogoPromotion")]
    [XmlSerializeDerived(typeof (ComboPromotion), "ComboPromotion")]
    [XmlSerializeDerived(typeof (CouponPromotion), "CouponPromotion")]
    [XmlSerializeDerived(typeof (GiftCardPromotion), "GiftCardPromotion")]
    [XmlSerializeDerived(typeof (OrderReductionPromotion), "OrderReductionPromotion")]
    public abstract class Promotion : SettingsObjectBase
    {
        /// <summary>
        /// Set only in the constructor and never by either Read, so after deserialization it holds
        /// whatever the constructor of the instantiated subtype supplied.
        /// </summary>
        private readonly PromotionType _type;

        /// <summary>
        ///     True if order reductions are allowed earlier in the purchase flow (true by default)
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool AllowPriorOrderReductions { get; set; }

        /// <summary>
        ///     True if order reductions are allowed later in the purchase flow (true by default)
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool AllowLaterOrderReductions { get; set; }

        /// <summary>
        ///     By default, we won't allow item level promotions to apply to items that have already had item level promotions
        ///     applied.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool AllowPriorItemPromotions { get; set; }

        /// <summary>
        ///     Priority determines the sorted order in which the promotions should be applied.
        //      With '0' being a special value indicating promotions should be sorted by
        //      greatest value first.
        /// </summary>
        [XmlSerializeDefault("0")]
        public ushort Priority { get; set; }

        /// <summary>
        ///     By default, item promotions will be applied before modifier promotions.  If this
        ///     flag is set, though, this promotion should not be allowed to apply after a modifier
        ///     promotion has been applied.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool AllowPriorModifierPromotions { get; set; }

        [SerializeNull]
        public string PrintedName { get; set; }

        /// <summary>
        /// There is no setter, so the kind of promotion can only be chosen through the protected
        /// constructor.
        /// </summary>
        public PromotionType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// StartDate and EndDate use the date helpers in XML, while StartTime and EndTime use the
        /// time helpers; all four fall back to DateTime.MinValue when their element is absent.
        /// </summary>
        [XmlSerializeDate]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime StartDate { get; set; }

        [XmlSerializeDate]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Bit flags for the valid weekdays; the Sunday to Saturday properties below each read and
        /// write one bit of it. The binary format stores it as a single byte, so its flags must fit
        /// in eight bits.
        /// </summary>
        public Days Days { get; set; }

        /// <summary>
        ///     Determines of the MaximumAmount should be enforced.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool EnforceMaximumAmount { get; set; }

        /// <summary>
        ///     Determines if the maximum number of promotions allowed that can be applied per order is enforced
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool EnforceMaximumPerOrder { get; set; }

        /// <summary>
        ///     Maximum discount amount.  Amount equal to zero indicates no overall discount amount is allowed.
        /// </summary>
        public decimal MaximumAmount { get; set; }

        /// <summary>
        ///     See EnforceMaximumPerOrder, maximum allowed amount of promotions of this type that can be applied per order
        /// </summary>
        [XmlSerializeDefault("1")]
        public int MaximumPerOrder { get; set; }

        /// <summary>
        /// The XML default is true, but the constructor does not set it, so a freshly constructed
        /// promotion starts with Active false until it is assigned or read.
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        /// <summary>
        /// Created empty by the constructor and replaced as a whole by either Read; in XML it is
        /// read last, after the ManagerNeeded check.
        /// </summary>
        public CustomFields CustomFields { get; set; }

        [XmlSerializeDefault("false")]
        public bool EnforceDateRanges { get; set; }

        [XmlSerializeDefault("false")]
        public bool EnforceDays { get; set; }

        [XmlSerializeDefault("false")]
        public bool ApprovalNeeded { get; set; }

        [XmlSerializeDefault("false")]
        public bool EnforceTimeRanges { get; set; }

        [XmlSerializeDefault("DateTime.MinValue")]
        [XmlSerializeTime]
        public DateTime StartTime { get; set; }

        [XmlSerializeDefault("DateTime.MinValue")]
        [XmlSerializeTime]
        public DateTime EndTime { get; set; }

        [SerializeNull]
        public string Code { get; set; }

        [XmlSerializeDefault("false")]
        public bool CodeRequired { get; set; }

        [XmlSerializeDefault("false")]
        public bool RequireSingleUseCode { get; set; }

        /// <summary>
        ///     Barcode used to identify this prediscount for custom launch hooks.
        /// </summary>
        [SerializeNull]
        public string BarCode { get; set; }

        [XmlSerializeDefault("false")]
        public bool LimitTerminals { get; set; }

        [XmlSerializeDefault("ValidTerminalType.None")]
        public ValidTerminalType ValidTerminalTypes { get; set; }

        [XmlSerializeDefault("false")]
        public bool LimitDestinations { get; set; }

        /// <summary>
        /// Consulted by IsDestinationValid only while LimitDestinations is true; the list is kept
        /// and serialized even when the limit is off.
        /// </summary>
        public IdList ValidDestinationIds { get; set; }

        [XmlSerializeDefault("false")]
        public bool LimitSections { get; set; }

        public IdList ValidSectionIds { get; set; }

        [XmlSerializeDefault("false")]
        public bool Qualify { get; set; }

        /// <summary>
        /// Qualification ids are allocated across all promotions by
        /// Promotions.GetNextQualificationId, which scans these lists.
        /// </summary>
        public Qualifications Qualifications { get; set; }

        [XmlSerializeDefault("0")]
        public int MarketingCampaignId { get; set; }

        /// <summary>
        ///     Used to contain a 3rd party promotion identifier from the master visible to the store using WMS
        /// </summary>
        [SerializeNull]
        public string AlternateId { get; set; }

        /// <summary>
        /// Subtypes pass their kind here. Besides fixing the type, it sets the two order-reduction
        /// flags and Priority to the values the XML defaults use, and it creates the four
        /// collections so they are non-null on a new instance. Every other property keeps its
        /// language default (false, zero or null).
        /// </summary>
        protected Promotion(PromotionType type)
        {
            _type = type;
            AllowLaterOrderReductions = true;
            AllowPriorOrderReductions = true;
            CustomFields = new CustomFields();
            Priority = 0;
            Qualifications = new Qualifications();
            ValidDestinationIds = new IdList();
            ValidSectionIds = new IdList();
        }

        /// <summary>
        ///     Sets or gets a boolean representing whether Sunday is a valid day for this promotion
        /// </summary>
        public bool Sunday
        {
            // Masks out the Sunday bit alone. With Days holding Sunday and Saturday, the masked
            // value equals Days.Sunday, so the result is true; with only Saturday it masks to
            // zero, so it is false.
            get { return (Days & Days.Sunday) == Days.Sunday; }
            set
            {
                // Returns early when the bit already matches, so assigning the current value
                // leaves Days untouched.
                if (Sunday == value)
                {
                    return;
                }

                if (value == true)
                {
                    // OR sets only this day's bit and keeps every other day.
                    Days |= Days.Sunday;
                }
                else
                {
                    // AND with the complement clears only this day's bit; for example, Monday plus
                    // Sunday becomes Monday.
                    Days &= ~Days.Sunday;
                }
            }
        }

        /// <summary>
        ///     Sets or gets a boolean representing whether Monday is a valid day for this promotion
        /// </summary>
        public bool Monday
        {
            // Same pattern as Sunday, applied to the Monday bit; the remaining weekday properties
            // repeat it for their own flags.
            get { return (Days & Days.Monday) == Days.Monday; }
            set
            {
                if (Monday == value)
                {
                    return;
                }

                if (value == true)
                {
                    Days |= Days.Monday;
                }
                else
                {
                    Days &= ~Days.Monday;
                }
            }
        }

        /// <summary>
        ///     Sets or gets a boolean representing whether Tuesday is a valid day for this promotion
        /// </summary>
        public bool Tuesday
        {
            get { return (Days & Days.Tuesday) == Days.Tuesday; }
            set
            {
                if (Tuesday == value)
                {
                    return;
                }

                if (value == true)
                {
                    Days |= Days.Tuesday;
                }
                else
                {
                    Days &= ~Days.Tuesday;
                }
            }
        }

        /// <summary>
        ///     Sets or gets a boolean representing whether Wednesday is a valid day for this promotion
        /// </summary>
        public bool Wednesday
        {
            get { return (Days & Days.Wednesday) == Days.Wednesday; }
            set
            {
                if (Wednesday == value)
                {
                    return;
                }

                if (value == true)
                {
                    Days |= Days.Wednesday;
                }
                else
                {
                    Days &= ~Days.Wednesday;
                }
            }
        }

        /// <summary>
        ///     Sets or gets a boolean representing whether Thursday is a valid day for this promotion
        /// </summary>
        public bool Thursday
        {
            get { return (Days & Days.Thursday) == Days.Thursday; }
            set
            {
                if (Thursday == value)
                {
                    return;
                }

                if (value == true)
                {
                    Days |= Days.Thursday;
                }
                else
                {
                    Days &= ~Days.Thursday;
                }
            }
        }

        /// <summary>
        ///     Sets or gets a boolean representing whether Friday is a valid day for this promotion
        /// </summary>
        public bool Friday
        {
            get { return (Days & Days.Friday) == Days.Friday; }
            set
            {
                if (Friday == value)
                {
                    return;
                }

                if (value == true)
                {
                    Days |= Days.Friday;
                }
                else
                {
                    Days &= ~Days.Friday;
                }
            }
        }

        /// <summary>
        ///     Sets or gets a boolean representing whether Saturday is a valid day for this promotion
        /// </summary>
        public bool Saturday
        {
            get { return (Days & Days.Saturday) == Days.Saturday; }
            set
            {
                if (Saturday == value)
                {
                    return;
                }

                if (value == true)
                {
                    Days |= Days.Saturday;
                }
                else
                {
                    Days &= ~Days.Saturday;
                }
            }
        }

        /// <summary>
        /// Returns true for every id while LimitDestinations is off, ignoring ValidDestinationIds;
        /// only when the limit is on does membership in the list decide.
        /// </summary>
        public bool IsDestinationValid(int destinationId)
        {
            if (!LimitDestinations)
            {
                return true;
            }
            return ValidDestinationIds.Contains(destinationId);
        }

        /// <summary>
        /// Same rule as IsDestinationValid, using LimitSections and ValidSectionIds.
        /// </summary>
        public bool IsSectionValid(int sectionId)
        {
            if (!LimitSections)
            {
                return true;
            }
            return ValidSectionIds.Contains(sectionId);
        }

        /// <summary>
        /// Fields are read purely by position, with no names or tags. The sequence and the reader
        /// call for each field must therefore match Write exactly, or every field after the first
        /// mismatch is misread. A new field has to be added at the same position in both methods.
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Base fields come first in the stream, matching the order in Write.
            base.Read(reader);
            AllowLaterOrderReductions = reader.ReadBoolean();
            AllowPriorOrderReductions = reader.ReadBoolean();
            AllowPriorItemPromotions = reader.ReadBoolean();
            AllowPriorModifierPromotions = reader.ReadBoolean();
            Priority = reader.ReadUInt16();
            PrintedName = reader.ReadStringNull();
            StartDate = reader.ReadDateTime();
            EndDate = reader.ReadDateTime();
            // Days and ValidTerminalTypes each travel as one byte and are cast back to their enums
            // with no range check, so any byte value is accepted.
            Days = (Days) reader.ReadByte();
            EnforceMaximumAmount = reader.ReadBoolean();
            EnforceMaximumPerOrder = reader.ReadBoolean();
            MaximumAmount = reader.ReadDecimal();
            MaximumPerOrder = reader.ReadInt32();
            Active = reader.ReadBoolean();
            EnforceDateRanges = reader.ReadBoolean();
            EnforceDays = reader.ReadBoolean();
            ApprovalNeeded = reader.ReadBoolean();
            EnforceTimeRanges = reader.ReadBoolean();
            StartTime = reader.ReadDateTime();
            EndTime = reader.ReadDateTime();
            Code = reader.ReadStringNull();
            CodeRequired = reader.ReadBoolean();
            RequireSingleUseCode = reader.ReadBoolean();
            BarCode = reader.ReadStringNull();
            LimitTerminals = reader.ReadBoolean();
            ValidTerminalTypes = (ValidTerminalType) reader.ReadByte();
            LimitDestinations = reader.ReadBoolean();
            // ReadObject replaces the list created by the constructor with the one from the
            // stream; the same holds for Qualifications and CustomFields.
            ValidDestinationIds = reader.ReadObject<IdList>();
            LimitSections = reader.ReadBoolean();
            ValidSectionIds = reader.ReadObject<IdList>();
            Qualify = reader.ReadBoolean();
            Qualifications = reader.ReadObject<Qualifications>();
            MarketingCampaignId = reader.ReadInt32();
            CustomFields = reader.ReadObject<CustomFields>();
            AlternateId = reader.ReadStringNull();
        }

        /// <summary>
        /// Mirror of the binary Read. Each call pairs with the reader call at the same position
        /// there, for example WriteUInt16(Priority) with ReadUInt16, so a change of type or order
        /// on one side must be made on the other.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(AllowLaterOrderReductions);
            writer.WriteBoolean(AllowPriorOrderReductions);
            writer.WriteBoolean(AllowPriorItemPromotions);
            writer.WriteBoolean(AllowPriorModifierPromotions);
            writer.WriteUInt16(Priority);
            writer.WriteStringNull(PrintedName);
            writer.WriteDateTime(StartDate);
            writer.WriteDateTime(EndDate);
            // The cast to byte keeps only the low eight bits of the enum value.
            writer.WriteByte((byte) Days);
            writer.WriteBoolean(EnforceMaximumAmount);
            writer.WriteBoolean(EnforceMaximumPerOrder);
            writer.WriteDecimal(MaximumAmount);
            writer.WriteInt32(MaximumPerOrder);
            writer.WriteBoolean(Active);
            writer.WriteBoolean(EnforceDateRanges);
            writer.WriteBoolean(EnforceDays);
            writer.WriteBoolean(ApprovalNeeded);
            writer.WriteBoolean(EnforceTimeRanges);
            writer.WriteDateTime(StartTime);
            writer.WriteDateTime(EndTime);
            writer.WriteStringNull(Code);
            writer.WriteBoolean(CodeRequired);
            writer.WriteBoolean(RequireSingleUseCode);
            writer.WriteStringNull(BarCode);
            writer.WriteBoolean(LimitTerminals);
            writer.WriteByte((byte) ValidTerminalTypes);
            writer.WriteBoolean(LimitDestinations);
            writer.WriteObject(ValidDestinationIds);
            writer.WriteBoolean(LimitSections);
            writer.WriteObject(ValidSectionIds);
            writer.WriteBoolean(Qualify);
            writer.WriteObject(Qualifications);
            writer.WriteInt32(MarketingCampaignId);
            writer.WriteObject(CustomFields);
            writer.WriteStringNull(AlternateId);
        }

        /// <summary>
        /// Each missing element yields the second argument. Where that argument is fixed, it
        /// matches the property's XmlSerializeDefault attribute. Elsewhere it is the property's
        /// current value: PrintedName, Days, MaximumAmount, Code, BarCode, the id lists,
        /// Qualifications, CustomFields and AlternateId. On a fresh object those current values are
        /// the constructor's empty lists and the language defaults.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            AllowLaterOrderReductions = reader.ReadBoolean("AllowLaterOrderReductions", true);
            AllowPriorOrderReductions = reader.ReadBoolean("AllowPriorOrderReductions", true);
            AllowPriorItemPromotions = reader.ReadBoolean("AllowPriorItemPromotions", false);
            AllowPriorModifierPromotions = reader.ReadBoolean("AllowPriorModifierPromotions", false);
            Priority = reader.ReadUInt16("Priority", (ushort) 0);
            PrintedName = reader.ReadString("PrintedName", PrintedName);
            StartDate = reader.ReadDate("StartDate", DateTime.MinValue);
            EndDate = reader.ReadDate("EndDate", DateTime.MinValue);
            Days = reader.ReadEnum("Days", Days);
            EnforceMaximumAmount = reader.ReadBoolean("EnforceMaximumAmount", false);
            EnforceMaximumPerOrder = reader.ReadBoolean("EnforceMaximumPerOrder", false);
            MaximumAmount = reader.ReadDecimal("MaximumAmount", MaximumAmount);
            // A missing MaximumPerOrder becomes 1 here, not the 0 a newly constructed object
            // holds.
            MaximumPerOrder = reader.ReadInt32("MaximumPerOrder", 1);
            Active = reader.ReadBoolean("Active", true);
            EnforceDateRanges = reader.ReadBoolean("EnforceDateRanges", false);
            EnforceDays = reader.ReadBoolean("EnforceDays", false);
            ApprovalNeeded = reader.ReadBoolean("ApprovalNeeded", false);
            EnforceTimeRanges = reader.ReadBoolean("EnforceTimeRanges", false);
            StartTime = reader.ReadTime("StartTime", DateTime.MinValue);
            EndTime = reader.ReadTime("EndTime", DateTime.MinValue);
            Code = reader.ReadString("Code", Code);
            CodeRequired = reader.ReadBoolean("CodeRequired", false);
            RequireSingleUseCode = reader.ReadBoolean("RequireSingleUseCode", false);
            BarCode = reader.ReadString("BarCode", BarCode);
            LimitTerminals = reader.ReadBoolean("LimitTerminals", false);
            ValidTerminalTypes = reader.ReadEnum("ValidTerminalTypes", ValidTerminalType.None);
            LimitDestinations = reader.ReadBoolean("LimitDestinations", false);
            ValidDestinationIds = reader.ReadInt32List("ValidDestinationIds", "ValidDestinationId", ValidDestinationIds);
            LimitSections = reader.ReadBoolean("LimitSections", false);
            ValidSectionIds = reader.ReadInt32List("ValidSectionIds", "ValidSectionId", ValidSectionIds);
            Qualify = reader.ReadBoolean("Qualify", false);
            Qualifications = reader.ReadObjectList<Qualifications, Qualification>("Qualifications", "Qualification", Qualifications);
            MarketingCampaignId = reader.ReadInt32("MarketingCampaignId", 0);
            AlternateId = reader.ReadString("AlternateId", AlternateId);
            // Quick Check for Xml Read: Ensure that existing ManagerNeeded nodes still get read.
            // The Format for Promotions was changed from 12.70 to 12.71 to include a field for
            // ApprovalNeeded. Since pap's don't update their Promotions.xml to use the new name,
            // perform a check to see if a node by that name exists - if it does, read it.
            if (reader.ReadString("ManagerNeeded", null) != null) 
            {
                // This runs after the ApprovalNeeded read, so when both elements exist the
                // ManagerNeeded value wins. Probing with ReadString and a null default is what
                // tells an absent node apart from one holding false.
                ApprovalNeeded = reader.ReadBoolean("ManagerNeeded", false);
            }
            // Read here after the legacy check, although Write emits CustomFields before
            // AlternateId.
            CustomFields = reader.ReadObjectList<CustomFields, CustomField>("CustomFields", "CustomField", CustomFields);

        }

        /// <summary>
        /// Most calls pass the same default the XML reader uses, keeping read and write symmetric.
        /// ManagerNeeded is never written, so reading and rewriting a file moves a legacy
        /// ManagerNeeded value into an ApprovalNeeded element.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("AllowLaterOrderReductions", AllowLaterOrderReductions, true);
            writer.WriteBoolean("AllowPriorOrderReductions", AllowPriorOrderReductions, true);
            writer.WriteBoolean("AllowPriorItemPromotions", AllowPriorItemPromotions, false);
            writer.WriteBoolean("AllowPriorModifierPromotions", AllowPriorModifierPromotions, false);
            writer.WriteUInt16("Priority", Priority, 0);
            writer.WriteString("PrintedName", PrintedName);
            writer.WriteDate("StartDate", StartDate, DateTime.MinValue);
            writer.WriteDate("EndDate", EndDate, DateTime.MinValue);
            writer.WriteEnum("Days", Days);
            writer.WriteBoolean("EnforceMaximumAmount", EnforceMaximumAmount, false);
            writer.WriteBoolean("EnforceMaximumPerOrder", EnforceMaximumPerOrder, false);
            writer.WriteDecimal("MaximumAmount", MaximumAmount);
            writer.WriteInt32("MaximumPerOrder", MaximumPerOrder, 1);
            writer.WriteBoolean("Active", Active, true);
            writer.WriteBoolean("EnforceDateRanges", EnforceDateRanges, false);
            writer.WriteBoolean("EnforceDays", EnforceDays, false);
            writer.WriteBoolean("ApprovalNeeded", ApprovalNeeded, false);
            writer.WriteBoolean("EnforceTimeRanges", EnforceTimeRanges, false);
            writer.WriteTime("StartTime", StartTime, DateTime.MinValue);
            writer.WriteTime("EndTime", EndTime, DateTime.MinValue);
            writer.WriteString("Code", Code);
            writer.WriteBoolean("CodeRequired", CodeRequired, false);
            writer.WriteBoolean("RequireSingleUseCode", RequireSingleUseCode, false);
            writer.WriteString("BarCode", BarCode);
            writer.WriteBoolean("LimitTerminals", LimitTerminals, false);
            writer.WriteEnum("ValidTerminalTypes", ValidTerminalTypes, ValidTerminalType.None);
            writer.WriteBoolean("LimitDestinations", LimitDestinations, false);
            writer.WriteInt32List("ValidDestinationIds", "ValidDestinationId", ValidDestinationIds);
            writer.WriteBoolean("LimitSections", LimitSections, false);
            writer.WriteInt32List("ValidSectionIds", "ValidSectionId", ValidSectionIds);
            writer.WriteBoolean("Qualify", Qualify, false);
            writer.WriteObjectList("Qualifications", "Qualification", Qualifications);
            writer.WriteInt32("MarketingCampaignId", MarketingCampaignId, 0);
            writer.WriteObjectList("CustomFields", "CustomField", CustomFields);
            writer.WriteString("AlternateId", AlternateId);
        }

        /// <summary>
        /// Maps XML type names to promotion subclasses; Promotions passes it to
        /// ReadObjectTypedDictionaryItems when reading its XML entries. The attribute hides it from
        /// editor completion lists.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap
        {
            get { return _xmlNameTypeMap; }
        }

        /// <summary>
        /// The inverse of XmlNameTypeMap, passed by Promotions to WriteObjectTypedDictionaryItems
        /// when writing XML.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap
        {
            get { return _xmlTypeNameMap; }
        }

        /// <summary>
        /// The keys must equal the names in the XmlSerializeDerived attributes and the values of
        /// _xmlTypeNameMap. As a static readonly field, it is built once and shared by every caller
        /// of the property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap =
            new Dictionary<string, Type>
                {
                    {"BogoPromotion", typeof (BogoPromotion)},
                    {"ComboPromotion", typeof (ComboPromotion)},
                    {"CouponPromotion", typeof (CouponPromotion)},
                    {"GiftCardPromotion", typeof(GiftCardPromotion)},
                    {"OrderReductionPromotion", typeof (OrderReductionPromotion)}
                };

        /// <summary>
        /// The exact reverse of _xmlNameTypeMap; an entry added to one needs its mirror in the
        /// other.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap =
            new Dictionary<Type, string>
                {
                    {typeof (BogoPromotion), "BogoPromotion"},
                    {typeof (ComboPromotion), "ComboPromotion"},
                    {typeof (CouponPromotion), "CouponPromotion"},
                    {typeof (GiftCardPromotion), "GiftCardPromotion"},
                    {typeof (OrderReductionPromotion), "OrderReductionPromotion"}
                };
    }
}
