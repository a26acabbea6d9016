namespace Pos
{
    using System;

    using Syrator;
    using Syrator.Foundation;

    using Newtonsoft.Json;

    /// <summary>
    /// Represents an award that can be distributed to patrons.
    /// </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public class LoyaltyAward : ISerialize
    {
        /// <summary>
        /// Gets or sets the id for this award.
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id for the customer receiving the award.
        /// </summary>
        public Guid CustomerId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id of an employee that performed the award transaction.
        /// </summary>
        public int EmployeeId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the index of the loyalty plan to which this award belongs.
        /// </summary>
        public int PlanId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id for the reward that this award was based on.
        /// </summary>
        public int RewardId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the time of the award.
        /// </summary>
        public DateTime RewardTime
        {
            get;
            set;
        }

        /// <summary> Gets or sets the id of the location where the award was granted. </summary>
        public Guid RewardLocationId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the expiration date of this award.
        /// </summary>
        public DateTime ExpirationDate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the effective date of this award.
        /// </summary>
        public DateTime ValidFromDate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a flag indicating whether reward has been redeemed.
        /// </summary>
        public bool Redeemed
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value that was redeemed by this award.
        /// </summary>
        public decimal RedeemedValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets for the reward name.
        /// </summary>
        [SerializeNull]
        public string RewardName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id of the reward location with which this award is eligible.
        /// </summary>
        public Guid EligibleLocationId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id of the order where the qualifying threshold was met.
        /// </summary>
        public long EarnedOrderId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the redemption options for a qualified reward. Multiple options
        /// can be applied using flags.
        /// </summary>
        public Pos.Loyalty.RewardRedemptionOptions RedemptionOptions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets all reward redemptions.
        /// </summary>
        public Pos.Loyalty.LoyaltyAwardRedemptions Redemptions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the valid terminal types for this award.
        /// </summary>
        public ValidTerminalType ValidTerminalTypes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value for this award.
        /// </summary>
        /// <remarks>This will be a currency value for currency type awards and a retail value for retail product awards.</remarks>
        public decimal Value
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets user interface text that defines how the user is to use their reward.  May be supplied by the unit
        /// and passed along unmodified.
        /// </summary>
        [SerializeNull]
        public string RewardText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the id of the location where the award is redeemed.
        /// </summary>
        public Guid RedemptionLocationId
        {
            // Only the first redemption is reported; later redemptions in the list are ignored by
            // this and the three properties below.
            get
            {
                // Redemptions is assumed non-null; the parameterless constructor creates it, but
                // the JSON constructor and Read store whatever they are given.
                if (this.Redemptions.Count > 0)
                {
                    // A missing location on the first redemption reports Guid.Empty, the same as
                    // having no redemptions at all.
                    return this.Redemptions[0].LocationId ?? Guid.Empty;
                }

                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the order id where the award was applied.
        /// </summary>
        public long RedemptionOrderId
        {
            get
            {
                if (this.Redemptions.Count > 0)
                {
                    // A null order id and an empty redemption list both report 0.
                    return this.Redemptions[0].OrderId ?? 0;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the time that the award was applied.
        /// </summary>
        public DateTime RedemptionTime
        {
            get
            {
                if (this.Redemptions.Count > 0)
                {
                    // This takes the DateTime part of the stored time and drops its offset, so the
                    // result is that clock reading, not converted to UTC.
                    return this.Redemptions[0].Time.DateTime;
                }

                // DateTime.MinValue stands for never redeemed.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the id of the employee that applied the award.
        /// </summary>
        public int RedemptionEmployeeId
        {
            get
            {
                if (this.Redemptions.Count > 0)
                {
                    return this.Redemptions[0].EmployeeId;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the value remaining to be redeemed.
        /// </summary>
        public decimal DiscountRemaining { get { return this.Value - this.RedeemedValue; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoyaltyAward"/> class.
        /// </summary>
        public LoyaltyAward()
        {
            // Redemptions starts empty rather than null so the Redemption* properties can read
            // Count straight away.
            this.Redemptions = new Pos.Loyalty.LoyaltyAwardRedemptions();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoyaltyAward"/> class.
        /// </summary>
        /// <param name="id">The unique id of the award</param>
        /// <param name="customerId">The id of the customer receiving the award.</param>
        /// <param name="employeeId">The id of the employee that transacted the award.</param>
        /// <param name="planId">The identifier for the associated plan.</param>
        /// <param name="rewardId">The id for the reward that this award was based on.</param>
        /// <param name="rewardTime">The time the award was distributed.</param>
        /// <param name="rewardLocationId">The id of the location where the award was granted.</param>
        /// <param name="expirationDate">The expiration date of this award.</param>
        /// <param name="validFromDate">The effective date of this award.</param>
        /// <param name="redeemed">The indicating whether the award has been redeemed.</param>
        /// <param name="redeemedValue">The value that has been redeemed.</param>
        /// <param name="rewardName">The name of the reward.</param>
        /// <param name="eligibleLocationId">The id of the location at which this award is eligible to be applied.</param>
        /// <param name="earnedOrderId">The id of the order where the award was earned.</param>
        /// <param name="redemptionOptions">The redemption options for a qualified reward made up of multiple flags.</param>
        /// <param name="redemptions">All redemptions.</param>
        /// <param name="validTerminalTypes">Valid terminal types for this award.</param>
        /// <param name="value">The value of the loyalty award.</param>
        /// <param name="rewardText">User interface text that defines how the user is to use their reward.  May be supplied by the unit and passed along unmodified. This is specific to the plan and reward type, and may have unit-applied translations or additions.</param>
        [JsonConstructor]
        public LoyaltyAward(int id, Guid customerId, int employeeId, int planId, int rewardId,
            DateTime rewardTime, Guid rewardLocationId, DateTime expirationDate, DateTime validFromDate, bool redeemed,
            decimal redeemedValue, string rewardName, Guid eligibleLocationId, long earnedOrderId, Pos.Loyalty.RewardRedemptionOptions redemptionOptions, Pos.Loyalty.LoyaltyAwardRedemptions redemptions, 
            ValidTerminalType validTerminalTypes, decimal value, string rewardText)
        {
            this.Id = id;
            this.CustomerId = customerId;
            this.EmployeeId = employeeId;
            this.PlanId = planId;
            this.RewardId = rewardId;
            this.RewardTime = rewardTime;
            this.RewardLocationId = rewardLocationId;
            this.ExpirationDate = expirationDate;
            this.ValidFromDate = validFromDate;
            this.Redeemed = redeemed;
            this.RedeemedValue = redeemedValue;
            this.RewardName = rewardName;
            this.EligibleLocationId = eligibleLocationId;
            this.EarnedOrderId = earnedOrderId;
            this.RedemptionOptions = redemptionOptions;
            // The collection passed in is stored as is, and a null here makes the Redemption*
            // properties throw.
            this.Redemptions = redemptions;
            this.ValidTerminalTypes = validTerminalTypes;
            this.Value = value;
            this.RewardText = rewardText;
        }

        /// <summary>
        /// Fields are read in exactly the order Write emits them; the two enums are one byte each,
        /// and RewardName and RewardText may come back null.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.Id = reader.ReadInt32();
            this.CustomerId = reader.ReadGuid();
            this.EmployeeId = reader.ReadInt32();
            this.PlanId = reader.ReadInt32();
            this.RewardId = reader.ReadInt32();
            this.RewardTime = reader.ReadDateTime();
            this.RewardLocationId = reader.ReadGuid();
            this.ExpirationDate = reader.ReadDateTime();
            this.ValidFromDate = reader.ReadDateTime();
            this.Redeemed = reader.ReadBoolean();
            this.RedeemedValue = reader.ReadDecimal();
            this.RewardName = reader.ReadStringNull();
            this.EligibleLocationId = reader.ReadGuid();
            this.EarnedOrderId = reader.ReadInt64();
            // RedemptionOptions is a flags enum stored in one byte, so only flag bits in the low
            // eight survive the round trip.
            this.RedemptionOptions = (Pos.Loyalty.RewardRedemptionOptions)reader.ReadByte();
            // The nested redemption list is read in place, so its own layout is part of this
            // record's format.
            this.Redemptions = reader.ReadObject<Pos.Loyalty.LoyaltyAwardRedemptions>();
            this.ValidTerminalTypes = (ValidTerminalType)reader.ReadByte();
            this.Value = reader.ReadDecimal();
            this.RewardText = reader.ReadStringNull();
        }

        /// <summary>
        /// Keep in the same order as Read; adding a property means adding it to both methods and to
        /// the JSON constructor.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Id);
            writer.WriteGuid(this.CustomerId);
            writer.WriteInt32(this.EmployeeId);
            writer.WriteInt32(this.PlanId);
            writer.WriteInt32(this.RewardId);
            writer.WriteDateTime(this.RewardTime);
            writer.WriteGuid(this.RewardLocationId);
            writer.WriteDateTime(this.ExpirationDate);
            writer.WriteDateTime(this.ValidFromDate);
            writer.WriteBoolean(this.Redeemed);
            writer.WriteDecimal(this.RedeemedValue);
            writer.WriteStringNull(this.RewardName);
            writer.WriteGuid(this.EligibleLocationId);
            writer.WriteInt64(this.EarnedOrderId);
            writer.WriteByte((byte)this.RedemptionOptions);
            writer.WriteObject(this.Redemptions);
            writer.WriteByte((byte)this.ValidTerminalTypes);
            writer.WriteDecimal(this.Value);
            writer.WriteStringNull(this.RewardText);
        }
    }

    /// <summary>
    /// A list of awards stored as an Int32 count followed by each award in order.
    /// </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public sealed class LoyaltyAwards : System.Collections.Generic.List<LoyaltyAward>, ISerialize
    {
        /// <summary>
        /// Capacity is taken from the stream count before any items are read, so a negative count
        /// throws here.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            this.Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<LoyaltyAward>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
