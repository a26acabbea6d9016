/*
 * Defines the nested data for a daily metric report: a group-level map from location Guid to
 * per-location data, each location carrying its names, four YearData snapshots and a summary flag.
 * Each YearData carries fiscal week bounds and objects for days, day parts, destinations,
 * discounts, discount groups, promotions and item groups. Serialization walks the same tree
 * top-down, each level writing its own fields and then delegating nested objects to WriteObject,
 * and reading them back in identical order through ReadObject. DailyMetricBusinessDays and
 * DayPartCountAmounts share one layout: a count, then an Int32 key and its value object per entry.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Maps Location Identifier (Guid) to Daily Metric Data for a given location.
    /// Used for Group reporting.
    /// </summary>
    public class GroupDailyMetricData : ReportData
    {
        /// <summary>
        /// Keyed by Guid, written and read with WriteGuid/ReadGuid rather than Int32 like the other
        /// maps in this file.
        /// </summary>
        public Dictionary<Guid, DailyMetricData> Locations { get; set; }

        public GroupDailyMetricData()
        {
            Locations = new Dictionary<Guid, DailyMetricData>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Int32 count = reader.ReadInt32();
            // Read replaces the map and presizes it; a Guid appearing twice in the stream makes
            // Add throw.
            Locations = new Dictionary<Guid, DailyMetricData>(count);

            for (Int32 i = 0; i < count; i++)
            {
                Guid key = reader.ReadGuid();
                DailyMetricData value = reader.ReadObject<DailyMetricData>();
                Locations.Add(key, value);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Count is written ahead of the pairs so Read knows where the location entries end.
            writer.WriteInt32(Locations.Count);

            foreach (KeyValuePair<Guid, DailyMetricData> i in Locations)
            {
                Guid key = i.Key;
                writer.WriteGuid(key);

                DailyMetricData value = i.Value;
                writer.WriteObject(value);
            }
        }
    }

    /// <summary>
    /// Contains YearData for 4 time periods
    /// CurrentYear: FW1 - FW13
    /// CurrentYearLastWeek: FW1 - FW13
    /// CurrentYearTwoWeeksAgo: FW1 - FW13
    /// PriorYear: FW1 - FW13
    /// </summary>
    public class DailyMetricData : ReportData
    { 
        /// <summary>
        /// Both names use the null-aware string calls, so either may be null, unlike the Name
        /// fields of the day part, threshold, count-amount and item group types below, which use
        /// plain ReadString/WriteString.
        /// </summary>
        [SerializeNull]
        public String LocationName { get; set; }

        [SerializeNull]
        public String CityName { get; set; }

        /// <summary>
        /// The four periods are serialized in declaration order: CurrentYear, CurrentYearLastWeek,
        /// CurrentYearTwoWeeksAgo, PriorYear; reordering them on one side only would load one
        /// period's data into another.
        /// </summary>
        public YearData CurrentYear { get; set; }
        public YearData CurrentYearLastWeek { get; set; }
        public YearData CurrentYearTwoWeeksAgo { get; set; }

        public YearData PriorYear { get; set; }

        /// <summary>
        /// For Corporate and Regional Property Group Reporting, We can
        /// turn on and off locations to be included in various summaries.
        /// No other uses of this property have been found.
        /// </summary>
        public Boolean IncludeInSummary { get; set; }

        /// <summary>
        /// Creates empty YearData for all four periods so a new instance has every period populated
        /// before any data is loaded; Read replaces each one.
        /// </summary>
        public DailyMetricData()
        {
            CurrentYear = new YearData();
            CurrentYearLastWeek = new YearData();
            CurrentYearTwoWeeksAgo = new YearData();
            PriorYear = new YearData();
        }

        protected override void Read(IReader reader)
        {
            // Base ReportData fields come first, then the names, then the four periods in the same
            // order Write uses, then IncludeInSummary last.
            base.Read(reader);

            LocationName = reader.ReadStringNull();
            CityName = reader.ReadStringNull();

            CurrentYear = reader.ReadObject<YearData>();
            CurrentYearLastWeek = reader.ReadObject<YearData>();
            CurrentYearTwoWeeksAgo = reader.ReadObject<YearData>();
            PriorYear = reader.ReadObject<YearData>();

            IncludeInSummary = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(LocationName);
            writer.WriteStringNull(CityName);

            writer.WriteObject(CurrentYear);
            writer.WriteObject(CurrentYearLastWeek);
            writer.WriteObject(CurrentYearTwoWeeksAgo);
            writer.WriteObject(PriorYear);

            writer.WriteBoolean(IncludeInSummary);
        }
    }

    [XmlSerializeIgnore]
    public class YearData : ISerialize
    {
        /// <summary>
        /// FiscalYear and FiscalWeekNumber are stored as given; nothing here checks them against
        /// WeekStartDate or WeekEndDate.
        /// </summary>
        public Int32 FiscalYear { get; set; }
        public Int32 FiscalWeekNumber { get; set; }

        /// <summary>
        /// Date and Time respectively (12/4/2014 12:00:00 AM)
        /// </summary>
        public DateTime WeekStartDate { get; set; }

        /// <summary>
        /// Date and Time respectively (12/10/2014 11:59:59 PM)
        /// </summary>
        public DateTime WeekEndDate { get; set; }

        /// <summary>
        /// Each collection property is set to an empty instance by the constructor and replaced
        /// wholesale by Read.
        /// </summary>
        public DailyMetricBusinessDays Days { get; set; }
        public DailyMetricBusinessDayParts DayParts { get; set; }
        public DailyMetricBusinessDestinations Destinations { get; set; }
        public DailyMetricBusinessDiscounts Discounts { get; set; }
        /// <summary>
        /// DiscountGroups shares the DailyMetricBusinessDiscounts type with Discounts and is
        /// serialized right after it, so the two are told apart only by position.
        /// </summary>
        public DailyMetricBusinessDiscounts DiscountGroups { get; set; }
        public DailyMetricBusinessPromotions Promotions { get; set; }
        public DailyMetricBusinessItemGroups ItemGroups { get; set; }

        public YearData()
        {
            Days = new DailyMetricBusinessDays();
            DayParts = new DailyMetricBusinessDayParts();
            Destinations = new DailyMetricBusinessDestinations();
            Discounts = new DailyMetricBusinessDiscounts();
            DiscountGroups = new DailyMetricBusinessDiscounts();
            Promotions = new DailyMetricBusinessPromotions();
            ItemGroups = new DailyMetricBusinessItemGroups();
        }

        /// <summary>
        /// Scalar fields come first, then the seven collections in the order Write emits them.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            FiscalYear = reader.ReadInt32();
            FiscalWeekNumber = reader.ReadInt32();
            WeekStartDate = reader.ReadDateTime();
            WeekEndDate = reader.ReadDateTime();
            Days = reader.ReadObject<DailyMetricBusinessDays>();
            DayParts = reader.ReadObject<DailyMetricBusinessDayParts>();
            Destinations = reader.ReadObject<DailyMetricBusinessDestinations>();
            Discounts = reader.ReadObject<DailyMetricBusinessDiscounts>();
            DiscountGroups = reader.ReadObject<DailyMetricBusinessDiscounts>();
            Promotions = reader.ReadObject<DailyMetricBusinessPromotions>();
            ItemGroups = reader.ReadObject<DailyMetricBusinessItemGroups>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(FiscalYear);
            writer.WriteInt32(FiscalWeekNumber);
            writer.WriteDateTime(WeekStartDate);
            writer.WriteDateTime(WeekEndDate);
            writer.WriteObject(Days);
            writer.WriteObject(DayParts);
            writer.WriteObject(Destinations);
            writer.WriteObject(Discounts);
            writer.WriteObject(DiscountGroups);
            writer.WriteObject(Promotions);
            writer.WriteObject(ItemGroups);
        }
    }

    [XmlSerializeIgnore]
    public class DailyMetricBusinessDay : ISerialize
    {
        /// <summary>
        /// OrderCount is the only Int32 among the figures; the amounts and budgets are Decimals,
        /// and all six fields round-trip in declaration order.
        /// </summary>
        public DateTime BusinessDate { get; set; }
        public Decimal NetSales { get; set; }
        public Int32 OrderCount { get; set; }
        public Decimal VoidAmount { get; set; }
        public Decimal LaborBudget { get; set; }
        public Decimal SalesBudget { get; set; }

        void ISerialize.Read(IReader reader)
        {
            BusinessDate = reader.ReadDateTime();
            NetSales = reader.ReadDecimal();
            OrderCount = reader.ReadInt32();
            VoidAmount = reader.ReadDecimal();
            LaborBudget = reader.ReadDecimal();
            SalesBudget = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(BusinessDate);
            writer.WriteDecimal(NetSales);
            writer.WriteInt32(OrderCount);
            writer.WriteDecimal(VoidAmount);
            writer.WriteDecimal(LaborBudget);
            writer.WriteDecimal(SalesBudget);
        }
    }

    /// <summary>
    /// Maps an integer key to one business day; Read adds into the existing entries without
    /// clearing them, and a key repeated in the stream makes Add throw.
    /// </summary>
    [XmlSerializeIgnore]
    public class DailyMetricBusinessDays : Dictionary<Int32, DailyMetricBusinessDay>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            Int32 count = reader.ReadInt32();

            for (Int32 i = 0; i < count; i++)
            {
                Int32 key = reader.ReadInt32();
                DailyMetricBusinessDay value = reader.ReadObject<DailyMetricBusinessDay>();
                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count precedes the pairs so Read can stop after the last entry and leave the
            // stream at the next field.
            writer.WriteInt32(this.Count);

            foreach (KeyValuePair<Int32, DailyMetricBusinessDay> i in this)
            {
                Int32 key = i.Key;
                writer.WriteInt32(key);

                DailyMetricBusinessDay value = i.Value;
                writer.WriteObject(value);
            }
        }
    }

    /// <summary>
    /// A day part carries its name, start and end times, a DayPartCountAmounts map and a thresholds
    /// object, both created empty by the constructor and replaced by Read.
    /// </summary>
    [XmlSerializeIgnore]
    public class DailyMetricBusinessDayPart : ISerialize
    {
        public String Name { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// Same DayPartCountAmounts type as DailyMetricThreshold.Days, so both share the
        /// count-then-pairs layout.
        /// </summary>
        public DayPartCountAmounts Days { get; set; }

        public DailyMetricThresholds Thresholds { get; set; }

        public DailyMetricBusinessDayPart()
        {
            Days = new DayPartCountAmounts();
            Thresholds = new DailyMetricThresholds();
        }

        /// <summary>
        /// Name goes through plain ReadString; the order is name, start, end, day amounts,
        /// thresholds, matching Write.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            StartTime = reader.ReadDateTime();
            EndTime = reader.ReadDateTime();
            Days = reader.ReadObject<DayPartCountAmounts>();
            Thresholds = reader.ReadObject<DailyMetricThresholds>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteDateTime(StartTime);
            writer.WriteDateTime(EndTime);
            writer.WriteObject(Days);
            writer.WriteObject(Thresholds);
        }
    }

    /// <summary>
    /// A threshold holds its name, a Seconds value, a Count, a Percent and its own
    /// DayPartCountAmounts; Percent is stored, not computed from Count here.
    /// </summary>
    [XmlSerializeIgnore]
    public class DailyMetricThreshold : ISerialize
    {
        public String Name { get; set; }

        public Int32 Seconds { get; set; }

        public Int32 Count { get; set; }

        public Decimal Percent { get; set; }

        public DayPartCountAmounts Days { get; set; }

        public DailyMetricThreshold()
        {
            Days = new DayPartCountAmounts();
        }

        /// <summary>
        /// Reads in Write's order: Name, Seconds, Count, Percent, then Days.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            Seconds = reader.ReadInt32();
            Count = reader.ReadInt32();
            Percent = reader.ReadDecimal();
            Days = reader.ReadObject<DayPartCountAmounts>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteInt32(Seconds);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Percent);
            writer.WriteObject(Days);
        }
    }

    /// <summary>
    /// A named count and amount pair; it has no explicit constructor and serializes its three
    /// fields in declaration order.
    /// </summary>
    [XmlSerializeIgnore]
    public class DayPartCountAmount : ISerialize
    {
        public String Name { get; set; }
        public Int32 Count { get; set; }
        public Decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            Count = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Amount);
        }
    }

    /// <summary>
    /// Integer-keyed map of DayPartCountAmount, the type of Days on both day parts and thresholds;
    /// Read appends without clearing, and a duplicate key makes Add throw.
    /// </summary>
    [XmlSerializeIgnore]
    public class DayPartCountAmounts : Dictionary<Int32, DayPartCountAmount>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            Int32 count = reader.ReadInt32();

            for (Int32 i = 0; i < count; i++)
            {
                Int32 key = reader.ReadInt32();
                DayPartCountAmount value = reader.ReadObject<DayPartCountAmount>();
                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Count first, then each Int32 key followed by its value object.
            writer.WriteInt32(this.Count);

            foreach (KeyValuePair<Int32, DayPartCountAmount> i in this)
            {
                Int32 key = i.Key;
                writer.WriteInt32(key);

                DayPartCountAmount value = i.Value;
                writer.WriteObject(value);
            }
        }
    }

    /// <summary>
    /// An item group holds only a name and a DestinationCountAmounts object, created empty by the
    /// constructor and replaced by Read.
    /// </summary>
    [XmlSerializeIgnore]
    public class DailyMetricBusinessItemGroup : ISerialize
    {
        public String Name { get; set; }

        public DestinationCountAmounts Days { get; set; }

        public DailyMetricBusinessItemGroup()
        {
            Days = new DestinationCountAmounts();
        }

        /// <summary>
        /// Name, then Days, in the same order Write uses.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadString();
            Days = reader.ReadObject<DestinationCountAmounts>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteObject(Days);
        }
    }
}
