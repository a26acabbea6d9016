/*
 * Holds a discount's settings: how it applies, when it is valid by date, time and weekday, which
 * items it covers, and the limits and prompts around it. The settings are stored in both binary
 * and XML form. The weekday and filter booleans are views over the Days and Filters bit flags, so
 * setting one changes only its own bit. Binary Read and Write walk the fields in one fixed order
 * that must be kept in step. The XML methods name each element and fall back to a default when it
 * is missing. Discounts keys the settings by integer id and wraps the same two formats.
 */
namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Syrator.Foundation;
    using Syrator;

    [Serializable]
    public class Discount : SettingsObjectBase
    {
        #region Constructors
        public Discount()
            : base()
        {
            // Starting with an empty list keeps EligibleItemGroupIds non-null after construction,
            // and it is also the value XML reading falls back on when the list element is missing.
            EligibleItemGroupIds = new IdList();
        }

        /// <summary>
        /// Binary reading and writing use the null-aware string calls, so a null PrintedName
        /// survives a round trip.
        /// </summary>
        [SerializeNull]
        public string PrintedName { get; set; }
        /// <summary>
        /// Type is stored as one signed byte in binary and by enum name in XML.
        /// </summary>
        public DiscountType Type { get; set; }
        public DiscountGranularity Granularity { get; set; }
        /// <summary>
        /// Each boolean Use...Filter property below reads and writes one bit of this value.
        /// </summary>
        [XmlSerializeDefault(DiscountFilters.None)]
        public DiscountFilters Filters { get; set; }
        /// <summary>
        /// In XML only the date part is written and read back; binary keeps the full DateTime.
        /// </summary>
        [XmlSerializeDate]
        [XmlSerializeDefault(typeof(DateTime), "MinValue")]
        public DateTime StartDate { get; set; }
        [XmlSerializeDate]
        [XmlSerializeDefault(typeof(DateTime), "MinValue")]
        public DateTime EndDate { get; set; }
        /// <summary>
        /// In XML only the time of day is written and read back, with DateTime.MinValue as the
        /// fallback when missing.
        /// </summary>
        [XmlSerializeTime]
        [XmlSerializeDefault(typeof(DateTime), "MinValue")]
        public DateTime StartTime { get; set; }
        [XmlSerializeTime]
        [XmlSerializeDefault(typeof(DateTime), "MinValue")]
        public DateTime EndTime { get; set; }
        /// <summary>
        /// Holds one bit per weekday; the seven day properties below read and write these bits.
        /// </summary>
        [XmlSerializeDefault(Days.None)]
        public Days Days { get; set; }
        public decimal Rate { get; set; }
        [XmlSerializeDefault(0)]
        public decimal NewPrice { get; set; }
        [XmlSerializeDefault(false)]
        public bool EnforceMaximumAmount { get; set; }
        /// <summary>
        /// Written by XML with no default, and read back with the current value as its fallback.
        /// </summary>
        public decimal MaximumAmount { get; set; }
        [XmlSerializeDefault(true)]
        public bool Active { get; set; }
        [XmlSerializeDefault(false)]
        public bool PrintOrder { get; set; }
        [XmlSerializeDefault(false)]
        public bool OpenDrawer { get; set; }
        [XmlSerializeDefault(false)]
        public bool ApprovalNeeded { get; set; }
        [XmlSerializeDefault(false)]
        public bool MustEnterName { get; set; }
        [XmlSerializeDefault(false)]
        public bool MustEnterAmount { get; set; }
        [XmlSerializeDefault(false)]
        public bool MustEnterPercent { get; set; }
        /// <summary>
        /// In XML this is a list element with one EligibleItemGroupId child per id.
        /// </summary>
        public IdList EligibleItemGroupIds { get; set; }
        [XmlSerializeDefault(0)]
        public int EligibleItemId { get; set; }
        /// <summary>
        /// The XML element name differs from the property name, and Read(IXmlReader) and
        /// Write(IXmlWriter) use the same EmployeeDiscount name.
        /// </summary>
        [XmlSerializeName("EmployeeDiscount")]
        [XmlSerializeDefault(false)]
        public bool IsEmployeeDiscount { get; set; }
        [XmlSerializeName("LoyaltyDiscount")]
        [XmlSerializeDefault(false)]
        public bool IsLoyaltyDiscount { get; set; }
        [XmlSerializeDefault(false)]
        public bool ExcludeItemsFromProductMix { get; set; }
        [XmlSerializeDefault(true)]
        public bool EnforceMaximumPerOrder { get; set; }
        /// <summary>
        /// The XML fallback of 1 matches the one used in Read(IXmlReader).
        /// </summary>
        [XmlSerializeDefault(1)]
        public int MaximumPerOrder { get; set; }
        [XmlSerializeDefault(true)]
        public bool AllowPriorDiscounts { get; set; }
        [XmlSerializeDefault(true)]
        public bool AllowLaterDiscounts { get; set; }
        [XmlSerializeDefault(true)]
        public bool DiscountedItemsEligible { get; set; }
        [XmlSerializeDefault(false)]
        public bool EnforceMaximumItems { get; set; }
        /// <summary>
        /// Nullable in binary like PrintedName; the XML reader falls back to the current value, not
        /// to an empty string.
        /// </summary>
        [SerializeNull]
        [XmlSerializeDefault("")]
        public string ExternalId { get; set; }
        [XmlSerializeDefault(0)]
        public int MaximumItems { get; set; }
        [XmlSerializeDefault(0)]
        public int MarketingCampaignId { get; set; }
        #endregion

        /// <summary>
        /// Reads and writes only the Friday bit of Days, so the other six days are unaffected.
        /// </summary>
        public bool Friday
        {
            get
            {
                return (Days & Days.Friday) == Days.Friday;
            }
            set
            {
                // An unchanged value leaves Days untouched. Otherwise the bit is ORed in or masked
                // out: with Days holding Monday and Friday, setting this to false leaves Days
                // holding only Monday.
                if (this.Friday != value)
                {
                    if (value)
                        this.Days |= Days.Friday;
                    else
                        this.Days &= ~Days.Friday;
                }
            }
        }

        public bool Monday
        {
            get
            {
                return (Days & Days.Monday) == Days.Monday;
            }
            set
            {
                if (this.Monday != value)
                {
                    if (value)
                        this.Days |= Days.Monday;
                    else
                        this.Days &= ~Days.Monday;
                }
            }
        }

        public bool Saturday
        {
            get
            {
                return (Days & Days.Saturday) == Days.Saturday;
            }
            set
            {
                if (this.Saturday != value)
                {
                    if (value)
                        this.Days |= Days.Saturday;
                    else
                        this.Days &= ~Days.Saturday;
                }
            }
        }

        public bool Sunday
        {
            get
            {
                return (Days & Days.Sunday) == Days.Sunday;
            }
            set
            {
                if (this.Sunday != value)
                {
                    if (value)
                        this.Days |= Days.Sunday;
                    else
                        this.Days &= ~Days.Sunday;
                }
            }
        }

        public bool Thursday
        {
            get
            {
                return (Days & Days.Thursday) == Days.Thursday;
            }
            set
            {
                if (this.Thursday != value)
                {
                    if (value)
                        this.Days |= Days.Thursday;
                    else
                        this.Days &= ~Days.Thursday;
                }
            }
        }

        public bool Tuesday
        {
            get
            {
                return (Days & Days.Tuesday) == Days.Tuesday;
            }
            set
            {
                if (this.Tuesday != value)
                {
                    if (value)
                        this.Days |= Days.Tuesday;
                    else
                        this.Days &= ~Days.Tuesday;
                }
            }
        }

        public bool Wednesday
        {
            get
            {
                return (Days & Days.Wednesday) == Days.Wednesday;
            }
            set
            {
                if (this.Wednesday != value)
                {
                    if (value)
                        this.Days |= Days.Wednesday;
                    else
                        this.Days &= ~Days.Wednesday;
                }
            }
        }

        #region Filters

        /// <summary>
        /// Not stored on its own; the bit lives in Filters, which is what both formats persist.
        /// </summary>
        [SerializeIgnore]
        public bool UseDateRangeFilter
        {
            get
            {
                return (Filters & DiscountFilters.DateRange) == DiscountFilters.DateRange;
            }
            set
            {
                // No change check is needed here, because setting an already-set bit or clearing
                // an already-clear one leaves Filters as it was.
                if (value)
                    Filters |= DiscountFilters.DateRange;
                else
                    Filters &= ~DiscountFilters.DateRange;
            }
        }

        [SerializeIgnore]
        public bool UseDayFilter
        {
            get
            {
                return (Filters & DiscountFilters.Days) == DiscountFilters.Days;
            }
            set
            {
                if (value)
                    Filters |= DiscountFilters.Days;
                else
                    Filters &= ~DiscountFilters.Days;
            }
        }

        [SerializeIgnore]
        public bool UseItemFilter
        {
            get
            {
                return (Filters & DiscountFilters.ItemId) == DiscountFilters.ItemId;
            }
            set
            {
                if (value)
                    Filters |= DiscountFilters.ItemId;
                else
                    Filters &= ~DiscountFilters.ItemId;
            }
        }

        [SerializeIgnore]
        public bool UseItemGroupFilter
        {
            get
            {
                return (Filters & DiscountFilters.ItemGroup) == DiscountFilters.ItemGroup;
            }
            set
            {
                if (value)
                    Filters |= DiscountFilters.ItemGroup;
                else
                    Filters &= ~DiscountFilters.ItemGroup;
            }
        }

        [SerializeIgnore]
        public bool UseTimeRangeFilter
        {
            get
            {
                return (Filters & DiscountFilters.TimeRange) == DiscountFilters.TimeRange;
            }
            set
            {
                if (value)
                    Filters |= DiscountFilters.TimeRange;
                else
                    Filters &= ~DiscountFilters.TimeRange;
            }
        }

        #endregion

        /// <summary>
        /// The base fields come first and every field after them is read in the same order and
        /// width that Write(IWriter) uses. Inserting, removing or reordering a field in only one of
        /// the two methods shifts every later value.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            this.PrintedName = reader.ReadStringNull();
            // Type and Granularity take one signed byte each, Filters a 32-bit integer and Days
            // one unsigned byte, so each enum's values must fit those widths.
            this.Type = (DiscountType)reader.ReadSByte();
            this.Granularity = (DiscountGranularity)reader.ReadSByte();
            this.Filters = (DiscountFilters) reader.ReadInt32();
            this.StartDate = reader.ReadDateTime();
            this.EndDate = reader.ReadDateTime();
            this.StartTime = reader.ReadDateTime();
            this.EndTime = reader.ReadDateTime();
            // Days travels as a single byte, so only its low eight bits survive a round trip.
            this.Days = (Days)reader.ReadByte();
            this.Rate = reader.ReadDecimal();
            this.NewPrice = reader.ReadDecimal();
            this.EnforceMaximumAmount = reader.ReadBoolean();
            this.MaximumAmount = reader.ReadDecimal();
            this.Active = reader.ReadBoolean();
            this.PrintOrder = reader.ReadBoolean();
            this.OpenDrawer = reader.ReadBoolean();
            this.ApprovalNeeded = reader.ReadBoolean();
            this.MustEnterName = reader.ReadBoolean();
            this.MustEnterAmount = reader.ReadBoolean();
            this.MustEnterPercent = reader.ReadBoolean();
            // Replaces the list created in the constructor with whatever object the stream holds.
            this.EligibleItemGroupIds = reader.ReadObject<IdList>();
            this.EligibleItemId = reader.ReadInt32();
            this.IsEmployeeDiscount = reader.ReadBoolean();
            this.IsLoyaltyDiscount = reader.ReadBoolean();
            this.ExcludeItemsFromProductMix = reader.ReadBoolean();
            this.EnforceMaximumPerOrder = reader.ReadBoolean();
            this.MaximumPerOrder = reader.ReadInt32();
            this.AllowPriorDiscounts = reader.ReadBoolean();
            this.AllowLaterDiscounts = reader.ReadBoolean();
            this.DiscountedItemsEligible = reader.ReadBoolean();
            this.EnforceMaximumItems = reader.ReadBoolean();
            this.ExternalId = reader.ReadStringNull();
            this.MaximumItems = reader.ReadInt32();
            // MarketingCampaignId is the last field, matching the final write in Write(IWriter).
            this.MarketingCampaignId = reader.ReadInt32();
        }

        /// <summary>
        /// Must mirror Read(IReader) field for field, including each cast width.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(this.PrintedName);
            writer.WriteSByte((sbyte) this.Type);
            writer.WriteSByte((sbyte) this.Granularity);
            writer.WriteInt32((int)this.Filters);
            writer.WriteDateTime(this.StartDate);
            writer.WriteDateTime(this.EndDate);
            writer.WriteDateTime(this.StartTime);
            writer.WriteDateTime(this.EndTime);
            // The cast to byte keeps only the low eight bits of Days.
            writer.WriteByte((byte) this.Days);
            writer.WriteDecimal(this.Rate);
            writer.WriteDecimal(this.NewPrice);
            writer.WriteBoolean(this.EnforceMaximumAmount);
            writer.WriteDecimal(this.MaximumAmount);
            writer.WriteBoolean(this.Active);
            writer.WriteBoolean(this.PrintOrder);
            writer.WriteBoolean(this.OpenDrawer);
            writer.WriteBoolean(this.ApprovalNeeded);
            writer.WriteBoolean(this.MustEnterName);
            writer.WriteBoolean(this.MustEnterAmount);
            writer.WriteBoolean(this.MustEnterPercent);
            writer.WriteObject(this.EligibleItemGroupIds);
            writer.WriteInt32(this.EligibleItemId);
            writer.WriteBoolean(this.IsEmployeeDiscount);
            writer.WriteBoolean(this.IsLoyaltyDiscount);
            writer.WriteBoolean(this.ExcludeItemsFromProductMix);
            writer.WriteBoolean(this.EnforceMaximumPerOrder);
            writer.WriteInt32(this.MaximumPerOrder);
            writer.WriteBoolean(this.AllowPriorDiscounts);
            writer.WriteBoolean(this.AllowLaterDiscounts);
            writer.WriteBoolean(this.DiscountedItemsEligible);
            writer.WriteBoolean(this.EnforceMaximumItems);
            writer.WriteStringNull(this.ExternalId);
            writer.WriteInt32(this.MaximumItems);
            writer.WriteInt32(this.MarketingCampaignId);
        }

        /// <summary>
        /// Some elements fall back to the value already on the object: PrintedName, Type,
        /// Granularity, Rate, MaximumAmount, EligibleItemGroupIds and ExternalId. The rest fall
        /// back to fixed constants. Reading into an instance already in use therefore resets the
        /// second group when their elements are missing, but keeps the first.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            this.PrintedName = reader.ReadString("PrintedName", this.PrintedName);
            this.Type = reader.ReadEnum("Type", this.Type);
            this.Granularity = reader.ReadEnum("Granularity", this.Granularity);
            // Fixed fallbacks such as None, DateTime.MinValue, false, true and 1 match the
            // defaults Write(IXmlWriter) passes, so the two methods must change together.
            this.Filters = reader.ReadEnum("Filters", DiscountFilters.None);
            this.StartDate = reader.ReadDate("StartDate", DateTime.MinValue);
            this.EndDate = reader.ReadDate("EndDate", DateTime.MinValue);
            this.StartTime = reader.ReadTime("StartTime", DateTime.MinValue);
            this.EndTime = reader.ReadTime("EndTime", DateTime.MinValue);
            this.Days = reader.ReadEnum("Days", Days.None);
            this.Rate = reader.ReadDecimal("Rate", this.Rate);
            this.NewPrice = reader.ReadDecimal("NewPrice", Decimal.Zero);
            this.EnforceMaximumAmount = reader.ReadBoolean("EnforceMaximumAmount", false);
            this.MaximumAmount = reader.ReadDecimal("MaximumAmount", this.MaximumAmount);
            this.Active = reader.ReadBoolean("Active", true);
            this.PrintOrder = reader.ReadBoolean("PrintOrder", false);
            this.OpenDrawer = reader.ReadBoolean("OpenDrawer", false);
            this.ApprovalNeeded = reader.ReadBoolean("ApprovalNeeded", false);
            this.MustEnterName = reader.ReadBoolean("MustEnterName", false);
            this.MustEnterAmount = reader.ReadBoolean("MustEnterAmount", false);
            this.MustEnterPercent = reader.ReadBoolean("MustEnterPercent", false);
            // The outer element is EligibleItemGroupIds, with one EligibleItemGroupId child per
            // id; when the list is missing, the current list, empty after construction, is kept.
            this.EligibleItemGroupIds = reader.ReadInt32List<IdList>("EligibleItemGroupIds", "EligibleItemGroupId", this.EligibleItemGroupIds);
            this.EligibleItemId = reader.ReadInt32("EligibleItemId", 0);
            // EmployeeDiscount and LoyaltyDiscount are element names that differ from the property
            // names.
            this.IsEmployeeDiscount = reader.ReadBoolean("EmployeeDiscount", false);
            this.IsLoyaltyDiscount = reader.ReadBoolean("LoyaltyDiscount", false);
            this.ExcludeItemsFromProductMix = reader.ReadBoolean("ExcludeItemsFromProductMix", false);
            this.EnforceMaximumPerOrder = reader.ReadBoolean("EnforceMaximumPerOrder", true);
            this.MaximumPerOrder = reader.ReadInt32("MaximumPerOrder", 1);
            this.AllowPriorDiscounts = reader.ReadBoolean("AllowPriorDiscounts", true);
            this.AllowLaterDiscounts = reader.ReadBoolean("AllowLaterDiscounts", true);
            this.DiscountedItemsEligible = reader.ReadBoolean("DiscountedItemsEligible", true);
            this.EnforceMaximumItems = reader.ReadBoolean("EnforceMaximumItems", false);
            this.ExternalId = reader.ReadString("ExternalId", this.ExternalId);
            this.MaximumItems = reader.ReadInt32("MaximumItems", 0);
            this.MarketingCampaignId = reader.ReadInt32("MarketingCampaignId", 0);

            //calling readString isn't the best way to determine if a value exists, written like this to preserve 16.1 behavior
            if (reader.ReadString("ManagerNeeded", null) != null)
            {
                // This runs after ApprovalNeeded has been read, so a ManagerNeeded element, when
                // present, overrides it; Write(IXmlWriter) emits only ApprovalNeeded.
                this.ApprovalNeeded = reader.ReadBoolean("ManagerNeeded", false);
            }

        }

        /// <summary>
        /// Element names and defaults here must match Read(IXmlReader) one for one. PrintedName,
        /// Type, Granularity, Rate, MaximumAmount and ExternalId are written with no default
        /// argument.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteString("PrintedName", this.PrintedName);
            writer.WriteEnum("Type", this.Type);
            writer.WriteEnum("Granularity", this.Granularity);
            // The third argument is the same default Read(IXmlReader) falls back on for this
            // element.
            writer.WriteEnum("Filters", this.Filters, DiscountFilters.None);
            writer.WriteDate("StartDate", this.StartDate, DateTime.MinValue);
            writer.WriteDate("EndDate", this.EndDate, DateTime.MinValue);
            writer.WriteTime("StartTime", this.StartTime, DateTime.MinValue);
            writer.WriteTime("EndTime", this.EndTime, DateTime.MinValue);
            writer.WriteEnum("Days", this.Days, Days.None);
            writer.WriteDecimal("Rate", this.Rate);
            writer.WriteDecimal("NewPrice", this.NewPrice, Decimal.Zero);
            writer.WriteBoolean("EnforceMaximumAmount", this.EnforceMaximumAmount, false);
            writer.WriteDecimal("MaximumAmount", this.MaximumAmount);
            writer.WriteBoolean("Active", this.Active, true);
            writer.WriteBoolean("PrintOrder", this.PrintOrder, false);
            writer.WriteBoolean("OpenDrawer", this.OpenDrawer, false);
            writer.WriteBoolean("ApprovalNeeded", this.ApprovalNeeded, false);
            writer.WriteBoolean("MustEnterName", this.MustEnterName, false);
            writer.WriteBoolean("MustEnterAmount", this.MustEnterAmount, false);
            writer.WriteBoolean("MustEnterPercent", this.MustEnterPercent, false);
            // Uses the same outer and child element names that Read(IXmlReader) expects.
            writer.WriteInt32List("EligibleItemGroupIds", "EligibleItemGroupId", this.EligibleItemGroupIds);
            writer.WriteInt32("EligibleItemId", this.EligibleItemId, 0);
            writer.WriteBoolean("EmployeeDiscount", IsEmployeeDiscount, false);
            writer.WriteBoolean("LoyaltyDiscount", IsLoyaltyDiscount, false);
            writer.WriteBoolean("ExcludeItemsFromProductMix", ExcludeItemsFromProductMix, false);
            writer.WriteBoolean("EnforceMaximumPerOrder", this.EnforceMaximumPerOrder, true);
            writer.WriteInt32("MaximumPerOrder", this.MaximumPerOrder, 1);
            writer.WriteBoolean("AllowPriorDiscounts", this.AllowPriorDiscounts, true);
            writer.WriteBoolean("AllowLaterDiscounts", this.AllowLaterDiscounts, true);
            writer.WriteBoolean("DiscountedItemsEligible", this.DiscountedItemsEligible, true);
            writer.WriteBoolean("EnforceMaximumItems", this.EnforceMaximumItems, false);
            writer.WriteString("ExternalId", this.ExternalId);
            writer.WriteInt32("MaximumItems", this.MaximumItems, 0);
            writer.WriteInt32("MarketingCampaignId", this.MarketingCampaignId, 0);
        }
    }

    /// <summary>
    /// Binary keys are written separately from each discount, while XML keys are taken from the
    /// discount's Id.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Discounts : Dictionary<int, Discount>, ISerialize, IXmlSerialize
    {
        public Discounts()
            : base()
        {
        }

        public Discounts(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // The format is a count followed by key and object pairs; Add throws if a key repeats.
            int count = reader.ReadInt32();

            for (int i = 0; i < count; ++i)
            {
                int key = reader.ReadInt32();
                Discount value = reader.ReadObject<Discount>();

                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count must come first because Read(IReader) uses it to know how many pairs
            // follow.
            writer.WriteInt32(this.Count);

            foreach (KeyValuePair<int, Discount> pair in this)
            {
                int key = pair.Key;
                writer.WriteInt32(key);

                Discount value = pair.Value;
                writer.WriteObject(value);
            }
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each discount's Id becomes its dictionary key.
            reader.ReadObjectDictionaryItems("Discount", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Discount", this);
        }

        #endregion
    }
}
