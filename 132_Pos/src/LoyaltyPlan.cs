/*
 * Defines loyalty plans as an abstract base with four concrete kinds, each fixing its PlanType in
 * its constructor. A keyed collection of plans hands out the next free reward and bonus event ids.
 * Plans save in a binary form and an XML form, with subclass fields written after the base fields.
 * Because the collection holds the abstract type, it records each plan's concrete kind: a byte tag
 * in the binary form and an element name from the static maps in the XML form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Syrator.Foundation;
using Pos.Loyalty;

namespace Pos
{
    [Serializable]
    [SerializeDerived(typeof(CurrencyPlan))]
    [SerializeDerived(typeof(FrequencyPlan))]
    [SerializeDerived(typeof(ItemPlan))]
    [SerializeDerived(typeof(PointPlan))]
    [XmlSerializeDerived(typeof(CurrencyPlan), "CurrencyPlan")]
    [XmlSerializeDerived(typeof(FrequencyPlan), "FrequencyPlan")]
    [XmlSerializeDerived(typeof(ItemPlan), "ItemPlan")]
    [XmlSerializeDerived(typeof(PointPlan), "PointPlan")]
    public abstract class LoyaltyPlan : SettingsObjectBase
    {
        #region Fields, Properties, Types

        /// <summary>
        /// Maps XML element names to concrete plan types for reading. Its entries repeat the
        /// XmlSerializeDerived names and must stay in step with them and with the reverse map.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<String, Type> _xmlNameTypeMap;

        /// <summary>
        /// Reverse of the name map, used by LoyaltyPlans when writing XML.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, String> _xmlTypeNameMap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<String, Type> XmlNameTypeMap => _xmlNameTypeMap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, String> XmlTypeNameMap => _xmlTypeNameMap;

        private LoyaltyPlanRewardType _rewardType;
        /// <summary>
        /// Set only by the constructor and saved by neither serializer. The concrete type created
        /// at read time restores it.
        /// </summary>
        private readonly PlanType _type;

        public PlanType Type => _type;

        [XmlSerializeDefault("true")]
        public bool Active { get; set; }
        [XmlSerializeDefault("false")]
        public bool EnforceDateRanges { get; set; }
        [XmlSerializeDefault("DateTime.MinValue")]
        [XmlSerializeDate]
        public DateTime StartDate { get; set; }
        [XmlSerializeDefault("DateTime.MinValue")]
        [XmlSerializeDate]
        public DateTime EndDate { get; set; }
        public LoyaltyPlanRewards Rewards { get; set; }
        public LoyaltyPlanEmails Emails { get; set; }
        public BonusEvents BonusEvents { get; set; }

        public LoyaltyPlanRewardType RewardType
        {
            get => _rewardType;
            set => _rewardType = value;
        }

        [XmlSerializeDefault("false")]
        public bool RequiresRegistration { get; set; }
        [XmlSerializeDefault("false")]
        public bool ShowInCustomerPortal { get; set; }
        [SerializeNull]
        public String Description { get; set; }
        [XmlSerializeDefault("false")]
        public bool ExcludeDiscountedItems { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Builds both maps once, before the type is first used. Adding a plan kind means extending
        /// both maps, the attributes above, and the byte tags in LoyaltyPlans.
        /// </summary>
        static LoyaltyPlan()
        {
            _xmlNameTypeMap = new Dictionary<String, Type>
                             {
                                 {"CurrencyPlan", typeof (CurrencyPlan)},
                                 {"FrequencyPlan", typeof (FrequencyPlan)},
                                 {"ItemPlan", typeof (ItemPlan)},
                                 {"PointPlan", typeof (PointPlan)}
                             };

            _xmlTypeNameMap = new Dictionary<Type, String>
                             {
                                 {typeof (CurrencyPlan), "CurrencyPlan"},
                                 {typeof (FrequencyPlan), "FrequencyPlan"},
                                 {typeof (ItemPlan), "ItemPlan"},
                                 {typeof (PointPlan), "PointPlan"}
                             };
        }

        /// <summary>
        /// Protected, so only subclasses construct plans, each passing its own PlanType.
        /// Collections start empty so a new plan has no null lists.
        /// </summary>
        protected LoyaltyPlan(PlanType type)
        {
            Rewards = new LoyaltyPlanRewards();
            Emails = new LoyaltyPlanEmails();
            BonusEvents = new BonusEvents();
            _type = type;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The reward type travels as one byte cast to and from the enum, so its values must fit in
        /// a byte. Fields follow the base fields in the order Write emits them.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _rewardType = (LoyaltyPlanRewardType)reader.ReadByte();
            Active = reader.ReadBoolean();
            EnforceDateRanges = reader.ReadBoolean();
            StartDate = reader.ReadDateTime();
            EndDate = reader.ReadDateTime();
            Rewards = reader.ReadObject<LoyaltyPlanRewards>();
            Emails = reader.ReadObject<LoyaltyPlanEmails>();
            BonusEvents = reader.ReadObject<BonusEvents>();
            RequiresRegistration = reader.ReadBoolean();
            ShowInCustomerPortal = reader.ReadBoolean();
            Description = reader.ReadStringNull();
            ExcludeDiscountedItems = reader.ReadBoolean();

        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((Byte)_rewardType);
            writer.WriteBoolean(Active);
            writer.WriteBoolean(EnforceDateRanges);
            writer.WriteDateTime(StartDate);
            writer.WriteDateTime(EndDate);
            writer.WriteObject(Rewards);
            writer.WriteObject(Emails);
            writer.WriteObject(BonusEvents);
            writer.WriteBoolean(RequiresRegistration);
            writer.WriteBoolean(ShowInCustomerPortal);
            writer.WriteStringNull(Description);
            writer.WriteBoolean(ExcludeDiscountedItems);
        }

        /// <summary>
        /// RewardType and Description fall back to their current values. The other fields fall back
        /// to fixed defaults that match the attributes and Write.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _rewardType = reader.ReadEnum("RewardType", _rewardType);
            Active = reader.ReadBoolean("Active", true);
            EnforceDateRanges = reader.ReadBoolean("EnforceDateRanges", false);
            StartDate = reader.ReadDate("StartDate", DateTime.MinValue);
            EndDate = reader.ReadDate("EndDate", DateTime.MinValue);
            Rewards = reader.ReadObjectList<LoyaltyPlanRewards, LoyaltyPlanReward>("Rewards", "Reward", Rewards, XmlReadListOptions.None);
            Emails = reader.ReadObjectList<LoyaltyPlanEmails, LoyaltyPlanEmail>("Emails", "Email", Emails, XmlReadListOptions.None);
            BonusEvents = reader.ReadObjectList<BonusEvents, BonusEvent>("BonusEvents", "BonusEvent", BonusEvents);
            RequiresRegistration = reader.ReadBoolean("RequiresRegistration", false);
            ShowInCustomerPortal = reader.ReadBoolean("ShowInCustomerPortal", false);
            Description = reader.ReadString("Description", Description);
            ExcludeDiscountedItems = reader.ReadBoolean("ExcludeDiscountedItems", false);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum("RewardType", _rewardType);
            writer.WriteBoolean("Active", Active, true);
            writer.WriteBoolean("EnforceDateRanges", EnforceDateRanges, false);
            writer.WriteDate("StartDate", StartDate, DateTime.MinValue);
            writer.WriteDate("EndDate", EndDate, DateTime.MinValue);
            writer.WriteObjectList("Rewards", "Reward", Rewards);
            writer.WriteObjectList("Emails", "Email", Emails);
            writer.WriteObjectList("BonusEvents", "BonusEvent", BonusEvents);
            writer.WriteBoolean("RequiresRegistration", RequiresRegistration, false);
            writer.WriteBoolean("ShowInCustomerPortal", ShowInCustomerPortal, false);
            writer.WriteString("Description", Description);
            writer.WriteBoolean("ExcludeDiscountedItems", ExcludeDiscountedItems, false);
        }

        #endregion
    }

    [Serializable]
    public class CurrencyPlan : LoyaltyPlan
    {
        #region Methods

        public CurrencyPlan()
            : base(PlanType.Currency)
        {
        }

        #endregion
    }

    [Serializable]
    public class FrequencyPlan : LoyaltyPlan
    {
        #region Methods

        public FrequencyPlan()
            : base(PlanType.Frequency)
        {
        }

        #endregion
    }

    [Serializable]
    public class ItemPlan : LoyaltyPlan
    {
        #region Fields, Properties, Types

        /// <summary>
        /// Saved after all base plan fields in both forms.
        /// </summary>
        public Int32 ItemGroupId { get; set; }

        #endregion

        #region Methods

        public ItemPlan()
            : base(PlanType.Item)
        {
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Reads the base fields first, which brings the stream to ItemGroupId, the field Write
        /// places last.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ItemGroupId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ItemGroupId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            ItemGroupId = reader.ReadInt32("ItemGroupId", ItemGroupId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("ItemGroupId", ItemGroupId);
        }

        #endregion
    }

    [Serializable]
    public class PointPlan : LoyaltyPlan
    {
        #region Fields, Properties, Types

        /// <summary>
        /// Both serializers store this as a sequence of factor objects.
        /// </summary>
        public List<LoyaltyPlanFactor> Factors { get; set; }

        [XmlSerializeDefault("false")]
        public bool LimitByNetPoints { get; set; }

        /// <summary>
        /// Both net point bounds are saved whether or not LimitByNetPoints is set.
        /// </summary>
        [XmlSerializeDefault("0")]
        public Int32 MinimumNetPoints { get; set; }

        [XmlSerializeDefault("0")]
        public Int32 MaximumNetPoints { get; set; }

        #endregion

        #region Methods

        public PointPlan()
            : base(PlanType.Point)
        {
            Factors = new List<LoyaltyPlanFactor>();
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Factors arrive as a count followed by that many objects. The list is created with that
        /// capacity and replaces any existing list. The net point fields come after the factors,
        /// matching Write.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Int32 count = reader.ReadInt32();
            Factors = new List<LoyaltyPlanFactor>(count);

            for (Int32 loop = 0; loop < count; loop++)
            {
                LoyaltyPlanFactor factor = reader.ReadObject<LoyaltyPlanFactor>();
                Factors.Add(factor);
            }

            LimitByNetPoints = reader.ReadBoolean();
            MinimumNetPoints = reader.ReadInt32();
            MaximumNetPoints = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(Factors.Count);

            foreach (LoyaltyPlanFactor factor in Factors)
                writer.WriteObject(factor);

            writer.WriteBoolean(LimitByNetPoints);
            writer.WriteInt32(MinimumNetPoints);
            writer.WriteInt32(MaximumNetPoints);
        }

        /// <summary>
        /// Unlike the binary Read, this passes the current Factors list as the fallback.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            Factors = reader.ReadObjectList<List<LoyaltyPlanFactor>, LoyaltyPlanFactor>("Factors", "Factor", Factors);
            LimitByNetPoints = reader.ReadBoolean("LimitByNetPoints", false);
            MinimumNetPoints = reader.ReadInt32("MinimumNetPoints", 0);
            MaximumNetPoints = reader.ReadInt32("MaximumNetPoints", 0);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectList("Factors", "Factor", Factors);
            writer.WriteBoolean("LimitByNetPoints", LimitByNetPoints, false);
            writer.WriteInt32("MinimumNetPoints", MinimumNetPoints, 0);
            writer.WriteInt32("MaximumNetPoints", MaximumNetPoints, 0);
        }

        #endregion
    }

    /// <summary>
    /// Holds plans under the abstract type, so both forms must record each plan's concrete kind.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class LoyaltyPlans : Dictionary<Int32, LoyaltyPlan>, ISerialize, IXmlSerialize
    {
        #region Methods

        public LoyaltyPlans()
        {
        }

        public LoyaltyPlans(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Takes the largest bonus event id across every plan, without filtering any, and adds one,
        /// so ids are unique across the whole collection rather than per plan. With no events it
        /// returns 1; with ids 3 and 7 it returns 8.
        /// </summary>
        public Int32 GetNextBonusEventId()
        {
            var ids = Values.SelectMany(i => i.BonusEvents).Select(i => i.Id).ToList();
            return (ids.Count == 0 ? 0 : ids.Max()) + 1;
        }

        /// <summary>
        /// Same rule for rewards: the highest reward id in any plan plus one, or 1 when no plan has
        /// rewards.
        /// </summary>
        public Int32 GetNextRewardId()
        {

            var ids = Values.SelectMany(i => i.Rewards).Select(i => i.Id).ToList();
            return (ids.Count == 0 ? 0 : ids.Max()) + 1;
        }

        #endregion

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            Int32 count = reader.ReadInt32();

            for (Int32 loop = 0; loop < count; loop++)
            {
                Int32 key = reader.ReadInt32();
                LoyaltyPlan value;

                // The byte before each plan selects its concrete type: 0 currency, 1 frequency, 2
                // item, 3 point. These must match the tags Write emits. Any other value throws
                // InvalidDerivedTypeException.
                switch (reader.ReadByte())
                {
                    case 0:
                        value = reader.ReadObject<CurrencyPlan>();
                        break;
                    case 1:
                        value = reader.ReadObject<FrequencyPlan>();
                        break;
                    case 2:
                        value = reader.ReadObject<ItemPlan>();
                        break;
                    case 3:
                        value = reader.ReadObject<PointPlan>();
                        break;
                    default:
                        throw new InvalidDerivedTypeException();
                }

                // The dictionary is not cleared first, so Add throws on a key that repeats or is
                // already present.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (KeyValuePair<Int32, LoyaltyPlan> kvp in this)
            {
                Int32 key = kvp.Key;
                writer.WriteInt32(key);
                LoyaltyPlan value = kvp.Value;

                // Writes the tag that Read maps back to a type. A subclass outside these four
                // throws InvalidDerivedTypeException.
                if (value is CurrencyPlan)
                    writer.WriteByte(0);
                else if (value is FrequencyPlan)
                    writer.WriteByte(1);
                else if (value is ItemPlan)
                    writer.WriteByte(2);
                else if (value is PointPlan)
                    writer.WriteByte(3);
                else
                    throw new InvalidDerivedTypeException();

                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader) {
            // Uses the name map to pick each element's concrete type and takes each plan's Id as
            // its key.
            reader.ReadObjectTypedDictionaryItems("LoyaltyPlan", k => k.Id, LoyaltyPlan.XmlNameTypeMap, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            // Uses the reverse map to name each plan's element by its concrete type.
            writer.WriteObjectTypedDictionaryItems("LoyaltyPlan", LoyaltyPlan.XmlTypeNameMap, this);
        }

        #endregion
    }
}
