namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Syrator.Foundation;
    using Pos.Loyalty;
    using Pos.Settings;
    using PrintOnMemberSummaryOption = Pos.Loyalty.PrintOnMemberSummaryOption;

    /// <summary>
    /// LoyaltyReward details.
    /// </summary>
    [Serializable]
    [SerializeDerived(typeof(AddValueReward))]
    [SerializeDerived(typeof(DiscountReward))]
    [SerializeDerived(typeof(PromotionReward))]
    [SerializeDerived(typeof(VoucherReward))]
    [XmlSerializeDerived(typeof(AddValueReward), "AddValueReward")]
    [XmlSerializeDerived(typeof(DiscountReward), "DiscountReward")]
    [XmlSerializeDerived(typeof(PromotionReward), "PromotionReward")]
    [XmlSerializeDerived(typeof(VoucherReward), "VoucherReward")]
    public abstract class LoyaltyReward : SettingsObjectBase
    {
        #region Member Variables
        /// <summary>
        /// This is set only by the constructor, which each subclass calls with its own type.
        /// </summary>
        private readonly RewardType _type;
        #endregion Member Variables

        #region Properties
        /// <summary>
        /// Gets or sets whether the loyalty is active.
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets as to when the reward should be evaluated
        /// </summary>
        public EvaluateRewardTime EvaluateRewardTime { get; set; }

        /// <summary>
        /// Gets or sets the number of days after awarding that the loyalty expires.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int ExpirationDays { get; set; }

        /// <summary>
        /// Gets or sets the number of days after awarding that the loyalty is valid for. 
        /// If this is set to 0, then the reward is valid immediately.
        /// </summary>
        [XmlSerializeDefault("0")]
        public int ValidFromDays { get; set; }

        /// <summary>
        /// Gets or sets the text used on the loyalty. If this is Null, then it's the default text of the chosen reward type
        /// </summary>
        [SerializeNull]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the eligible location.
        /// </summary>
        [SerializeNull]
        [XmlSerializeDefault("Guid.Empty")]
        public Guid EligibleLocationId { get; set; }

        /// <summary>
        /// Gets or sets the valid terminal types.
        /// </summary>
        public ValidTerminalType ValidTerminalTypes { get; set; }
        
        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        [XmlSerializeDefault("HorizontalAlignmentType.Center")]
        public HorizontalAlignmentType TextAlignment { get; set; }

        /// <summary>
        /// Gets or sets whether a message box is displayed when the customer's rewards are displayed
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool ShowMessageBoxNotification { get; set; }

        /// <summary>
        /// Gets or sets whether the reward is printed on the order summary 
        /// Using this as obsoute to match the DB. Changing this in code will change what Unity sees. 
        /// Unity needs to use the PrintOnMemberSummaryOption equivilant of this flag.
        /// </summary>
        [Obsolete]
        [XmlSerializeDefault("false")]
        public bool PrintOnMemberSummary { get; set; }

        /// <summary>
        /// Gets or sets whether the reward is printed on the order summary 
        /// </summary>
        [XmlSerializeDefault("false")]
        public PrintOnMemberSummaryOption PrintOnMemberSummaryOption { get; set; }

        /// <summary>
        /// Gets or sets whether a prompt appears giving the user an option to redeem the reward at transaction closure
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool PromptForRedemption { get; set; }

        /// <summary>
        /// Gets or sets the prompt text
        /// </summary>
        [SerializeNull]
        public string PromptForRedemptionText { get; set; }
        #endregion Properties

        #region Generated Properties

        /// <summary>
        /// Gets or sets whether the reward is only evaluated when order is closed. Maps to/from EvaluateReward property
        /// </summary>
        public bool CloseOrder
        {
            // The property reports true only if the CloseOrder bits are all set in
            // EvaluateRewardTime. The other flags do not affect it.
            get { return ((this.EvaluateRewardTime & Pos.EvaluateRewardTime.CloseOrder) == Pos.EvaluateRewardTime.CloseOrder); }

            set
            {
                if (value)
                {
                    // This sets only this flag and leaves NewCard and AssignCustomer untouched.
                    this.EvaluateRewardTime |= Pos.EvaluateRewardTime.CloseOrder;
                }
                else
                {
                    // This clears only this flag and leaves the other flags as they are.
                    this.EvaluateRewardTime &= (~Pos.EvaluateRewardTime.CloseOrder);
                }
            }
        }

        /// <summary>
        /// Gest or sets whether the reward is evaluated when a new card is presented
        /// </summary>
        public bool NewCard
        {
            get { return ((this.EvaluateRewardTime & Pos.EvaluateRewardTime.NewCard) == Pos.EvaluateRewardTime.NewCard); }

            set
            {
                if (value)
                {
                    // This adds the NewCard bit without changing the other evaluation times.
                    this.EvaluateRewardTime |= Pos.EvaluateRewardTime.NewCard;
                }
                else
                {
                    // This clears only the NewCard bit.
                    this.EvaluateRewardTime &= (~Pos.EvaluateRewardTime.NewCard);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the reward is evaluated when a card is re-presented or a new card is presented
        /// </summary>
        public bool AssignCustomer
        {
            get { return ((this.EvaluateRewardTime & Pos.EvaluateRewardTime.AssignCustomer) == Pos.EvaluateRewardTime.AssignCustomer); }

            set
            {
                if (value)
                {
                    // This adds the AssignCustomer bit without changing the other evaluation
                    // times.
                    this.EvaluateRewardTime |= Pos.EvaluateRewardTime.AssignCustomer;
                }
                else
                {
                    // This clears only the AssignCustomer bit.
                    this.EvaluateRewardTime &= (~Pos.EvaluateRewardTime.AssignCustomer);
                }
            }
        }

        /// <summary>
        /// Gets the type of this <see cref="LoyaltyReward"/>.
        /// </summary>
        public RewardType Type => _type;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoyaltyReward"/> class.
        /// </summary>
        /// <param name="type">The <see cref="RewardType"/>.</param>
        protected LoyaltyReward(RewardType type)
        {
            // The reward type is fixed at construction, and it is not written by Write or restored
            // by Read.
            _type = type;
        }
        #endregion Generated Properties

        #region Methods
        /// <summary>
        /// Gets the value of this reward.
        /// </summary>
        /// <param name="settings">The <see cref="ILocationSettings"/>.</param>
        /// <returns>The value of the reward or the <see cref="decimal.Zero"/> if none defined.</returns>
        public virtual decimal GetValue(ILocationSettings settings)
        {
            // The base reward has no value. Subclasses override this method to supply one.
            return decimal.Zero;
        }

        /// <summary>
        /// Fills the %tag% placeholders in the text with the customer name and dates formatted as
        /// short dates in the current culture.
        /// </summary>
        public string FormatText(string text, string customerName, DateTime validFromDate, DateTime expirationDate, DateTime dateAwarded)
        {
            // A MinValue expiration means the reward does not expire, and it is shown as the
            // literal "Never".
            var formattedExpirationDate = expirationDate == DateTime.MinValue ? "Never" : expirationDate.ToShortDateString();
            // A MinValue valid-from date falls back to the awarded date. For example, an award on
            // 1 March with no valid-from date shows 1 March.
            var formattedValidFromDate = validFromDate == DateTime.MinValue ? dateAwarded.ToShortDateString() : validFromDate.ToShortDateString();
            // A null text is treated as empty, so the method returns "" and never null.
            var formattedText = text ?? "";
            if (!string.IsNullOrEmpty(formattedText))
            {
                // Each tag is matched as "%Name%", using the enum member's name between percent
                // signs. The replacements run in sequence, so text that one replacement inserts
                // can be matched by a later tag.
                formattedText = formattedText.Replace(string.Format("%{0}%", RewardTextTag.CustomerName), customerName);
                formattedText = formattedText.Replace(string.Format("%{0}%", RewardTextTag.ValidFromDate), formattedValidFromDate);
                formattedText = formattedText.Replace(string.Format("%{0}%", RewardTextTag.ExpirationDate), formattedExpirationDate);
                formattedText = formattedText.Replace(string.Format("%{0}%", RewardTextTag.AwardedDate), dateAwarded.ToShortDateString());
            }

            return formattedText;
        }

        #endregion Methods

        #region IUploadable Members

        /// <summary>
        /// Reads this object from a reader.
        /// </summary>
        /// <param name="reader">The <see cref="IReader"/> to read from.</param>
        protected override void Read(IReader reader)
        {
            // The base fields come first in the stream, so the call to the base class must stay
            // ahead of the reads that follow.
            base.Read(reader);
            Active = reader.ReadBoolean();
            // The flags are stored as a single byte, so only the low eight bits of
            // EvaluateRewardTime survive a binary round trip.
            EvaluateRewardTime = (EvaluateRewardTime)reader.ReadByte();
            ExpirationDays = reader.ReadInt32();
            ValidFromDays = reader.ReadInt32();
            Text = reader.ReadStringNull();
            // If no location was written, the result is Guid.Empty, which matches the XML default.
            EligibleLocationId = reader.ReadGuidNull() ?? Guid.Empty;
            ValidTerminalTypes = (ValidTerminalType)reader.ReadByte();
            // Read and Write must handle fields in exactly the same order and width, so any added
            // field goes at the same position in both. TextAlignment is stored as four bytes,
            // unlike the other enums, which are stored as one.
            TextAlignment = (HorizontalAlignmentType) reader.ReadInt32();
            ShowMessageBoxNotification = reader.ReadBoolean();
            PrintOnMemberSummary = reader.ReadBoolean();
            PrintOnMemberSummaryOption = (PrintOnMemberSummaryOption)reader.ReadByte();
            PromptForRedemption = reader.ReadBoolean();
            PromptForRedemptionText = reader.ReadStringNull();
        }

        /// <summary>
        /// Writes this object to a writer.
        /// </summary>
        /// <param name="writer">The <see cref="IWriter"/> to write to.</param>
        protected override void Write(IWriter writer)
        {
            // The base fields are written first, which mirrors the order Read expects.
            base.Write(writer);
            writer.WriteBoolean(Active);
            writer.WriteByte((byte)this.EvaluateRewardTime);
            writer.WriteInt32(ExpirationDays);
            writer.WriteInt32(ValidFromDays);
            writer.WriteStringNull(Text);
            // Guid.Empty is written as a value, not as null. After reading it back,
            // EligibleLocationId is Guid.Empty either way.
            writer.WriteGuidNull(EligibleLocationId);
            writer.WriteByte((byte)ValidTerminalTypes);
            writer.WriteInt32((int) TextAlignment);
            writer.WriteBoolean(ShowMessageBoxNotification);
            // Both the old boolean and the newer option are written, so readers that know only one
            // of them still get a value.
            writer.WriteBoolean(PrintOnMemberSummary);
            writer.WriteByte((byte)PrintOnMemberSummaryOption);
            writer.WriteBoolean(PromptForRedemption);
            writer.WriteStringNull(PromptForRedemptionText);
        }

        /// <summary>
        /// Reads this object from an xml reader.
        /// </summary>
        /// <param name="reader">The <see cref="IXmlReader"/> to read from.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            Active = reader.ReadBoolean("Active", true);
            // The current value is passed as the fallback, so a missing attribute leaves the
            // existing flags in place.
            EvaluateRewardTime = reader.ReadEnum("EvaluateRewardTime", EvaluateRewardTime);
            ExpirationDays = reader.ReadInt32("ExpirationDays", 0);
            ValidFromDays = reader.ReadInt32("ValidFromDays", 0);
            Text = reader.ReadString("Text", Text);
            EligibleLocationId = reader.ReadGuid("EligibleLocationId", Guid.Empty);
            ValidTerminalTypes = reader.ReadEnum("ValidTerminalTypes", ValidTerminalTypes);

            // A missing attribute resets the alignment to Center. A missing EvaluateRewardTime or
            // ValidTerminalTypes does not do this.
            TextAlignment = reader.ReadEnum("TextAlignment", HorizontalAlignmentType.Center);
            ShowMessageBoxNotification = reader.ReadBoolean("ShowMessageBoxNotification", false);
            PrintOnMemberSummary = reader.ReadBoolean("PrintOnMemberSummary", false);
            PrintOnMemberSummaryOption = reader.ReadEnum("PrintOnMemberSummaryOption", PrintOnMemberSummaryOption);
            PromptForRedemption = reader.ReadBoolean("PromptForRedemption", false);
            PromptForRedemptionText = reader.ReadString("PromptForRedemptionText", PromptForRedemptionText);

            // This handles the old attribute, New attribute is used since the Unity application uses it underneath this level.
            if (reader.ReadString("Alignment", null) != null)
            {
                // The older "Alignment" attribute overrides "TextAlignment" whenever both are
                // present. That makes this step come after the TextAlignment read.
                TextAlignment = reader.ReadEnum("Alignment", HorizontalAlignmentType.Center);
            }
        }

        /// <summary>
        /// Writes this object to an xml writer.
        /// </summary>
        /// <param name="writer">The <see cref="IXmlWriter"/> to write to.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean("Active", Active, true);
            // No default is given here, unlike the other fields, so the value is presumably always
            // written.
            writer.WriteEnum("EvaluateRewardTime", EvaluateRewardTime);
            writer.WriteInt32("ExpirationDays", ExpirationDays, 0);
            writer.WriteInt32("ValidFromDays", ValidFromDays, 0);
            writer.WriteString("Text", Text);
            writer.WriteGuid("EligibleLocationId", EligibleLocationId, Guid.Empty);
            writer.WriteEnum("ValidTerminalTypes", ValidTerminalTypes);
            // Center is passed as the default, matching the Center fallback used when reading.
            writer.WriteEnum("TextAlignment", TextAlignment, HorizontalAlignmentType.Center);
            writer.WriteBoolean("ShowMessageBoxNotification", ShowMessageBoxNotification, false);
            writer.WriteBoolean("PrintOnMemberSummary", PrintOnMemberSummary, false);
            writer.WriteEnum("PrintOnMemberSummaryOption", PrintOnMemberSummaryOption);
            writer.WriteBoolean("PromptForRedemption", PromptForRedemption, false);
            writer.WriteString("PromptForRedemptionText", PromptForRedemptionText);
        }
        #endregion IUploadable Members

        #region IXmlName Members

        /// <summary>
        /// Gets the XML name - type map.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap => _xmlNameTypeMap;

        /// <summary>
        /// Gets the type - XML name map.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap => _xmlTypeNameMap;

        /// <summary>
        /// The XML type - name map.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>()
        {
            { typeof(AddValueReward), "AddValueReward" },
            { typeof(DiscountReward), "DiscountReward" },
            { typeof(PromotionReward), "PromotionReward" },
            { typeof(VoucherReward), "VoucherReward" }
        };

        /// <summary>
        /// The XML name - type map.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>()
        {
            { "AddValueReward", typeof(AddValueReward) },
            { "DiscountReward", typeof(DiscountReward) },
            { "PromotionReward", typeof(PromotionReward) },
            { "VoucherReward", typeof(VoucherReward) }
        };
        #endregion
    }
}
