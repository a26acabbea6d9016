/*
 * Holds the settings of one bonus event: a multiplier, a maximum credit, optional voucher text,
 * and a set of conditions covering date range, time range, weekdays, terminal types, item, item
 * group and locations. Which conditions are switched on lives in the Filters bit field, and the
 * chosen weekdays live in the Days bit field. The Boolean wrapper properties set and clear single
 * bits of those two fields. The object is saved two ways: a binary form whose field order is fixed
 * by ISerialize, and an XML form with named elements and fallback values from IXmlSerialize.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class BonusEvent
        : ISerialize, IXmlSerialize, IUniqueKeyInt32
    {
        /// <summary>
        /// The "true" default here matches the fallback used by the XML Read and Write below, so
        /// the attribute and those calls must be changed together.
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        [XmlSerializeDefault("true")]
        public bool EnforceMaximumCredit { get; set; }

        /// <summary>
        /// Bit field holding one flag per condition; each Use...Filter property below reads or
        /// writes exactly one of these bits, and the binary form stores the whole field as an
        /// Int32.
        /// </summary>
        public BonusEventFilters Filters { get; set; }

        public int Id { get; set; }

        public String Name { get; set; }

        public decimal Multiplier { get; set; }

        public decimal MaximumCredit { get; set; }

        /// <summary>
        /// May be null; the binary form writes it with WriteStringNull so a null survives the round
        /// trip.
        /// </summary>
        [SerializeNull]
        public String VoucherText { get; set; }

        /// <summary>
        /// In XML the dates go through ReadDate/WriteDate, while the binary form writes the full
        /// DateTime.
        /// </summary>
        [XmlSerializeDate]
        public DateTime StartDate { get; set; }

        [XmlSerializeDate]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// When the element is missing, XML Read sets DateTime.MinValue rather than keeping the
        /// current value, matching this default.
        /// </summary>
        [XmlSerializeTime]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime StartTime { get; set; }

        [XmlSerializeTime]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Weekday bit field; the binary form casts it to a single byte, so every flag must fit in
        /// the low eight bits.
        /// </summary>
        public Days Days { get; set; }

        /// <summary>
        /// Also stored as one byte in the binary form; XML falls back to None when the element is
        /// missing.
        /// </summary>
        [XmlSerializeDefault("ValidTerminalType.None")]
        public ValidTerminalType ValidTerminalTypes { get; set; }

        public int ItemId { get; set; }

        /// <summary>
        /// Unlike ItemId, XML Read resets this to 0 when the element is missing instead of keeping
        /// the current value.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int ItemGroupId { get; set; }

        /// <summary>
        /// The constructor starts this as an empty list, but the binary Read can leave it null
        /// because it uses ReadObjectNull.
        /// </summary>
        [SerializeNull]
        public GuidList ValidLocationIds { get; set; }
        
        /// <summary>
        /// Excluded from serialization because its state is already carried by the Filters bits.
        /// </summary>
        [SerializeIgnore]
        public Boolean UseDateRangeFilter
            {
            // Example: with Filters set to DateRange | Days this returns true; with Filters set to
            // Days alone it returns false.
            get { return (Filters & BonusEventFilters.DateRange) == BonusEventFilters.DateRange; }
            set
                {
                // True ORs the bit in and false ANDs with its complement, so no other filter bit
                // changes and repeating a set has no further effect.
                if (value)
                    Filters |= BonusEventFilters.DateRange;
                else
                    Filters &= ~BonusEventFilters.DateRange;
                }
            }

        [SerializeIgnore]
        public Boolean UseLocationFilter
            {
            get { return (Filters & BonusEventFilters.Locations) == BonusEventFilters.Locations; }
            set
                {
                if (value)
                    Filters |= BonusEventFilters.Locations;
                else
                    Filters &= ~BonusEventFilters.Locations;
                }
            }

        [SerializeIgnore]
        public Boolean UseTerminalTypeFilter
            {
            get { return (Filters & BonusEventFilters.TerminalType) == BonusEventFilters.TerminalType; }
            set
                {
                if (value)
                    Filters |= BonusEventFilters.TerminalType;
                else
                    Filters &= ~BonusEventFilters.TerminalType;
                }
            }

        [SerializeIgnore]
        public Boolean UseItemFilter
            {
            get { return (Filters & BonusEventFilters.ContainsItem) == BonusEventFilters.ContainsItem; }
            set
                {
                if (value)
                    Filters |= BonusEventFilters.ContainsItem;
                else
                    Filters &= ~BonusEventFilters.ContainsItem;
                }
            }

        [SerializeIgnore]
        public Boolean UseItemGroupFilter
            {
            get { return (Filters & BonusEventFilters.ItemGroup) == BonusEventFilters.ItemGroup; }
            set
                {
                if (value)
                    Filters |= BonusEventFilters.ItemGroup;
                else
                    Filters &= ~BonusEventFilters.ItemGroup;
                }
            }

        [SerializeIgnore]
        public Boolean UseDaysFilter
            {
            get { return (Filters & BonusEventFilters.Days) == BonusEventFilters.Days; }
            set
                {
                if (value)
                    Filters |= BonusEventFilters.Days;
                else
                    Filters &= ~BonusEventFilters.Days;
                }
            }

        [SerializeIgnore]
        public Boolean UseTimeRangeFilter
            {
            get { return (Filters & BonusEventFilters.TimeRange) == BonusEventFilters.TimeRange; }
            set
                {
                if (value)
                    Filters |= BonusEventFilters.TimeRange;
                else
                    Filters &= ~BonusEventFilters.TimeRange;
                }
            }

        /// <summary>
        /// Reads and writes the Sunday bit of Days; the six properties that follow do the same for
        /// the other weekdays.
        /// </summary>
        public Boolean Sunday
            {
            get { return (Days & Days.Sunday) == Days.Sunday; }
            set
                {
                // When the bit already equals the requested value, the assignment is skipped, so
                // Days is written only on a real change.
                if (Sunday != value)
                    {
                    if (value)
                        Days |= Days.Sunday;
                    else
                        Days &= ~Days.Sunday;
                    }
                }
            }

        public Boolean Monday
            {
            get { return (Days & Days.Monday) == Days.Monday; }
            set
                {
                if (Monday != value)
                    {
                    if (value)
                        Days |= Days.Monday;
                    else
                        Days &= ~Days.Monday;
                    }
                }
            }

        public Boolean Tuesday
            {
            get { return (Days & Days.Tuesday) == Days.Tuesday; }
            set
                {
                if (Tuesday != value)
                    {
                    if (value)
                        Days |= Days.Tuesday;
                    else
                        Days &= ~Days.Tuesday;
                    }
                }
            }

        public Boolean Wednesday
            {
            get { return (Days & Days.Wednesday) == Days.Wednesday; }
            set
                {
                if (Wednesday != value)
                    {
                    if (value)
                        Days |= Days.Wednesday;
                    else
                        Days &= ~Days.Wednesday;
                    }
                }
            }

        public Boolean Thursday
            {
            get { return (Days & Days.Thursday) == Days.Thursday; }
            set
                {
                if (Thursday != value)
                    {
                    if (value)
                        Days |= Days.Thursday;
                    else
                        Days &= ~Days.Thursday;
                    }
                }
            }

        public Boolean Friday
            {
            get { return (Days & Days.Friday) == Days.Friday; }
            set
                {
                if (Friday != value)
                    {
                    if (value)
                        Days |= Days.Friday;
                    else
                        Days &= ~Days.Friday;
                    }
                }
            }

        public Boolean Saturday
            {
            get { return (Days & Days.Saturday) == Days.Saturday; }
            set
                {
                if (Saturday != value)
                    {
                    if (value)
                        Days |= Days.Saturday;
                    else
                        Days &= ~Days.Saturday;
                    }
                }
            }

        /// <summary>
        /// Starting with an empty list means XML Read, which passes the current list as its
        /// fallback, gets a non-null list when the element is missing.
        /// </summary>
        public BonusEvent()
            {
            ValidLocationIds = new GuidList();
            }

        /// <summary>
        /// Copying is handed to the library's BinarySerializer; no field is copied by hand here.
        /// </summary>
        public BonusEvent Clone()
            {
            return Syrator.Foundation.Serialization.BinarySerializer.Clone(this);
            }

        /// <summary>
        /// Fields must be read in exactly the order and widths that Write emits them; adding,
        /// removing or reordering a field on one side breaks every stream written by the other.
        /// </summary>
        void ISerialize.Read(IReader reader)
            {
            Active = reader.ReadBoolean();
            EnforceMaximumCredit = reader.ReadBoolean();
            // Filters travels as an Int32 and is cast back to the flag enum.
            Filters = (BonusEventFilters)reader.ReadInt32();
            Id = reader.ReadInt32();
            Name = reader.ReadString();
            Multiplier = reader.ReadDecimal();
            MaximumCredit = reader.ReadDecimal();
            VoucherText = reader.ReadStringNull();
            StartDate = reader.ReadDateTime();
            EndDate = reader.ReadDateTime();
            StartTime = reader.ReadDateTime();
            EndTime = reader.ReadDateTime();
            // Days and ValidTerminalTypes each take one byte here, matching the Byte casts in
            // Write.
            Days = (Days)reader.ReadByte();
            ValidTerminalTypes = (ValidTerminalType)reader.ReadByte();
            ItemId = reader.ReadInt32();
            ItemGroupId = reader.ReadInt32();
            // The result is null if the list was written as null.
            ValidLocationIds = reader.ReadObjectNull<GuidList>();
            }

        void ISerialize.Write(IWriter writer)
            {
            writer.WriteBoolean(Active);
            writer.WriteBoolean(EnforceMaximumCredit);
            writer.WriteInt32((Int32)Filters);
            writer.WriteInt32(Id);
            writer.WriteString(Name);
            writer.WriteDecimal(Multiplier);
            writer.WriteDecimal(MaximumCredit);
            writer.WriteStringNull(VoucherText);
            writer.WriteDateTime(StartDate);
            writer.WriteDateTime(EndDate);
            writer.WriteDateTime(StartTime);
            writer.WriteDateTime(EndTime);
            // The unchecked cast to Byte keeps only the low eight bits of Days; ValidTerminalTypes
            // on the next line is cast the same way.
            writer.WriteByte((Byte)Days);
            writer.WriteByte((Byte)ValidTerminalTypes);
            writer.WriteInt32(ItemId);
            writer.WriteInt32(ItemGroupId);
            writer.WriteObjectNull(ValidLocationIds);
            }

        /// <summary>
        /// The second argument of each call is the value used when the element is absent. Most
        /// fields fall back to their current value, so reading onto an existing object keeps those
        /// values. Active, EnforceMaximumCredit, StartTime, EndTime, ValidTerminalTypes and
        /// ItemGroupId instead fall back to the fixed defaults named in their attributes.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
            {
            Active = reader.ReadBoolean("Active", true);
            EnforceMaximumCredit = reader.ReadBoolean("EnforceMaximumCredit", true);
            Filters = reader.ReadEnum<BonusEventFilters>("Filters", Filters);
            Id = reader.ReadInt32("Id", Id);
            Name = reader.ReadString("Name", Name);
            Multiplier = reader.ReadDecimal("Multiplier", Multiplier);
            MaximumCredit = reader.ReadDecimal("MaximumCredit", MaximumCredit);
            // Read with ReadString, unlike the binary path's ReadStringNull.
            VoucherText = reader.ReadString("VoucherText", VoucherText);
            StartDate = reader.ReadDate("StartDate", StartDate);
            EndDate = reader.ReadDate("EndDate", EndDate);
            StartTime = reader.ReadTime("StartTime", DateTime.MinValue);
            EndTime = reader.ReadTime("EndTime", DateTime.MinValue);
            Days = reader.ReadEnum<Days>("Days", Days);
            ValidTerminalTypes = reader.ReadEnum<ValidTerminalType>("ValidTerminalTypes", ValidTerminalType.None);
            ItemId = reader.ReadInt32("ItemId", ItemId);
            ItemGroupId = reader.ReadInt32("ItemGroupId", 0);
            // The outer element is ValidLocationIds and each entry is a ValidLocationId element;
            // the current list is the fallback.
            ValidLocationIds = reader.ReadGuidList<GuidList>("ValidLocationIds", "ValidLocationId", ValidLocationIds, XmlReadListOptions.None);
            }

        /// <summary>
        /// Where a third argument is given, it is the same default that Read uses for that element,
        /// which keeps the two methods consistent.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
            {
            writer.WriteBoolean("Active", Active, true);
            writer.WriteBoolean("EnforceMaximumCredit", EnforceMaximumCredit, true);
            writer.WriteEnum<BonusEventFilters>("Filters", Filters);
            writer.WriteInt32("Id", Id);
            writer.WriteString("Name", Name);
            writer.WriteDecimal("Multiplier", Multiplier);
            writer.WriteDecimal("MaximumCredit", MaximumCredit);
            writer.WriteString("VoucherText", VoucherText);
            writer.WriteDate("StartDate", StartDate);
            writer.WriteDate("EndDate", EndDate);
            writer.WriteTime("StartTime", StartTime, DateTime.MinValue);
            writer.WriteTime("EndTime", EndTime, DateTime.MinValue);
            writer.WriteEnum<Days>("Days", Days);
            writer.WriteEnum<ValidTerminalType>("ValidTerminalTypes", ValidTerminalTypes, ValidTerminalType.None);
            writer.WriteInt32("ItemId", ItemId);
            writer.WriteInt32("ItemGroupId", ItemGroupId, 0);
            writer.WriteGuidList("ValidLocationIds", "ValidLocationId", ValidLocationIds);
            }
        }
    }
