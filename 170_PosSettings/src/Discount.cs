/*
 * Describes one discount: a named settings object with an active flag. It holds pricing values,
 * optional date and time windows, optional limits with separate enforce flags, entry and printing
 * options, and a list of eligible item groups. Properties read their private fields and pass sets
 * to the inherited SetProperty, except the item-group list, which is an auto-property. Read and
 * Write handle the base data first, then every scalar field in declaration order, then the list as
 * a count followed by that many objects. They must remain exact mirrors, because Read consumes
 * values only by position.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContractAttribute]
	public class Discount : NamedSettingsObject, IActiveStatus
	{
        #region Fields 

        /// <summary>
        /// Backing fields, declared in the same order Read and Write process them. Read assigns
        /// these directly, so loading bypasses the setters.
        /// </summary>
        private Boolean _allowLaterDiscounts;
        private Boolean _allowPriorDiscounts;
        [SerializeNullAttribute]
        private String _alternateId;
        private Boolean _approvalNeeded;
        /// <summary>
        /// A nullable enum kept in the stream as a nullable byte, so only a null or a value from 0
        /// to 255 round-trips.
        /// </summary>
        private Days? _days;
        private Boolean _discountedItemsEligible;
        private Int32? _eligibleItemId;
        private DateTime? _endDate;
        private TimeSpan? _endTime;
        /// <summary>
        /// The three enforce flags are stored separately from the nullable maximum fields, so a
        /// limit value and its flag travel independently through the round trip.
        /// </summary>
        private Boolean _enforceMaximumAmount;
        private Boolean _enforceMaximumItems;
        private Boolean _enforceMaximumPerOrder;
        private Boolean _excludeItemsFromProductMix;
        /// <summary>
        /// Written as a full Int32, unlike the byte-sized Granularity and Type, so its values are
        /// not limited to 0 to 255.
        /// </summary>
        private DiscountFilters _filters;
        private DiscountGranularity _granularity;
        private Boolean _isActive;
        private Boolean _isEmployeeDiscount;
        private Boolean _isLoyaltyDiscount;
        private Int32? _marketingCampaignId;
        private Decimal? _maximumAmount;
        private Int32? _maximumItems;
        private Int32? _maximumPerOrder;
        private Boolean _mustEnterAmount;
        private Boolean _mustEnterName;
        private Boolean _mustEnterPercent;
        /// <summary>
        /// NewPrice and Rate are non-nullable decimals. A fresh Discount holds 0 for both, and they
        /// are always written with the non-null decimal pair.
        /// </summary>
        private Decimal _newPrice;
        private Boolean _openDrawer;
        [SerializeNullAttribute]
        private String _printedName;
        private Boolean _printOrder;
        private Decimal _rate;
        /// <summary>
        /// Start and end dates and times are each nullable on their own and use the null-aware
        /// DateTime and TimeSpan pairs. Because of field order, the end values sit in the stream
        /// before the start values.
        /// </summary>
        private DateTime? _startDate;
        private TimeSpan? _startTime;
        private DiscountType _type;
        #endregion

        #region Properties 

        [DataMemberAttribute]
        public Boolean AllowLaterDiscounts
        {
            get { return _allowLaterDiscounts; }
            set { SetProperty(ref _allowLaterDiscounts, value, "AllowLaterDiscounts"); }
        }

        [DataMemberAttribute]
        public Boolean AllowPriorDiscounts
        {
            get { return _allowPriorDiscounts; }
            set { SetProperty(ref _allowPriorDiscounts, value, "AllowPriorDiscounts"); }
        }

        [DataMemberAttribute]
        public String AlternateId
        {
            get { return _alternateId; }
            set { SetProperty(ref _alternateId, value, "AlternateId"); }
        }

        [DataMemberAttribute]
        public Boolean ApprovalNeeded
        {
            get { return _approvalNeeded; }
            set { SetProperty(ref _approvalNeeded, value, "ApprovalNeeded"); }
        }

        [DataMemberAttribute]
        public Days? Days
        {
            get { return _days; }
            set { SetProperty(ref _days, value, "Days"); }
        }

        [DataMemberAttribute]
        public Boolean DiscountedItemsEligible
        {
            get { return _discountedItemsEligible; }
            set { SetProperty(ref _discountedItemsEligible, value, "DiscountedItemsEligible"); }
        }

        [DataMemberAttribute]
        public Int32? EligibleItemId
        {
            get { return _eligibleItemId; }
            set { SetProperty(ref _eligibleItemId, value, "EligibleItemId"); }
        }

        /// <summary>
        /// An auto-property list with a public setter. The constructor gives it an empty list and
        /// Read replaces the instance. Write reads its Count, so it must not be null when Write
        /// runs.
        /// </summary>
        [DataMemberAttribute] 
        public List<DiscountEligibleItemGroup> EligibleItemGroups { get; set; }

        [DataMemberAttribute]
        public DateTime? EndDate
        {
            get { return _endDate; }
            set { SetProperty(ref _endDate, value, "EndDate"); }
        }

        [DataMemberAttribute]
        public TimeSpan? EndTime
        {
            get { return _endTime; }
            set { SetProperty(ref _endTime, value, "EndTime"); }
        }

        [DataMemberAttribute]
        public Boolean EnforceMaximumAmount
        {
            get { return _enforceMaximumAmount; }
            set { SetProperty(ref _enforceMaximumAmount, value, "EnforceMaximumAmount"); }
        }

        [DataMemberAttribute]
        public Boolean EnforceMaximumItems
        {
            get { return _enforceMaximumItems; }
            set { SetProperty(ref _enforceMaximumItems, value, "EnforceMaximumItems"); }
        }

        [DataMemberAttribute]
        public Boolean EnforceMaximumPerOrder
        {
            get { return _enforceMaximumPerOrder; }
            set { SetProperty(ref _enforceMaximumPerOrder, value, "EnforceMaximumPerOrder"); }
        }

        [DataMemberAttribute]
        public Boolean ExcludeItemsFromProductMix
        {
            get { return _excludeItemsFromProductMix; }
            set { SetProperty(ref _excludeItemsFromProductMix, value, "ExcludeItemsFromProductMix"); }
        }

        [DataMemberAttribute]
        public DiscountFilters Filters
        {
            get { return _filters; }
            set { SetProperty(ref _filters, value, "Filters"); }
        }

        [DataMemberAttribute]
        public DiscountGranularity Granularity
        {
            get { return _granularity; }
            set { SetProperty(ref _granularity, value, "Granularity"); }
        }

        [DataMemberAttribute]
        public Boolean IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, "IsActive"); }
        }

        [DataMemberAttribute]
        public Boolean IsEmployeeDiscount
        {
            get { return _isEmployeeDiscount; }
            set { SetProperty(ref _isEmployeeDiscount, value, "IsEmployeeDiscount"); }
        }

        [DataMemberAttribute]
        public Boolean IsLoyaltyDiscount
        {
            get { return _isLoyaltyDiscount; }
            set { SetProperty(ref _isLoyaltyDiscount, value, "IsLoyaltyDiscount"); }
        }

        [DataMemberAttribute]
        public Int32? MarketingCampaignId
        {
            get { return _marketingCampaignId; }
            set { SetProperty(ref _marketingCampaignId, value, "MarketingCampaignId"); }
        }

        [DataMemberAttribute]
        public Decimal? MaximumAmount
        {
            get { return _maximumAmount; }
            set { SetProperty(ref _maximumAmount, value, "MaximumAmount"); }
        }

        [DataMemberAttribute]
        public Int32? MaximumItems
        {
            get { return _maximumItems; }
            set { SetProperty(ref _maximumItems, value, "MaximumItems"); }
        }

        [DataMemberAttribute]
        public Int32? MaximumPerOrder
        {
            get { return _maximumPerOrder; }
            set { SetProperty(ref _maximumPerOrder, value, "MaximumPerOrder"); }
        }

        [DataMemberAttribute]
        public Boolean MustEnterAmount
        {
            get { return _mustEnterAmount; }
            set { SetProperty(ref _mustEnterAmount, value, "MustEnterAmount"); }
        }

        [DataMemberAttribute]
        public Boolean MustEnterName
        {
            get { return _mustEnterName; }
            set { SetProperty(ref _mustEnterName, value, "MustEnterName"); }
        }

        [DataMemberAttribute]
        public Boolean MustEnterPercent
        {
            get { return _mustEnterPercent; }
            set { SetProperty(ref _mustEnterPercent, value, "MustEnterPercent"); }
        }

        [DataMemberAttribute]
        public Decimal NewPrice
        {
            get { return _newPrice; }
            set { SetProperty(ref _newPrice, value, "NewPrice"); }
        }

        [DataMemberAttribute]
        public Boolean OpenDrawer
        {
            get { return _openDrawer; }
            set { SetProperty(ref _openDrawer, value, "OpenDrawer"); }
        }

        [DataMemberAttribute]
        public String PrintedName
        {
            get { return _printedName; }
            set { SetProperty(ref _printedName, value, "PrintedName"); }
        }

        [DataMemberAttribute]
        public Boolean PrintOrder
        {
            get { return _printOrder; }
            set { SetProperty(ref _printOrder, value, "PrintOrder"); }
        }

        [DataMemberAttribute]
        public Decimal Rate
        {
            get { return _rate; }
            set { SetProperty(ref _rate, value, "Rate"); }
        }

        [DataMemberAttribute]
        public DateTime? StartDate
        {
            get { return _startDate; }
            set { SetProperty(ref _startDate, value, "StartDate"); }
        }

        [DataMemberAttribute]
        public TimeSpan? StartTime
        {
            get { return _startTime; }
            set { SetProperty(ref _startTime, value, "StartTime"); }
        }

        [DataMemberAttribute]
        public DiscountType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, "Type"); }
        }
		#endregion

        #region Constructors 

        /// <summary>
        /// Only the list needs setting up. All scalars keep their type defaults: for example, Type
        /// and Granularity start as the enum's zero value, and Days and both date windows start as
        /// null.
        /// </summary>
        public Discount()
        {
            EligibleItemGroups = new List<DiscountEligibleItemGroup>();
        }
        #endregion

        #region Methods 

        /// <summary>
        /// Mirror of Write: base data, then 33 scalar values in declaration order, then the
        /// item-group list.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _allowLaterDiscounts = reader.ReadBoolean();
            _allowPriorDiscounts = reader.ReadBoolean();
            _alternateId = reader.ReadStringNull();
            _approvalNeeded = reader.ReadBoolean();
            // Days goes through a nullable byte. A stored null yields a null Days, and a stored
            // byte such as 5 becomes (Days)5.
            Byte? days = reader.ReadByteNull();
            _days = days == null ? (Days?)null : (Days)days.Value;
            _discountedItemsEligible = reader.ReadBoolean();
            _eligibleItemId = reader.ReadInt32Null();
            _endDate = reader.ReadDateTimeNull();
            _endTime = reader.ReadTimeSpanNull();
            _enforceMaximumAmount = reader.ReadBoolean();
            _enforceMaximumItems = reader.ReadBoolean();
            _enforceMaximumPerOrder = reader.ReadBoolean();
            _excludeItemsFromProductMix = reader.ReadBoolean();
            // These enum casts carry no range check, so unknown stored numbers become undefined
            // enum values rather than errors.
            _filters = (DiscountFilters)reader.ReadInt32();
            _granularity = (DiscountGranularity)reader.ReadByte();
            _isActive = reader.ReadBoolean();
            _isEmployeeDiscount = reader.ReadBoolean();
            _isLoyaltyDiscount = reader.ReadBoolean();
            _marketingCampaignId = reader.ReadInt32Null();
            _maximumAmount = reader.ReadDecimalNull();
            _maximumItems = reader.ReadInt32Null();
            _maximumPerOrder = reader.ReadInt32Null();
            _mustEnterAmount = reader.ReadBoolean();
            _mustEnterName = reader.ReadBoolean();
            _mustEnterPercent = reader.ReadBoolean();
            _newPrice = reader.ReadDecimal();
            _openDrawer = reader.ReadBoolean();
            _printedName = reader.ReadStringNull();
            _printOrder = reader.ReadBoolean();
            _rate = reader.ReadDecimal();
            _startDate = reader.ReadDateTimeNull();
            _startTime = reader.ReadTimeSpanNull();
            _type = (DiscountType)reader.ReadByte();
            // The count gives both the number of DiscountEligibleItemGroup objects that follow and
            // the initial list capacity. A negative count makes the List constructor throw.
            Int32 count = reader.ReadInt32();
            EligibleItemGroups = new List<DiscountEligibleItemGroup>(count);
            for (Int32 i = 0; i < count; i++)
            {
                DiscountEligibleItemGroup item = reader.ReadObject<DiscountEligibleItemGroup>();
                EligibleItemGroups.Add(item);
            }
        }

        /// <summary>
        /// Writes the layout Read expects. Changing one value's position or width here without the
        /// same change in Read misreads every value after it.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(_allowLaterDiscounts);
            writer.WriteBoolean(_allowPriorDiscounts);
            writer.WriteStringNull(_alternateId);
            writer.WriteBoolean(_approvalNeeded);
            // Converts the nullable enum to a nullable byte: null is written as null, and a value
            // keeps its low byte only, so values above 255 do not survive.
            writer.WriteByteNull(_days == null ? (Byte?)null : (Byte?)_days);
            writer.WriteBoolean(_discountedItemsEligible);
            writer.WriteInt32Null(_eligibleItemId);
            writer.WriteDateTimeNull(_endDate);
            writer.WriteTimeSpanNull(_endTime);
            writer.WriteBoolean(_enforceMaximumAmount);
            writer.WriteBoolean(_enforceMaximumItems);
            writer.WriteBoolean(_enforceMaximumPerOrder);
            writer.WriteBoolean(_excludeItemsFromProductMix);
            // Filters takes four bytes, while Granularity and Type below take one, matching
            // ReadInt32 and ReadByte in Read.
            writer.WriteInt32((Int32)_filters);
            writer.WriteByte((Byte)_granularity);
            writer.WriteBoolean(_isActive);
            writer.WriteBoolean(_isEmployeeDiscount);
            writer.WriteBoolean(_isLoyaltyDiscount);
            writer.WriteInt32Null(_marketingCampaignId);
            writer.WriteDecimalNull(_maximumAmount);
            writer.WriteInt32Null(_maximumItems);
            writer.WriteInt32Null(_maximumPerOrder);
            writer.WriteBoolean(_mustEnterAmount);
            writer.WriteBoolean(_mustEnterName);
            writer.WriteBoolean(_mustEnterPercent);
            writer.WriteDecimal(_newPrice);
            writer.WriteBoolean(_openDrawer);
            writer.WriteStringNull(_printedName);
            writer.WriteBoolean(_printOrder);
            writer.WriteDecimal(_rate);
            writer.WriteDateTimeNull(_startDate);
            writer.WriteTimeSpanNull(_startTime);
            writer.WriteByte((Byte)_type);
            // For two eligible groups this writes Int32 2 followed by two objects. An empty list
            // writes only 0.
            writer.WriteInt32(EligibleItemGroups.Count);
            foreach (DiscountEligibleItemGroup item in EligibleItemGroups)
            {
                writer.WriteObject(item);
            }
        }
        #endregion
	}
}
