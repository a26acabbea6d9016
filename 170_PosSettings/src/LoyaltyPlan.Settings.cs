/*
 * Defines the settings model for loyalty plans: an abstract plan with a fixed plan type, its bonus
 * events with their locations, emails, rewards, point factors, a point-based plan subclass, and
 * two reward subclasses. Every class supports two serialization paths. One uses DataContract
 * members, and the class attributes name four plan subclasses so the serializers can resolve them.
 * The other uses hand-written Read and Write overrides against IReader and IWriter. Each override
 * calls the base first and then handles its own fields, so a subclass's data always follows its
 * ancestors' data in the stream. Read must consume fields in exactly the order Write emits them,
 * or every later field is misread.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    /// <summary>
    /// Loyalty plan.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CurrencyPlan))]
    [KnownType(typeof(FrequencyPlan))]
    [KnownType(typeof(ItemPlan))]
    [KnownType(typeof(PointPlan))]
    [DerivedTypeAlias(typeof(CurrencyPlan), "CurrencyPlan")]
    [DerivedTypeAlias(typeof(FrequencyPlan), "FrequencyPlan")]
    [DerivedTypeAlias(typeof(ItemPlan), "ItemPlan")]
    [DerivedTypeAlias(typeof(PointPlan), "PointPlan")]
    [SerializeDerived(typeof(CurrencyPlan))]
    [SerializeDerived(typeof(FrequencyPlan))]
    [SerializeDerived(typeof(ItemPlan))]
    [SerializeDerived(typeof(PointPlan))]
    public abstract class LoyaltyPlan : NamedSettingsObject, IActiveStatus
    {
        /// <summary>
        /// _type is readonly and assigned only by the protected constructor, so each concrete plan
        /// fixes its own type. Read and Write never store it. In the binary path its value comes
        /// from the subclass constructor that builds the object, not from the stream.
        /// </summary>
        [DataMember]
        internal readonly LoyaltyPlanType _type;

        /// <summary>
        /// Read and Write assign the backing fields below directly, so loading data does not pass
        /// through the property setters or SetProperty.
        /// </summary>
        private Nullable<DateTime> _endDate;

        private bool _enforceDateRange;

        private bool _excludeDiscountedItems;

        private bool _isActive;

        private bool _requiresRegistration;

        private LoyaltyPlanRewardType _rewardType;

        private bool _showInCustomerPortal;

        private Nullable<DateTime> _startDate;
        
        /// <summary>
        /// Write reads BonusEvents.Count, so this list must be non-null when a plan is written. The
        /// constructor and Read both leave it non-null, but the public setter can still be given
        /// null.
        /// </summary>
        [DataMember]
        public List<LoyaltyPlanBonusEvent> BonusEvents { get; set; }

        [SerializeNull]
        private string _description;
        [DataMember]
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, "Description"); }
        }
        
        [DataMember]
        public List<LoyaltyPlanEmail> Emails { get; set; }

        /// <summary>
        /// EndDate and StartDate are nullable and go through the null-aware date reader and writer,
        /// so an unset date is stored as null rather than a default date.
        /// </summary>
        [DataMember]
        public Nullable<DateTime> EndDate
        {
            get { return _endDate; }
            set
            {
                SetProperty(ref _endDate, value, "EndDate");
            }
        }

        [DataMember]
        public bool EnforceDateRange
        {
            get { return _enforceDateRange; }
            set { SetProperty(ref _enforceDateRange, value, "EnforceDateRange"); }
        }

        [DataMember]
        public bool ExcludeDiscountedItems
        {
            get { return _excludeDiscountedItems; }
            set { SetProperty(ref _excludeDiscountedItems, value, "ExcludeDiscountedItems"); }
        }

        [DataMember]
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, "IsActive"); }
        }

        [DataMember]
        public bool RequiresRegistration
        {
            get { return _requiresRegistration; }
            set { SetProperty(ref _requiresRegistration, value, "RequiresRegistration"); }
        }

        /// <summary>
        /// Rewards is a count-prefixed list in the binary stream, like BonusEvents and Emails, and
        /// has the same non-null requirement at write time.
        /// </summary>
        [DataMember]
        public List<LoyaltyPlanReward> Rewards { get; set; }

        [DataMember]
        public LoyaltyPlanRewardType RewardType
        {
            get { return _rewardType; }
            set { SetProperty(ref _rewardType, value, "RewardType"); }
        }

        [DataMember]
        public bool ShowInCustomerPortal
        {
            get { return _showInCustomerPortal; }
            set { SetProperty(ref _showInCustomerPortal, value, "ShowInCustomerPortal"); }
        }

        [DataMember]
        public Nullable<DateTime> StartDate
        {
            get { return _startDate; }
            set
            {
                SetProperty(ref _startDate, value, "StartDate");
            }
        }

        /// <summary>
        /// Type has no setter; the plan type can only be chosen by constructing a particular
        /// subclass.
        /// </summary>
        public LoyaltyPlanType Type { get { return _type; } }


        /// <summary>
        /// The three lists are created here so that a newly built plan can be written immediately,
        /// with each list producing a count of zero.
        /// </summary>
        protected LoyaltyPlan(LoyaltyPlanType type)
        {
            _type = type;
            BonusEvents = new List<LoyaltyPlanBonusEvent>();
            Emails = new List<LoyaltyPlanEmail>();
            Rewards = new List<LoyaltyPlanReward>();
        }

        /// <summary>
        /// The stream order after the base data is: description, end date, four booleans, reward
        /// type, portal flag, start date, then the bonus events, emails and rewards lists. Write
        /// must keep this exact order.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._description = reader.ReadStringNull();
            this._endDate = reader.ReadDateTimeNull();
            this._enforceDateRange = reader.ReadBoolean();
            this._excludeDiscountedItems = reader.ReadBoolean();
            this._isActive = reader.ReadBoolean();
            this._requiresRegistration = reader.ReadBoolean();
            // The reward type is stored as a single byte. Only enum values from 0 to 255 fit the
            // format, and the byte is cast back to the enum without any range check.
            this._rewardType = (LoyaltyPlanRewardType)reader.ReadByte();
            this._showInCustomerPortal = reader.ReadBoolean();
            this._startDate = reader.ReadDateTimeNull();
            {
                // Each list is stored as an Int32 count followed by that many objects. The bare
                // braces scope the count and item variables so each list block can reuse the same
                // names.
                int numberOfBonusEvents = reader.ReadInt32();
                // The count presizes the list capacity; for example, a count of 2 gives capacity
                // 2, and two ReadObject calls follow. A negative count would make the List
                // constructor throw ArgumentOutOfRangeException.
                this.BonusEvents = new List<LoyaltyPlanBonusEvent>(numberOfBonusEvents);
                for (int i = 0; i < numberOfBonusEvents; ++i)
                {
                    LoyaltyPlanBonusEvent item = reader.ReadObject<LoyaltyPlanBonusEvent>();
                    this.BonusEvents.Add(item);
                }
            }
            {
                int numberOfEmails = reader.ReadInt32();
                this.Emails = new List<LoyaltyPlanEmail>(numberOfEmails);
                for (int i = 0; i < numberOfEmails; ++i)
                {
                    LoyaltyPlanEmail item = reader.ReadObject<LoyaltyPlanEmail>();
                    this.Emails.Add(item);
                }
            }
            {
                int numberOfRewards = reader.ReadInt32();
                this.Rewards = new List<LoyaltyPlanReward>(numberOfRewards);
                for (int i = 0; i < numberOfRewards; ++i)
                {
                    LoyaltyPlanReward item = reader.ReadObject<LoyaltyPlanReward>();
                    this.Rewards.Add(item);
                }
            }
        }

        /// <summary>
        /// Mirrors Read field for field. Any field added here must be added to Read at the same
        /// position.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(this._description);
            writer.WriteDateTimeNull(this._endDate);
            writer.WriteBoolean(this._enforceDateRange);
            writer.WriteBoolean(this._excludeDiscountedItems);
            writer.WriteBoolean(this._isActive);
            writer.WriteBoolean(this._requiresRegistration);
            // This byte cast matches the single ReadByte in Read. A wider write would shift every
            // field after it.
            writer.WriteByte((byte)this._rewardType);
            writer.WriteBoolean(this._showInCustomerPortal);
            writer.WriteDateTimeNull(this._startDate);
            // The count is written first so Read knows how many objects to read. For example, an
            // empty BonusEvents list writes 0 and no objects, and Read then builds an empty list.
            writer.WriteInt32(this.BonusEvents.Count);
            foreach (LoyaltyPlanBonusEvent item in this.BonusEvents)
            {
                writer.WriteObject(item);
            }
            writer.WriteInt32(this.Emails.Count);
            foreach (LoyaltyPlanEmail item in this.Emails)
            {
                writer.WriteObject(item);
            }
            writer.WriteInt32(this.Rewards.Count);
            foreach (LoyaltyPlanReward item in this.Rewards)
            {
                writer.WriteObject(item);
            }
        }
    }

    /// <summary>
    /// A bonus event has a nullable schedule (days, dates, times), optional item and item-group
    /// ids, a multiplier and maximum credit, terminal and location restrictions, and voucher text.
    /// It serializes these with the same base-first, fixed-order scheme used by the plan.
    /// </summary>
    [DataContract]
    public class LoyaltyPlanBonusEvent : NamedSettingsObject, IActiveStatus
    {
        /// <summary>
        /// Days and ValidTerminalTypes are nullable enums that are stored as nullable bytes.
        /// Filters is stored as an Int32, so it can hold wider values than those two.
        /// </summary>
        private Nullable<Days> _days;

        private Nullable<DateTime> _endDate;
        
        private Nullable<TimeSpan> _endTime;

        private bool _enforceMaximumCredit;

        private LoyaltyPlanBonusEventFilters _filters;

        private bool _isActive;

        private Nullable<int> _itemGroupId;
        
        private Nullable<int> _itemId;

        private decimal _maximumCredit;

        private decimal _multiplier;
        
        private Nullable<DateTime> _startDate;
        
        private Nullable<TimeSpan> _startTime;
        
        private Nullable<ValidTerminalTypes> _validTerminalTypes;

        [DataMember]
        public Nullable<Days> Days
        {
            get { return _days; }
            set { SetProperty(ref _days, value, "Days"); }
        }

        [DataMember]
        public Nullable<DateTime> EndDate
        {
            get { return _endDate; }
            set
            {
                SetProperty(ref _endDate, value, "EndDate");
            }
        }

        [DataMember]
        public Nullable<TimeSpan> EndTime
        {
            get { return _endTime; }
            set
            {
                SetProperty(ref _endTime, value, "EndTime");
            }
        }

        [DataMember]
        public bool EnforceMaximumCredit
        {
            get { return _enforceMaximumCredit; }
            set { SetProperty(ref _enforceMaximumCredit, value, "EnforceMaximumCredit"); }
        }

        [DataMember]
        public LoyaltyPlanBonusEventFilters Filters
        {
            get { return _filters; }
            set { SetProperty(ref _filters, value, "Filters"); }
        }

        [DataMember]
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, "IsActive"); }
        }

        [DataMember]
        public Nullable<int> ItemGroupId
        {
            get { return _itemGroupId; }
            set { SetProperty(ref _itemGroupId, value, "ItemGroupId"); }
        }

        [DataMember]
        public Nullable<int> ItemId
        {
            get { return _itemId; }
            set { SetProperty(ref _itemId, value, "ItemId"); }
        }

        [DataMember]
        public decimal MaximumCredit
        {
            get { return _maximumCredit; }
            set { SetProperty(ref _maximumCredit, value, "MaximumCredit"); }
        }

        [DataMember]
        public decimal Multiplier
        {
            get { return _multiplier; }
            set { SetProperty(ref _multiplier, value, "Multiplier"); }
        }

        [DataMember]
        public Nullable<DateTime> StartDate
        {
            get { return _startDate; }
            set
            {
                SetProperty(ref _startDate, value, "StartDate");
            }
        }

        [DataMember]
        public Nullable<TimeSpan> StartTime
        {
            get { return _startTime; }
            set
            {
                SetProperty(ref _startTime, value, "StartTime");
            }
        }

        [DataMember]
        public Nullable<ValidTerminalTypes> ValidTerminalTypes
        {
            get { return _validTerminalTypes; }
            set { SetProperty(ref _validTerminalTypes, value, "ValidTerminalTypes"); }
        }

        /// <summary>
        /// Unlike the plan's lists, ValidLocations may be null. The binary format keeps null and an
        /// empty list distinct by writing a presence flag ahead of the count.
        /// </summary>
        [DataMember]
        [SerializeNull]
        public List<LoyaltyPlanBonusEventLocation> ValidLocations { get; set; }

        [SerializeNull]
        private string _voucherText;
        [DataMember]
        [SerializeNull]
        public string VoucherText
        {
            get { return _voucherText; }
            set { SetProperty(ref _voucherText, value, "VoucherText"); }
        }

        /// <summary>
        /// ValidLocations starts as an empty list. Read can still replace it with null when the
        /// stream says no list was written.
        /// </summary>
        public LoyaltyPlanBonusEvent()
        {
            ValidLocations = new List<LoyaltyPlanBonusEventLocation>();
        }

        /// <summary>
        /// Fields are read in Write's order: days, end date, end time, credit flag, filters, active
        /// flag, item group id, item id, maximum credit, multiplier, start date, start time,
        /// terminal types, voucher text, then the optional locations list.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The nullable byte is cast straight to Days?, so null stays null and any byte value
            // becomes an enum value without validation.
            this._days = (Days?)reader.ReadByteNull();
            this._endDate = reader.ReadDateTimeNull();
            this._endTime = reader.ReadTimeSpanNull();
            this._enforceMaximumCredit = reader.ReadBoolean();
            this._filters = (LoyaltyPlanBonusEventFilters)reader.ReadInt32();
            this._isActive = reader.ReadBoolean();
            this._itemGroupId = reader.ReadInt32Null();
            this._itemId = reader.ReadInt32Null();
            this._maximumCredit = reader.ReadDecimal();
            this._multiplier = reader.ReadDecimal();
            this._startDate = reader.ReadDateTimeNull();
            this._startTime = reader.ReadTimeSpanNull();
            this._validTerminalTypes = (ValidTerminalTypes?)reader.ReadByteNull();
            this._voucherText = reader.ReadStringNull();
            // This flag is the first thing read for ValidLocations. When it is false, no count
            // follows in the stream.
            bool realValidLocations = reader.ReadBoolean();
            if (realValidLocations)
            {
                int numberOfValidLocations = reader.ReadInt32();
                this.ValidLocations = new List<LoyaltyPlanBonusEventLocation>(numberOfValidLocations);
                for (int i = 0; i < numberOfValidLocations; ++i)
                {
                    LoyaltyPlanBonusEventLocation item = reader.ReadObject<LoyaltyPlanBonusEventLocation>();
                    this.ValidLocations.Add(item);
                }
            }
            else
            {
                // Setting the list to null here reproduces a null list that was written, so a
                // round trip keeps null rather than turning it into an empty list.
                this.ValidLocations = null;
            }
        }

        /// <summary>
        /// Writes the fields in the order Read expects, ending with the presence flag and, only
        /// when the list exists, its count and items.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByteNull((byte?)this._days);
            writer.WriteDateTimeNull(this._endDate);
            writer.WriteTimeSpanNull(this._endTime);
            writer.WriteBoolean(this._enforceMaximumCredit);
            writer.WriteInt32((int)this._filters);
            writer.WriteBoolean(this._isActive);
            writer.WriteInt32Null(this._itemGroupId);
            writer.WriteInt32Null(this._itemId);
            writer.WriteDecimal(this._maximumCredit);
            writer.WriteDecimal(this._multiplier);
            writer.WriteDateTimeNull(this._startDate);
            writer.WriteTimeSpanNull(this._startTime);
            writer.WriteByteNull((byte?)this._validTerminalTypes);
            writer.WriteStringNull(this._voucherText);
            // If the list exists but is empty, this writes true and then a count of 0. That reads
            // back as an empty list, not null.
            bool hasValidLocations = this.ValidLocations != null;
            writer.WriteBoolean(hasValidLocations);
            if (hasValidLocations)
            {
                writer.WriteInt32(this.ValidLocations.Count);
                foreach (LoyaltyPlanBonusEventLocation item in this.ValidLocations)
                {
                    writer.WriteObject(item);
                }
            }
        }
    }

    /// <summary>
    /// A location entry holds only a location Guid on top of the keyed base data.
    /// </summary>
    [DataContract]
    public class LoyaltyPlanBonusEventLocation : KeyedSettingsObject
    {
        private Guid _locationId;

        [DataMember]
        public Guid LocationId
        {
            get { return _locationId; }
            set {
                SetProperty(ref _locationId, value, "LocationId");
            }
        }
        
        /// <summary>
        /// The Guid is read after the base data, matching the order used in Write.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._locationId = reader.ReadGuid();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(this._locationId);
        }
    }

    
    /// <summary>
    /// A plan email pairs an email id with a balance type and a ValueNeeded amount.
    /// </summary>
    [DataContract]
    public class LoyaltyPlanEmail : KeyedSettingsObject
    {
        private LoyaltyBalanceType _balanceType;
        
        private int _emailId;
        
        private decimal _valueNeeded;

        [DataMember]
        public LoyaltyBalanceType BalanceType
        {
            get { return _balanceType; }
            set { SetProperty(ref _balanceType, value, "BalanceType"); }
        }

        [DataMember]
        public int EmailId
        {
            get { return _emailId; }
            set { SetProperty(ref _emailId, value, "EmailId"); }
        }

        [DataMember]
        public decimal ValueNeeded
        {
            get { return _valueNeeded; }
            set { SetProperty(ref _valueNeeded, value, "ValueNeeded"); }
        }
        
        /// <summary>
        /// The balance type is stored as one byte, followed by an Int32 id and a decimal, in the
        /// same order Write uses.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._balanceType = (LoyaltyBalanceType)reader.ReadByte();
            this._emailId = reader.ReadInt32();
            this._valueNeeded = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)this._balanceType);
            writer.WriteInt32(this._emailId);
            writer.WriteDecimal(this._valueNeeded);
        }
    }
    
    /// <summary>
    /// A plan reward holds Odds, RewardId and ValueNeeded, which are stored as Int32, Int32 and
    /// decimal.
    /// </summary>
    [DataContract]
    public class LoyaltyPlanReward : KeyedSettingsObject
    {
        private int _odds;
        
        private int _rewardId;
        
        private decimal _valueNeeded;
        
        [DataMember]
        public int Odds
        {
            get { return _odds; }
            set { SetProperty(ref _odds, value, "Odds"); }
        }

        [DataMember]
        public int RewardId
        {
            get { return _rewardId; }
            set { SetProperty(ref _rewardId, value, "RewardId"); }
        }

        [DataMember]
        public decimal ValueNeeded
        {
            get { return _valueNeeded; }
            set { SetProperty(ref _valueNeeded, value, "ValueNeeded"); }
        }



        /// <summary>
        /// These three fields follow the keyed base data in the order Write produces them. Swapping
        /// Odds and RewardId on one side only would silently exchange their values, because both
        /// are Int32.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._odds = reader.ReadInt32();
            this._rewardId = reader.ReadInt32();
            this._valueNeeded = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(this._odds);
            writer.WriteInt32(this._rewardId);
            writer.WriteDecimal(this._valueNeeded);
        }
    }

    /// <summary>
    /// A factor pairs a decimal Factor with an Int32 Threshold. PointPlan keeps a list of these.
    /// </summary>
    [DataContract]
    public class LoyaltyPlanFactor : KeyedSettingsObject
    {
        private decimal _factor;
        
        private int _threshold;

        [DataMember]
        public decimal Factor
        {
            get { return _factor; }
            set { SetProperty(ref _factor, value, "Factor"); }
        }
        
        [DataMember]
        public int Threshold
        {
            get { return _threshold; }
            set { SetProperty(ref _threshold, value, "Threshold"); }
        }



        /// <summary>
        /// The decimal is read before the Int32, matching Write.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._factor = reader.ReadDecimal();
            this._threshold = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDecimal(this._factor);
            writer.WriteInt32(this._threshold);
        }
    }

    /// <summary>
    /// PointPlan adds net-point limits and a factor list to the base plan. Its binary data comes
    /// after all of LoyaltyPlan's data, because base.Read and base.Write run first.
    /// </summary>
    [DataContract]
    public class PointPlan : LoyaltyPlan
    {
        private bool _limitByNetPoints;

        private int _maximumNetPoints;

        private int _minimumNetPoints;

        [DataMember]
        public List<LoyaltyPlanFactor> Factors { get; set; }

        /// <summary>
        /// The constructor passes LoyaltyPlanType.Point to the base, which is the only way this
        /// plan's Type is set. It also creates an empty Factors list so Write can read its Count.
        /// </summary>
        public PointPlan() : base(LoyaltyPlanType.Point)
        {
            Factors = new List<LoyaltyPlanFactor>();
        }

        [DataMember]
        public bool LimitByNetPoints
        {
            get { return _limitByNetPoints; }
            set { SetProperty(ref _limitByNetPoints, value, "LimitByNetPoints"); }
        }

        [DataMember]
        public int MaximumNetPoints
        {
            get { return _maximumNetPoints; }
            set { SetProperty(ref _maximumNetPoints, value, "MaximumNetPoints"); }
        }

        [DataMember]
        public int MinimumNetPoints
        {
            get { return _minimumNetPoints; }
            set { SetProperty(ref _minimumNetPoints, value, "MinimumNetPoints"); }
        }

        /// <summary>
        /// After the base plan data, this reads the limit flag, the maximum and minimum net points,
        /// and then the count-prefixed factors list.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._limitByNetPoints = reader.ReadBoolean();
            this._maximumNetPoints = reader.ReadInt32();
            this._minimumNetPoints = reader.ReadInt32();
            {
                int numberOfFactors = reader.ReadInt32();
                this.Factors = new List<LoyaltyPlanFactor>(numberOfFactors);
                for (int i = 0; i < numberOfFactors; ++i)
                {
                    LoyaltyPlanFactor item = reader.ReadObject<LoyaltyPlanFactor>();
                    this.Factors.Add(item);
                }
            }
        }

        /// <summary>
        /// Writes the same fields, in the same order, that Read consumes after the base plan data.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(this._limitByNetPoints);
            writer.WriteInt32(this._maximumNetPoints);
            writer.WriteInt32(this._minimumNetPoints);
            // Factors has no presence flag, so it must be non-null when written. An empty list
            // writes a count of 0.
            writer.WriteInt32(this.Factors.Count);
            foreach (LoyaltyPlanFactor item in this.Factors)
            {
                writer.WriteObject(item);
            }
        }
    }

    /// <summary>
    /// A discount reward is a LoyaltyReward that adds a discount id and redemption options, and
    /// passes LoyaltyRewardType.Discount to its base constructor.
    /// </summary>
    [DataContract]
    public class DiscountReward : LoyaltyReward
    {
        private int _discountId;

        private RewardRedemptionOptions _redemptionOptions;

        [DataMember]
        public int DiscountId
        {
            get { return _discountId; }
            set { SetProperty(ref _discountId, value, "DiscountId"); }
        }

        [DataMember]
        public RewardRedemptionOptions RedemptionOptions
        {
            get { return _redemptionOptions; }
            set { SetProperty(ref _redemptionOptions, value, "RedemptionOptions"); }
        }

        public DiscountReward() : base (LoyaltyRewardType.Discount) { }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._discountId = reader.ReadInt32();
            // RedemptionOptions is stored as a full Int32, cast to and from the enum, so any int
            // value is accepted on read.
            this._redemptionOptions = (RewardRedemptionOptions)reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(this._discountId);
            writer.WriteInt32((int)(this._redemptionOptions));
        }
    }

    /// <summary>
    /// A gift card reward is a LoyaltyReward that adds a decimal Amount and fixes its reward type
    /// to GiftCard through the base constructor.
    /// </summary>
    [DataContract]
    public class GiftCardReward : LoyaltyReward
    {
        private decimal _amount;

        [DataMember]
        public decimal Amount 
        {
            get { return _amount; }
            set { SetProperty(ref _amount, value, "Amount"); }
        }

        public GiftCardReward() : base(LoyaltyRewardType.GiftCard) { }

        /// <summary>
        /// After the base reward data, only the amount follows in the stream, matching the single
        /// decimal that Write emits.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._amount = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDecimal(this._amount);
        }
    }
}
