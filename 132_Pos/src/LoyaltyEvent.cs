using System;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// LoyaltyEvent
    /// </summary>
    [Serializable]
    public class LoyaltyEvent : SettingsObjectBase {

        /// <summary>
        /// Gets or sets the status of the event
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets whether the value of the reward(s) are added to the value of the loyalty card 
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool AddValue { get; set; }

        /// <summary>
        /// Gets or sets the event trigger
        /// </summary>
        [XmlSerializeDefault("LoyaltyEventTriggerType.CustomerCreated")]
        public LoyaltyEventTriggerType Trigger { get; set; }

        /// <summary>
        /// Gets or sets the email template for the event
        /// </summary>
        [XmlSerializeDefault("0")]
        public int EmailTemplateId { get; set; }

        /// <summary>
        /// Gets or sets the plan to which the event applies
        /// </summary>
        [XmlSerializeDefault("0")]
        public int LoyaltyPlanId { get; set; }

        /// <summary>
        /// Gets or sets the reward to which the event applies
        /// </summary>
        [XmlSerializeDefault("0")]
        public int LoyaltyRewardId { get; set; }

        /// <summary>
        /// Gets or sets the offset of the trigger
        /// </summary>
        [XmlSerializeDefault("0")]
        public short Offset { get; set; }

        /// <summary>
        /// Gets or sets whether the Offset is measured in days or months
        /// </summary>
        [XmlSerializeDefault("LoyaltyEventOffsetType.Days")]
        public LoyaltyEventOffsetType OffsetType { get; set; }

        /// <summary>
        /// Gets or sets the registration status of the customers to include
        /// </summary>
        [XmlSerializeDefault("CustomerRegistrationStatus.Any")]
        public CustomerRegistrationStatus CustomerRegistrationStatus { get; set; } 

        /// <summary>
        /// Gets or sets whether to include customers based on the loyalty card
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool LimitByLoyaltyCard { get; set; }

        /// <summary>
        /// Gets or sets the list of enabled loyalty cards for this loyalty event
        /// </summary>
        public IdList LoyaltyCardIds { get; set; }

        /// <summary>
        /// Gets or sets whether to include customers based on the number of visits
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool LimitByVisitCount { get; set; }

        /// <summary>
        /// Gets or sets the minimum number of visits
        /// </summary>
        [XmlSerializeDefault("0")]
        public short VisitCountMin { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of visits
        /// </summary>
        [XmlSerializeDefault("0")]
        public short VisitCountMax { get; set; }

        /// <summary>
        /// Gets or sets whether to include customers based on the days elapsed since they last visited the store
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool LimitByDaysSinceLastVisit { get; set; }

        /// <summary>
        /// Gets or sets the minimum number of days elapsed since the customers last visits
        /// </summary>
        [XmlSerializeDefault("0")]
        public short DaysSinceLastVisitMin { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of days elapsed since the customers last visits
        /// </summary>
        [XmlSerializeDefault("0")]
        public short DaysSinceLastVisitMax { get; set; }

        /// <summary>
        /// Gets or sets whether to include only customers with check items, default products or product groups on the order
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool LimitByItemsOrdered { get; set; }

        /// <summary>
        /// Gets or sets the list of order items 
        /// </summary>
        public IdList OrderItemIds { get; set; }

        /// <summary>
        /// Gets or sets whether to check for duplicate emails
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool CheckForDuplicates { get; set; } 

        /// <summary>
        /// Gets or sets the email template for the event when there is a duplicate email
        /// </summary>
        [XmlSerializeDefault("0")]
        public int DuplicateEmailTemplateId { get; set; }

        /// <summary>
        /// Gets or sets the value to add to the card
        /// </summary>
        [XmlSerializeDefault("0")]
        public decimal Value { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public LoyaltyEvent() {
            // Both id lists start empty rather than null, so a new event can be written to either
            // format without null checks, and the XML reader has a default list to fall back on.
            LoyaltyCardIds = new IdList();
            OrderItemIds = new IdList();
        }

        /// <summary>
        /// Load properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IReader"/> that contains serialized data for this instance</param>
        protected override void Read(IReader reader) {
            // The binary form has no field names, so every value must be read in exactly the order
            // and width that Write uses; the base fields come first in both.
            base.Read(reader);
            Active = reader.ReadBoolean();
            AddValue = reader.ReadBoolean();
            // Enums travel as a single byte, so any enum value above 255 would not survive a round
            // trip.
            Trigger = (LoyaltyEventTriggerType)reader.ReadByte();
            EmailTemplateId = reader.ReadInt32();
            LoyaltyPlanId = reader.ReadInt32();
            LoyaltyRewardId = reader.ReadInt32();
            // Offset is a 16-bit value in both formats; it counts days or months depending on
            // OffsetType.
            Offset = reader.ReadInt16();
            OffsetType = (LoyaltyEventOffsetType)reader.ReadByte();
            CustomerRegistrationStatus = (CustomerRegistrationStatus)reader.ReadByte();
            LimitByLoyaltyCard = reader.ReadBoolean();
            // The card id list sits between LimitByLoyaltyCard and the visit-count fields, and
            // Write must put it in the same place.
            LoyaltyCardIds = reader.ReadObject<IdList>();
            LimitByVisitCount = reader.ReadBoolean();
            VisitCountMin = reader.ReadInt16();
            VisitCountMax = reader.ReadInt16();
            LimitByDaysSinceLastVisit = reader.ReadBoolean();
            DaysSinceLastVisitMin = reader.ReadInt16();
            DaysSinceLastVisitMax = reader.ReadInt16();
            LimitByItemsOrdered = reader.ReadBoolean();
            OrderItemIds = reader.ReadObject<IdList>();
            CheckForDuplicates = reader.ReadBoolean();
            DuplicateEmailTemplateId = reader.ReadInt32();
            // Value is the last field; any new field must be added after it in both Read and Write
            // to keep the two in step.
            Value = reader.ReadDecimal();
        } 

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IWriter writer) {
            // This order must match Read field for field; adding, removing or reordering a line
            // here without the same change there shifts every later value.
            base.Write(writer);
            writer.WriteBoolean(Active);
            writer.WriteBoolean(AddValue);
            // Narrowing casts like this one must match the ReadByte calls in Read, so each enum's
            // values must fit in a byte.
            writer.WriteByte((byte)Trigger);
            writer.WriteInt32(EmailTemplateId);
            writer.WriteInt32(LoyaltyPlanId);
            writer.WriteInt32(LoyaltyRewardId);
            writer.WriteInt16(Offset);
            writer.WriteByte((byte)OffsetType);
            writer.WriteByte((byte)CustomerRegistrationStatus);
            writer.WriteBoolean(LimitByLoyaltyCard);
            writer.WriteObject(LoyaltyCardIds);
            writer.WriteBoolean(LimitByVisitCount);
            writer.WriteInt16(VisitCountMin);
            writer.WriteInt16(VisitCountMax);
            writer.WriteBoolean(LimitByDaysSinceLastVisit);
            writer.WriteInt16(DaysSinceLastVisitMin);
            writer.WriteInt16(DaysSinceLastVisitMax);
            writer.WriteBoolean(LimitByItemsOrdered);
            writer.WriteObject(OrderItemIds);
            writer.WriteBoolean(CheckForDuplicates);
            writer.WriteInt32(DuplicateEmailTemplateId);
            writer.WriteDecimal(Value);
        } 

        /// <summary>
        /// Initialize the properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IXmlReader"/> that contains serialized data for this instance</param>
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            // Each XML default here matches the XmlSerializeDefault attribute on its property, so
            // a value left out on write reads back the same.
            Active = reader.ReadBoolean("Active", true);
            AddValue = reader.ReadBoolean("AddValue", false);
            Trigger = reader.ReadEnum<LoyaltyEventTriggerType>("Trigger", LoyaltyEventTriggerType.CustomerCreated);
            EmailTemplateId = reader.ReadInt32("EmailTemplateId", 0);
            LoyaltyPlanId = reader.ReadInt32("LoyaltyPlanId", 0);
            LoyaltyRewardId = reader.ReadInt32("LoyaltyRewardId", 0);
            Offset = reader.ReadInt16("Offset", 0);
            OffsetType = reader.ReadEnum<LoyaltyEventOffsetType>("OffsetType", LoyaltyEventOffsetType.Days);
            this.CustomerRegistrationStatus = reader.ReadEnum<CustomerRegistrationStatus>("CustomerRegistrationStatus", CustomerRegistrationStatus.Any); 
            LimitByLoyaltyCard = reader.ReadBoolean("LimitByLoyaltyCard", false);
			// The current list is passed as the fallback, so a missing element keeps the empty
			// list the constructor made instead of leaving null.
			LoyaltyCardIds = reader.ReadInt32List<IdList>("LoyaltyCardIds", "LoyaltyCardId", LoyaltyCardIds);
            LimitByVisitCount = reader.ReadBoolean("LimitByVisitCount", false);
            VisitCountMin = reader.ReadInt16("VisitCountMin", 0);
            VisitCountMax = reader.ReadInt16("VisitCountMax", 0);
            LimitByDaysSinceLastVisit = reader.ReadBoolean("LimitByDaysSinceLastVisit", false);
            DaysSinceLastVisitMin = reader.ReadInt16("DaysSinceLastVisitMin", 0);
            DaysSinceLastVisitMax = reader.ReadInt16("DaysSinceLastVisitMax", 0);
            LimitByItemsOrdered = reader.ReadBoolean("LimitByItemsOrdered", false);
            OrderItemIds = reader.ReadInt32List<IdList>("OrderItemIds", "OrderItemId", OrderItemIds);
            CheckForDuplicates = reader.ReadBoolean("CheckForDuplicates", false);
            DuplicateEmailTemplateId = reader.ReadInt32("DuplicateEmailTemplateId", 0);
            Value = reader.ReadDecimal("Value", 0m);
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IXmlWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IXmlWriter writer) {
            // Each default passed here must equal the one Read uses for the same name; otherwise a
            // value equal to the default is skipped on write and then read back as something else.
            base.Write(writer);
            writer.WriteBoolean("Active", Active, true);
            writer.WriteBoolean("AddValue", AddValue, false);
            writer.WriteEnum("Trigger", Trigger, LoyaltyEventTriggerType.CustomerCreated);
            writer.WriteInt32("EmailTemplateId", EmailTemplateId, 0);
            writer.WriteInt32("LoyaltyPlanId", LoyaltyPlanId, 0);
            writer.WriteInt32("LoyaltyRewardId", LoyaltyRewardId, 0);
            writer.WriteInt16("Offset", Offset, 0);
            writer.WriteEnum("OffsetType", OffsetType, LoyaltyEventOffsetType.Days);
            writer.WriteEnum("CustomerRegistrationStatus", this.CustomerRegistrationStatus, CustomerRegistrationStatus.Any);
            writer.WriteBoolean("LimitByLoyaltyCard", LimitByLoyaltyCard, false);
            writer.WriteInt32List("LoyaltyCardIds", "LoyaltyCardId", LoyaltyCardIds);
            writer.WriteBoolean("LimitByVisitCount", LimitByVisitCount, false);
            writer.WriteInt16("VisitCountMin", VisitCountMin, 0);
            writer.WriteInt16("VisitCountMax", VisitCountMax, 0);
            writer.WriteBoolean("LimitByDaysSinceLastVisit", LimitByDaysSinceLastVisit, false);
            writer.WriteInt16("DaysSinceLastVisitMin", DaysSinceLastVisitMin, 0);
            writer.WriteInt16("DaysSinceLastVisitMax", DaysSinceLastVisitMax, 0);
            writer.WriteBoolean("LimitByItemsOrdered", LimitByItemsOrdered, false);
            writer.WriteInt32List("OrderItemIds", "OrderItemId", OrderItemIds);
            writer.WriteBoolean("CheckForDuplicates", CheckForDuplicates, false);
            writer.WriteInt32("DuplicateEmailTemplateId", DuplicateEmailTemplateId, 0);
            // 0.00m and 0m are equal as decimals, so a zero Value is treated as the default here
            // as well as in Read.
            writer.WriteDecimal("Value", Value, 0.00m);
        } 
    }
}
