/*
 * Holds the settings of one kind of loyalty card, and a keyed set of cards that maps an entered
 * account number to the card it belongs to. Each card defines an account format (a length and an
 * optional prefix), numeric account ranges, linked plans and discounts. Each card is saved in a
 * binary form and an XML form whose field lists mirror each other. Lookup first tries cards whose
 * ranges contain the number and only then falls back to a card with no ranges. IsRangeAvailable
 * lets callers test a proposed range against one card's existing ranges.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class LoyaltyCard : SettingsObjectBase
    {
        #region Fields, Properties, Types

        /// <summary>
        /// Total number of characters an account number must have, prefix included, to match this
        /// card. The lookup compares it with the string length, so leading zeros count. The XML
        /// Read and Write use the same 15 as this attribute.
        /// </summary>
        [XmlSerializeDefault("15")]
        public byte AccountLength { get; set; }
        /// <summary>
        /// The lookup treats null as an empty prefix, so every number of the right length passes
        /// the prefix test.
        /// </summary>
        [SerializeNull]
        public String Prefix { get; set; }
        [XmlSerializeDefault("true")]
        public bool Active { get; set; }
        public LoyaltyCardPlans Plans { get; set; }
        public IdList DiscountIds { get; set; }
        [SerializeNull]
        public String Description { get; set; }
        [XmlSerializeDefault("false")]
        public bool DiscountsRequireRegistration { get; set; }
        public Int32 ImageId { get; set; }
        [XmlSerializeDefault("0")]
        public Int16 ExpirationDays { get; set; }
        [XmlSerializeDefault("0")]
        public Int16 DiscountExpirationDays { get; set; }
        [XmlSerializeDefault("0")]
        public Int32 EnrollCardItemId { get; set; }
        [XmlSerializeDefault("0")]
        public Int32 RenewCardItemId { get; set; }
        public GuestCheckMessage WelcomeMessage { get; set; }
        [XmlSerializeDefault("0")]
        public Int32 WelcomeSurveyId { get; set; }
        /// <summary>
        /// Inclusive bounds applied to the digits after the prefix. A card with an empty list acts
        /// as a catch-all for its length and prefix, but only after every ranged card has been
        /// tried.
        /// </summary>
        public AccountRanges AccountRanges { get; set; }
        [XmlSerializeDefault("false")]
        public bool ApprovalNeeded { get; set; }
        [XmlSerializeDefault("false")]
        public bool RequireSwipeToAssociateAccount { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Starts every collection and the welcome message as an empty instance, so a new card has
        /// no null members.
        /// </summary>
        public LoyaltyCard()
        {
            Plans = new LoyaltyCardPlans();
            DiscountIds = new IdList();
            AccountRanges = new AccountRanges();
            WelcomeMessage = new GuestCheckMessage();
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Consumes fields in exactly the order Write emits them, after the base class fields.
        /// Adding, removing or reordering a field on one side only shifts every later value.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            AccountLength = reader.ReadByte();
            Prefix = reader.ReadStringNull();
            Active = reader.ReadBoolean();
            Plans = reader.ReadObject<LoyaltyCardPlans>();
            DiscountIds = reader.ReadObject<IdList>();
            Description = reader.ReadStringNull();
            DiscountsRequireRegistration = reader.ReadBoolean();
            ImageId = reader.ReadInt32();
            ExpirationDays = reader.ReadInt16();
            DiscountExpirationDays = reader.ReadInt16();
            EnrollCardItemId = reader.ReadInt32();
            RenewCardItemId = reader.ReadInt32();
            WelcomeMessage = reader.ReadObject<GuestCheckMessage>();
            WelcomeSurveyId = reader.ReadInt32();
            AccountRanges = reader.ReadObject<AccountRanges>();
            ApprovalNeeded = reader.ReadBoolean();
            RequireSwipeToAssociateAccount = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte(AccountLength);
            writer.WriteStringNull(Prefix);
            writer.WriteBoolean(Active);
            writer.WriteObject(Plans);
            writer.WriteObject(DiscountIds);
            writer.WriteStringNull(Description);
            writer.WriteBoolean(DiscountsRequireRegistration);
            writer.WriteInt32(ImageId);
            writer.WriteInt16(ExpirationDays);
            writer.WriteInt16(DiscountExpirationDays);
            writer.WriteInt32(EnrollCardItemId);
            writer.WriteInt32(RenewCardItemId);
            writer.WriteObject(WelcomeMessage);
            writer.WriteInt32(WelcomeSurveyId);
            writer.WriteObject(AccountRanges);
            writer.WriteBoolean(ApprovalNeeded);
            writer.WriteBoolean(RequireSwipeToAssociateAccount);
        }

        /// <summary>
        /// The second argument is the fallback. Most fields use fixed defaults that match the
        /// attributes and Write. Prefix, Description, ImageId and the collections fall back to
        /// their current values.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            AccountLength = reader.ReadByte("AccountLength", 15);
            Prefix = reader.ReadString("Prefix", Prefix);
            Active = reader.ReadBoolean("Active", true);
            Plans = reader.ReadObjectList<LoyaltyCardPlans, LoyaltyCardPlan>("Plans", "Plan", Plans, XmlReadListOptions.None);
            DiscountIds = reader.ReadInt32List<IdList>("DiscountIds", "DiscountId", DiscountIds);
            Description = reader.ReadString("Description", Description);
            DiscountsRequireRegistration = reader.ReadBoolean("DiscountsRequireRegistration", false);
            ImageId = reader.ReadInt32("ImageId", ImageId);
            ExpirationDays = reader.ReadInt16("ExpirationDays", 0);
            DiscountExpirationDays = reader.ReadInt16("DiscountExpirationDays", 0);
            EnrollCardItemId = reader.ReadInt32("EnrollCardItemId", 0);
            RenewCardItemId = reader.ReadInt32("RenewCardItemId", 0);
            WelcomeMessage = reader.ReadObject("WelcomeMessage", WelcomeMessage);
            WelcomeSurveyId = reader.ReadInt32("WelcomeSurveyId", 0);
            AccountRanges = reader.ReadObjectList<AccountRanges, AccountRange>("AccountRanges", "AccountRange", AccountRanges);
            ApprovalNeeded = reader.ReadBoolean("ApprovalNeeded", false);
            RequireSwipeToAssociateAccount = reader.ReadBoolean("RequireSwipeToAssociateAccount", false);
        }

        /// <summary>
        /// The third argument repeats the default used in Read and in the XmlSerializeDefault
        /// attribute, so change all three together.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteByte("AccountLength", AccountLength, 15);
            writer.WriteString("Prefix", Prefix);
            writer.WriteBoolean("Active", Active, true);
            writer.WriteObjectList("Plans", "Plan", Plans);
            writer.WriteInt32List("DiscountIds", "DiscountId", DiscountIds);
            writer.WriteString("Description", Description);
            writer.WriteBoolean("DiscountsRequireRegistration", DiscountsRequireRegistration, false);
            writer.WriteInt32("ImageId", ImageId);
            writer.WriteInt16("ExpirationDays", ExpirationDays, 0);
            writer.WriteInt16("DiscountExpirationDays", DiscountExpirationDays, 0);
            writer.WriteInt32("EnrollCardItemId", EnrollCardItemId, 0);
            writer.WriteInt32("RenewCardItemId", RenewCardItemId, 0);
            writer.WriteObject("WelcomeMessage", WelcomeMessage);
            writer.WriteInt32("WelcomeSurveyId", WelcomeSurveyId, 0);
            writer.WriteObjectList("AccountRanges", "AccountRange", AccountRanges);
            writer.WriteBoolean("ApprovalNeeded", ApprovalNeeded, false);
            writer.WriteBoolean("RequireSwipeToAssociateAccount", RequireSwipeToAssociateAccount, false);
        }

        #endregion
    }

    /// <summary>
    /// In the binary form each card is stored with its key, while the XML form takes the key from
    /// each card's Id.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class LoyaltyCards : Dictionary<Int32, LoyaltyCard>, ISerialize, IXmlSerialize
    {
        #region Methods

        public LoyaltyCards()
        {
        }

        /// <summary>
        /// Constructor signature the Dictionary base needs for runtime ISerializable
        /// deserialization.
        /// </summary>
        public LoyaltyCards(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Find the id of the card that an account number belongs to.  This is typically used by order types to determine which
        /// card to use for an entered account number.
        /// </summary>
        /// <param name="accountNumber">Account number to search for.</param>
        /// <param name="defaultId">The id to use if a card is not matched.</param>
        /// <returns>The id of the card to use.</returns>
        public Int32 GetLoyaltyCardIdFromAccountNumber(String accountNumber, Int32 defaultId)
        {
            // Returns defaultId for a null or empty string, a non-numeric string, or no matching
            // card.
            LoyaltyCard card = GetLoyaltyCardFromAccountNumber(accountNumber);
            return card == null ? defaultId : card.Id;
        }

        /// <summary>
        /// Find the card that an account number belongs to.  This is typically used by order types to determine which
        /// card to use for an entered account number.
        /// </summary>
        /// <param name="accountNumber">Account number to search for.</param>
        /// <returns>The card to use for that account number.</returns>
        public LoyaltyCard GetLoyaltyCardFromAccountNumber(String accountNumber)
        {
            if (String.IsNullOrEmpty(accountNumber))
                return null;

            Int64 number = 0;

            // The whole string must parse as a 64-bit integer, so an account containing letters
            // matches no card. The parsed value only acts as a gate and is overwritten below.
            if (!Int64.TryParse(accountNumber, out number))
                return null;

            // First pass: a card matches only if it is not deleted, its length and prefix fit, at
            // least one character follows the prefix, and that remainder lies inside one of its
            // ranges, bounds included. Example: for "12345", a card with prefix "12", length 5 and
            // range 300–400 parses 345 and matches. Cards without ranges never match here, because
            // the inner loop has nothing to test.
            foreach (LoyaltyCard card in Values)
            {
                String prefix = card.Prefix ?? "";

                if (!card.IsDeleted && accountNumber.Length == card.AccountLength && accountNumber.StartsWith(prefix) && accountNumber.Length > prefix.Length &&
                    Int64.TryParse(accountNumber.Substring(prefix.Length), out number))
                    foreach (AccountRange range in card.AccountRanges)
                        if (number >= range.Bottom && number <= range.Top)
                            return card;
            }

            // Second pass: the first non-deleted card with a fitting length and prefix and no
            // ranges wins. Unlike the first pass, it needs no characters after the prefix. If
            // several cards qualify, dictionary enumeration order decides.
            foreach (LoyaltyCard card in Values)
            {
                String prefix = card.Prefix ?? "";

                if (!card.IsDeleted && accountNumber.Length == card.AccountLength && accountNumber.StartsWith(prefix) && card.AccountRanges.Count == 0)
                    return card;
            }

            return null;
        }

        /// <summary>
        /// Returns false when the proposed inclusive range touches any existing range of the given
        /// card, by containing it, lying inside it, or having an end inside it. Example: against
        /// 100–200, the range 150–250 fails, 50–250 fails and 201–300 passes. Only the card passed
        /// in is checked, and a card with no ranges always accepts.
        /// </summary>
        public Boolean IsRangeAvailable(LoyaltyCard card, Int64 bottom, Int64 top)
        {
            foreach (AccountRange range in card.AccountRanges)
            {
                if (bottom <= range.Bottom && top >= range.Top)
                    return false;
                if (bottom >= range.Bottom && top <= range.Top)
                    return false;
                if (bottom >= range.Bottom && bottom <= range.Top || top >= range.Bottom && top <= range.Top)
                    return false;
            }

            return true;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Reads a count, then that many key and card pairs, adding them to whatever the dictionary
        /// already holds. Add throws if a key repeats.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Int32 count = reader.ReadInt32();

            for (Int32 loop = 0; loop < count; loop++)
            {
                Int32 key = reader.ReadInt32();
                LoyaltyCard value = reader.ReadObject<LoyaltyCard>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (KeyValuePair<Int32, LoyaltyCard> kvp in this)
            {
                Int32 key = kvp.Key;
                writer.WriteInt32(key);
                LoyaltyCard value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Keys come from each card's Id, unlike the binary form, which keeps the stored key.
            reader.ReadObjectDictionaryItems("LoyaltyCard", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("LoyaltyCard", this);
        }

        #endregion
    }
}
