/*
 * Holds the settings for orders placed ahead of time: whether they are enabled, time and deposit
 * limits, and several nested option objects. The constructor creates every nested object, so
 * neither write path receives a missing child. The binary ISerialize pair is positional, and its
 * Read and Write must list the values in the same order and width. The XML pair names each value.
 * On reading, scalars fall back to fixed literals, while nested objects fall back to the instances
 * already held.
 */
namespace Pos
{
    using Syrator.Foundation;

    [System.Serializable]
    public class FutureOrderingOptions : ISerialize, IXmlSerialize
    {
        [XmlSerializeDefault("false")]
        public bool Enabled { get; set; }
        /// <summary>
        /// This value and the two below are stored as 16-bit values in both formats. Widening the
        /// property type would also require changing the Int16 read and write calls.
        /// </summary>
        [XmlSerializeDefault("0")]
        public short MaximumDaysInAdvance { get; set; }
        [XmlSerializeDefault("0")]
        public short MinimumLeadMinutes { get; set; }
        [XmlSerializeDefault("0")]
        public short MinimumPrepMinutes { get; set; }
        [XmlSerializeDefault("false")]
        public bool PrePayPhoneOrders { get; set; }
        public OrderReminderOptions Reminder { get; set; }
        public OnlineOrderingDestinations Destinations { get; set; }
        /// <summary>
        /// The attribute and the XML methods use a default of 100, but the constructor does not set
        /// it. A new instance that is never read from XML holds 0.
        /// </summary>
        [XmlSerializeDefault("100")]
        public int RequiredDepositPercent { get; set; }
        [XmlSerializeDefault("0")]
        public int LaneId { get; set; }
        public LeadTimeThresholds LeadTimeThresholds { get; set; }
        public PrepTimeThresholds PrepTimeThresholds { get; set; }
        /// <summary>
        /// The constructor does not set this property, so a new instance holds the enum's zero
        /// value. An XML read with no matching element sets it to SendTime.PrepTime.
        /// </summary>
        [XmlSerializeDefault("SendTime.PrepTime")]
        public SendTime SendTime { get; set; }
        [XmlSerializeDefault("false")]
        public bool AllowFutureDateOrdering { get; set; }
        public OrderConfirmationOptions Confirmation { get; set; }
        public CustomerFieldOptions CustomerDisplayFields { get; set; }
        public CustomerFieldOptions CustomerRequiredFields { get; set; }
        /// <summary>
        /// Creating each nested object here gives the XML read a current instance to keep when an
        /// element is absent.
        /// </summary>
        public FutureOrderingOptions()
        {
            this.Reminder = new OrderReminderOptions();
            this.Destinations = new OnlineOrderingDestinations();
            this.LeadTimeThresholds = new LeadTimeThresholds();
            this.PrepTimeThresholds = new PrepTimeThresholds();
            this.Confirmation = new OrderConfirmationOptions();
            this.CustomerDisplayFields = new CustomerFieldOptions();
            this.CustomerRequiredFields = new CustomerFieldOptions();
        }

        /// <summary>
        /// Values are read by position only. The order here must match ISerialize.Write exactly,
        /// and each nested object is read inline before the next scalar.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Enabled = reader.ReadBoolean();
            MaximumDaysInAdvance = reader.ReadInt16();
            MinimumLeadMinutes = reader.ReadInt16();
            MinimumPrepMinutes = reader.ReadInt16();
            PrePayPhoneOrders = reader.ReadBoolean();
            Reminder = reader.ReadObject<OrderReminderOptions>();
            Destinations = reader.ReadObject<OnlineOrderingDestinations>();
            RequiredDepositPercent = reader.ReadInt32();
            LaneId = reader.ReadInt32();
            this.LeadTimeThresholds = reader.ReadObject<LeadTimeThresholds>();
            this.PrepTimeThresholds = reader.ReadObject<PrepTimeThresholds>();
            // A stored byte is cast to the enum without checking it. A value that names no member
            // is kept as it is.
            this.SendTime = (SendTime)reader.ReadByte();
            AllowFutureDateOrdering = reader.ReadBoolean();
            Confirmation = reader.ReadObject<OrderConfirmationOptions>();
            CustomerDisplayFields = reader.ReadObject<CustomerFieldOptions>();
            CustomerRequiredFields = reader.ReadObject<CustomerFieldOptions>();
        }

