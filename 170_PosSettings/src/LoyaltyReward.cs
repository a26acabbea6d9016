/*
 * Defines the abstract base shared by loyalty reward types, holding their common settings:
 * eligible location, evaluation times, validity and expiry days, active flag, printing and
 * prompting options, and display text with its alignment. Each settable property stores its value
 * through SetProperty, while the reward kind is fixed once by a derived type through the protected
 * constructor and can only be read afterwards. Values persist by two routes: data-contract members
 * with attribute-declared subclasses, and the Read/Write overrides over a sequential reader and
 * writer. Read and Write handle the same fields in the same order after the base class's own
 * fields, so a change to one must be mirrored in the other.
 */
using System;
using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.Settings
{
    /// <summary>
    /// The four subclasses are declared three times over: as aliases, as data-contract known types
    /// and for derived serialization. KnownType lets the data-contract serializer accept a subclass
    /// where a LoyaltyReward is expected. The alias for GiftCardReward is "AddValueReward", not its
    /// class name.
    /// </summary>
    [DataContract]
    [DerivedTypeAlias(typeof(DiscountReward), "DiscountReward")]
    [DerivedTypeAlias(typeof(GiftCardReward), "AddValueReward")]
    [DerivedTypeAlias(typeof(PromotionReward), "PromotionReward")]
    [DerivedTypeAlias(typeof(VoucherReward), "VoucherReward")]

    [KnownType(typeof(DiscountReward))]
    [KnownType(typeof(GiftCardReward))]
    [KnownType(typeof(PromotionReward))]
    [KnownType(typeof(VoucherReward))]

    [SerializeDerived(typeof(DiscountReward))]
    [SerializeDerived(typeof(GiftCardReward))]
    [SerializeDerived(typeof(PromotionReward))]
    [SerializeDerived(typeof(VoucherReward))]

    public abstract class LoyaltyReward : NamedSettingsObject, IActiveStatus
    {
        private Guid? _eligibleLocationId;
        private RewardEvaluationTimes _evaluationTimes;
        private int _expirationDays;
        private bool _isActive;
        private bool _printOnMemberSummary;
        private PrintOnMemberSummaryOption _printOnMemberSummaryOption;
        private bool _promptForRedemption;
        [SerializeNull]
        private string _promptForRedemptionText;
        private bool _showMessageBoxNotification;
        [SerializeNull]
        private string _text;
        private HorizontalAlignment _textAlignment;
        [DataMember]
        internal readonly LoyaltyRewardType _type;
        private int _validFromDays;
        private ValidTerminalTypes _validTerminalTypes;

        [DataMember]
        public Guid? EligibleLocationId
        {
            get
            {
                return _eligibleLocationId;
            }
            set
            {
                // Every setter passes a string literal equal to its property's name, so renaming a
                // property means renaming that string too.
                SetProperty(ref _eligibleLocationId, value, "EligibleLocationId");
            }
        }

        [DataMember]
        public RewardEvaluationTimes EvaluationTimes
        {
            get
            {
                return _evaluationTimes;
            }
            set
            {
                SetProperty(ref _evaluationTimes, value, "EvaluationTimes");
            }
        }

        [DataMember]
        public int ExpirationDays
        {
            get
            {
                return _expirationDays;
            }
            set
            {
                SetProperty(ref _expirationDays, value, "ExpirationDays");
            }
        }

        [DataMember]
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                SetProperty(ref _isActive, value, "IsActive");
            }
        }

        /// <summary>
        /// Though obsolete, this value still holds its slot in Read and Write. Dropping it from
        /// them would move every later field in the binary layout.
        /// </summary>
        [DataMember]
        [Obsolete]
        public bool PrintOnMemberSummary
        {
            get
            {
                return _printOnMemberSummary;
            }
            set
            {
                SetProperty(ref _printOnMemberSummary, value, "PrintOnMemberSummary");
            }
        }

        [DataMember]
        public PrintOnMemberSummaryOption PrintOnMemberSummaryOption
        {
            get
            {
                return _printOnMemberSummaryOption;
            }
            set
            {
                SetProperty(ref _printOnMemberSummaryOption, value, "PrintOnMemberSummaryOption");
            }
        }

        [DataMember]
        public bool PromptForRedemption
        {
            get
            {
                return _promptForRedemption;
            }
            set
            {
                SetProperty(ref _promptForRedemption, value, "PromptForRedemption");
            }
        }

        [DataMember]
        public string PromptForRedemptionText
        {
            get
            {
                return _promptForRedemptionText;
            }
            set
            {
                SetProperty(ref _promptForRedemptionText, value, "PromptForRedemptionText");
            }
        }

        [DataMember]
        public bool ShowMessageBoxNotification
        {
            get
            {
                return _showMessageBoxNotification;
            }
            set
            {
                SetProperty(ref _showMessageBoxNotification, value, "ShowMessageBoxNotification");
            }
        }

        [DataMember]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                SetProperty(ref _text, value, "Text");
            }
        }

        [DataMember]
        public HorizontalAlignment TextAlignment
        {
            get
            {
                return _textAlignment;
            }
            set
            {
                SetProperty(ref _textAlignment, value, "TextAlignment");
            }
        }

        /// <summary>
        /// Read-only view of the kind fixed at construction. It carries no DataMember because _type
        /// is serialized directly.
        /// </summary>
        public LoyaltyRewardType Type
        {
            get
            {
                return _type;
            }
        }

        [DataMember]
        public int ValidFromDays
        {
            get
            {
                return _validFromDays;
            }
            set
            {
                SetProperty(ref _validFromDays, value, "ValidFromDays");
            }
        }

        [DataMember]
        public ValidTerminalTypes ValidTerminalTypes
        {
            get
            {
                return _validTerminalTypes;
            }
            set
            {
                SetProperty(ref _validTerminalTypes, value, "ValidTerminalTypes");
            }
        }

        /// <summary>
        /// Each subclass passes its own LoyaltyRewardType here. This is the only place _type is
        /// ever assigned.
        /// </summary>
        protected LoyaltyReward(LoyaltyRewardType type) : base()
        {
            _type = type;
        }

        /// <summary>
        /// Fields are read strictly in Write's order, after the base class reads its own, because
        /// the reader is positional with no field names. A mismatch in order or width shifts every
        /// later value.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The Null variants store a possibly absent value, so a reward without a location id
            // comes back as null rather than an empty Guid.
            _eligibleLocationId = reader.ReadGuidNull();
            // EvaluationTimes, PrintOnMemberSummaryOption and ValidTerminalTypes are each kept in
            // one byte and cast back to their enum on reading.
            _evaluationTimes = (RewardEvaluationTimes)reader.ReadByte();
            _expirationDays = reader.ReadInt32();
            _isActive = reader.ReadBoolean();
            _printOnMemberSummary = reader.ReadBoolean();
            _printOnMemberSummaryOption = (PrintOnMemberSummaryOption)reader.ReadByte();
            _promptForRedemption = reader.ReadBoolean();
            _promptForRedemptionText = reader.ReadStringNull();
            _showMessageBoxNotification = reader.ReadBoolean();
            _text = reader.ReadStringNull();
            // TextAlignment, unlike the byte-sized enums, is kept as four bytes. Reading it with
            // ReadByte would misalign ValidFromDays and ValidTerminalTypes.
            _textAlignment = (HorizontalAlignment)reader.ReadInt32();
            _validFromDays = reader.ReadInt32();
            _validTerminalTypes = (ValidTerminalTypes)reader.ReadByte();
        }

        /// <summary>
        /// Mirrors Read field for field: base data first, then each value at the same width Read
        /// expects.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuidNull(_eligibleLocationId);
            writer.WriteByte((byte)_evaluationTimes);
            writer.WriteInt32(_expirationDays);
            writer.WriteBoolean(_isActive);
            writer.WriteBoolean(_printOnMemberSummary);
            writer.WriteByte((byte)_printOnMemberSummaryOption);
            writer.WriteBoolean(_promptForRedemption);
            // The two texts can be null, so the Null variants are used, matching ReadStringNull in
            // Read.
            writer.WriteStringNull(_promptForRedemptionText);
            writer.WriteBoolean(_showMessageBoxNotification);
            writer.WriteStringNull(_text);
            writer.WriteInt32((int)_textAlignment);
            writer.WriteInt32(_validFromDays);
            writer.WriteByte((byte)_validTerminalTypes);
        }
    }
}