        /// <summary>
        /// This mirrors ISerialize.Read. Shorts stay 16-bit, and SendTime is cast to a byte, which
        /// drops anything above 255.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(Enabled);
            writer.WriteInt16(MaximumDaysInAdvance);
            writer.WriteInt16(MinimumLeadMinutes);
            writer.WriteInt16(MinimumPrepMinutes);
            writer.WriteBoolean(PrePayPhoneOrders);
            writer.WriteObject(Reminder);
            writer.WriteObject(Destinations);
            writer.WriteInt32(RequiredDepositPercent);
            writer.WriteInt32(LaneId);
            writer.WriteObject(this.LeadTimeThresholds);
            writer.WriteObject(this.PrepTimeThresholds);
            writer.WriteByte((byte)this.SendTime);
            writer.WriteBoolean(AllowFutureDateOrdering);
            writer.WriteObject(Confirmation);
            writer.WriteObject(CustomerDisplayFields);
            writer.WriteObject(CustomerRequiredFields);
        }

        /// <summary>
        /// If an element is missing, a scalar is reset to its literal default and a nested object
        /// keeps its current instance. Reading into a fresh instance therefore gives the
        /// constructor's nested objects plus the literal scalars.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Enabled = reader.ReadBoolean("Enabled", false);
            MaximumDaysInAdvance = reader.ReadInt16("MaximumDaysInAdvance", 0);
            MinimumLeadMinutes = reader.ReadInt16("MinimumLeadMinutes", 0);
            MinimumPrepMinutes = reader.ReadInt16("MinimumPrepMinutes", 0);
            PrePayPhoneOrders = reader.ReadBoolean("PrePayPhoneOrders", false);
            Reminder = reader.ReadObject("Reminder", Reminder);
            // The destinations and both threshold lists are read as a container element with named
            // child elements. Each pair of names must match the corresponding WriteObjectList
            // call.
            Destinations = reader.ReadObjectList<OnlineOrderingDestinations, OnlineOrderingDestination>("Destinations", "Destination", Destinations);
            RequiredDepositPercent = reader.ReadInt32("RequiredDepositPercent", 100);
            LaneId = reader.ReadInt32("LaneId", 0);
            this.LeadTimeThresholds = reader.ReadObjectList<LeadTimeThresholds, LeadTimeThreshold>("LeadTimeThresholds", "LeadTimeThreshold", this.LeadTimeThresholds);
            this.PrepTimeThresholds = reader.ReadObjectList<PrepTimeThresholds, PrepTimeThreshold>("PrepTimeThresholds", "PrepTimeThreshold", this.PrepTimeThresholds);
            this.SendTime = reader.ReadEnum<SendTime>("SendTime", SendTime.PrepTime);
            AllowFutureDateOrdering = reader.ReadBoolean("AllowFutureDateOrdering", false);
            Confirmation = reader.ReadObject("Confirmation", Confirmation);
            CustomerDisplayFields = reader.ReadObject("CustomerDisplayFields", CustomerDisplayFields);
            CustomerRequiredFields = reader.ReadObject("CustomerRequiredFields", CustomerRequiredFields);
        }

        /// <summary>
        /// Each scalar is written with the same default that IXmlSerialize.Read uses as its
        /// fallback. Element names here must stay identical to the names read back.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteBoolean("Enabled", Enabled, false);
            writer.WriteInt16("MaximumDaysInAdvance", MaximumDaysInAdvance, 0);
            writer.WriteInt16("MinimumLeadMinutes", MinimumLeadMinutes, 0);
            writer.WriteInt16("MinimumPrepMinutes", MinimumPrepMinutes, 0);
            writer.WriteBoolean("PrePayPhoneOrders", PrePayPhoneOrders, false);
            writer.WriteObject("Reminder", Reminder);
            writer.WriteObjectList("Destinations", "Destination", Destinations);
            writer.WriteInt32("RequiredDepositPercent", RequiredDepositPercent, 100);
            writer.WriteInt32("LaneId", LaneId, 0);
            writer.WriteObjectList("LeadTimeThresholds", "LeadTimeThreshold", this.LeadTimeThresholds);
            writer.WriteObjectList("PrepTimeThresholds", "PrepTimeThreshold", this.PrepTimeThresholds);
            writer.WriteEnum("SendTime", this.SendTime, SendTime.PrepTime);
            writer.WriteBoolean("AllowFutureDateOrdering", AllowFutureDateOrdering, false);
            writer.WriteObject("Confirmation", Confirmation);
            writer.WriteObject("CustomerDisplayFields", CustomerDisplayFields);
            writer.WriteObject("CustomerRequiredFields", CustomerRequiredFields);
        }
    }
}
